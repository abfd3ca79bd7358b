/*
 * Runs the loading scene: on each Start it reads the previous and next scene names kept in
 * PlayerPrefs under SCENE_BEFORE_QUEUE_SAVE_KEY and SCENE_AFTER_QUEUE_SAVE_KEY, and hands control
 * to whichever route matches them. On a first load, while _startApplicationFixed and
 * _localDataCacheDeleteFixed are both false, it also sets up the loading overlay, purchase
 * helpers, push registration, streaming asset copies and the quality level. Each route builds an
 * API request object, checks that class's static success flag once per frame, then passes the
 * returned contents list to ContentsDownloadFinishToRedirect, which waits on the download engine
 * and loads the target scene. Static fields carry flags, ids and the load count across scene
 * loads, so a route can store new scene keys and reload 99_Loading for the next Start to pick up.
 */
using System.Collections;
using System;

using System.Collections.Generic;

using System.IO;
using Api;
using UnityEngine;
using Helper;
using ViewLogic;

/// <summary>
/// Start fills any empty Inspector reference below by looking the object up by name or by creating
/// it from a prefab.
/// </summary>
public class LoadingManager : SingletonMonoBehaviourFast<LoadingManager>
{
	//取り込み準バドオブジェクト
	[SerializeField]
	private GameObject			envLoadingObj	;
	[SerializeField]
	private GameObject			netLoading		;
	/// <summary>
	/// Hidden in Start and shown only by StartApi while the returning user's tutorial contents are
	/// fetched; StartApi uses it without a null check.
	/// </summary>
	[SerializeField]
	private GameObject			progress		;
	/// <summary>
	/// Only one of loading and loadingTopicUsm is shown, and Start switches them only when both are
	/// assigned.
	/// </summary>
	[SerializeField]
	private GameObject			loading			;
	[SerializeField]
	private GameObject			loadingTopicUsm		;
	/// <summary>
	/// ApiData._subPlatformId decides in the first-load block which helper survives: 4 keeps only
	/// rakutenIabHelper, 6 destroys both, and any other value keeps only inAppPurchaseHelper.
	/// </summary>
	[SerializeField]
	private GameObject			inAppPurchaseHelper;
	[SerializeField]
	private GameObject			rakutenIabHelper;
	/// <summary>
	/// Used by every route through ContentsDownloadFinishToRedirect with no null check, so it has
	/// to be assigned in the Inspector.
	/// </summary>
	[SerializeField]
	private ContentDownloadEngine	_tDEngine					;	//sdファイルダウンロードエンジンクラス
	
	//コンテンツダウンロードのマスターフラグ
	public	static	bool			_contentsFinishFlag	= true	;

	/// <summary>
	/// Static so they survive scene loads; this class only reads _startApplicationFixed and
	/// _localDataCacheDeleteFixed, and both must be false for the first-load setup in Start, while
	/// _startApplicationFixed alone gates SplashNext and part of StartNext.
	/// </summary>
	public	static	bool			_startApplicationFixed		;	//スタート画面までのアプリケーションAPIの取り込み終了フラグ
	public	static	bool			_tutorialApplicationFixed	;	//チュートリアルまでのアプリケーションAPIの取り込み終了フラグ
	public	static	bool			_questApplicationFixed		;	//クエスト画面用のアプリケーションAPIの取り込み終了フラグ
	public	static	bool			_gachaApplicationFixed		;	//ガシャ画面用のアプリケーションAPIの取り込み終了フラグ
	public	static	bool			_gachapullApplicationFixed	;	//ガシャマシーン演出画面用のアプリケーションAPIの取り込み終了フラグ
	public	static	bool			_userStatusApplicationFixed	;	//ユーザーステータス画面用のアプリケーションAPIの取り込み終了フラグ
	public	static	bool			_UserFriendApplicationFixed	;	//フレンド画面用のアプリケーションAPIの取り込み終了フラグ
	public	static	bool			_strengtheningApplicationFixed	;	//強化合成画面用のアプリケーションAPIの取り込み終了フラグ
	public	static	bool			_localDataCacheDeleteFixed	;	//ローカルデータキャッシュ削除の終了フラグ
	
	/// <summary>
	/// _userId is set by StartNext, first from the stored encrypted id and otherwise from
	/// StartApplication._userId; this class does not use the other ids.
	/// </summary>
	public	static	string			_userId			= string.Empty;		//ユーザーＩＤ
	public	static	string			_monster_id		= string.Empty;		//モンスターＩＤ
	public	static	string			_raid_id		= string.Empty;		//レイドＩＤ
	public	static	string			_deck_id		= string.Empty;		//デッキＩＤ
	public	static	string			_battle_type_id	= string.Empty;		//

	/// <summary>
	/// Copies of the two PlayerPrefs scene keys, taken once per Start after the possible first-load
	/// reset.
	/// </summary>
	private	static	string			_afterScene;
	private	static	string			_beforeScene;


	#region 現在のコード誘引などの情報

	/// <summary>
	/// Counts Start calls for the whole process; only the call that sees 0 blanks both scene keys,
	/// so names stored by an earlier run are not followed.
	/// </summary>
	private	static	int				_thisClassLoadCount = 0;		//ロード中判定

