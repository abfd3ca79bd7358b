/*
 * Starts the scratch board scene: without board data it sends the player through the loading
 * scene; otherwise it builds the header and board view from the data held and hides the loading
 * animation.
 */
using System.Collections;
using UnityEngine;

namespace ViewLogic
{
	/// <summary>
	/// スクラッチボード画面。ボードのデータ（user_board）はローディング画面が取得して UserBoardLocalData に置く
	/// </summary>
	public class ScratchBoardViewManager : SingletonMonoBehaviourFast<ScratchBoardViewManager>
	{
		/// <summary>
		/// ボードのデータ。削るたび（user_board_exec）とショップでの購入でも更新される
		/// </summary>
		public static Api.ScratchBoardEntity.UserBoardInfo UserBoardLocalData;

		[SerializeField]
		private GameObject _loadingAnimation;

		private IEnumerator Start()
		{
			//ローカルデータがなければローディング画面で取り直す
			if (UserBoardLocalData == null)
			{
				// Both keys are set to this scene's name before the redirect to the loading scene.
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", Application.loadedLevelName);
				SceneManager.NextSceneRedirect("99_Loading");
				yield break;
			}

			SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader(UserBoardLocalData.user_info, UserBoardLocalData.use_item);
			SingletonMonoBehaviourFast<ScratchBoardView>.Instance.Init();
			SingletonMonoBehaviourFast<ScratchBoardView>.Instance.EffectHandler(true);
			this._loadingAnimation.SetActive(false);

			yield break;
		}
	}
}
