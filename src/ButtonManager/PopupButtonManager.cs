/*
 * Holds the handlers for the buttons on error, quit and version-check popups. The HTTP error OK
 * handler re-enables NGUI input, removes the loading animation and destroys the popup's parent
 * when destroyFlag is set. The retry handler rewrites the saved before/after scene pair and routes
 * through the loading scene. The other handlers go to the start scene, quit or open the store
 * page.
 */
using UnityEngine;
using ViewLogic;
using Extention;

namespace ButtonManager
{
	public class PopupButtonManager : SingletonMonoBehaviourFast<PopupButtonManager> {

		/// <summary>
		/// Static and shared; while false, HttpErrorOkButton leaves the popup object in place.
		/// </summary>
		public static bool destroyFlag = true;

		/// <summary>
		/// Api 通信エラーで Ok ボタンを押した時の処理。
		/// </summary>
		public void HttpErrorOkButton () {

			// NGUIカメラの入力無効用親オブジェクトを取得。
			GameObject NguiCameraParentObject = this.gameObject.transform.parent.gameObject;

			// NGUIカメラの入力を有効化。
			GameObject.FindGameObjectWithTag ("NguiCamera").GetComponent<UICamera> ().enabled = true;

			// API通信中の認識中のオブジェクトを破棄（エラーが出ているため）
			if(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null) {
				Destroy(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
			}

			// 所持ユーザーステータスならローカルナビゲーションをタップ可能にする。
			if ( Application.loadedLevelName == SceneNames.userStatusSceneName && UserStatusButtonManager.Instance != null ) {
				UserStatusButtonManager.Instance.LayerHandler(false);
			}

			if(destroyFlag)
			{
				// ポップアップ（ポットカード）を削除。
				Destroy(NguiCameraParentObject);
			}
		}

		/// <summary>
		/// 通信エラーによる再送信処理。
		/// ・リトライ処理
		/// </summary>
		public void HttpErrorRedirectOkButton () {

			// サウンド再生 
			CriSoundManager.sePlayCue (9101);

			Debug.Log ( "通信エラーによる再送信処理 : " + Application.loadedLevelName );
			
			// 遷移元
			string sceneBeforeSceneLoad = CommonPlayerPrefs.CommonGetString ( CommonKey.SCENE_AFTER_QUEUE_SAVE_KEY );
			// 遷移先
			string sceneAfterSceneLoad = CommonPlayerPrefs.CommonGetString ( CommonKey.SCENE_AFTER_QUEUE_SAVE_KEY );

			Debug.Log ( "遷移元 : " + sceneBeforeSceneLoad );
			Debug.Log ( "遷移先 : " + sceneAfterSceneLoad );
			
			// 現在のロードしているシーンが「ローディング」シーンなら分岐。
			if(Application.loadedLevelName == SceneNames.loadingSceneName){
				
				// 遷移先のシーンが「ガチャ演出」なら。
				if ( CommonPlayerPrefs.CommonGetString ( CommonKey.SCENE_AFTER_QUEUE_SAVE_KEY ) == SceneNames.GachaRequestResultSceneName ) {
					
					//	遷移元を「ガチャ演出」に。 
					sceneBeforeSceneLoad = SceneNames.GachaRequestResultSceneName;
					//	遷移先を「ガチャ画面」に。 
					sceneAfterSceneLoad = SceneNames.GachaSceneName;
				} 
				// 遷移先のシーンが「ガチャ演出」以外なら。
				else {
					//	保存した値を読み込んで一つ前のシーンへ 
					sceneBeforeSceneLoad = CommonPlayerPrefs.CommonGetString ( CommonKey.SCENE_BEFORE_QUEUE_SAVE_KEY );
					sceneAfterSceneLoad = CommonPlayerPrefs.CommonGetString ( CommonKey.SCENE_AFTER_QUEUE_SAVE_KEY );  
				}				
			} else if(Application.loadedLevelName == SceneNames.tutorialSceneName){
				// チュートリアル→スタート画面 
				sceneBeforeSceneLoad = SceneNames.tutorialSceneName;
				// From the tutorial the retry always leads to the start scene.
				sceneAfterSceneLoad = SceneNames.startSceneName;			
			} else {
				//	保存した値を読み込んで一つ前のシーンへ 
				sceneBeforeSceneLoad = CommonPlayerPrefs.CommonGetString ( CommonKey.SCENE_AFTER_QUEUE_SAVE_KEY );
				sceneAfterSceneLoad = CommonPlayerPrefs.CommonGetString ( CommonKey.SCENE_AFTER_QUEUE_SAVE_KEY ); 				
			}
			
			// 保存
			CommonPlayerPrefs.CommonSetString (CommonKey.SCENE_BEFORE_QUEUE_SAVE_KEY, sceneBeforeSceneLoad );
			CommonPlayerPrefs.CommonSetString (CommonKey.SCENE_AFTER_QUEUE_SAVE_KEY, sceneAfterSceneLoad );
			// 遷移 
			SceneManager.NextSceneRedirect (SceneNames.loadingSceneName);
		}

		/// <summary>
		/// Api 通信エラーでスタート画面に戻るボタンを押した時の処理。
		/// </summary>
		public void HttpErrorCancelButton () {

			// サウンド再生 
			CriSoundManager.sePlayCue (9106);

			Debug.Log ("スタート画面に戻る");
			// スタート画面へ遷移。
			SceneManager.NextSceneRedirect ( SceneNames.startSceneName );
		}

		/// <summary>
		/// 終了ボタンを押した時の処理。
		/// </summary>
		public void ApplicationQuit() {

			// サウンド再生 
			CriSoundManager.sePlayCue (9106);

			// Application.Quit has no effect when running in the Unity editor.
			Application.Quit ();
		}

		/// <summary>
		/// バージョンチェックで OK ボタンを押した時の処理。
		/// </summary>
		public void VersionCheck() {
			// Opens the store address supplied by BaseHTTPClient through the platform's URL
			// handling.
			Application.OpenURL ( Helper.BaseHTTPClient.StoreUrl );
		}
	}
}
