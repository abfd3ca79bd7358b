/*
 * Decides whether the confirmation popup for a tapped friend-list entry should offer to follow or
 * to unfollow that user. The user id comes from the name of the user-info object and the display
 * name from the label, and both go into static fields shared by every instance. The id is searched
 * for in the cached follow list. The result is written to FriendFollowControlButton.followFlag
 * before FriendButtonManager's popup texts are set and the popup is shown.
 */
using UnityEngine;
namespace ButtonManager
{
    public class FriendFollowPopUpShowButton : MonoBehaviour
    {
        /// <summary>
        /// ユーザー情報
        /// </summary>
        [SerializeField]
        private GameObject _FollowUserInfo;
        /// <summary>
        /// ボタンラベル
        /// </summary>
        [SerializeField]
        private GameObject _FollowButtonLabel;

        /// <summary>
        /// Static, so the last tapped id and name stay readable from other classes until the next
        /// tap overwrites them.
        /// </summary>
        public static string _FollowID;
        public static string _FollowUserName;
        /// <summary>
        /// 押下時の処理
        /// </summary>
        private void OnClick()
        {
            _FollowID = _FollowUserInfo.name;
            _FollowUserName = _FollowButtonLabel.GetComponent<UILabel>().text;
            
            // Starts true (offer to follow) and turns false once the id matches an item on any
            // page of follow_list; an empty list keeps it true.
            bool followFlag = true;
            //フレンド取得
            foreach (Api.UserFriendEntity.UserList user in ViewLogic.UserFriendViewManager.UserFriendLocalData.follow_list)
            {
                foreach (Api.UserFriendEntity.PageList page in user.page_list)
                {
                    foreach ( Api.UserFriendEntity.ItemList item in page.item_list)
                    {
                        if (_FollowID == item.user_id)
                        {
                            followFlag = false;
                            break;
                        }
                    }
                }
            }
            if (followFlag)
            {
                FriendFollowControlButton.followFlag = true;
                // The message starts with a particle, so it reads as a continuation of the user
                // name passed to FollowPopupUserName.
                SingletonMonoBehaviourFast<FriendButtonManager>.Instance._FollowPopUpMessage.text = "をフォローしますか？";
                SingletonMonoBehaviourFast<FriendButtonManager>.Instance._FollowPopUpButtonMessage.text = "フォロー";
            }
            else
            {
                FriendFollowControlButton.followFlag = false;
                SingletonMonoBehaviourFast<FriendButtonManager>.Instance._FollowPopUpMessage.text = "のフォローを解除します";
                SingletonMonoBehaviourFast<FriendButtonManager>.Instance._FollowPopUpButtonMessage.text = "解除";
            }

            // The name and texts are set before the popup is shown.
            SingletonMonoBehaviourFast<FriendButtonManager>.Instance.FollowPopupUserName(_FollowUserName);
            SingletonMonoBehaviourFast<FriendButtonManager>.Instance.UserFollowPopUpShowButton();
        }
    }
}
