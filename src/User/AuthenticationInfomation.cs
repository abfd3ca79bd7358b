/*
 * Tracks this device's registration in LocalData through one lazily created instance. A stored
 * shared key, read once when the instance is built and then cached, means pre-registration; an
 * integer flag set to 1 means registration is complete.
 */
using Helper;
using System.Text;
using UnityEngine;

namespace User
{
    public class AuthenticationInfomation
    {
        // 保存された初期会員登録情報
        
        public class PersistentUserID
        {
            public string shared_key;
        }

        private static string SHARED_KEY = "SHARED_KEY";
        private static string USER_REGISTER = "USER_REGISTER";

        private static AuthenticationInfomation _Instance;
        public static AuthenticationInfomation Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new AuthenticationInfomation();
                }
                return _Instance;
            }

            private set { _Instance = value; }
        }


        public string DeviceID { get; private set; }
        public string DeviceToken { get; private set; }
        public string PushConfig { get; private set; }
        public string SharedKey { get; private set; }

        private AuthenticationInfomation()
        {
            SharedKey = LoadSharedKey();
        }

        private string LoadSharedKey()
        {
            return LocalData.GetString(SHARED_KEY, string.Empty);
        }

        public void SaveSharedKey(string shared_key)
        {
            LocalData.SetString(SHARED_KEY, shared_key);
            // Keeps the cached key in step, since storage is read only in the constructor.
            SharedKey = shared_key;
        }

        public void UserRegisterComplete()
        {
            LocalData.SetInt(USER_REGISTER, 1);
        }

        public bool IsPreUserRegistered()
        {
            // A missing key loads as string.Empty, so this stays false until a different key is
            // saved.
            return SharedKey != string.Empty;
        }

        public bool IsUserRegistered()
        {
            // A missing entry defaults to 0, so only an explicit 1 counts.
            return (LocalData.GetInt(USER_REGISTER, 0) == 1);
        }
    }
}
