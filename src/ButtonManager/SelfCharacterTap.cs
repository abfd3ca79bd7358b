/*
 * Reacts to gestures on character objects in the user status screen. A tap swaps the status view
 * for the weapon-change view, and a long press hides the header, status view and footer and opens
 * the character detail view. Both handlers first pass the touched object's name to IsUnit, which
 * accepts it only if it matches a unit_id in UserStatusViewManager.UserStatusLocalData.unit_list;
 * any other object is ignored.
 */
using UnityEngine;
using ViewLogic;

namespace ButtonManager
{
	public class SelfCharacterTap : SingletonMonoBehaviourFast<SelfCharacterTap>
	{
		#region EXPOSED_PROPERTIES

		//共通ビュー
		[SerializeField]
		private Transform _commonHeader;
		//ユーザーステータスビュー
		[SerializeField]
		private Transform _userStatus;
		//共通メニュー
		[SerializeField]
		private Transform _footerCommonMenu;
		//ユーザーステータス(武器変更)
		[SerializeField]
		private Transform _userStatusUnitOfWeaponChangeView;
		//ユーザーステータスView
		[SerializeField]
		private UserStatusView _userStatusView;
		//ユーザーステータスビューマネージャー
		[SerializeField]
		private UserStatusButtonManager _userStatusButtonManager;
		//キャラクター詳細
		[SerializeField]
		private Transform _charactarDetail;
		[SerializeField]
		private GameObject _heroUsm;

		#endregion

		//タッチ
		void OnUnitTap (TapGesture gesture)
		{
			if (gesture.Selection) {
				
				string tranName = gesture.Selection.name;
				// The object's name serves as the unit id, so only objects named after one of the
				// user's units go on; anything else returns before the sound plays.
				if (!IsUnit (tranName)) {
					return;
				}

				CriSoundManager.sePlayCue(9105);	// SE:キャラクタータッチ
				// Both transforms must be assigned in the inspector; if either is missing, only a
				// log line is written and no view changes.
				if (_userStatus != null &&
					_userStatusUnitOfWeaponChangeView != null) {
				
					//ビューの制御
					_userStatus.gameObject.SetActive (false);
					_userStatusUnitOfWeaponChangeView.gameObject.SetActive (true);
					//初期化
					_userStatusUnitOfWeaponChangeView.GetComponent<UserStatusUnitOfWeaponChangeView> ().Init (tranName, (int)CHARACTER_STEP.HERO_SELF, true, true);

				}else{

					Debug.Log("コンポーネントが紐付いてないぜ！！");
				}
			}
		}

		//長押し
		private void CharacterOnLongPress (LongPressGesture gesture)
		{
			// The sound plays before the 0.5-second check, so it sounds even when the press is not
			// accepted below.
			CriSoundManager.sePlayCue(9105);	// SE:キャラクタータッチ

			if(gesture.StartSelection && gesture.ElapsedTime > 0.5f)	// 0.5秒在位置であれば長押し成立
			{
				if (!IsUnit (gesture.Selection.name)) {
					return;
				}

				//主人公のUSM制御
				if (_heroUsm != null) {
					_heroUsm.GetComponent<MeshRenderer> ().enabled = false;
				}

				//ガチャに戻るとき用
				UserStatusViewManager._showRegistGameObject = _userStatusView.name;
				
				//非表示
				_commonHeader.gameObject.SetActive (false);
				_userStatusView.gameObject.SetActive (false);
				_footerCommonMenu.gameObject.SetActive (false);
				
				//表示
				_charactarDetail.gameObject.SetActive (true);
				
				// The detail view is opened for the object where the press started, tagged as
				// called from the user status scene.
				_charactarDetail.GetComponent<CharacterDetail> ().Init (gesture.StartSelection.name, CharacterDetailType.CALL_FROM_USER_STATUS_SCENE);
			}
		}

		/// <summary>
		/// 人が居るか
		/// </summary>
		/// <returns><c>true</c> if this instance is unit the specified unitId; otherwise, <c>false</c>.</returns>
		/// <param name="unitId">Unit identifier.</param>
		private bool IsUnit (string unitId)
		{
			// The loop scans the whole list without stopping at a match, so an empty list or no
			// match gives false and duplicate ids still give true.
			bool result = false;

			//利用しているユニット
			for (int index = 0; index < ViewLogic.UserStatusViewManager.UserStatusLocalData.unit_list.Count; index++) {
				Api.UnitInfoEntity.UnitInfo unit_data = ViewLogic.UserStatusViewManager.UserStatusLocalData.unit_list [index];
				if (unit_data.unit_id == unitId) {
					result = true;
				}
			}

			return result;
		}
	}
}
