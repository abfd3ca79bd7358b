/*
 * Checks the friend-search text on click. Under two characters, it disables the UI camera and
 * shows a one-button error popup. Otherwise it stores the text in a static field, clears the input
 * and has FriendButtonManager refresh the search results.
 */
using UnityEngine;
using ViewLogic;

namespace ButtonManager
{
	public class FriendSearchButton : MonoBehaviour 
	{
		[SerializeField]
		private UICamera _uiCamera;
		[SerializeField]
		private UIInput _userSearch;
		[SerializeField]
		private UILabel _searchText;

		public static string _searchUserMessage;
		private void OnClick()
		{
			CriSoundManager.sePlayCue(9105);
			FriendFollowControlButton.WindowState = 6;
			//検索文字入力チェック
			int inputCount = _searchText.text.Length;
			if (inputCount < int.Parse("2"))
			{
				if (_uiCamera != null)
				{
					// Disabling the camera blocks NGUI input while the popup is open; PopupOk
					// below turns it back on.
					_uiCamera.enabled = false;
				}
				Helper.NguiPopupHelper popupHelper = new Helper.NguiPopupHelper();
				popupHelper.CommonPopUpHelper(
					"フレンド検索",
					"2文字以上入力してください",
					base.gameObject,
					base.gameObject,
					"PopupOk",
					string.Empty,
					"1_PopUp1Choice",
					"O K",
					"キャンセル",
					Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING
				);

			}
			else
			{
				// The text is copied first because the next two lines empty both the label and the
				// input.
				_searchUserMessage = _searchText.text;
				_searchText.text = "";
				_userSearch.value = "";
			SingletonMonoBehaviourFast<FriendButtonManager>.Instance.UpdateSearchedUserPanels();
			}
		}

		public void PopupOk()
		{
			if (_uiCamera != null)
			{
				_uiCamera.enabled = true;
			}
			Helper.NguiPopupHelper popupHelper = new Helper.NguiPopupHelper();
			popupHelper.CommonPopUpDestroy();
		}
	}
}
