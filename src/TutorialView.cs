/*
 * Picks the first tutorial screen on Start from the string tutorial_id in
 * Api.TutorialApplication.UserTutorialLoadData. "1" shows the terms webview and background, "2"
 * starts the scenario manager, and "3" heads to the main quest. An unknown id or missing data
 * heads back to the start scene. Each redirect saves the before and after scene names in prefs,
 * then loads "99_Loading".
 */
using UnityEngine;
using static Api.TutorialEntity;
using Extention;

public class TutorialView : SingletonMonoBehaviourFast<TutorialView>
{
	[SerializeField] GameObject _termsWebview;
	[SerializeField] GameObject _background;	
	[SerializeField] GameObject _ScenarioManager;
	[SerializeField] GameObject _progress;
	[SerializeField] GameObject _LoadingManaplayer;

	void Start()
	{
		// プログレスバーははじめは使わないので非表示です
		_progress.SetActive(false);	
		if(Api.TutorialApplication.UserTutorialLoadData != null)
		{
			Debug.Log("初期ロード遷移先設定");
			// 1.ToString() is "1", so this is a plain string comparison with the stored id.
			if(Api.TutorialApplication.UserTutorialLoadData.tutorial_id == 1.ToString())
			{
				// チュートリアル基本情報（規約）を出します
				_LoadingManaplayer.SetActive(false);
				_termsWebview.SetActive(true);
				_background.SetActive(true);
			}else if(Api.TutorialApplication.UserTutorialLoadData.tutorial_id == 2.ToString())
			{
				// シナリオアセットのダウンロードを始めます
				_ScenarioManager.SetActive(true);
			}else if(Api.TutorialApplication.UserTutorialLoadData.tutorial_id == 3.ToString())
			{
				// チュートリアル済みユーザーなのでスタート画面に行きます
				CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "00_Tutorial");
				CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
				// Both keys are written before the redirect so they are already set when
				// "99_Loading" starts.
				SceneManager.NextSceneRedirect("99_Loading");
			}else{
				// status 1 2 3 以外が入っていたらエラーなのでスタート画面に帰ります
				Debug.LogError("チュートリアル - ステータス不明");
				CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "00_Tutorial");
				CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "01_Start");
				SceneManager.NextSceneRedirect("99_Loading");
			}
		}else{
			// チュートリアルデータが取得できなかったらスタート画面に帰ります
			Debug.LogError("チュートリアルデータが取得できなーい");
			CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "00_Tutorial");
			CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "01_Start");
			SceneManager.NextSceneRedirect("99_Loading");
		}


	}
}
