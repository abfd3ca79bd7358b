/*
 * Handles a tap on the unit-selection container when the tapped object's name matches a unit id in
 * the current scene's cached user data. It disables the container's collider and renderer, hides
 * whichever list view was open and records which one in a static anchor. It then shows the
 * character detail panel and initialises it for the user-status or strengthening scene.
 */
using UnityEngine;
using ViewLogic;

namespace ButtonManager
{
	public class CharacterDetailToMoreDetail : SingletonMonoBehaviourFast<CharacterDetailToMoreDetail> {

		[SerializeField]
		private Transform _charactarDetail;

		// 所持ユーザーステータス： 装備変更リストビュー 
		[SerializeField]
		private GameObject _userStatusUnitOfWeaponChange;

		//覚醒詳細
		[SerializeField]
		private GameObject _arousalUnitView;

		// 所持ユーザーステータス： ユニットタッチ待機用USMコンテナ 
		[SerializeField]
		private GameObject _unitWaitUsm;

		/// <summary>
		/// 0 when no view was hidden, 1 after hiding the weapon-change list, 2 after hiding the
		/// arousal view; reset on every tap that has a selection.
		/// </summary>
		public static int _intToMoreDetailAnchor = 0;

		private void OnUnitWaitUsmPress (TapGesture gesture) {
			if(!gesture.Selection)
			{
				return;
			}
		
			_intToMoreDetailAnchor = 0;

			// Taps on anything not found in the owned unit list are ignored after the anchor
			// reset.
			if(IsUnitCheck(gesture.Selection.name))
			{
				// ユニット選択用のUSMコンテナ ： 当たり判定を削除 
				if (_unitWaitUsm != null) {
					_unitWaitUsm.GetComponent<BoxCollider2D>().enabled = false;
					_unitWaitUsm.GetComponent<MeshRenderer> ().enabled = false;
				}

				CriSoundManager.sePlayCue (9105);

				// 所持ユーザーステータス 
				if (_userStatusUnitOfWeaponChange != null && _userStatusUnitOfWeaponChange.activeSelf) {
					_userStatusUnitOfWeaponChange.SetActive (false);
					_intToMoreDetailAnchor = 1;
				}
				else if (_arousalUnitView != null && _arousalUnitView.activeSelf ) {
					_arousalUnitView.SetActive(false);
					_intToMoreDetailAnchor = 2; 
				}
				
				// キャラクター詳細画面： true 反応 
				_charactarDetail.gameObject.SetActive (true);


				// 所持ユーザーステータス 
				if (Application.loadedLevelName == SceneNames.userStatusSceneName) {
					_charactarDetail.GetComponent<CharacterDetail>().Init (gesture.StartSelection.name , CharacterDetailType.CALL_FROM_USER_STATUS_SCENE);
				} 
				// 強化画面 
				else if (Application.loadedLevelName == SceneNames.strengtheningSceneName) {
					_charactarDetail.GetComponent<CharacterDetail>().Init (gesture.StartSelection.name , CharacterDetailType.CALL_FROM_STRENGTHENING_SCENE);
				}

			}
		}

		/// <summary>
		/// Linear search of unit_list for an exact id match; returns false in any other scene or
		/// when that scene's data is null.
		/// </summary>
		bool IsUnitCheck(string unitId)
		{
			bool flag = false;
			// 所持ユーザーステータス 
			if (Application.loadedLevelName == SceneNames.userStatusSceneName) {

				if(UserStatusViewManager.UserStatusLocalData != null)
				{
					foreach(var unit in UserStatusViewManager.UserStatusLocalData.unit_list)
					{
						if(unit.unit_id == unitId)
						{
							flag = true;
							break;
						}
					}
				}
			} 
			// 強化画面 
			else if (Application.loadedLevelName == SceneNames.strengtheningSceneName) {

				if(StrengtheningViewManager._strengtheningLocalUserData != null)
				{
					foreach(var unit in StrengtheningViewManager._strengtheningLocalUserData.unit_list)
					{
						if(unit.unit_id == unitId)
						{
							flag = true;
							break;
						}
					}
				}
			}

			return flag;
		}
	}
}
