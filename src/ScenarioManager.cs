/*
 * Plays one storyboard's story movies in order, using two CriMana movie controllers so that the
 * next clip can be prepared out of sight and swapped in once it is playing. Start builds the
 * ordered list of movie files from StoryBoardLocalData and begins the first clip. Update polls the
 * player status every frame: it starts clips that are ready, completes pending swaps, moves from
 * clip 0 to clip 1 on its own, and finishes after the last clip. Screen taps advance to the next
 * clip, and the skip button jumps to the end of the current clip. isSwapWaitNow blocks both while
 * a swap is pending. At the end, or after a confirmed exit, the downloaded movie files are deleted
 * and the scene either goes to 99_Loading with 03_MainQuest queued or opens the reward popup.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Api.StoryBoardEntity;
using Helper;
using Extention;
using ViewLogic;
using static Api.ContentsEntity;

/// <summary>
/// Scene singleton. Other objects reach it through Instance, and popups call its button handlers by
/// method name on this gameObject.
/// </summary>
public class ScenarioManager : SingletonMonoBehaviourFast<ScenarioManager>
{
    /// <summary>
    /// Player object whose controller and renderer become the active pair in Start.
    /// </summary>
    [SerializeField] private GameObject playerGameObject;
    /// <summary>
    /// Template that is instantiated each time a fresh swap controller is needed, in playMovie or
    /// SkipButton.
    /// </summary>
    [SerializeField] private GameObject playerGameObjectSwap;
    [SerializeField] private GameObject _skipButton;
    [SerializeField] private GameObject _skipActiveButton;
    [SerializeField] private GameObject _exitButton;
    [SerializeField] private GameObject nextLabel;
    /// <summary>
    /// Loading indicator, hidden together with _progressBar the first time Update sees a Ready
    /// clip.
    /// </summary>
    [SerializeField] private GameObject _loadingManaplayer;
    [SerializeField] private GameObject _progressBar;

    /// <summary>
    /// The active pair, meaning the clip on screen. Update exchanges it with the swap pair, so
    /// after each swap these fields point at whichever controller is visible.
    /// </summary>
    private CriManaMovieController _criManaMovieController;
    private MeshRenderer meshRenderer;
    /// <summary>
    /// The swap pair, used to load the next clip or the skip target while the active clip stays
    /// visible.
    /// </summary>
    private CriManaMovieController _criManaMovieControllerSwap;
    private MeshRenderer _meshRendererSwap;
    /// <summary>
    /// Object instantiated from playerGameObjectSwap. Before a new one is created, the old one is
    /// destroyed after a 0.5 s delay.
    /// </summary>
    private GameObject _SwapCreateManaControllerObject;

    private WWW www;

    /// <summary>
    /// Static, so it must be filled before this scene starts. If it is null, Start redirects away
    /// at once.
    /// </summary>
    public static Api.StoryBoardEntity.StoryBoard StoryBoardLocalData = null;
    /// <summary>
    /// Movie paths relative to the download folder, in play order. playNo indexes this list.
    /// </summary>
    private List<string> fileName;

    /// <summary>
    /// Index in fileName of the clip shown or being prepared. It starts at 0 and only ever
    /// increases.
    /// </summary>
    private int playNo;
    private bool isSpeedUp;
    /// <summary>
    /// Set the first time clip index 1 is playing. Until then, the "next" label is never shown.
    /// </summary>
    private bool nextLabelStatus;
    /// <summary>
    /// Set once the last clip has ended. It blocks taps and the skip button.
    /// </summary>
    private bool movieLoadingFinished;

    /// <summary>
    /// True while the exit confirmation is open, so that taps do not advance. It stays true after
    /// OK is pressed.
    /// </summary>
    private bool isExitPopup;
    /// <summary>
    /// Guards the reward popup, because Update sees PlayEnd on every frame after the last clip.
    /// </summary>
    private bool isEndPopup;

    private bool isSwapWaitNow;
    /// <summary>
    /// Allows one skip per clip. It is cleared by SkipButton and set again when a tap advances or
    /// the next label appears.
    /// </summary>
    private bool skipControl = true;

    private IEnumerator Start()
    {
        // Without storyboard data there is nothing to play, so the loading scene is queued to
        // return to this same scene.
        if (StoryBoardLocalData == null)
        {
            //遷移リスト操作
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", Application.loadedLevelName);

            //99_Loadingへシーン遷移
            SceneManager.NextSceneRedirect("99_Loading");
            yield break;
        }

        fileName = new List<string>();

        // int.Parse throws if play_count is not numeric.
        int playCount = int.Parse(StoryBoardLocalData.play_count);
        movieLoadingFinished = false;
        // The expected names are play_name + i + ".usm" for i = 1..playCount. For example, "st_"
        // with count "3" gives st_1.usm, st_2.usm and st_3.usm. For each name, only the first
        // movie-type content whose org_name matches is kept.
        for (int i = 1; i <= playCount; i++)
        {
            string orgName = StoryBoardLocalData.play_name + i + ".usm";
            foreach (Contents contents in StoryBoardLocalData.contents_list)
            {
                if (contents.file_type_id == ((int)FileType.MOVIE_TYPE).ToString() && orgName == contents.org_name)
                {
                    // Names without a matching content are skipped, so fileName can be shorter
                    // than playCount and the later indices shift down.
                    fileName.Add(WWW.UnEscapeURL(contents.file_path));
                    break;
                }
            }
        }

        //動画再生数
        Debug.Log("再生数 : " + fileName.Count);

        //bgmを止める
        CriSoundManager.bgmStop(false);

        // The stored SE volume scales a base of 0.75. For example, "0.5" gives 0.375, and no
        // stored value keeps 0.75. float.Parse throws on a non-numeric value.
        string seVolumeLocal = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");
        float seVolume = 0.75f;

        if (seVolumeLocal != null)
        {
            seVolume = 0.75f * float.Parse(seVolumeLocal);
        }

        //動画再生の機能が詰まっているコンポーネント取得
        _criManaMovieController = playerGameObject.GetComponent<CriManaMovieController>();
        meshRenderer = playerGameObject.GetComponent<MeshRenderer>();
        _criManaMovieController.player.SetVolume(seVolume);

        //動画再生準備
        if (fileName.Count != 0)
        {
            // playNo is still 0 here. Which branch playMovie takes depends on the main player's
            // current status.
            playMovie(fileName[playNo]);
        }
        else
        {
            // No playable files: show exit, hide the loaders and open a one-button error popup
            // whose OK calls ErrorContentsOkButton.
            _exitButton.SetActive(true);
            _loadingManaplayer.SetActive(false);
            _progressBar.SetActive(false);

            NguiPopupHelper popupHelper = new NguiPopupHelper();
            popupHelper.CommonPopUpHelper("確認",
                "データを取得できませんでした", gameObject, null, "ErrorContentsOkButton", string.Empty,
                "1_PopUp1Choice", "O K", string.Empty, NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
        }
    }

    private void Update()
    {
        // Swap mode. The new clip lives in the swap controller until it actually plays.
        if (_criManaMovieControllerSwap != null && isSwapWaitNow)
        {
            //入れ替えたやつの再生処理
            if (_criManaMovieControllerSwap.player.status == CriMana.Player.Status.Ready)
            {
                // Handles clips set up with Prepare in playMovie. SkipButton's controller also
                // starts automatically through Play.
                _criManaMovieControllerSwap.player.Start();
            }

            //準備できていたら交換する
            if (_criManaMovieControllerSwap.player.status == CriMana.Player.Status.Playing
                || _criManaMovieControllerSwap.player.status == CriMana.Player.Status.PlayEnd)
            {
                Debug.Log("フレーム数" + _criManaMovieControllerSwap.player.movieInfo.totalFrames);

                //退避させる
                CriManaMovieController tmp = null;

                // The references are exchanged rather than copied, so every other method keeps
                // using _criManaMovieController for the visible clip.
                tmp = _criManaMovieController;
                _criManaMovieController = _criManaMovieControllerSwap;
                _criManaMovieControllerSwap = tmp;

                MeshRenderer tmp2 = null;
                tmp2 = meshRenderer;

                meshRenderer = _meshRendererSwap;
                _meshRendererSwap = tmp2;

                //表示する
                meshRenderer.enabled = true;

                //元あったやつを停止する
                _criManaMovieControllerSwap.Stop();
                // The previous controller is stopped and hidden but kept as the swap pair. Its
                // object is only destroyed through _SwapCreateManaControllerObject.
                _meshRendererSwap.enabled = false;

                isSwapWaitNow = false;

                Debug.Log("入れ替えしたよ");
            }
        }
        else
        {
            // Normal mode. The active controller was loaded in place by playMovie's else branch.
            if (_criManaMovieController != null)
            {
                if (_criManaMovieController.player.status == CriMana.Player.Status.Ready)
                {
                    Debug.Log("Ready to Display");

                    //ローダー消す
                    if (_loadingManaplayer.activeSelf)
                    {
                        _loadingManaplayer.SetActive(false);
                        _progressBar.SetActive(false);
                    }

                    //動画の再生開始
                    _criManaMovieController.player.SetSeekPosition(0);
                    _criManaMovieController.Play();
                }
                else if (_criManaMovieController.player.status == CriMana.Player.Status.PlayEnd)
                {
                    //最後の動画まで再生したら…
                    if (fileName.Count <= playNo + 1)
                    {
                        if (!isEndPopup)
                        {
                            Debug.Log("Last Change Screen");
                            // From here on, taps and skips are ignored.
                            movieLoadingFinished = true;

                            foreach (var file in fileName)
                            {
                                //ストーリー再生動画端末から吐いていたらここで削除
                                File.Delete(StreamingAssetsHelper.GetDownLoadPath() + file);
                            }

                            // An empty popup_text means there is nothing to award, so the scene
                            // goes straight to the main quest. Otherwise the reward list popup
                            // opens once.
                            if (StoryBoardLocalData.popup_text == string.Empty)
                            {
                                //まとめ獲得無し
                                //遷移リスト操作
                                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
                                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
                                CommonPlayerPrefs.CommonFlush();

                                //99_Loadingへシーン遷移
                                SceneManager.NextSceneRedirect("99_Loading");
                            }
                            else
                            {
                                isEndPopup = true;

                                //何か獲得したよ！
                                nextLabel.SetActive(false);

                                //SE再生
                                CriSoundManager.sePlayCue(9511);

                                //情報をセットしてポップアップ表示
                                SingletonMonoBehaviourFast<BattleResultAllGetItemListManager>.Instance.Init();
                            }
                        }
                    }
                    else if (playNo == 0)
                    {
                        //ストーリー再生は全部再生
                        Debug.Log("Auto Next");

                        //SoundCueChangeBattle
                        CriSoundManager.bgmPlayCue("bgm_30001");

                        //シーンを進める
                        playNo++;
                        // playNo is now 1 and the player is at PlayEnd, so playMovie reloads in
                        // place instead of swapping.
                        playMovie(fileName[playNo]);

                        _exitButton.SetActive(true);
                    }

                    //ストーリー再生はまだまだアクティブの表示は無し
                    if (!nextLabel.activeSelf && nextLabelStatus && !movieLoadingFinished)
                    {
                        skipControl = true;
                        _skipButton.SetActive(false);
                        nextLabel.SetActive(true);
                    }
                }
                else if (_criManaMovieController.player.status == CriMana.Player.Status.Playing)
                {
                    // Marks that clip index 1 has really started, which allows the next label to
                    // show from then on.
                    if (playNo == 1)
                    {
                        nextLabelStatus = true;
                    }

                    //再生開始ならUIを表示させる
                    meshRenderer.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Advances to the next clip on a tap, but only if the gesture has a Selection, the sequence is
    /// unfinished and no exit popup is open.
    /// </summary>
    private void OnScreenTap(TapGesture gesture)
    {
        //押下された場合かつ最後の動画ではない場合かつExitポップ表示中はだめ
        if (!movieLoadingFinished && !isExitPopup)
        {
            //UIが押下された場合は次へ進めない
            if (gesture.Selection)
            {
                if (isSwapWaitNow)
                {
                    // Ignored while a swap is pending, so playNo cannot move past a clip that is
                    // not yet shown.
                    return;
                }

                // Taps only advance a clip that has finished.
                if (_criManaMovieController.player.status == CriMana.Player.Status.PlayEnd)
                {
                    //シーンを進める
                    playNo++;
                    Debug.Log("Click to Next to " + playNo);

                    //UIを消す
                    nextLabel.SetActive(false);
                    skipControl = true;

                    //最後のシーンまで進めたら
                    if (fileName.Count == playNo + 1)
                    {
                        // Reaching the final clip hides skip and exit for the rest of the
                        // sequence.
                        if (playNo == fileName.Count - 1)
                        {
                            //再生終わったらスキップボタン消す
                            _skipButton.SetActive(false);
                            _exitButton.SetActive(false);
                        }

                    }

                    if (fileName != null
                        && playNo < fileName.Count)
                    {
                        //スキップボタンを表示
                        if (2 <= playNo
                            && playNo != fileName.Count - 1
                            && !_skipButton.activeSelf)
                        {
                            _skipButton.SetActive(true);
                        }

                        Debug.Log(fileName[playNo] + "    " + playNo);
                        playMovie(fileName[playNo]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Jumps to the end of the current clip. The same file is loaded into a new swap controller and
    /// seeked to its last frame, and Update swaps it in. The clip then reaches PlayEnd, and the
    /// normal label and tap flow continues. With no files, the button just leaves the scene.
    /// </summary>
    public void SkipButton()
    {
        if (fileName.Count != 0)
        {
            //最終動画の再生が終わっていたり同時処理出来ない場合は行わない
            if (!movieLoadingFinished && skipControl)
            {
                if (isSwapWaitNow)
                {
                    return;
                }

                // Cleared until a tap or the next label sets it again, so repeated presses during
                // one clip do nothing.
                skipControl = false;

                //ぽいしょ
                if (_SwapCreateManaControllerObject != null)
                {
                    if (_criManaMovieControllerSwap != null)
                    {
                        _criManaMovieControllerSwap.Stop();
                    }

                    Destroy(_SwapCreateManaControllerObject, 0.5f);
                    _SwapCreateManaControllerObject = null;
                }

                _SwapCreateManaControllerObject = Instantiate(playerGameObjectSwap) as GameObject;

                _criManaMovieControllerSwap = _SwapCreateManaControllerObject.GetComponent<CriManaMovieController>();
                _meshRendererSwap = _SwapCreateManaControllerObject.GetComponent<MeshRenderer>();

                string seVolumeLocal = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");
                float seVolume = 0.75f;

                if (seVolumeLocal != null)
                {
                    seVolume = 0.75f * float.Parse(seVolumeLocal);
                }

                _criManaMovieControllerSwap.player.SetVolume(seVolume);

                string filePath = string.Format("{0}/{1}",
                                          StreamingAssetsHelper.GetDownLoadPath(),
                                          fileName[playNo]);

                //ここからはシーク再生させる
                //動画の再生準備
                _criManaMovieControllerSwap.player.SetFile(null, filePath,
                    CriMana.Player.SetMode.New);

                //動画を最後のフレームにシークさせる
                _criManaMovieControllerSwap.player.SetSeekPosition((int)_criManaMovieController.player.movieInfo.totalFrames - 1);

                //自動スタートを有効に(準備が出来次第、再生状態に)
                _criManaMovieControllerSwap.Play();

                //置き換え処理待ち状態にTrue
                isSwapWaitNow = true;

                Debug.Log("スキップした");
            }
        }
        else
        {
            //遷移リスト操作
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
            CommonPlayerPrefs.CommonFlush();

            //99_Loadingへシーン遷移
            SceneManager.NextSceneRedirect("99_Loading");
        }
    }

    /// <summary>
    /// Pauses the movie and the BGM, blocks taps through isExitPopup, and opens a two-button popup
    /// that calls OkExitButton or CancelExitButton on this object.
    /// </summary>
    public void ExitButton()
    {
        isExitPopup = true;
        CriSoundManager.sePlayCue(9104);

        //ムービー一時停止
        _criManaMovieController.Pause(true);

        //BGM一時停止
        CriSoundManager.bgmPause(true);

        GameObject popupTarget = gameObject;

        NguiPopupHelper popupHelper = new NguiPopupHelper();
        popupHelper.CommonPopUpHelper("停止確認", "ストーリーを終了します", popupTarget, popupTarget,
            "OkExitButton", "CancelExitButton", "2_PopUp2Choice", "O K",
            "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
    }

    /// <summary>
    /// Queues 03_MainQuest behind the loading scene, in the same way as ErrorContentsOkButton.
    /// </summary>
    public void OnFirstRewardButton()
    {
        //遷移リスト操作
        CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
        CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
        CommonPlayerPrefs.CommonFlush();

        //99_Loadingへシーン遷移
        SceneManager.NextSceneRedirect("99_Loading");
    }

    public void ErrorContentsOkButton()
    {
        //遷移リスト操作
        CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
        CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
        CommonPlayerPrefs.CommonFlush();

        //99_Loadingへシーン遷移
        SceneManager.NextSceneRedirect("99_Loading");
    }

    /// <summary>
    /// Ends the story early. It resumes and switches the BGM, stops the movie and deletes the
    /// downloaded files. It then either leaves or opens the reward popup, following the same
    /// popup_text rule as the end of the sequence.
    /// </summary>
    void OkExitButton()
    {
        CriSoundManager.sePlayCue(9105);

        //再生終了
        CriSoundManager.bgmPause(false);

        //SoundCueChangeBattle
        CriSoundManager.bgmPlayCue("bgm_30001");

        _criManaMovieController.Stop();

        if (fileName.Count != 0)
        {
            foreach (var file in fileName)
            {
                //ストーリー再生動画端末から吐いていたらここで削除
                File.Delete(StreamingAssetsHelper.GetDownLoadPath() + file);
            }
        }

        if (StoryBoardLocalData.popup_text == string.Empty)
        {
            //シーンを移動
            //遷移リスト操作
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
            CommonPlayerPrefs.CommonFlush();

            SceneManager.NextSceneRedirect("99_Loading");
        }
        else
        {
            _exitButton.SetActive(false);

            //何か獲得したよ！
            nextLabel.SetActive(false);

            //SE再生
            CriSoundManager.sePlayCue(9511);

            //情報をセットしてポップアップ表示
            SingletonMonoBehaviourFast<BattleResultAllGetItemListManager>.Instance.Init();
        }
    }

    /// <summary>
    /// Resumes the movie and BGM paused by ExitButton and lets taps advance again.
    /// </summary>
    void CancelExitButton()
    {
        //ムービー再生再開
        _criManaMovieController.Pause(false);

        //BGM再再生再開
        CriSoundManager.bgmPause(false);

        isExitPopup = false;
    }

    /// <summary>
    /// Toggles between 1x and 3x playback. The movie is paused, and the change and the resume run
    /// 0.2 s later through a deferred coroutine. 3x is muted, and returning to 1x sets a fixed
    /// volume of 0.75 rather than the SE_VOLUME_KEY value.
    /// </summary>
    private void changeSpeed()
    {
        //スキップ機能がクリックされた場合…
        if (isSpeedUp)
        {
            isSpeedUp = false;
            _criManaMovieController.Pause(true);
            _criManaMovieController.player.SetSpeed(1.0f);

            StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.2f, () =>
            {
                _criManaMovieController.Pause(false);
                _criManaMovieController.player.SetVolume(0.75f);

                _skipButton.SetActive(true);
                _skipActiveButton.SetActive(false);
            }));
        }
        else
        {
            isSpeedUp = true;

            _criManaMovieController.Pause(true);

            //スキップ時はサウンド消す
            _criManaMovieController.player.SetVolume(0.0f);

            StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.2f, () =>
            {
                _criManaMovieController.player.SetSpeed(3.0f);
                _criManaMovieController.Pause(false);

                _skipButton.SetActive(false);
                _skipActiveButton.SetActive(true);
            }));
        }
    }

    /// <summary>
    /// Loads path from the download folder, either into a fresh swap controller or in place on the
    /// active one.
    /// </summary>
    private void playMovie(string path)
    {
        string filePath = string.Format("{0}/{1}",
                                        StreamingAssetsHelper.GetDownLoadPath(),
                                        path);

        // A missing file is only logged, and loading continues with the same path.
        if (!File.Exists(filePath))
        {
            Debug.LogError("File not found : " + filePath);
        }

        // A swap is used when the active player is Ready, or has ended with playNo other than 1,
        // so the old clip's last frame stays on screen until the new clip plays. The move to clip
        // 1 after auto-advance reloads in place instead.
        if ((_criManaMovieController.player.status == CriMana.Player.Status.PlayEnd && playNo != 1)
            || _criManaMovieController.player.status == CriMana.Player.Status.Ready)
        {
            //ぽいしょ
            if (_SwapCreateManaControllerObject != null)
            {
                if (_criManaMovieControllerSwap != null)
                {
                    _criManaMovieControllerSwap.Stop();
                }

                Destroy(_SwapCreateManaControllerObject, 0.5f);
                _SwapCreateManaControllerObject = null;
            }

            _SwapCreateManaControllerObject = Instantiate(playerGameObjectSwap) as GameObject;

            _criManaMovieControllerSwap = _SwapCreateManaControllerObject.GetComponent<CriManaMovieController>();
            _meshRendererSwap = _SwapCreateManaControllerObject.GetComponent<MeshRenderer>();

            string seVolumeLocal = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");
            float seVolume = 0.75f;

            if (seVolumeLocal != null)
            {
                seVolume = 0.75f * float.Parse(seVolumeLocal);
            }

            _criManaMovieControllerSwap.player.SetVolume(seVolume);

            //動画の再生準備
            _criManaMovieControllerSwap.player.SetFile(null, filePath,
                CriMana.Player.SetMode.New);

            // Only Prepare is called here. Update calls Start once the status reaches Ready.
            _criManaMovieControllerSwap.player.Prepare();
            isSwapWaitNow = true;
        }
        else
        {
            //動画の再生準備
            _criManaMovieController.player.SetFile(null, filePath,
                CriMana.Player.SetMode.New);

            _criManaMovieController.player.Prepare();

            // Hidden until Update sees this clip Playing, so the old frame is not shown during the
            // reload.
            meshRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Chooses the quest or event API name from the event flag and loads the stored storyboard for
    /// it. It then yields every frame while StoryBoardLocalData is null, and finally yields the
    /// data itself.
    /// </summary>
    private IEnumerator DataLoad()
    {
        string apiName = string.Empty;

        if (!QuestFriendFixView._eventQuestFlag)
        {
            apiName = "user_quest_facechat";
        }
        else
        {
            apiName = "user_event_quest_facechat";
        }

        StoryBoardLocalData = StoryBoardPrefs.StoryBoardLoad<StoryBoard>(apiName);

        while (StoryBoardLocalData == null)
        {
            yield return !(StoryBoardLocalData == null);
        }

        yield return StoryBoardLocalData;

    }
}