	#endregion

	private	bool	isDeviceTokenSend	= false;	//端末識別用トークンがAPIへ送信されたかどうかを管理するフラグ

	private	ContentsDownloadApplication	contentsDownloadApplication;

	/// <summary>
	/// Passed to the start call in Start that runs only when ApiData._env equals "product".
	/// </summary>
	private	const	int		PARTYTRACK_APP_ID		= 0;							//Partytrackのアプリ番号（要設定）
	private	const	string	PARTYTRACK_APP_KEY		= "YOUR_PARTYTRACK_APP_KEY";	//Partytrackのアプリキー（要設定）

	// Use this for initialization
	void Start () {
		// A pending 02_StoryBoard shows loadingTopicUsm in place of the plain loading object;
		// every other next scene shows loading.
		if(Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY")	==	"02_StoryBoard"){
			if(loading	!=	null && loadingTopicUsm	!=	null){
				loading.SetActive(false);
				loadingTopicUsm.SetActive(true);
			}
		}else{
			if(loading	!=	null && loadingTopicUsm	!=	null){
				loading.SetActive(true);
				loadingTopicUsm.SetActive(false);
			}
		}
		
		//プロセスインジケーター
		if(progress!= null)
			progress.SetActive(false);
		
		// With both overlay references empty, the existing /EnvLoading is searched and its child
		// at index 1 becomes netLoading; with only envLoadingObj empty the same lookup runs and
		// the purchase helpers are also searched by name.
		if(envLoadingObj == null && netLoading == null){
			envLoadingObj	=	GameObject.Find("/EnvLoading");
			if(envLoadingObj	==	null){
				Debug.Log("EnvLoading not found");
			}else{
				netLoading		=	envLoadingObj.transform.GetChild(1).gameObject;
			}
		}else if(envLoadingObj == null){
			envLoadingObj		=	GameObject.Find("/EnvLoading");
			netLoading			=	envLoadingObj.transform.GetChild(1).gameObject;
			if(inAppPurchaseHelper == null){
				inAppPurchaseHelper	=	GameObject.Find("/InAppPurchase");
			}
			if(ApiData._subPlatformId == 4 && rakutenIabHelper == null){
				rakutenIabHelper	= GameObject.Find("/RakutenIabHelper");
			}
		}
		
		// First-load block: once either flag is true, later loads of this scene skip SDK, push,
		// file and quality setup.
		if(!_startApplicationFixed && !_localDataCacheDeleteFixed){		//スタート画面からの読み込みのみ実行され、遷移先からの読み込みは実行されません
			Debug.Log("_subPlatformId : " + ApiData._subPlatformId);
			//無限ロード防止
			if(this.envLoadingObj	==	null && netLoading == null){
				// Created only when the lookups above found nothing; naming it EnvLoading lets
				// later GameObject.Find("/EnvLoading") calls locate it.
				envLoadingObj	=	Instantiate(Resources.Load("Prefab/Environment/EnvLoading")) as GameObject;
				envLoadingObj.name = "EnvLoading";
				netLoading		=	envLoadingObj.transform.GetChild(1).gameObject;
			}

			
			//SDKの初期化
			if(ApiData._subPlatformId == 4){			// 楽天の場合
				// An existing helper is only reactivated; a missing one is made from the
				// InAppPurchase prefab and named RakutenIabHelper, so both helpers come from one
				// prefab and differ only by object name.
				if(rakutenIabHelper != null){			//楽天初期化済み
					rakutenIabHelper.SetActive(true);
				}else{									//未初期化
					GameObject go = Instantiate(Resources.Load("Prefab/Environment/InAppPurchase")) as GameObject;
					go.name = "RakutenIabHelper";
					this.rakutenIabHelper = go;

				}
				//ないんの場合は初期化済みのものを排除
				if(inAppPurchaseHelper != null){
					Destroy(inAppPurchaseHelper);
				}
			}else if(ApiData._subPlatformId == 6){		// ルネフサービスの場合
				//全部消す
				if(inAppPurchaseHelper != null){
					Destroy(inAppPurchaseHelper);
				}
				if(rakutenIabHelper != null){
					Destroy(rakutenIabHelper);
				}
			}else{										// 楽天以外のIAB
				if(inAppPurchaseHelper != null){
					inAppPurchaseHelper.SetActive(true);
				}else{									//未初期化
					GameObject go = Instantiate(Resources.Load("Prefab/Environment/InAppPurchase")) as GameObject;
					go.name = "InAppPurchase";
					this.inAppPurchaseHelper = go;
				}
				if(rakutenIabHelper != null){
					Destroy(rakutenIabHelper);
				}
			}

			// GCMの初期化
			// アプリケーション起動毎に実施する
			GCMService.Setting(ApiData._subPlatformId);
			// デバイストークン取得
			// リフレッシュの場合は、１度キャッシュをクリアする実装が必要

			string _registrationId = GCMService.GetRegistrationId();
			Debug.Log("deviceToken : " + _registrationId);
			// GCMService.Setting runs on every first load; a cached registration id is sent
			// through DeviceTokenRegstration, and an empty one triggers GCMService.Registration.
			if(_registrationId != string.Empty){
				new DeviceTokenRegstration(_registrationId);
			}else{
				GCMService.Registration();
			}
			
			//ストリーミングアセットフォルダの生成
			createStreamingAssets();
			//PRODUCTIONの時のみ
			if (ApiData._env == "product"){
				Partytrack.start(PARTYTRACK_APP_ID, PARTYTRACK_APP_KEY);
				//Admob
				DeviceService.GoogleAdInstall();
			}
			
			//デバイスのスリープモードの設定//初期値は-2
			Screen.sleepTimeout	=	SleepTimeout.SystemSetting;
			//FPSを３０に設定
			Application.targetFrameRate	=	30;
			
			//画質の設定
			string wkQualityValue = Extention.CommonPlayerPrefs.CommonGetString("QUALITY_VALUE_KEY");
			// Maps the stored value onto quality levels 0 → 1, 0.25 → 2, 0.5 → 3, 0.75 → 4, 1 → 5;
			// e.g. "0.75" parses to 0.75f and selects level 4. The exact == tests hold because all
			// five values are exact in binary floating point; any other number leaves the level
			// unchanged, and text float.Parse cannot read throws.
			if(wkQualityValue != null){
				float qualityValue = float.Parse(wkQualityValue);
				if(qualityValue == 0f){
					QualitySettings.SetQualityLevel(1);
				}else if(qualityValue == 0.25f){
					QualitySettings.SetQualityLevel(2);
				}else if(qualityValue == 0.5f){
					QualitySettings.SetQualityLevel(3);
				}else if(qualityValue == 0.75f){
					QualitySettings.SetQualityLevel(4);
				}else if(qualityValue == 1f){
					QualitySettings.SetQualityLevel(5);
				}
			}
			int wk = QualitySettings.GetQualityLevel();
			Debug.Log("QualitySettings : " + wk);
		}
		//アプリケーションの初期化が起動した後の処理を分岐させます
		if(_thisClassLoadCount == 0){						//初回と再ロード時での処理の振り分けがされます
			// Blanking both keys on the very first Start means none of the scene names tested
			// below match, leaving SplashNext as the route that acts.
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",string.Empty);		//ローカルデータでの現在のシーン
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY",	string.Empty);		//ローカルデータでの前のシーン
		}
		_thisClassLoadCount ++;
		
		
		// Read after the reset above, so a first load sees the blanked values.
		_beforeScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_BEFORE_QUEUE_SAVE_KEY");		//ローカルデータでの現在のシーン
		_afterScene			=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");		//ローカルデータでの前のシーン
		
		Debug.Log(_startApplicationFixed + " Start application fixed ");
		
		// On return from 05_UserStatus with a pending favorite change, the favorite and ignore id
		// lists are sent, but only if at least one is non-empty; the change flag stays set until
		// that request succeeds.
		if(_beforeScene == "05_UserStatus" && ViewLogic.AccessaryModel._chengeFavorite){
			if(ViewLogic.AccessaryModel._favoriteAccessoryIds != string.Empty || ViewLogic.AccessaryModel._ignoreAccessoryIds != string.Empty){
				StartCoroutine(AccessoryFavoriteApi());
			}
		}
		
		if(_beforeScene == "05_UserStatus"){
			// Runs on every return from 05_UserStatus, whether or not a favorite change was sent.
			ViewLogic.UserStatusViewManager.UserAccessoryNewFlagLocalSave();
		}
		// Each route method is called in turn and returns at once unless its own test on the
		// loaded level and stored scene names passes.
		SplashNext();
		StartNext();
		NextToQuest();
		NextToStoryBoard();
		NextToQuestDungeon();
		NextToEventQuestDungeon();
		NextToDomesticAffairs();
		NextToUserStatus();
		NextToStrengthening();
		NextToGacha();
		NextToGacheProduction();
		NextToFriend();
		NextToRaidBoss();
		NextToRaidBossBattle();
		NextToBattleArena();
		NextToArenaStart();
		NextToScratchBoard();

		//メモリの開放をしてみる
		System.GC.Collect();
		//Resourcesフォルダにリソースをアンロード
		StartCoroutine(UnloadUnusedAssets());
	}
	
