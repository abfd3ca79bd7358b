/*
 * Fills the option screen labels from MainQuestViewManager.UserQuestLocalData: the first user's
 * name and invite code, plus the stored mail. The data must be loaded, with a non-empty user_info,
 * before Init runs.
 */
using UnityEngine;
using Api;

namespace ViewLogic
{
    public class OptionView : SingletonMonoBehaviourFast<OptionView>
    {
        #region SerializeField
        [SerializeField]
        //ユーザー名
        private UILabel _userName;

        [SerializeField]
        //メールアドレス
        private UILabel _mailAddress;

        [SerializeField]
        //招待コード
        private UILabel _inviteCode;

        [SerializeField]
        private GameObject _transferGroup;
        #endregion
        public void Init()
        {
            // Hides the data transfer group for sub-platform 6, the same id that suppresses the
            // transfer warning panel.
            if (ApiData._subPlatformId == 6)
            {
                _transferGroup.SetActive(false);
            }

            //ユーザ名
            _userName.text = MainQuestViewManager.UserQuestLocalData.user_info[0].user_name;

            //招待コード
            _inviteCode.text = MainQuestViewManager.UserQuestLocalData.user_info[0].invite_code;

            //メールアドレス
            _mailAddress.text = MainQuestViewManager.UserQuestLocalData.mail;
        }
    }
}
