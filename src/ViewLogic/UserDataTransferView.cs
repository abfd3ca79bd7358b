/*
 * Fills the user data transfer screen's label with the mail address stored under "mail". The value
 * is read through CommonPlayerPrefs rather than PlayerPrefs. Init must be called explicitly.
 */
using UnityEngine;

namespace ViewLogic
{
    /// <summary>
    /// ユーザー引継ぎ画面
    /// </summary>
    public class UserDataTransferView : SingletonMonoBehaviourFast<UserDataTransferView>
    {
        //========================================================================//
        [SerializeField]
        private UILabel _mailAddressLabel = null;

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Init()
        {
            //コモンPlayerPrefsからメアドを取得
            //（コモンPlayerPrefsを経由することで数値変換を行っているため）
            string mailAddress = Extention.CommonPlayerPrefs.CommonGetString("mail");

            // When nothing is stored (null or empty), the label keeps its existing text.
            if(mailAddress != null && mailAddress != string.Empty)
            {
                _mailAddressLabel.text = mailAddress;
            }
        }

        //========================================================================//
    }
}