	/// <summary>
	/// Kept in a coroutine so Start does not block; Resources.UnloadUnusedAssets returns an
	/// AsyncOperation that this yields on.
	/// </summary>
	private IEnumerator UnloadUnusedAssets(){
		yield return Resources.UnloadUnusedAssets();
	}
	
	#region アクセサリお気に入り管理

	/// <summary>
	/// Building AccessoryFavoriteApplication starts the request; yielding a bool only waits one
	/// frame, so the loop polls the static _success flag once per frame.
	/// </summary>
	private IEnumerator AccessoryFavoriteApi(){
		new AccessoryFavoriteApplication(ViewLogic.AccessaryModel._favoriteAccessoryIds , ViewLogic.AccessaryModel._ignoreAccessoryIds);
		while(AccessoryFavoriteApplication._success == false){yield return AccessoryFavoriteApplication._success;}
		ViewLogic.AccessaryModel._chengeFavorite = false;
	}
	
	#endregion
	
	#region Start_To_Spalash_Setting
	
	//offlineフラグがたっていたら、スプラッシュに遷移し、起動時APIを叩く
	private void SplashNext(){
		// Runs only while _startApplicationFixed is false; constructing StartApplication begins
		// the launch request, whose result StartDeviceRegistApi waits for.
		if(_startApplicationFixed == false){
			Debug.Log("ここを通るのは、初回の一回のみ or 再ロード時");
			//一回目に立ち上がる処理
				new StartApplication();
				StartCoroutine(StartDeviceRegistApi());
			return;
		}
	}

