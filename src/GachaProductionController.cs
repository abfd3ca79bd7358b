/*
 * Drives the gacha result presentation by reading the static pull result, queuing the intro movies
 * on one CriMana player and preloading the splash. It then advances through its stages from
 * Update, which polls movie status, and from OnGachaTap, which handles taps. A single pull goes
 * from intro to splash with unit background, burst and rarity movies plus the character and weapon
 * sprites, and a further tap opens GachaResultView. A multi-pull goes from intro to splash to
 * GachaResultListView, and the public OnDetailPlay replays one entry, returning when the rarity
 * movie ends or on tap. SetGachaData picks the pulled unit and weapon at an index, and
 * SetUsmSetting prepares the matching movies into shared PlayInfo fields that the play and stop
 * helpers read.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CriMana;
using Api;
using static Api.ContentsEntity;
using Extention;
using Helper;
using ViewLogic;

/// <summary>
/// Singleton MonoBehaviour whose state lives in instance fields plus the static
/// UserGachaPullLocalData, which must be filled before this scene starts.
/// </summary>
public class GachaProductionController : SingletonMonoBehaviourFast<GachaProductionController>
{
	/**
     * Unity上記設定部分
     */
	#region VIEW CONFIGCLASS

	[SerializeField]
	private GameObject playerGroup = null;
	/// <summary>
	/// Plays the queued intro movies; after the intro ends or is skipped it is destroyed and the
	/// field set to null, which the later null checks rely on.
	/// </summary>
	[SerializeField]
	private GameObject firstMoviePlayer = null;
	/// <summary>
	/// Receives the splash movie, prepared in Start and started each time a result is revealed.
	/// </summary>
	[SerializeField]
	private GameObject splashPlayer = null;
	/// <summary>
	/// Receives the attribute burst movie, which is played only while isWeaponBg is true.
	/// </summary>
	[SerializeField]
	private GameObject burstPlayer = null;
	/// <summary>
	/// Besides showing rarity, the end of this player's movie is what Update watches to return from
	/// a multi-pull detail replay to the list.
	/// </summary>
	[SerializeField]
	private GameObject rarityPlayer = null;
	/// <summary>
	/// Moved together with rarityPlayer in backgroundDispaly.
	/// </summary>
	[SerializeField]
	private GameObject rarityAddPlayer = null;
	[SerializeField]
	private GameObject unitBgPlayer = null;
	/// <summary>
	/// The intro background plays on unitBgPlayer; backgroundDispaly stops it and starts this loop
	/// in its place.
	/// </summary>
	[SerializeField]
	private GameObject unitBgLoopPlayer = null;
	/// <summary>
	/// Weapon background pair, used only for gacha type 1 and only while isWeaponBg is true.
	/// </summary>
	[SerializeField]
	private GameObject weaponBgPlayer = null;
	[SerializeField]
	private GameObject weaponBgLoopPlayer = null;

	/// <summary>
	/// SpriteRenderer for the unit, or for the weapon when the pull has no units.
	/// </summary>
	[SerializeField]
	private GameObject characterObj = null;
	[SerializeField]
	private GameObject weaponObj = null;

	/// <summary>
	/// Single-pull result screen, initialised with the whole pull data.
	/// </summary>
	[SerializeField]
	private GameObject _gachaResult = null;
	/// <summary>
	/// Multi-pull result list, shown after the intro and again after each detail replay.
	/// </summary>
	[SerializeField]
	private GameObject _gachaResultList = null;
	/// <summary>
	/// Loading overlay, hidden once the intro is ready to start.
	/// </summary>
	[SerializeField]
	private GameObject _loadingManaplayer = null;
	#endregion
	/**
     * Unity上での処理、列挙処理
     */
	#region VOID & IEnumerator
	public static GachaPullEntity.GachaPull UserGachaPullLocalData;
	
	/// <summary>
	/// Player of firstMoviePlayer, polled by Update to drive the intro. The reference is kept after
	/// that object is destroyed; playNo being above 0 is what stops its PlayEnd branch from running
	/// again.
	/// </summary>
	private CriMana.Player criManaPlayer;
	/// <summary>
	/// Kept disabled until the intro reaches Ready, so nothing is drawn before playback starts.
	/// </summary>
	private MeshRenderer meshRenderer;

	/**
	 *
	 * 演出
	 */
	/// <summary>
	/// Start
	/// </summary>
	/// <returns></returns>
	IEnumerator Start()
	{
        // Without pull data there is nothing to show, so the current scene name is stored under
        // both queue keys and the loading scene is opened instead.
        if (UserGachaPullLocalData == null)
        {
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", Application.loadedLevelName);
            SceneManager.NextSceneRedirect("99_Loading");
            yield break;
        }

		// Both values arrive as strings and int.Parse throws on non-numeric text. Example:
		// exec_count "10" gives maxCount 9.
		gachaTypeId = int.Parse(UserGachaPullLocalData.gacha_type_id);
		maxCount = int.Parse(UserGachaPullLocalData.exec_count) - 1;
		tapFlag = false;
		isOpeningDisplay = false;
		isResultDisplay = false;

		// Reads the Android SDK level through Build.VERSION.SDK_INT.
		AndroidJavaClass cls = new AndroidJavaClass("android.os.Build$VERSION");
		int apiLevel = cls.GetStatic<int>("SDK_INT");

		// API levels 14 to 16 turn off the weapon backgrounds and the burst movie, since both are
		// gated on isWeaponBg.
		if (14 <= apiLevel && apiLevel < 17)
		{
			isWeaponBg = false;
		}
		// Sound is set up from the contents list here, before any cue is played below or in
		// Update.
		CriSoundEffectManager.createCriWareSetting(UserGachaPullLocalData.contents_list);
		//最初演出に表示されるアイコン
		criManaPlayer = firstMoviePlayer.GetComponent<CriManaMovieController>().player;
		meshRenderer = firstMoviePlayer.GetComponent<MeshRenderer>();
		meshRenderer.enabled = false;
		//***最初演出はエンジンAPIでセット。再生させるのは、通常演出と同じ***//
		sceneList = new List<PlayInfo>();

		// Each content whose org_name equals a gacha_usm file_name becomes one intro entry, so
		// order follows contents_list and a name listed twice in gacha_usm yields two entries.
		// cue_id and voice_id must parse as integers.
		foreach (Contents cntents in UserGachaPullLocalData.contents_list)
		{
			foreach (GachaPullEntity.GachaUsm gachaUsmList in UserGachaPullLocalData.gacha_usm)
			{
				if (cntents.org_name == gachaUsmList.file_name)
				{
					PlayInfo playInfo = new PlayInfo();
					playInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					playInfo.orgName = cntents.org_name;
					playInfo.cueId = int.Parse(gachaUsmList.cue_id);
					playInfo.voiceId = int.Parse(gachaUsmList.voice_id);
					playInfo.gameObject = firstMoviePlayer;

					sceneList.Add(playInfo);
				}
			}
		}
		Debug.Log("演出再生数 : " + sceneList.Count);

		// With no matches the player is never prepared, so Update never sees Ready and tapFlag
		// stays false.
		if (sceneList.Count != 0)
		{
			PlayMovieList(sceneList);
		}

		/*
		 * 通常演出
		 */
		foreach (Contents cntents in UserGachaPullLocalData.contents_list)
		{
			// Only the first splash entry is used; it is prepared now so it can start at once when
			// a result is revealed.
			if (cntents.org_name == "gacha_result_splash.usm")
			{
				splashInfo = new PlayInfo();
				splashInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
				splashInfo.orgName = cntents.org_name;
				splashInfo.cueId = 0;
				splashInfo.voiceId = 0;
				splashInfo.gameObject = splashPlayer;
				SetMovie(splashInfo);
				break;
			}
		}

		yield break;
	}

	/// <summary>
	/// フレーム毎の処理
	/// </summary>
	void Update()
	{
		// Guarded because Start may have exited early, leaving criManaPlayer null.
		if (criManaPlayer != null)
		{
			if (criManaPlayer.status == CriMana.Player.Status.Ready)
			{
				// playNo is 0 only during the intro; this branch starts playback once the whole
				// queued list is prepared.
				if (playNo == 0) {
					Debug.Log("Ready to Display" + sceneList[playNo].orgName);
					if (_loadingManaplayer.activeSelf)
					{
						_loadingManaplayer.SetActive(false);
					}
					criManaPlayer.Start();
					meshRenderer.enabled = true;

					// A cueId or voiceId of 0 means no sound.
					if (sceneList[playNo].cueId != 0)
					{
						Debug.Log("Scene Sound : " + sceneList[playNo].cueId);
						CriSoundEffectManager.seGachaPlayCue(sceneList[playNo].cueId);
					}

					if (sceneList[playNo].voiceId != 0) {
						Debug.Log("Lili voice : " + sceneList[playNo].voiceId);
					
						// The voice starts 0.3 s later; the lambda reads playNo when it runs, so
						// the range check guards against the value having changed.
						StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke(0.3f, ()=> {
							if (playNo <= sceneList.Count-1)
							{
								CriSoundEffectManager.seGachaPlayCue(sceneList[playNo].voiceId);
							}
						}));

							
					}

					// From here a tap may skip the intro, and firstPlayFlag lets the PlayEnd
					// branch act.
					tapFlag = true;
					firstPlayFlag = true;
				}
			}
			else if(criManaPlayer.status == CriMana.Player.Status.PlayEnd && firstPlayFlag)
			{
				// exec_count is compared as a string, so only exactly "1" counts as a single pull.
				if(UserGachaPullLocalData.exec_count == "1")
				{
					// Same steps as the single-pull skip in OnGachaTap. Whichever runs first
					// raises playNo to 1, which keeps this branch from repeating while the status
					// stays PlayEnd.
					if (playNo == 0) {
						firstReadyDisplay(true);
						if (firstMoviePlayer != null) {
							firstMoviePlayer.SetActive(false);
							firstMoviePlayer.GetComponent<CriManaMovieController>().Stop();
							// Destroyed after 0.5 s; nulling the field makes the other skip paths
							// pass over it.
							Destroy(firstMoviePlayer, 0.5f);
							firstMoviePlayer = null;
						}
						backgroundDispaly(true);
						if (gachaTypeId == 1 || gachaTypeId == 2) {   
							Debug.Log("Unit voice : " + unitId + " / " + sceneList[playNo].voiceId);
							CriSoundEffectManager.unitVoicePlayCue(unitId, unitVoiceId);
						}
						PlayMovie(splashInfo);
						// Cue 9300 accompanies every splash start in this class.
						CriSoundEffectManager.seGachaPlayCue(9300);
						playNo++;
						tapFlag = true;
					}
				}
				else
				{
					// Multi-pull goes straight from splash to the result list, whose taps are
					// routed through isResultDisplay.
					if (playNo == 0)
					{
						if (firstMoviePlayer != null)
						{
							firstMoviePlayer.SetActive(false);
							firstMoviePlayer.GetComponent<CriManaMovieController>().Stop();
							Destroy(firstMoviePlayer, 0.5f);
							firstMoviePlayer = null;
						}
						PlayMovie(splashInfo);
						CriSoundEffectManager.seGachaPlayCue(9300);
						playNo++;
						loopResultDisplay();
					}
				}
			}
		}

		// Handles the return from a multi-pull detail replay started by OnDetailPlay.
		if(rarityPlayer != null)
		{
			if (UserGachaPullLocalData.exec_count != "1")
			{
				if (autoNextFlag == true)
				{
					if (rarityPlayer.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.PlayEnd)
					{
						Debug.Log("連ガチャ結果画面復帰 Auto");
						// Cleared at once so the 1.5 s return is scheduled only once, although
						// PlayEnd persists across frames.
						autoNextFlag = false;
						tapFlag = false;
						StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke(1.5f, () =>
						{
							OnDetailPlayFinish();
							_gachaResultList.SetActive(true);
							_gachaResultList.GetComponent<GachaResultListView>().ReplayResult(false);

						}));
					}
				}
			}
		}
	}

	/// <summary>
	/// Tap handler that acts only on selections. Outside the result list a tap needs tapFlag, which
	/// is cleared first so further taps are ignored until the next stage sets it again.
	/// </summary>
	void OnGachaTap(TapGesture gesture)
	{
		if (gesture.Selection)
		{
			if (!isResultDisplay)
			{
				if (tapFlag)
				{
					tapFlag = false;

					// Before the opening is shown, a tap skips the rest of the intro using the
					// same steps Update runs when the intro ends.
					if (!isOpeningDisplay)
					{
						if (UserGachaPullLocalData.exec_count == "1")
						{
							Debug.Log("1連ガチャ-取得内容表示演出");
							//監督からの指示で、1連はタップで結果結果表示演出を再生する形に変更
							firstReadyDisplay(true);
							backgroundDispaly(true);
							if (gachaTypeId == 1 || gachaTypeId == 2) {
								Debug.Log("Unit voice : " + unitId + " / " + sceneList[playNo].voiceId);
								CriSoundEffectManager.unitVoicePlayCue(unitId, unitVoiceId);
							}

							if (firstMoviePlayer != null)
							{
								firstMoviePlayer.SetActive(false);
								firstMoviePlayer.GetComponent<CriManaMovieController>().Stop();
								Destroy(firstMoviePlayer, 0.5f);
								firstMoviePlayer = null;
							}

								PlayMovie(splashInfo);
								CriSoundEffectManager.seGachaPlayCue(9300);
								playNo++;
								// Set again so the next tap, now with isOpeningDisplay true, opens
								// the result screen.
								tapFlag = true;
						}
						else
						{
							//最初の演出を解除
							if (firstMoviePlayer != null)
							{
								firstMoviePlayer.SetActive(false);
								firstMoviePlayer.GetComponent<CriManaMovieController>().Stop();
								Destroy(firstMoviePlayer, 0.5f);
								firstMoviePlayer = null;
							}
							PlayMovie(splashInfo);
							CriSoundEffectManager.seGachaPlayCue(9300);
							playNo++;
							//splashが終わったらloop演出が再生されるのでタップ処理はできない様に設定
							loopResultDisplay();
						}
					}
					else
					{
						if (UserGachaPullLocalData.exec_count == "1")
						{
							// Opens only once, since an active _gachaResult blocks a second open.
							if (!_gachaResult.activeSelf)
							{
								Debug.Log("1連ガチャ結果画面表示");
								tapFlag = false;
								isResultDisplay = true;

								characterObj.SetActive(false);
								weaponObj.SetActive(false);
								StopMovie(unitBgInfo);
								DisableWeaponBgPlayer();
								_gachaResult.SetActive(true);
								_gachaResult.GetComponent<GachaResultView>().Init(UserGachaPullLocalData);
								// Removes the unit cue sheet registered in SetGachaData one second
								// later.
								StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke(1f, () =>
								{
									CriSoundEffectManager.removeUnitCueSheet(unitId);
								}));
							}
						}
					}
				}
			}
			else 
			{
				// In the result list every multi-pull tap calls ReplayResult(true). During a
				// detail replay (tapFlag set by OnDetailPlay, list hidden), the tap also cancels
				// the automatic return and shows the list.
				if(UserGachaPullLocalData.exec_count != "1")
				{
					if(tapFlag && !_gachaResultList.activeSelf)
					{
						Debug.Log("連ガチャ結果画面復帰 Tap");
						autoNextFlag = false;
						tapFlag = false;
						_gachaResultList.SetActive(true);
						_gachaResultList.GetComponent<GachaResultListView>().ReplayResult(true);
					}
					else
					{
						_gachaResultList.GetComponent<GachaResultListView>().ReplayResult(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Replays one multi-pull entry; setlistCount indexes unit_list and weapon_list in
	/// SetGachaData, so 3 shows the fourth entry. firstReadyDisplay(false) skips its own
	/// SetGachaData(listCount) so the chosen entry is not overwritten. tapFlag allows an early
	/// return by tap, and autoNextFlag makes Update return when the rarity movie ends.
	/// </summary>
	public void OnDetailPlay(int setlistCount)
	{
		Debug.Log("OnDetailPlay");
		tapFlag = false;
		_gachaResultList.SetActive(false);
		SetGachaData(setlistCount);
		voicePlay = true;
		firstReadyDisplay(false);
		backgroundDispaly(true);
        if (gachaTypeId == 1 || gachaTypeId == 2) {
            CriSoundEffectManager.unitVoicePlayCue(unitId, unitVoiceId);
        }
		voicePlay = false;
		tapFlag = true;
		PlayMovie(splashInfo);
		CriSoundEffectManager.seGachaPlayCue(9300);
		autoNextFlag = true;
	}

	/// <summary>
	/// 連戻り
	/// </summary>
	public void OnDetailPlayFinish()
	{
		// StopMovie ignores null infos, so movies never prepared are skipped. The weapon pair is
		// stopped whenever isWeaponBg is set, whatever the gacha type.
		StopMovie(unitBgInfo);
		StopMovie(unitBgLoopInfo);
		if (isWeaponBg)
		{
			StopMovie(weaponBgInfo);
			StopMovie(weaponBgLoopInfo);
		}
	}

	/**
	 * メソッド
	 */
	#region Method

	private void PlayMovieList(List<PlayInfo> list)
	{
		// Queues every found file on the single intro player and prepares once at the end; Update
		// starts playback when the status reaches Ready.
		string fullPath = string.Empty;
		for (int i = 0; i < list.Count; i++)
		{
			PlayInfo playInfo = list[i];
			fullPath = string.Format("{0}{1}", StreamingAssetsHelper.GetDownLoadPath(), playInfo.filePath);

			if (!File.Exists(fullPath))
			{
				Debug.LogError("File not found : " + fullPath);
			}
			else
			{
				Debug.Log("File : " + fullPath);
				// The mode follows the list index rather than the first file found, so if the
				// first file is missing the later ones are still added with Append.
				if (i == 0)
				{
					criManaPlayer.SetFile(null, fullPath, CriMana.Player.SetMode.New);
				}
				else
				{
					bool result = criManaPlayer.SetFile(null, fullPath, CriMana.Player.SetMode.Append);
					if (!result)
					{
						Debug.LogError("No SetFile : " + fullPath);
					}
				}
			}
		}
		criManaPlayer.Prepare();
	}

	/// <summary>
	/// Loads a movie into the PlayInfo's own player and prepares it without starting; PlayMovie
	/// starts it later. A null path or missing file is only logged.
	/// </summary>
	private void SetMovie(PlayInfo playInfo)
	{
		if (playInfo.filePath != null)
		{
			Debug.Log("Player Name : " + playInfo.gameObject.name);
			Debug.Log("Play FileName : " + playInfo.filePath);
			string fullPath = string.Format("{0}{1}", StreamingAssetsHelper.GetDownLoadPath(), playInfo.filePath);

			if (!File.Exists(fullPath))
			{
				Debug.LogError("File not found : " + fullPath);
			}
			else
			{
				var player = playInfo.gameObject.GetComponent<CriManaMovieController>().player;
				player.SetFile(null, fullPath, CriMana.Player.SetMode.New);
				player.Prepare();
			}
		}
		else
		{
			Debug.LogError("PlayMovie - FilePath not found");
		}
	}

	/// <summary>
	/// Null-safe, so callers can pass movies that were never set up, such as the weapon backgrounds
	/// when isWeaponBg is false.
	/// </summary>
	private void PlayMovie(PlayInfo playInfo)
	{
		if (playInfo != null)
		{
			playInfo.gameObject.GetComponent<CriManaMovieController>().player.Start();
			playInfo.gameObject.GetComponent<MeshRenderer>().enabled = true;
		}
	}

	/// <summary>
	/// Hides the renderer before stopping; null infos are ignored.
	/// </summary>
	private void StopMovie(PlayInfo playInfo)
	{
		if (playInfo != null)
		{
			playInfo.gameObject.GetComponent<MeshRenderer>().enabled = false;
			playInfo.gameObject.GetComponent<CriManaMovieController>().player.Stop();
		}
	}

	/// <summary>
	/// Marks the opening as shown, which routes the next single-pull tap to the result screen.
	/// listCount never changes in this class, so isSet loads entry 0. The weapon background joins
	/// the unit background only for type 1 with isWeaponBg.
	/// </summary>
	private void firstReadyDisplay(bool isSet = true)
	{
		Debug.Log("Opening Last Play");
		isOpeningDisplay = true;
		if(isSet)
			SetGachaData(listCount);
		PlayMovie(unitBgInfo);
		if (gachaTypeId == 1)
		{
			if (isWeaponBg)
			{
				PlayMovie(weaponBgInfo);
			}
		}
		characterObj.SetActive(true);
		weaponObj.SetActive(true);
	}

	/// <summary>
	/// Switches to the multi-pull list; tapFlag false and isResultDisplay true send later taps to
	/// the list branch of OnGachaTap.
	/// </summary>
	private void loopResultDisplay()
	{
		tapFlag = false;
		isResultDisplay = true;
		_gachaResultList.SetActive(true);
		_gachaResultList.GetComponent<GachaResultListView>().Init();
	}

	/// <summary>
	/// Swaps the intro backgrounds for their loops, plays the burst when asked and isWeaponBg is
	/// set, then plays both rarity movies. The rarity players move to y 0.3 only for a single pull
	/// without burst where unit_list or weapon_list is empty.
	/// </summary>
	private void backgroundDispaly(bool isBurstPlay)
	{
		StopMovie(unitBgInfo);
		PlayMovie(unitBgLoopInfo);
		if (gachaTypeId == 1)
		{
			if (isWeaponBg)
			{
				StopMovie(weaponBgInfo);
				PlayMovie(weaponBgLoopInfo);
			}
		}

		if (isBurstPlay)
		{
			//***bustはバックグラウンドPlayMovie処理とは無関係に再生されるよう変更***//
			if (isWeaponBg)
			{
				PlayMovie(burstInfo);
			}
		}
		//***1連の場合はレアリティ演出を上にずらす***//
		if (UserGachaPullLocalData.exec_count == "1" && !isBurstPlay)
		{
			if (UserGachaPullLocalData.unit_list.Count == 0 || UserGachaPullLocalData.weapon_list.Count == 0)
			{
				rarityPlayer.transform.localPosition = new Vector3(rarityPlayer.transform.localPosition.x, 0.3f,
					rarityPlayer.transform.localPosition.z);
				rarityAddPlayer.transform.localPosition = new Vector3(rarityAddPlayer.transform.localPosition.x, 0.3f,
					rarityAddPlayer.transform.localPosition.z);
			}
		}
		PlayMovie(rarityInfo);
		PlayMovie(rarityAddInfo);
	}

	/// <summary>
	/// Stops both weapon background movies for type 1 while they are in use.
	/// </summary>
	private void DisableWeaponBgPlayer()
	{
		if (gachaTypeId == 1)
		{
			if (isWeaponBg)
			{
				StopMovie(weaponBgInfo);
				StopMovie(weaponBgLoopInfo);
			}
		}
	}

	/// <summary>
	/// Finds entry loadCount by counting through each list; an index past a list's end leaves that
	/// list's sprite and values unchanged. Example: loadCount 1 with two units and two weapons puts
	/// the second unit on characterObj and the second weapon on weaponObj. SetUsmSetting then
	/// prepares movies for the rarity and attribute stored here.
	/// </summary>
	void SetGachaData(int loadCount)
	{
		int pullCount = 0;
		foreach (GachaPullEntity.UnitList unitList in UserGachaPullLocalData.unit_list)
		{
			if (pullCount == loadCount)
			{
				SpriteRenderer spriteComponent = characterObj.GetComponent<SpriteRenderer>();
				Texture2D textue = ContentsHandler.UnitTextueMaterial
							(unitList.unit_id, 372.ToString(), UserGachaPullLocalData.contents_list,
							538, 694, 0, unitList.image_id);
				spriteComponent.sprite = Sprite.Create(textue, new Rect(0, 0, 538, 694), Vector2.zero);
				spriteComponent.sprite.name = unitList.image_id;
				// These fields pick the movies in SetUsmSetting and the voice played in Update,
				// OnGachaTap and OnDetailPlay.
				attribute_id = unitList.attribute_id;
				rarity = unitList.rarity;
				unitId = unitList.unit_id;
				unitVoiceId = int.Parse(unitList.voice_id);
				//***ガチャ結果演出ごとにユニットCueSheetを登録***//
					CriSoundEffectManager.addUnitCueSheet(UserGachaPullLocalData.contents_list, unitId, false, true);
				break;
			}
			pullCount++;
		}

		pullCount = 0;
		foreach (GachaPullEntity.WeaponList weaponList in UserGachaPullLocalData.weapon_list)
		{
			if (pullCount == loadCount)
			{
				// With no units, the weapon takes the character slot moved to y -1, and its rarity
				// drives the movies; attribute_id and unitId keep their previous values.
				if (UserGachaPullLocalData.unit_list.Count == 0)
				{
					SpriteRenderer spriteComponent = characterObj.GetComponent<SpriteRenderer>();
					Texture2D textue = ContentsHandler.UnitTextueMaterial
											(weaponList.weapon_id, 361.ToString(), UserGachaPullLocalData.contents_list,
											170, 170, 0, "L");
					spriteComponent.sprite = Sprite.Create(textue, new Rect(0, 0, 500, 500), Vector2.zero);
					spriteComponent.sprite.name = weaponList.weapon_id;
					spriteComponent.transform.localPosition = new Vector3(spriteComponent.transform.localPosition.x, -1f, spriteComponent.transform.localPosition.z);
					rarity = weaponList.rarity;
					//***ガチャ結果演出ごとにユニットCueSheetを登録***//
					CriSoundEffectManager.addUnitCueSheet(UserGachaPullLocalData.contents_list, unitId, false, true);
				}
				else
				{
					SpriteRenderer spriteComponent = weaponObj.GetComponent<SpriteRenderer>();
					Texture2D textue = ContentsHandler.UnitTextueMaterial
											(weaponList.weapon_id, 361.ToString(), UserGachaPullLocalData.contents_list,
											170, 170, 0, "L");
					spriteComponent.sprite = Sprite.Create(textue, new Rect(0, 0, 500, 500), Vector2.zero);
					spriteComponent.sprite.name = weaponList.weapon_id;
				}
				break;
			}
			pullCount++;
		}
		SetUsmSetting();
	}

	/// <summary>
	/// Walks contents_list once and prepares each movie whose name matches the current rarity or
	/// attribute, replacing the matching PlayInfo field. Rarities other than "2", "3" and "4" leave
	/// the rarity infos as they were. Example: rarity "3" with attribute_id "2" loads
	/// gacha_reality_add_3.usm, gacha_reality_normal_3.usm, gacha_result_fire_2.usm and the
	/// background pair for 2.
	/// </summary>
	void SetUsmSetting()
	{
		Debug.Log("SetUsmSetting");
		// cnt1 counts rarity matches and cnt2 attribute matches; each limit is checked before an
		// entry, so matching stops only after three and six matches.
		int cnt1 = 0;
		int cnt2 = 0;
		foreach (Contents cntents in UserGachaPullLocalData.contents_list)
		{
			// レアリティ演出
			if (cnt1 <= 2 && rarity == RarityNormal)
			{
				if (cntents.org_name == string.Format("gacha_reality_add_{0}.usm", RarityNormal))
				{
					rarityAddInfo = new PlayInfo();
					rarityAddInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					rarityAddInfo.orgName = cntents.org_name;
					rarityAddInfo.gameObject = rarityAddPlayer;
					SetMovie(rarityAddInfo);
					cnt1++;
				}
				if (cntents.org_name == string.Format("gacha_reality_normal_{0}.usm", RarityNormal))
				{
					rarityInfo = new PlayInfo();
					rarityInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					rarityInfo.orgName = cntents.org_name;
					rarityInfo.gameObject = rarityPlayer;
					SetMovie(rarityInfo);
					cnt1++;
				}
			}
			else if (cnt1 <= 2 && rarity == RarityRare)
			{
				if (cntents.org_name == string.Format("gacha_reality_add_{0}.usm", RarityRare))
				{
					rarityAddInfo = new PlayInfo();
					rarityAddInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					rarityAddInfo.orgName = cntents.org_name;
					rarityAddInfo.gameObject = rarityAddPlayer;
					SetMovie(rarityAddInfo);
					cnt1++;
					Debug.Log(rarityAddInfo.orgName);
				}

				if (cntents.org_name == string.Format("gacha_reality_normal_{0}.usm", RarityRare))
				{
					rarityInfo = new PlayInfo();
					rarityInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					rarityInfo.orgName = cntents.org_name;
					rarityInfo.gameObject = rarityPlayer;
					SetMovie(rarityInfo);
					cnt1++;
					Debug.Log(rarityInfo.orgName);
				}
			}
			else if (cnt1 <= 2 && rarity == RaritySupperRare)
			{
				if (cntents.org_name == string.Format("gacha_reality_add_{0}.usm", RaritySupperRare))
				{
					rarityAddInfo = new PlayInfo();
					rarityAddInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					rarityAddInfo.orgName = cntents.org_name;
					rarityAddInfo.gameObject = rarityAddPlayer;
					SetMovie(rarityAddInfo);
					cnt1++;
				}
				if (cntents.org_name == string.Format("gacha_reality_normal_{0}.usm", RaritySupperRare))
				{
					rarityInfo = new PlayInfo();
					rarityInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					rarityInfo.orgName = cntents.org_name;
					rarityInfo.gameObject = rarityPlayer;
					SetMovie(rarityInfo);
					cnt1++;
				}
			}
			
			// 属性演出
			if (cnt2 <= 5 && attribute_id == AttributeFire)
			{
				if (cntents.org_name == string.Format("gacha_result_fire_{0}.usm", AttributeFire))
				{
					burstInfo = new PlayInfo();
					burstInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					burstInfo.orgName = cntents.org_name;
					burstInfo.gameObject = burstPlayer;
					SetMovie(burstInfo);
					cnt2++;
				}
				if (cntents.org_name == string.Format("gacha_result_bg_{0}.usm", AttributeFire))
				{
					unitBgInfo = new PlayInfo();
					unitBgInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					unitBgInfo.orgName = cntents.org_name;
					unitBgInfo.gameObject = unitBgPlayer;
					SetMovie(unitBgInfo);
					cnt2++;
				}
				if (cntents.org_name == string.Format("gacha_result_bg_{0}_loop.usm", AttributeFire))
				{
					unitBgLoopInfo = new PlayInfo();
					unitBgLoopInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					unitBgLoopInfo.orgName = cntents.org_name;
					unitBgLoopInfo.gameObject = unitBgLoopPlayer;
					SetMovie(unitBgLoopInfo);
					cnt2++;
				}
				
				// Weapon backgrounds are matched only for type 1, and they are counted even when
				// isWeaponBg keeps them from being prepared.
				if (gachaTypeId == 1)
				{
					if (cntents.org_name == string.Format("gacha_result_weapon_add_{0}.usm", AttributeFire))
					{
						if (isWeaponBg)
						{
							weaponBgInfo = new PlayInfo();
							weaponBgInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
							weaponBgInfo.orgName = cntents.org_name;
							weaponBgInfo.gameObject = weaponBgPlayer;
							SetMovie(weaponBgInfo);
						}
						cnt2++;
					}
					if (cntents.org_name == string.Format("gacha_result_weapon_add_{0}_loop.usm", AttributeFire))
					{
						if (isWeaponBg)
						{
							weaponBgLoopInfo = new PlayInfo();
							weaponBgLoopInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
							weaponBgLoopInfo.orgName = cntents.org_name;
							weaponBgLoopInfo.gameObject = weaponBgLoopPlayer;
							SetMovie(weaponBgLoopInfo);
						}
						cnt2++;
					}
				}
			}
			else if (cnt2 <= 5 && attribute_id == AttributeWater)
			{
				if (cntents.org_name == string.Format("gacha_result_fire_{0}.usm", AttributeWater))
				{
					burstInfo = new PlayInfo();
					burstInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					burstInfo.orgName = cntents.org_name;
					burstInfo.gameObject = burstPlayer;
					SetMovie(burstInfo);
					cnt2++;
				}
				if (cntents.org_name == string.Format("gacha_result_bg_{0}.usm", AttributeWater))
				{
					unitBgInfo = new PlayInfo();
					unitBgInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					unitBgInfo.orgName = cntents.org_name;
					unitBgInfo.gameObject = unitBgPlayer;
					SetMovie(unitBgInfo);
					cnt2++;
				}
				if (cntents.org_name == string.Format("gacha_result_bg_{0}_loop.usm", AttributeWater))
				{
					unitBgLoopInfo = new PlayInfo();
					unitBgLoopInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					unitBgLoopInfo.orgName = cntents.org_name;
					unitBgLoopInfo.gameObject = unitBgLoopPlayer;
					SetMovie(unitBgLoopInfo);
					cnt2++;
				}
				
				if (gachaTypeId == 1)
				{
					if (cntents.org_name == string.Format("gacha_result_weapon_add_{0}.usm", AttributeWater))
					{
						if (isWeaponBg)
						{
							weaponBgInfo = new PlayInfo();
							weaponBgInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
							weaponBgInfo.orgName = cntents.org_name;
							weaponBgInfo.gameObject = weaponBgPlayer;
							SetMovie(weaponBgInfo);
						}
						cnt2++;
					}
					if (cntents.org_name == string.Format("gacha_result_weapon_add_{0}_loop.usm", AttributeWater))
					{
						if (isWeaponBg)
						{
							weaponBgLoopInfo = new PlayInfo();
							weaponBgLoopInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
							weaponBgLoopInfo.orgName = cntents.org_name;
							weaponBgLoopInfo.gameObject = weaponBgLoopPlayer;
							SetMovie(weaponBgLoopInfo);
						}
						cnt2++;
					}
				}
			}
			else if (cnt2 <= 5 && attribute_id == AttributeWind)
			{
				if (cntents.org_name == string.Format("gacha_result_fire_{0}.usm", AttributeWind))
				{
					burstInfo = new PlayInfo();
					burstInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					burstInfo.orgName = cntents.org_name;
					burstInfo.gameObject = burstPlayer;
					SetMovie(burstInfo);
					cnt2++;
				}
				if (cntents.org_name == string.Format("gacha_result_bg_{0}.usm", AttributeWind))
				{
					unitBgInfo = new PlayInfo();
					unitBgInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					unitBgInfo.orgName = cntents.org_name;
					unitBgInfo.gameObject = unitBgPlayer;
					SetMovie(unitBgInfo);
					cnt2++;
				}
				if (cntents.org_name == string.Format("gacha_result_bg_{0}_loop.usm", AttributeWind))
				{
					unitBgLoopInfo = new PlayInfo();
					unitBgLoopInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					unitBgLoopInfo.orgName = cntents.org_name;
					unitBgLoopInfo.gameObject = unitBgLoopPlayer;
					SetMovie(unitBgLoopInfo);
					cnt2++;
				}
				
				if (gachaTypeId == 1)
				{
					if (cntents.org_name == string.Format("gacha_result_weapon_add_{0}.usm", AttributeWind))
					{
						if (isWeaponBg)
						{
							weaponBgInfo = new PlayInfo();
							weaponBgInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
							weaponBgInfo.orgName = cntents.org_name;
							weaponBgInfo.gameObject = weaponBgPlayer;
							SetMovie(weaponBgInfo);
						}
						cnt2++;
					}
					if (cntents.org_name == string.Format("gacha_result_weapon_add_{0}_loop.usm", AttributeWind))
					{
						if (isWeaponBg)
						{
							weaponBgLoopInfo = new PlayInfo();
							weaponBgLoopInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
							weaponBgLoopInfo.orgName = cntents.org_name;
							weaponBgLoopInfo.gameObject = weaponBgLoopPlayer;
							SetMovie(weaponBgLoopInfo);
						}
						cnt2++;
					}
				}
			}
			else if (attribute_id == 1.ToString())
			{
				// The attribute "1" branch loads only the burst and background movies, with no
				// count limit and no weapon backgrounds.
				if (cntents.org_name == string.Format("gacha_result_fire_{0}.usm", attribute_id.ToString()))
				{
					burstInfo = new PlayInfo();
					burstInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					burstInfo.orgName = cntents.org_name;
					burstInfo.gameObject = burstPlayer;
					SetMovie(burstInfo);
					cnt2++;
				}
				if (cntents.org_name == string.Format("gacha_result_bg_{0}.usm", attribute_id.ToString()))
				{
					unitBgInfo = new PlayInfo();
					unitBgInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					unitBgInfo.orgName = cntents.org_name;
					unitBgInfo.gameObject = unitBgPlayer;
					SetMovie(unitBgInfo);
					cnt2++;
				}
				if (cntents.org_name == string.Format("gacha_result_bg_{0}_loop.usm", attribute_id.ToString()))
				{
					unitBgLoopInfo = new PlayInfo();
					unitBgLoopInfo.filePath = WWW.UnEscapeURL(cntents.file_path);
					unitBgLoopInfo.orgName = cntents.org_name;
					unitBgLoopInfo.gameObject = unitBgLoopPlayer;
					SetMovie(unitBgLoopInfo);
					cnt2++;
				}
			}
		}
	}

	/// <summary>
	/// Loads the pull from GachaPullPrefs under "user_gacha_exec". The loop yields each frame while
	/// the field is null and does not reload, so it ends only when other code sets the static
	/// field.
	/// </summary>
	private IEnumerator GachaPullLoad()
	{
		UserGachaPullLocalData = GachaPullPrefs.GachaPullLoad<GachaPullEntity.GachaPull>("user_gacha_exec");
		while (UserGachaPullLocalData == null)
		{
			yield return !(UserGachaPullLocalData == null);
		}
		yield return UserGachaPullLocalData;
	}

	#endregion
	#endregion
	/**
     * コンポーネント
     */
	#region Component

	class PlayInfo
	{
		/// <summary>
		/// Relative path, unescaped from the content list and appended to the download path.
		/// </summary>
		public string filePath;
		/// <summary>
		/// org_name of the matched content.
		/// </summary>
		public string orgName;
		/// <summary>
		/// Cue played when the intro starts; 0 means none.
		/// </summary>
		public int cueId;
		/// <summary>
		/// Cue played 0.3 s after the intro starts; 0 means none.
		/// </summary>
		public int voiceId;
		/// <summary>
		/// Object whose CriManaMovieController and MeshRenderer the play and stop helpers fetch.
		/// </summary>
		public GameObject gameObject;
	}

	#endregion
	/**
     * プロパティ
     */
	#region Property

	CriSoundEffectManager sceneSE;
	CriSoundEffectManager liliSE;
	WWW www;

	//最初の再生演出数番号
	private int playNo;
	private string playName;
	//Tap演出
	private bool tapFlag;
	/// <summary>
	/// Set when the intro starts, so PlayEnd is handled only after that.
	/// </summary>
	private bool firstPlayFlag;
	/// <summary>
	/// Set by OnDetailPlay; cleared when the return is scheduled or a tap returns early.
	/// </summary>
	private bool autoNextFlag;
	//演出終了
	private bool isOpeningDisplay;
	//結果
	private bool isResultDisplay;
	/// <summary>
	/// Intro movies in playback order, all on firstMoviePlayer.
	/// </summary>
	private List<PlayInfo> sceneList;

	/// <summary>
	/// Current movie for each player; SetUsmSetting replaces them per entry and the helpers skip
	/// any left null.
	/// </summary>
	private PlayInfo splashInfo;
	private PlayInfo burstInfo;
	private PlayInfo rarityInfo;
	private PlayInfo rarityAddInfo;
	private PlayInfo unitBgInfo;
	private PlayInfo unitBgLoopInfo;
	private PlayInfo weaponBgInfo;
	private PlayInfo weaponBgLoopInfo;

	//レアリティ
	private string RarityNormal = 2.ToString();
	/// <summary>
	/// Rarity values are strings, compared with the pulled rarity and inserted into movie file
	/// names.
	/// </summary>
	private string RarityRare = 3.ToString();
	private string RaritySupperRare = 4.ToString();
	//属性
	private string AttributeNone = 1.ToString();
	/// <summary>
	/// Attribute values, used the same way as the rarity values.
	/// </summary>
	private string AttributeFire = 2.ToString();
	private string AttributeWater = 3.ToString();
	private string AttributeWind = 4.ToString();
	/// <summary>
	/// Defaults until SetGachaData finds a unit; a pull with only weapons keeps unitId "0" and
	/// attribute_id "1".
	/// </summary>
	private string unitId = "0";
	private string rarity = "2";
	private string attribute_id = "1";
	/// <summary>
	/// Types 1 and 2 play the unit voice; only type 1 uses weapon backgrounds.
	/// </summary>
	private int gachaTypeId = 0; //ガチャ種別
	/// <summary>
	/// Cleared in Start on Android API 14 to 16.
	/// </summary>
	private bool isWeaponBg = true; //武器背景表示
	private int unitVoiceId = 0;
	private bool voicePlay = false;
	private int maxCount = 0;
	/// <summary>
	/// Index used by firstReadyDisplay; it is not changed in this class.
	/// </summary>
	private int listCount = 0;

	#endregion
}
