/*
 * Plays the ordered story movies for one quest step and then leaves for a scene chosen by the
 * static facechat type. Start resets the shared download flag and runs Init, which downloads the
 * step's contents, builds the movie list, applies the SE volume and loads the first movie;
 * _isDownloadAsseFin keeps Update idle until then. Update polls the player status each frame:
 * Ready starts playback, and PlayEnd either moves on or, after the last movie, deletes the files
 * and redirects. Every later movie, and every skip, is loaded into a fresh copy of the swap
 * prefab. Update exchanges the two controller and renderer pairs once that copy is playing, and
 * isSwapWaitNow blocks taps and skips until it does.
 */
using UnityEngine;
using System.Collections;
using System;
using ViewLogic;
using System.Collections.Generic;
using static Api.QuestDungeonEntity;
using Helper;
using Extention;
using System.IO;

public class BattleStoryManager : SingletonMonoBehaviourFast<BattleStoryManager>
{
	[SerializeField]
	private GameObject playerGameObject;
	[SerializeField]
	private GameObject playerGameObjectSwap;
	[SerializeField]
	private GameObject _skipButton;
	[SerializeField]
	private GameObject _playButton;
	[SerializeField]
	private GameObject nextLabel;
	[SerializeField]
	private GameObject loadError;
	[SerializeField]
	private GameObject _loadingManaplayer;
	[SerializeField]
	private GameObject _progressBar;
	[SerializeField]
	private ContentDownloadEngine _contentDownloadEngine;

	/// <summary>
	/// Chosen before this scene loads: 1 selects start_facechat_info, 2 boss_facechat_info and 3
	/// end_facechat_info. Any other value leaves facechatInfo unassigned. It is reset to 0 after
	/// the last movie.
	/// </summary>
	public static int _facechatTypeId = 0;
	/// <summary>
	/// Each of these three flags is set to true just before the redirect that follows its story
	/// type.
	/// </summary>
	public static bool _isPlayStartStory = false;
	public static bool _isPlayBattleStory = false;
	public static bool _isPlayEndStory = false;

	private CriManaMovieController criManaMovieController;
	private MeshRenderer meshRenderer;
	private CriManaMovieController _criManaMovieControllerSwap;
	private MeshRenderer _meshRendererSwap;
	/// <summary>
	/// Holds the swap prefab copy made for the latest swap or skip. Before a new one is made, the
	/// old copy is stopped and destroyed after 0.5 seconds.
	/// </summary>
	private GameObject _SwapCreateManaControllerObject = null;
	private QuestFacechatInfo facechatInfo;

	private WWW www;
	private List<string> fileName;
	/// <summary>
	/// Index into fileName of the movie currently loaded or playing.
	/// </summary>
	private int playNo = 0;
	private bool isSpeedUp = false;
	/// <summary>
	/// Becomes true once the second movie (index 1) is playing. From then on, every movie end shows
	/// the next label.
	/// </summary>
	private bool nextLabelStatus = false;
	/// <summary>
	/// Set once the last movie has ended. It stops taps and skips from acting during the redirect.
	/// </summary>
	private bool movieLoadingFinished = false;
	private bool _isDownloadAsseFin = false;
	/// <summary>
	/// True from the moment a swap copy is loaded until Update has made it the main player.
	/// </summary>
	private bool isSwapWaitNow = false;
	private bool skipControl = true;

	private IEnumerator Start()
	{
		// Both the index and the shared static download flag are reset before Init, because Init
		// waits for that flag to turn true.
		this.playNo = 0;
		this._isDownloadAsseFin = false;
		ContentDownloadEngine._isLoadFin = false;
		this.StartCoroutine(this.Init());
		
		yield break;
	}
	