	/// <summary>
	/// Turns off NGUI input on the camera tagged NguiCamera, waits for StartApplication._success,
	/// and on error code "9999" shows a one-button retry popup whose OK calls
	/// StartApplicationErrorOk on this object; any other result just ends the coroutine.
	/// </summary>
	private IEnumerator StartDeviceRegistApi(){
		
		bool wkBool = true;
		//送信完了を待つ
		GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
		while(StartApplication._success == false){
			yield return StartApplication._success == wkBool;
		}
		if(StartApplication._errorData != null && StartApplication._errorData.errorCode == "9999"){
			string message	=	"リトライしますか？";
			NguiPopupHelper	helper	= new NguiPopupHelper();
			helper.CommonPopUpHelper("通信エラー", message, base.gameObject, base.gameObject, "StartApplicationErrorOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			yield break;
			
		}
	}
	
	
	
	/// <summary>
	/// Its name is passed as a string when the retry popup is built, so renaming it means changing
	/// that string too. After 0.3 s it builds a new StartApplication and then runs StartApi, the
	/// tutorial check.
	/// </summary>
	public void StartApplicationErrorOk(){
		StartCoroutine(
			WaitActionTimeHelper.deferredInvoke(0.3f, () => 
    		{	
				//デバイストークンなどAPI送信をリトライする
				new StartApplication();
				StartCoroutine(StartApi());
    		})
		);
	}
	
	#endregion
	
	#region Start_To_Tutorial_Setting
	
	private void StartNext(){
		// Runs on 99_Loading when the previous scene was 01_Start with _startApplicationFixed
		// true, or when the stored next scene is 00_Tutorial; && groups before ||, so the 01_Start
		// case needs both parts.
		if(Application.loadedLevelName	 == "99_Loading" && (_beforeScene	== "01_Start" && _startApplicationFixed || _afterScene	== "00_Tutorial")){
			Debug.Log("TODO:次はチュートリアルか？既存ユーザー判定の処理！！");
			//スタートから来た際や、初回からのユーザーID修正
			string wkUserIdStr = Extention.CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
			// The stored id wins and is decrypted with AES256Cipher; if it is null or empty
			// StartApplication._userId is used, and if that is null too _userId keeps its old
			// value.
			if(wkUserIdStr != null && wkUserIdStr != string.Empty){
				_userId		=	new AES256Cipher().AES_decrypt(wkUserIdStr , "");
			}else if(StartApplication._userId != null){
				_userId		=	StartApplication._userId;
			}
			StartCoroutine(StartApi());
			return;
		}
	}
	
	//スタートAPI
	private IEnumerator StartApi(){
		// Sends the tutorial request and waits for TutorialApplication.success; tutorial_flag then
		// picks the path, and a value other than "0" or "1" ends the coroutine with no redirect.
		new TutorialApplication();
		while(TutorialApplication.success == false){yield return TutorialApplication.success;}
		if(TutorialApplication.UserTutorialLoadData.tutorial_flag == "0"){			//チュートリアルAPIが帰ってきて、一回目の場合
			// First-time user: the keys record 01_Start as previous and 00_Tutorial as next, and
			// the tutorial scene loads at once without any download.
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",	"01_Start");			//ローカルデータでの現在のシーン
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY",	"00_Tutorial");		//ローカルデータでの前のシーン
			SceneManager.NextSceneRedirect("00_Tutorial");
		}else if(TutorialApplication.UserTutorialLoadData.tutorial_flag == "1"){														//二回目以降の場合
			// Returning user: the progress indicator is shown and the tutorial-type extra contents
			// (API_USE_TYPE.FOR_TUTORIAL as a string) are requested before waiting on
			// ContentsDownloadApplication.success.
			progress.SetActive(true);
			ContentsDownloadApplication._useTypeId	=	((int)CommonDefine.API_USE_TYPE.FOR_TUTORIAL)	.ToString();	//Type3のチュートリアル時の追加素材取得
			new ContentsDownloadApplication();
			
			while(ContentsDownloadApplication.success == false){yield return ContentsDownloadApplication.success;}
			
			string	nextScene	=	"03_MainQuest";
			// Defaults to 03_MainQuest; gacha_flag "1" together with StartApplication._apply "0"
			// picks 06_Gacha.
			if(TutorialApplication.UserTutorialLoadData.gacha_flag == "1" && StartApplication._apply == "0"){
				nextScene	=	"06_Gacha";
			}
			
			Debug.Log("Start After Scene : " + nextScene);
			// redirectOnly false stores 00_Tutorial and nextScene as the scene keys and reloads
			// 99_Loading, so the next Start routes on them; e.g. with 06_Gacha, NextToGacha runs
			// and NextToQuest's tutorial case fails because the next scene is 06_Gacha.
			// isSoundCreate true also builds the sound setup.
			StartCoroutine(ContentsDownloadFinishToRedirect(ContentsDownloadApplication.ContentsDownloadData.contents_list, false , "99_Loading", "00_Tutorial", nextScene , true));
		}
	}
	
	#endregion
	
	#region To_Quest_Setting
	
	//遷移先がクエスト画面の場合の分岐処理
	private void NextToQuest(){
		//チュートリアル・スタートから来た場合も（ガシャへ送られた場合を除く）
		if(Application.loadedLevelName == "99_Loading" && _afterScene == "03_MainQuest"||_beforeScene	== "00_Tutorial" && _afterScene != "06_Gacha"){
			// Reached when (the level is 99_Loading and the next scene is 03_MainQuest) or (the
			// previous scene is 00_Tutorial and the next is not 06_Gacha); the second case does
			// not test the loaded level, because && groups before ||.
			StartCoroutine(QuestMapApi());
			return;
		}
	}
	/// <summary>
	/// Reads the first login bonus entry after QuestsApplication.success turns true, so login_bonus
	/// needs at least one entry or the index throws.
	/// </summary>
	private IEnumerator QuestMapApi(){
		bool wkBool		= true;
		new QuestsApplication();
		
		while(QuestsApplication.success != wkBool){yield return QuestsApplication.success == wkBool;}
		// An unclaimed bonus (result "1") goes to 03_LoginBonusProduction instead of 03_MainQuest,
		// and _isLoadFin is cleared first so the download wait cannot pass on a leftover true.
		string tmp_loadKey;
		//クエスト画面から行って、消化前のログインボーナスがある場合
		if(ViewLogic.MainQuestViewManager.UserQuestLocalData.login_bonus[0].result == "1"){
			tmp_loadKey = "03_LoginBonusProduction";
			Helper.ContentDownloadEngine._isLoadFin = false;			//API再叩きの時にFlgをfalseに初期化しておく
		} else {
			tmp_loadKey = "03_MainQuest";
		}
		StartCoroutine(ContentsDownloadFinishToRedirect(ViewLogic.MainQuestViewManager.UserQuestLocalData.contents_list , true , tmp_loadKey));
	}
	
	#endregion
	#region To_DomesticAffairs_Setting
	//遷移先か内政画面の場合の分岐処理
	private void NextToDomesticAffairs(){
		// Like the other NextTo* tests, re-reads the next-scene key from PlayerPrefs instead of
		// using _afterScene, and acts only on 99_Loading.
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "07_DomesticAffairs"){
			StartCoroutine(DomesticAffairsApi());
			return;
		}
	}
	
