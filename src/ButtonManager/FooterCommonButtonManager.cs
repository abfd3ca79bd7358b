/*
 * Footer button that stores the current scene and the target scene, named by the footer menu
 * object, in prefs. It flushes them so a restart can resume the transition, then goes to the
 * loading scene.
 */
using UnityEngine;
using ViewLogic;
using Extention;

namespace ButtonManager
{
	public class FooterCommonButtonManager : MonoBehaviour {

		[ SerializeField ] private GameObject _footerCommonMenu; // フッターメニュー

		string _sceneName;
		private void OnClick(){

			// サウンド再生 
			CriSoundManager.sePlayCue (9102);
			
			// 遷移先のシーン名保存 
			_sceneName = _footerCommonMenu.name;
			
			QuestFriendFixView._questStart = false;
			// 現在のシーンと遷移先のシーンを保存する。
			// ゲームを終了して、再起動しても続きができるように。 
			CommonPlayerPrefs.CommonSetString (CommonKey.SCENE_BEFORE_QUEUE_SAVE_KEY, Application.loadedLevelName);
			CommonPlayerPrefs.CommonSetString (CommonKey.SCENE_AFTER_QUEUE_SAVE_KEY, _sceneName);
			CommonPlayerPrefs.CommonFlush ();
			// 遷移 
			SceneManager.NextSceneRedirect (SceneNames.loadingSceneName);
		}
	}
}