	private IEnumerator Init()
	{
		// The quest step comes from the index saved in QuestDungeonView._nowStepBackup.
		int nowStep = QuestDungeonView._nowStepBackup;
		QuestData qData = QuestDungeonViewManager.QuestDungeonLocalData.quest_data[nowStep];
		
		if (_facechatTypeId == 1)
		{
			this.facechatInfo = qData.start_facechat_info;
		}
		else if (_facechatTypeId == 2)
		{
			this.facechatInfo = qData.boss_facechat_info;
		}
		else if (_facechatTypeId == 3)
		{
			this.facechatInfo = qData.end_facechat_info;
		}
		
		this._contentDownloadEngine.MultipleDownload(this.facechatInfo.contents_list, false);
		
		// Yielding a bool just waits one frame, so this polls until the download engine sets its
		// static flag. The flag is cleared afterwards so that a later download waits again.
		while (!ContentDownloadEngine._isLoadFin)
		{
			yield return ContentDownloadEngine._isLoadFin;
		}
		
		ContentDownloadEngine._isLoadFin = false;

		this.fileName = new List<string>();
		// Names are play_name plus a 1-based index, for example play_name "p" with play_count "3"
		// gives p1.usm, p2.usm and p3.usm. Each name takes the unescaped path of the first type
		// 311 content whose org_name matches. A name with no match is skipped, so the list can be
		// shorter than play_count.
		int playCount = int.Parse(this.facechatInfo.play_count);
		for (int i = 1; i <= playCount; i++)
		{
			string orgName = this.facechatInfo.play_name + i + ".usm";
			foreach (Api.ContentsEntity.Contents contents in this.facechatInfo.contents_list)
			{
				if (contents.file_type_id == 311.ToString() && orgName == contents.org_name)
				{
					this.fileName.Add(WWW.UnEscapeURL(contents.file_path));
					break;
				}
			}
		}

		Debug.Log("再生数 : " + this.fileName.Count);
		
		CriSoundManager.bgmStop(false);
		
		// The stored volume string is scaled by 0.75, so "0.5" gives 0.375. A missing key keeps
		// 0.75.
		var seVolumeLocal = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");	
		var seVolume = 0.75f;
		
		if (seVolumeLocal != null)
		{
			seVolume = 0.75f * float.Parse(seVolumeLocal);
		}
		
		this.criManaMovieController = this.playerGameObject.GetComponent<CriManaMovieController>();
		this.meshRenderer = this.playerGameObject.GetComponent<MeshRenderer>();
		this.criManaMovieController.player.SetVolume(seVolume);
		
		// With no movies, the loading display is hidden and a one-button popup is shown. The popup
		// is given this object and the method name ErrorContentsOkButton.
		if (this.fileName.Count != 0)
		{
			this.playMovie(this.fileName[this.playNo]);
		}
		else
		{
			Debug.Log("再生するものがないよぉ・・・");
			this._skipButton.SetActive(true);
			this._loadingManaplayer.SetActive(false);
			this._progressBar.SetActive(false);

			NguiPopupHelper popup = new NguiPopupHelper();
			popup.CommonPopUpHelper("確認", "データを取得できませんでした", this.gameObject, null,
			                        "ErrorContentsOkButton", string.Empty, "1_PopUp1Choice",
			                        "O K", string.Empty,
			                        NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
		}
		
		// Set only after the first movie is loaded, which lets Update start polling the players.
		this._isDownloadAsseFin = true;
	}
	
	void Update()
	{
		if (!this._isDownloadAsseFin)
		{
			return;
		}

		// While a swap is pending, only the new player is driven: it is started when Ready. Once
		// it is Playing or PlayEnd, the pairs are exchanged so the old player is stopped and
		// hidden. The early return keeps the main branch from acting on the outgoing player.
		if (null != this._criManaMovieControllerSwap && isSwapWaitNow)
		{
			if (this._criManaMovieControllerSwap.player.status == CriMana.Player.Status.Ready)
			{
				this._criManaMovieControllerSwap.player.Start();
			}

			if (this._criManaMovieControllerSwap.player.status == CriMana.Player.Status.Playing ||
			    this._criManaMovieControllerSwap.player.status == CriMana.Player.Status.PlayEnd)
			{
				CriManaMovieController tmpController = null;
				tmpController = this.criManaMovieController;
				this.criManaMovieController = this._criManaMovieControllerSwap;
				this._criManaMovieControllerSwap = tmpController;

				MeshRenderer tmpMeshRenderer = null;
				tmpMeshRenderer = this.meshRenderer;
				this.meshRenderer = this._meshRendererSwap;
				this._meshRendererSwap = tmpMeshRenderer;

				this.meshRenderer.enabled = true;
				this._criManaMovieControllerSwap.Stop();
				this._meshRendererSwap.enabled = false;

				this.isSwapWaitNow = false;

				Debug.Log("入れ替えしたよ");
			}
			
			return;
		}

		if (null != this.criManaMovieController)
		{
			// Reached for the movie loaded straight into the main controller, which is the first
			// one. The loading display is hidden, the BGM cue starts and the movie plays from
			// frame 0.
			if (this.criManaMovieController.player.status == CriMana.Player.Status.Ready)
			{
				Debug.Log("Ready to Display");
				if (this._loadingManaplayer.activeSelf)
				{
					this._loadingManaplayer.SetActive(false);
					this._progressBar.SetActive(false);
				}

				CriSoundManager.bgmPlayCue(this.facechatInfo.bgm_id);
				this.criManaMovieController.player.SetSeekPosition(0);
				this.criManaMovieController.Play();
			}
			else if (this.criManaMovieController.player.status == CriMana.Player.Status.PlayEnd)
			{
				// This is the last movie when playNo + 1 reaches the count, for example playNo 2
				// with 3 files.
				if (this.fileName.Count <= this.playNo + 1)
				{
					Debug.Log("Last Change Screen");
					CriSoundManager.bgmStop(false);
					
					this.movieLoadingFinished = true;
					
					foreach (string s in this.fileName)
					{
						File.Delete(StreamingAssetsHelper.GetDownLoadPath() + s);
					}
					
					// Type 1 returns to the dungeon and type 2 goes to battle. Type 3 clears the
					// dungeon backups and queues a return to 03_MainQuest through the loading
					// scene.
					if (_facechatTypeId == 1)
					{
						_facechatTypeId = 0;
						_isPlayStartStory = true;
						SceneManager.NextSceneRedirect("03_QuestDungeon");
					}
					else if (_facechatTypeId == 2)
					{
						_facechatTypeId = 0;
						_isPlayBattleStory = true;
						SceneManager.NextSceneRedirect("04_Battle");
					}
					else if (_facechatTypeId == 3)
					{
						_facechatTypeId = 0;
						_isPlayEndStory = true;
						
						QuestDungeonView._ReturnFromBattle = false;
						QuestDungeonView._nowStepBackup		= 0;
						QuestDungeonView._GoldBackup		= 0;
						QuestDungeonView._GetMaterialListBackup	= null;
						QuestDungeonView._parameterBackup	= null;
						
						// StoryDungeon/BattleStoryManagerからQuestDungeonに戻る際に、
						// 遷移先の設定がなされていなかったので、それをここで行うため挿入
						CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
						CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
						CommonPlayerPrefs.CommonFlush();
						SceneManager.NextSceneRedirect("99_Loading");
					}
				}
				else
				{
					// Only the first movie moves on by itself. Each later movie waits for a tap in
					// OnScreenTap.
					if (playNo == 0)
					{
						Debug.Log("Auto Next");
						this.playNo++;
						this.playMovie(this.fileName[this.playNo]);
					}
				}
				
				// From the second movie on, an ended movie hides the skip button and shows the
				// next label until a tap.
				if (!this.nextLabel.activeSelf && this.nextLabelStatus && !this.movieLoadingFinished)
				{
					this.skipControl = true;
					this._skipButton.SetActive(false);
					this.nextLabel.SetActive(true);
				}
			}
			else if (this.criManaMovieController.player.status == CriMana.Player.Status.Playing)
			{
				if (playNo == 1)
				{
					nextLabelStatus = true;
				}

				// Shows the renderer, which playMovie hid while the movie was being prepared.
				meshRenderer.enabled = true;
			}
		}
	}
	
	private void OnScreenTap(TapGesture gesture)
	{
		if (!this.movieLoadingFinished && gesture.Selection && null != this.criManaMovieController)
		{
			if (isSwapWaitNow)
			{
				//スワップ中はタップを弾く
				return;
			}

			// A tap moves on only after the current movie has ended. Entering the last movie hides
			// the skip and play buttons. Movies from index 2 up to, but not including, the last
			// one show skip again; with 5 files, indexes 2 and 3 show it and index 4 hides it.
			if (this.criManaMovieController.player.status == CriMana.Player.Status.PlayEnd)
			{
				Debug.Log("Click to Next");
				this.playNo++;
				this.nextLabel.SetActive(false);
				this.skipControl = true;
				
				if (this.fileName.Count == this.playNo + 1)
				{
					this._skipButton.SetActive(false);
					this._playButton.SetActive(false);
				}
				
				if (this.playNo < this.fileName.Count)
				{
					if (2 <= this.playNo && this.playNo != this.fileName.Count - 1) 
					{
						if (!this._skipButton.activeSelf)
						{
							this._skipButton.SetActive(true);
						}
					}
					
					this.playMovie(this.fileName[this.playNo]);
				}
			}
		}
	}

	/// <summary>
	/// Skipping reloads the current movie into a new swap player, seeked to its final frame, so
	/// Update switches to it and the movie ends at once. With no movies, it goes to the main quest
	/// through the loading scene instead.
	/// </summary>
	public void SkipButton()

	{
		if (this.fileName.Count != 0)
		{
			if (!this.movieLoadingFinished)
			{
				if (isSwapWaitNow)
				{
					//スワップ中はスキップとかはじく
					return;
				}
				this._skipButton.SetActive(false);

				if (null != this._SwapCreateManaControllerObject)
				{
					if (null != this._criManaMovieControllerSwap)
					{
						this._criManaMovieControllerSwap.Stop();
					}

					UnityEngine.GameObject.Destroy(this._SwapCreateManaControllerObject, 0.5f);
					this._SwapCreateManaControllerObject = null;
				}

				this._SwapCreateManaControllerObject = UnityEngine.GameObject.Instantiate(this.playerGameObjectSwap) as GameObject;
				this._criManaMovieControllerSwap = this._SwapCreateManaControllerObject.GetComponent<CriManaMovieController>();
				this._meshRendererSwap = this._SwapCreateManaControllerObject.GetComponent<MeshRenderer>();

				var seVolumeLocal = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");	
				var seVolume = 0.75f;
				if (seVolumeLocal != null)
				{
					seVolume = 0.75f * float.Parse(seVolumeLocal);
				}
				this._criManaMovieControllerSwap.player.SetVolume(seVolume);

				string path = string.Format("{0}/{1}", StreamingAssetsHelper.GetDownLoadPath(), this.fileName[this.playNo]);
				this._criManaMovieControllerSwap.player.SetFile(null, path, CriMana.Player.SetMode.New);
				// The seek target is the main player's total frames minus one, so 300 frames gives
				// frame 299.
				this._criManaMovieControllerSwap.player.SetSeekPosition((int)this.criManaMovieController.player.movieInfo.totalFrames -1);
				this._criManaMovieControllerSwap.Play();

				this.isSwapWaitNow = true;

				Debug.Log("スキップした");
			}
		}
		else
		{
			// StoryDungeon/BattleStoryManagerからQuestDungeonに戻る際に、
			// 遷移先の設定がなされていなかったので、それをここで行うため挿入
			CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
			CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
			CommonPlayerPrefs.CommonFlush();
			SceneManager.NextSceneRedirect("99_Loading");
		}
	}
	
	/// <summary>
	/// Stores the current scene and 03_MainQuest as the queued before and after scenes, and flushes
	/// them before loading 99_Loading.
	/// </summary>
	public void ErrorContentsOkButton()
	{
		// StoryDungeon/BattleStoryManagerからQuestDungeonに戻る際に、
		// 遷移先の設定がなされていなかったので、それをここで行うため挿入
		CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
		CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
		CommonPlayerPrefs.CommonFlush();
		SceneManager.NextSceneRedirect("99_Loading");
	}
	
	/// <summary>
	/// Toggles between muted 3x playback and normal speed at volume 0.75. After 0.2 seconds the
	/// player is unpaused, the skip and play buttons trade visibility, and at 3x the speed is set
	/// again.
	/// </summary>
	private void changeSpeed()
	{
		if (this.isSpeedUp)
		{
			this.isSpeedUp = false;
			this.criManaMovieController.player.SetSpeed(1f);
			this.StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.2f, () => 
			{
				this.criManaMovieController.Pause(false);
				this.criManaMovieController.player.SetVolume(0.75f);
				this._skipButton.SetActive(true);
				this._playButton.SetActive(false);
			}));
		}
		else
		{
			this.isSpeedUp = true;
			this.criManaMovieController.player.SetVolume(0f);
			this.criManaMovieController.player.SetSpeed(3.0f);
			this.StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.2f, () => 
			{
				this.criManaMovieController.player.SetSpeed(3.0f);
				this.criManaMovieController.Pause(false);
				this._skipButton.SetActive(false);
				this._playButton.SetActive(true);
			}));
		}
	}

	/// <summary>
	/// A missing file clears the update gate and restarts Init, so the download runs again. After a
	/// movie has ended, the next one is prepared in a new swap copy that Update will start and swap
	/// in. Otherwise the main controller itself is reloaded and its renderer stays hidden until it
	/// plays.
	/// </summary>
	private void playMovie(string path)
	{
		string newPath = string.Format("{0}/{1}", StreamingAssetsHelper.GetDownLoadPath(), path);
		if (!File.Exists(newPath))
		{
			Debug.LogError("File not found : "+newPath);
			this._isDownloadAsseFin = false;
			this.StartCoroutine(this.Init());
			return;
		}

		if (this.criManaMovieController.player.status == CriMana.Player.Status.PlayEnd)
		{
			if (null != this._SwapCreateManaControllerObject)
			{
				if (null != this._criManaMovieControllerSwap)
				{
					this._criManaMovieControllerSwap.Stop();
				}

				UnityEngine.GameObject.Destroy(this._SwapCreateManaControllerObject, 0.5f);
				this._SwapCreateManaControllerObject = null;
			}
			
			this._SwapCreateManaControllerObject = UnityEngine.GameObject.Instantiate(this.playerGameObjectSwap) as GameObject;
			this._criManaMovieControllerSwap = this._SwapCreateManaControllerObject.GetComponent<CriManaMovieController>();
			this._meshRendererSwap = this._SwapCreateManaControllerObject.GetComponent<MeshRenderer>();
			
			var seVolumeLocal = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");	
			var seVolume = 0.75f;
			
			if (seVolumeLocal != null)
			{
				seVolume = 0.75f * float.Parse(seVolumeLocal);
			}

			this._criManaMovieControllerSwap.player.SetVolume(seVolume);

			this._criManaMovieControllerSwap.player.SetFile(null, newPath, CriMana.Player.SetMode.New);
			this._criManaMovieControllerSwap.player.Prepare();

			this.isSwapWaitNow = true;
		}
		else
		{
			this.criManaMovieController.player.SetFile(null, newPath, CriMana.Player.SetMode.New);
			this.criManaMovieController.player.Prepare();
			
			this.meshRenderer.enabled = false;	
		}
	}
}