	/// <summary>
	/// Pattern shared by the simple routes: build the request, poll its static success flag each
	/// frame, then download the returned contents_list and load the named scene; redirectOnly true
	/// leaves the scene keys as they are.
	/// </summary>
	private IEnumerator DomesticAffairsApi(){
		new DomesticAffairsApplication();
			
		while(DomesticAffairsApplication.success == false){yield return DomesticAffairsApplication.success;}
		StartCoroutine(ContentsDownloadFinishToRedirect(DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list , true, "07_DomesticAffairs"));
	}

	#endregion
	#region To_UserStatus_Setting
	//遷移先がユーザーステータス画面の場合の分岐処理
	private void NextToUserStatus(){
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "05_UserStatus"){
			StartCoroutine(UserStatusApi());
			return;
		}
	}
	
	private IEnumerator UserStatusApi(){
		new UserStatusApplication();
			
		while(UserStatusApplication.success == false){yield return UserStatusApplication.success;}
		StartCoroutine(ContentsDownloadFinishToRedirect(UserStatusViewManager.UserStatusLocalData.contents_list , true, "05_UserStatus"));
	}
	#endregion
	
	#region To_Strengthening_Setting
	//遷移先が強化合成ステータス画面の場合の分岐処理
	private void NextToStrengthening(){
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "08_Strengthening"){
			StartCoroutine(StrengtheningApi());
			return;
		}
	}
	
	/// <summary>
	/// The success flag lives on UserStrengthApplication, while the contents list comes from
	/// StrengtheningViewManager's local data.
	/// </summary>
	private IEnumerator StrengtheningApi(){
		new UserStrengthApplication();
		
		while(UserStrengthApplication.success == false){yield return UserStrengthApplication.success;}
		
		StartCoroutine(ContentsDownloadFinishToRedirect(StrengtheningViewManager._strengtheningLocalUserData.contents_list , true, "08_Strengthening"));
	}
	#endregion
	
	#region To_GachaProduction_Setting
	//遷移先がガシャ演出画面の場合の分岐処理
	private void NextToGacha(){
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "06_Gacha"){
			StartCoroutine(GachaApi());
			return;
		}
		
	}
	
	private IEnumerator GachaApi(){
		new GachaApplication(false);
		
		while(GachaApplication.success == false){yield return GachaApplication.success;}
		
		StartCoroutine(ContentsDownloadFinishToRedirect(GachaViewManager.UserGachaLocalData.contents_list , true, "06_Gacha"));
	}
	
	private void NextToGacheProduction(){
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "06_GachaProduction"){
			StartCoroutine(GachaProductionApi());
			return;
		}
	}
	
	/// <summary>
	/// The contents list is read from GachaProductionApplication itself rather than from a view
	/// manager.
	/// </summary>
	private IEnumerator GachaProductionApi(){
		new GachaProductionApplication();
		
		while(GachaProductionApplication.success == false){yield return GachaProductionApplication.success;}
		StartCoroutine(ContentsDownloadFinishToRedirect(GachaProductionApplication.UserGachaPullLocalData.contents_list , true, "06_GachaProduction"));
	}
	
	#endregion
	
	
	#region To_StoryBoard_Setting
	//遷移先がストーリーボード画面の場合の分岐処理
	private void NextToStoryBoard(){
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "02_StoryBoard"){
			StartCoroutine(StoryBoardApi());
			return;
		}
		
	}
	
	private IEnumerator StoryBoardApi(){
		new StoryBoardApplication();

		while(StoryBoardApplication.success == false){yield return StoryBoardApplication.success;}

		StartCoroutine(ContentsDownloadFinishToRedirect(StoryBoardApplication.StoryBoardLocalData.contents_list , true, "02_StoryBoard"));

	}
	#endregion
	
	#region To_QuestDungeon_Setting
	//遷移先がクエストダンジョン画面の場合の分岐処理
	private void NextToQuestDungeon(){
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "03_QuestDungeon"){
			StartCoroutine(QuestDungeonApi());
			return;
		}
	}
	/// <summary>
	/// On error code "9999" the server message is shown and nothing is downloaded; OK leads to
	/// QuestDungeonHttpErrorOk, which goes to 03_MainQuest. Other codes fall through to the
	/// download.
	/// </summary>
	private IEnumerator QuestDungeonApi(){
		new QuestDungeonApplication();
		
		while(QuestDungeonApplication.success == false){yield return QuestDungeonApplication.success;}
		if(QuestDungeonApplication._errorData != null && QuestDungeonApplication._errorData.errorCode == "9999"){
			string message	=	QuestDungeonApplication._errorData.errorMsg;
			NguiPopupHelper	helper	= new NguiPopupHelper();
			helper.CommonPopUpHelper("クエスト確認", message, base.gameObject, base.gameObject, "QuestDungeonHttpErrorOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			yield break;
		}

		StartCoroutine(ContentsDownloadFinishToRedirect(QuestDungeonApplication._localData.contents_list , true, "03_QuestDungeon"));
	}
	
	/// <summary>
	/// OK handler shared by the dungeon, event dungeon, arena and scratch board error popups.
	/// </summary>
	public void QuestDungeonHttpErrorOk(){
		SceneManager.NextSceneRedirect("03_MainQuest");
	}
	#endregion
	#region To_EventQuestDungeon_Setting
	//遷移先がイベントクエストダンジョン画面の場合の分岐処理
	private void NextToEventQuestDungeon(){
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "03_QuestDungeonEvent"){
			StartCoroutine(EventQuestDungeonApi());
			return;
		}
	}
	/// <summary>
	/// Same "9999" handling as QuestDungeonApi, tested on EventQuestDungeonApplication._errorData.
	/// </summary>
	private IEnumerator EventQuestDungeonApi(){
		new EventQuestDungeonApplication();
		
		while(EventQuestDungeonApplication.success == false){yield return EventQuestDungeonApplication.success;}
		if(EventQuestDungeonApplication._errorData != null && EventQuestDungeonApplication._errorData.errorCode == "9999"){
			string message	=	EventQuestDungeonApplication._errorData.errorMsg;
			NguiPopupHelper	helper	= new NguiPopupHelper();
			helper.CommonPopUpHelper("クエスト確認", message, base.gameObject, base.gameObject, "QuestDungeonHttpErrorOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			yield break;
		}

		StartCoroutine(ContentsDownloadFinishToRedirect(QuestDungeonApplication._localData.contents_list , true, "03_QuestDungeon"));
	}
	#endregion
	
	#region To_Friend_Setting
	//遷移先がフレンド画面の場合の分岐処理
	private void NextToFriend(){
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "10_Friend"){
			StartCoroutine(UserFriendApi());
			return;
		}
	}
	private IEnumerator UserFriendApi(){
		new UserFriendApplication();
		
		while(UserFriendApplication.success == false){yield return UserFriendApplication.success;}

		StartCoroutine(ContentsDownloadFinishToRedirect(UserFriendViewManager.UserFriendLocalData.contents_list , true, "10_Friend"));
	}
	#endregion
	
	#region To_Battle_Setting
	//遷移先がバトル画面の場合の分岐処理
	private void NextToBattle(){
		// Unlike the other routes, this one builds BattleApplication without waiting or
		// downloading and clears BattleView._fromRaid.
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "04_Battle"){
			new BattleApplication();
			BattleView._fromRaid = false;
			return;
		}
	}
	
	#endregion
	
	#region To_RaidBoss_Setting
	//遷移先がレイドボス画面の場合の分岐処理
	private void NextToRaidBoss(){
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "09_RaidBoss"){
			StartCoroutine(RaidBossApi());
			return;
		}
	}
	/// <summary>
	/// Polls RaidBossApplication._success instead of a success field; the loop works the same way.
	/// </summary>
	private IEnumerator RaidBossApi(){
		new RaidBossApplication();
		
		while(RaidBossApplication._success == false){yield return RaidBossApplication._success;}

		StartCoroutine(ContentsDownloadFinishToRedirect(RaidBossViewManager._raidBossLocalData.contents_list , true, "09_RaidBoss"));
	}
	
	private void NextToRaidBossBattle(){
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "09_RaidBattle"){
			// RaidBossStartApi is started only after a 0.2 s delay.
			StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.2f,() => {
				StartCoroutine(RaidBossStartApi());
			}));
			return;
		}
	}
	/// <summary>
	/// Sends no request of its own: it downloads the list already held in
	/// RaidBossStartApplication._localData and loads 04_Battle; the trailing yield null only makes
	/// this a coroutine.
	/// </summary>
	private IEnumerator RaidBossStartApi(){
		
		//リソースダウンロード
		StartCoroutine(ContentsDownloadFinishToRedirect(RaidBossStartApplication._localData.contents_list , true, "04_Battle"));
		yield return null;
	}
	
	/// <summary>
	/// Records the current level as previous and 09_RaidBoss as next, then loads 99_Loading, so the
	/// next Start runs NextToRaidBoss.
	/// </summary>
	public void RaidBattleStartDialog(){
		//API書き込み
		Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",	Application.loadedLevelName);			//ローカルデータでの現在のシーン
		Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY",	"09_RaidBoss");				//ローカルデータでの前のシーン
		SceneManager.NextSceneRedirect("99_Loading");
	}
	
	#endregion
	#region To_BattleArena_Setting
	//遷移先がバトルアリーナ画面の場合の分岐処理
	private void NextToBattleArena(){
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "12_BattleArena"){
			StartCoroutine(BattleArenaApi());
			return;
		}
	}
	private IEnumerator BattleArenaApi(){
		new BattleArenaApplication();
		
		while(BattleArenaApplication._success == false){yield return BattleArenaApplication._success;}
		// Any error data, whatever its code, shows the server message and stops; unlike the
		// dungeon routes there is no "9999" test.
		if(BattleArenaApplication._errorData != null){
			NguiPopupHelper	helper	= new NguiPopupHelper();
			helper.CommonPopUpHelper("確認", BattleArenaApplication._errorData.errorMsg, base.gameObject, base.gameObject, "QuestDungeonHttpErrorOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			yield break;
		}

		StartCoroutine(ContentsDownloadFinishToRedirect(BattleArenaViewManager._userArenaLocalData.contents_list , true, "12_BattleArena"));
	}
	
	private void NextToArenaStart(){
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "12_ArenaStart"){
			StartCoroutine(BattleArenaStartApi());
			return;
		}
	}
	/// <summary>
	/// An error here offers retry or exit instead of a fixed redirect: input on the NguiCamera
	/// camera is turned off, and a two-choice popup names HttpErrorOkButton and
	/// HttpErrorCancelButton as its handlers.
	/// </summary>
	private IEnumerator BattleArenaStartApi(){
		new BattleArenaStartApplication();
		
		while(BattleArenaStartApplication._success == false){yield return BattleArenaStartApplication._success;}
		if(BattleArenaStartApplication._errorData == null){
			//リソースダウンロード
			StartCoroutine(ContentsDownloadFinishToRedirect(QuestDungeonApplication._localData.contents_list , true, "04_Battle"));
		}else{
			//Httpエラーが帰ってきたかの判定
			GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
			
			GameObject		instance	= base.gameObject;
			string			popupType	= "2_PopUp2Choice";
			string			massageTitle= "確認";
			
			NguiPopupHelper	helper		= new NguiPopupHelper();
			helper.CommonPopUpHelper(
				massageTitle, 
				BattleArenaStartApplication._errorData.errorMsg, 
				instance, 
				null, 
				"HttpErrorOkButton", 
				"HttpErrorCancelButton", 
				popupType,
				"O K",
				"キャンセル",
				NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING
					);
		}
	}
	
	/// <summary>
	///Httpエラー後のコールバック
	/// </summary>
	public void HttpErrorOkButton(){
		// Plays a cue and reruns BattleArenaStartApi, which builds a fresh
		// BattleArenaStartApplication, so the popup returns each time the request fails.
		CriSoundManager.sePlayCue(9101);
		StartCoroutine(BattleArenaStartApi());
	}
	/// <summary>
	/// Plays a cue and loads 01_Start without changing the scene keys.
	/// </summary>
	public void HttpErrorCancelButton(){
		CriSoundManager.sePlayCue(9106);
		Debug.Log("スタート画面に戻る");
		SceneManager.NextSceneRedirect("01_Start");
	}
	#endregion
	#region To_ScratchBoard_Setting
	//遷移先がカード問わせ画面の場合の分岐処理
	private void NextToScratchBoard(){
		string wkAfterScene		=	Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY");
		if(Application.loadedLevelName == "99_Loading" && wkAfterScene == "13_ScratchBoard"){
			StartCoroutine(ScratchBoardApi());
			return;
		}
	}
	private IEnumerator ScratchBoardApi(){
		new ScratchBoardApplication();
		
		while(ScratchBoardApplication._success == false){yield return ScratchBoardApplication._success;}
		// Same rule as BattleArenaApi: any error data shows the message popup and ends the
		// coroutine.
		if(ScratchBoardApplication._errorData != null){
			NguiPopupHelper	helper	= new NguiPopupHelper();
			helper.CommonPopUpHelper("確認", ScratchBoardApplication._errorData.errorMsg, base.gameObject, base.gameObject, "QuestDungeonHttpErrorOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			yield break;
		}
		
		StartCoroutine(ContentsDownloadFinishToRedirect(ScratchBoardViewManager.UserBoardLocalData.contents_list , true, "13_ScratchBoard"));
	}
	#endregion
	
	/// <summary>
	/// Copies each file named in AndroidStreamingAssets.files from the streaming assets folder to
	/// persistentDataPath/../Library/Assets, keeping its relative path; files already there are
	/// skipped, so a repeated first load only fills in what is missing.
	/// </summary>
	private void createStreamingAssets(){
		// 保存先のディレクトリがなければ作成する
		string srcPath = Application.streamingAssetsPath;
		string[]	strPath	=	AndroidStreamingAssets.files;
		string dstPath = Application.persistentDataPath + "/../Library/Assets";
		
		
		// File.Exists is false for a folder, so CreateDirectory runs every time; it returns
		// without error when the folder already exists.
		if(File.Exists (dstPath) == false){
			Directory.CreateDirectory(dstPath);
		}
		string	srcfil	= string.Empty;
		
		foreach(var itm in strPath){
		
			srcfil	= Path.Combine(srcPath, itm);
			Debug.Log("file path : " + srcfil);
			// e.g. an entry "sub/a.dat" maps to persistentDataPath/../Library/Assets/sub/a.dat,
			// and the sub folder is created before copying.
			string dstfil = Path.Combine(dstPath, itm);
			
			string dstdir = Path.GetDirectoryName(dstfil);
			
			if(File.Exists(dstdir) == false)
				Directory.CreateDirectory(dstdir);
			
			if(File.Exists(dstfil) == false){
				// Each missing file gets its own coroutine, so copies run side by side and may
				// finish after Start returns.
				StartCoroutine(WwwLoad(srcfil, dstfil));
			}
			
		}

	}
	
	/// <summary>
	///上記のフォルダの生成用コールバック
	/// </summary>
	private IEnumerator WwwLoad(string fromPath, string toPath){
		// Reading through WWW lets streaming assets be read even when they sit inside the packed
		// Android app, where System.IO cannot reach them.
		WWW www = new WWW(fromPath);
		yield return www;
		// Written only after the request has finished; the target folder was created by
		// createStreamingAssets.
		File.WriteAllBytes(toPath, www.bytes);
	}
	
	/// <summary>
	///コンテンツのダウンロード後に指定したシーンへ遷移する
	/// </summary>
	private IEnumerator ContentsDownloadFinishToRedirect(List<ContentsEntity.Contents> contentsList, bool redirectOnly, string loadKey, string beforeKey = null, string afterKey = null , bool isSoundCreate = false){
		//ContentDownloadEngineのダウンロード処理を呼び出し
		Debug.Log("ダウンロード開始");
		// Completion is read from the static ContentDownloadEngine._isLoadFin, not from this call,
		// so that flag is shared by every caller.
		this._tDEngine.MultipleDownload(contentsList , false);
		//ダウンロードが終了するまで待機
		Debug.Log("ダウンロード待ち開始");
		while(Helper.ContentDownloadEngine._isLoadFin == false){yield return Helper.ContentDownloadEngine._isLoadFin;}
		// Cleared right after the wait so the next download, here or in a later scene, waits for
		// its own completion instead of passing at once.
		Helper.ContentDownloadEngine._isLoadFin = false;
		Debug.Log("ダウンロード待ち終了" + Helper.ContentDownloadEngine._isLoadFin);
		// Set true just before it is tested, so the redirect happens each time the wait ends.
		_contentsFinishFlag		=	true;
		if(isSoundCreate){
			// Always reads ContentsDownloadApplication's list, not contentsList; StartApi is the
			// only caller that passes isSoundCreate true.
			CriSoundManager.createCriWareSetting(ContentsDownloadApplication.ContentsDownloadData.contents_list);
		}
		//ダウンロード対象が全て終了したか
		if(redirectOnly == false){
			// With redirectOnly false both scene keys take the caller's beforeKey and afterKey
			// before loadKey loads; StartApi relies on this to reload 99_Loading toward its chosen
			// next scene.
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",	beforeKey);			//ローカルデータでの現在のシーン
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY",	afterKey);			//ローカルデータでの前のシーン
		}
		Debug.Log("ダウンロード結果:" + _contentsFinishFlag);
		if(_contentsFinishFlag){
			//ダウンロード終了後、指定したシーンへ遷移する
			SceneManager.NextSceneRedirect(loadKey);
		}
		
	}
	
}
