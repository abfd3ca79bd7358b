/*
 * Opens the same shared confirmation popup as the follow button, but always in remove-follower
 * mode. It stores the tapped user's id and label in its own static fields, sets
 * FriendFollowControlButton.followerFlag, fills the popup texts and shows the popup.
 */
using UnityEngine;

namespace ButtonManager
{
	public class FriendOutFollowerPopUpShowButton : MonoBehaviour {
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

		public static string _FollowID;
		public static string _FollowUserName;
		/// <summary>
		/// 押下時の処理
		/// </summary>
		private void OnClick()
		{
			_FollowID = _FollowUserInfo.name;
			_FollowUserName = _FollowButtonLabel.GetComponent<UILabel>().text;

			// No list lookup happens here, and followFlag keeps whatever value it had.
			FriendFollowControlButton.followerFlag = true;
			SingletonMonoBehaviourFast<FriendButtonManager>.Instance._FollowPopUpMessage.text = "のフォロワーを解除します";
			SingletonMonoBehaviourFast<FriendButtonManager>.Instance._FollowPopUpButtonMessage.text = "解除";
			SingletonMonoBehaviourFast<FriendButtonManager>.Instance.FollowPopupUserName(_FollowUserName);
			SingletonMonoBehaviourFast<FriendButtonManager>.Instance.UserFollowPopUpShowButton();
		}
	}
}
