/*
 * Registers an email address for account data transfer. It resolves the user ID, posts the ID and
 * address, and treats the request as successful only when the response's result field is "1". On
 * success the result and the address are written to player prefs and flushed. Callers poll
 * isHttpFin; there is no error callback, so a request that fails leaves it false.
 */
using UnityEngine;
using System.Collections.Generic;
using Extention;

namespace Api
{
    public class DataTakeoverApplication
    {
        private ApiSendValue _apiProperty;
        private string _mailAdddress;
        /// <summary>
        /// Static, so all instances share it and each constructor overwrites it.
        /// </summary>
        private static string _userId;
        public static bool _success;

        [System.Serializable]
        private class DataTransferEntity
        {
           public string api_name;
            public string user_id;
            public string result;

            public string errorMsg;
        }

        public DataTakeoverApplication(string mailAddress)
        {
            _success = false;
            _userId = LoadingManager._userId;
            if (LoadingManager._userId == string.Empty)
            {
                //登録時に保存したIDと照合する
                string checkID = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");

                if (checkID != string.Empty)
                {
                    _userId = new AES256Cipher().AES_decrypt(checkID, "");
                }

                // If neither memory nor prefs yield an ID, the constructor returns without
                // sending, so isHttpFin stays false.
                if (_userId == string.Empty)
                {
                    Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                    return;
                }
            }
            DataEntry(mailAddress);
        }

        public static bool isHttpFin()
        {
            return DataTakeoverApplication._success;
        }

        private void DataEntry(string mailAddress)
        {
            this._mailAdddress = mailAddress;
            _apiProperty = new ApiSendValue();
            var parameter = new Dictionary<string, string>();
            parameter.Add("user_id", _userId);
            parameter.Add("mail", mailAddress);

            Helper.DataSourceProxyRequest<DataTakeoverApplication.DataTransferEntity> req
                = new Helper.DataSourceProxyRequest<DataTransferEntity>(
                    "API_DATA_REQUEST_URI",
                    _apiProperty.ApiPostSendValue(parameter, "user_data_send_pass"),
                    DataEntryCallBack,
                    null);
            req.DoRequest();     
       }

        private void DataEntryCallBack(DataTakeoverApplication.DataTransferEntity res)
        {
            // A response with any other result, for example "0", counts as failure and nothing is
            // saved.
            _success = res != null && res.result == "1";

            if(_success)
            {
                CommonPlayerPrefs.CommonSetString("user_data_send_pass", res.result);
                CommonPlayerPrefs.CommonSetString("mail", this._mailAdddress);
                // Flushing after both sets persists the result and the address together.
                CommonPlayerPrefs.CommonFlush();
            }
        }
    }
}
