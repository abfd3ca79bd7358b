/*
 * Shows one scratch board panel. Init looks the panel up in the board data to show either its
 * cover or the revealed unit. Tapping a covered panel sends its name, the user_board_id, to the
 * scratch request and shows a loading indicator while polling. When the request finishes, a
 * success refreshes the board view and an error shows its message in a one-choice popup.
 */
using System.Collections;
using UnityEngine;
using static Api.ScratchBoardEntity;

namespace ViewLogic
{
	/// <summary>
	/// スクラッチボードのパネル1枚（名前は user_board_id）。
	/// 削っていないパネルはタップで削り（user_board_exec）、削ったパネルは当たったユニットを表示する
	/// </summary>
	public class ScratchPanelView : MonoBehaviour
	{
		[SerializeField] GameObject _cover;		// 削る前の面
		[SerializeField] GameObject _unit;		// 削った後のユニット画像
		[SerializeField] GameObject _effect;	// 確定ユニットの演出

		private bool _opened;

		public void Init(string userBoardId)
		{
			gameObject.name = userBoardId;
			// board_list には削ったパネルだけが入る
			PanelInfo panelInfo = ScratchBoardViewManager.UserBoardLocalData.board_info.board_list.Find(panel => panel.user_board_id == userBoardId);
			// A panel counts as opened exactly when its id appears in board_list.
			_opened = (panelInfo != null);
			_cover.SetActive(!_opened);
			_unit.SetActive(_opened);
			if (_opened)
			{
				Helper.ContentDownloadEngine.Instance.TexureLoadSet(panelInfo.unit_id, 371, ScratchBoardViewManager.UserBoardLocalData.contents_list, _unit, string.Empty);
			}
		}

		public void EffectHandler(bool status)
		{
			_effect.SetActive(status);
		}

		void OnClick()
		{
			if (_opened)
			{
				return;
			}
			CriSoundManager.sePlayCue(9105);
			// The panel's object name, set in Init, is the id sent.
			new Api.ScratchBoardExecApplication(gameObject.name);
			StartCoroutine(ScratchExecApi());
		}

		private IEnumerator ScratchExecApi()
		{
			GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3(0, -20, 0);
			while (!Api.ScratchBoardExecApplication.isHttpFin())
			{
				// Yielding a plain value waits one frame, so the request is polled once per frame.
				yield return Api.ScratchBoardExecApplication.isHttpFin();
			}
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

			if (Api.ScratchBoardExecApplication._errorData == null)
			{
				// 削ったパネルと回数を更新
				SingletonMonoBehaviourFast<ScratchBoardView>.Instance.UpdateInfo();
				SingletonMonoBehaviourFast<ScratchBoardView>.Instance.EffectHandler(true);
			}
			else
			{
				Helper.NguiPopupHelper popupHelper = new Helper.NguiPopupHelper();
				popupHelper.CommonPopUpHelper("確認", Api.ScratchBoardExecApplication._errorData.errorMsg, gameObject, gameObject, string.Empty, string.Empty, "1_PopUp1Choice", "O K", "キャンセル", Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			}
		}
	}
}
