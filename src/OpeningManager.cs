/*
 * Plays a numbered sequence of downloaded movies for one character and then hands off to the main
 * quest scene. Start launches the Init coroutine. Init waits for the contents list API and the
 * bulk download, builds the ordered file list and requests the first movie, and only then does
 * Update begin acting. Update polls the player status every frame to start prepared movies, chain
 * the first few automatically, show the next mark or leave the scene; taps, the skip button and
 * the exit popup advance or end playback. After a movie ends, the next one is prepared on a
 * freshly instantiated second controller, and Update swaps the two references once it is playing,
 * while BGM cues follow particular playNo values.
 */
using Api;
using CriMana;
using Extention;
using Helper;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ViewLogic;

/// <summary>
/// オープニング再生クラス
/// </summary>
public class OpeningManager : SingletonMonoBehaviourFast<OpeningManager>
{
    [SerializeField]
    private GameObject _shaderParent;
    [SerializeField]
    private GameObject _skipButton;
    [SerializeField]
    private GameObject _ffButton;
    [SerializeField]
    private GameObject _skipActiveButton;
    [SerializeField]
    private GameObject _exitButton;
    [SerializeField]
    private GameObject _nextLabel;
    [SerializeField]
    private GameObject _progress;
    [SerializeField]
    private GameObject _LoadingManaplayer;
    [SerializeField]
    private GameObject _Loading;
    /// <summary>
    /// Holds the first controller and renderer; after a swap it can end up in the swap fields,
    /// which is why teardown checks against it before destroying.
    /// </summary>
    [SerializeField]
    private GameObject playerGameObject;
    /// <summary>
    /// Template instantiated for each transition; each copy plays one movie and is destroyed 0.5
    /// seconds after a later transition replaces it.
    /// </summary>
    [SerializeField]
    private GameObject playerGameObjectSwap;

    [SerializeField]
    private ContentDownloadEngine _contentDownloadEngine = null;

    private ContentsDownloadApplication contentsDownloadApplication;

    /// <summary>
    /// Controller whose movie is on screen; Update, taps, skip and exit all act on it, and it
    /// trades places with _criManaMovieControllerSwap during transitions.
    /// </summary>
    private CriManaMovieController _criManaMovieController = null;
    private MeshRenderer meshRenderer;

    /// <summary>
    /// Controller preparing the next movie, or the last frame of the current one when skipping;
    /// after a swap it holds the previous, stopped controller until the next transition tears it
    /// down.
    /// </summary>
    private CriManaMovieController _criManaMovieControllerSwap = null;
    private MeshRenderer _meshRendererSwap;
    /// <summary>
    /// Last instantiated copy; non-null means a copy may still need to be stopped and destroyed
    /// before another is created.
    /// </summary>
    GameObject _SwapCreateManaControllerObject = null;

    /// <summary>
    /// While true, Update handles only the swap, and taps and the skip button are ignored.
    /// </summary>
    bool isSwapWaitNow = false;  //入れ替え中か
    /// <summary>
    /// Gate for Update; set only at the end of Init, after the first movie has been requested.
    /// </summary>
    bool _isDownloadAsseFin;

    /// <summary>
    /// Movie paths indexed by playNo, in the order of the number n in
    /// op_&lt;charaId&gt;_&lt;n&gt;.usm.
    /// </summary>
    private List<string> fileName;

    /// <summary>
    /// When this is zero, the branches keyed to particular playNo values are skipped.
    /// </summary>
    private int opningPlayCount = 0; //オープニングで再生する動画の数
    /// <summary>
    /// Index into fileName of the movie on screen or being prepared.
    /// </summary>
    private int playNo = 0;
    /// <summary>
    /// Counts Update calls, not movie frames, while playNo 31, 45 or 51 is playing; playMovie
    /// resets it when each of those starts.
    /// </summary>
    private uint nowFrame = 0;
    private uint keyFrame = 0;
    private bool isSpeedUp = false;
    private bool nextLabelStatus = false;
    /// <summary>
    /// Cleared when a skip starts, so a second press does nothing until a tap, the last opening
    /// movie or the next mark sets it again.
    /// </summary>
    private bool skipControl = true;
    /// <summary>
    /// True while the exit popup is open; blocks tap advancing.
    /// </summary>
    private bool isExitPopup = false;

    /// <summary>
    /// Sets the content type id before Init constructs the API request, then leaves all further
    /// setup to the coroutine.
    /// </summary>
    private void Start()
    {
        // 完了フラグをfalseに
        _isDownloadAsseFin = false;

        //タイプIDをセット
        ContentsDownloadApplication._useTypeId = 2.ToString();

        StartCoroutine(Init());
    }

    /// <summary>
    /// 開始時のAPIコール、フラグセット
    /// </summary>
    IEnumerator Init()
    {
        // Loading indicators stay visible until both waits below finish.
        _progress.SetActive(true);
        _LoadingManaplayer.SetActive(true);
        _Loading.SetActive(true);

        // CサーバーからコンテンツファイルのダウンロードAPI実行
        new ContentsDownloadApplication();

        // Yielding a bool resumes the coroutine on the next frame, so this polls the static
        // success flag once per frame with no timeout.
        while (!ContentsDownloadApplication.success)
        {
            yield return ContentsDownloadApplication.success;
        }

        // ContentDownloadEngineの複数ダウンロード開始
        if (_contentDownloadEngine != null)
        {
            // Completion of these downloads is reported only through the static
            // ContentDownloadEngine._isLoadFin flag polled below.
            _contentDownloadEngine.MultipleDownload(ContentsDownloadApplication.ContentsDownloadData.contents_list, false);
        }
        else
        {
            Debug.LogError("ContentsDownloadFirstTime あったってないーい");
        }
        

        // ダウンロード待機
        while (ContentDownloadEngine._isLoadFin == false)
        {
            yield return ContentDownloadEngine._isLoadFin;
        }
        // 終了フラグリセット
        ContentDownloadEngine._isLoadFin = false;
        _progress.SetActive(false);
        _LoadingManaplayer.SetActive(false);
        _Loading.SetActive(false);


        //ここからオープニング再生
        fileName = new List<string>();
        // charaId selects which op_<charaId>_ entries belong to this opening.
        string charaId = ContentsDownloadApplication.ContentsDownloadData.chara_id;

        //再生数取得
        foreach (Api.ContentsEntity.Contents contents in ContentsDownloadApplication.ContentsDownloadData.contents_list)
        {
            // Counts every type-301 entry whose org_name contains "op_<charaId>_" anywhere in the
            // name. This count also decides which playNo values mark the end of the opening and
            // the start of the story.
            if ((contents.file_type_id == 301.ToString()) && contents.org_name.IndexOf("op_" + charaId + "_") >= 0)
            {
                opningPlayCount++;
            }
        }

        //ファイル名取得
        for (int i = 1; i <= opningPlayCount; i++)
        {
            // Names are matched exactly for 1..opningPlayCount, e.g. charaId 5 and i 2 give
            // op_5_2.usm; a number with no match adds nothing, so later movies shift down one
            // index and the list ends up shorter than opningPlayCount.
            string orgName = "op_" + charaId + "_" + i.ToString() + ".usm";

            foreach (Api.ContentsEntity.Contents contents in ContentsDownloadApplication.ContentsDownloadData.contents_list)
            {
                if ((contents.file_type_id == 301.ToString()) && orgName == contents.org_name)
                {
                    // The unescaped file_path is what playMovie joins onto the download directory.
                    fileName.Add(WWW.UnEscapeURL(contents.file_path));
                    break;
                }
            }
        }


        //SEのSettingファイルの取得
        CriSoundManager.createCriWareSetting(ContentsDownloadApplication.ContentsDownloadData.contents_list);

        Debug.Log("再生数 : " + fileName.Count);

        //BGMOffでなく、OPのBGMを止める
        CriSoundManager.bgmStop(true);

        //保存したSE設定を加味して設定
        string seVolumeLocal = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");
        // The stored SE volume multiplies 0.75: a saved "0.5" gives 0.375, a null result keeps
        // 0.75, and a non-numeric value makes float.Parse throw.
        float seVolume = 0.75f; //DefalutのSE
        if (seVolumeLocal != null)
        {
            seVolume = 0.75f * float.Parse(seVolumeLocal);
        }

        //Player
        _criManaMovieController = playerGameObject.GetComponent<CriManaMovieController>();
        // Movie audio follows the SE volume rather than the BGM volume.
        _criManaMovieController.player.SetVolume(seVolume);
        meshRenderer = playerGameObject.GetComponent<MeshRenderer>();


        // With an empty list no movie is requested, though Update is still enabled below.
        if (fileName.Count != 0)
        {
            if (fileName[playNo] != null)
            {
                // Unless the controller already reports PlayEnd, playMovie prepares this file
                // directly on the main controller, and Update plays it once it is Ready.
                playMovie(fileName[playNo]);
            }
            else
            {
                Debug.Log("再生Noあってるぅ〜？？");
            }
        }
        else
        {
            Debug.Log("再生ふぁいるがないよぉ");
        }

        //ダウンロード完了
        _isDownloadAsseFin = true;
    }


    //1frame毎に呼ばれる
    private void Update()
    {
        // Until Init finishes, no status below is checked, so nothing reacts during the download.
        if (!_isDownloadAsseFin)
            return;

        // During a transition, this block replaces the normal handling on every frame until the
        // swap completes.
        if (_criManaMovieControllerSwap != null && isSwapWaitNow == true)
        {
            if (_criManaMovieControllerSwap.player.status == CriMana.Player.Status.Ready)
            {
                // The copy is started here rather than in the Ready branch below, which would seek
                // to 0 and run the first-play button logic.
                _criManaMovieControllerSwap.player.Start();
            }

            // The copy becomes the main controller once it is Playing, or already at PlayEnd after
            // a skip to the last frame; until then the old renderer stays on, so the ended movie's
            // final frame remains visible.
            if (_criManaMovieControllerSwap.player.status == CriMana.Player.Status.Playing ||
                _criManaMovieControllerSwap.player.status == CriMana.Player.Status.PlayEnd)
            {
                //一旦入れ替える
                Debug.Log("フレーム数" + _criManaMovieControllerSwap.player.movieInfo.totalFrames);

                CriManaMovieController tmpObj = null;
                tmpObj = _criManaMovieController;
                _criManaMovieController = _criManaMovieControllerSwap;
                _criManaMovieControllerSwap = tmpObj;

                MeshRenderer tmpMesh = null;
                tmpMesh = meshRenderer;
                meshRenderer = _meshRendererSwap;
                _meshRendererSwap = tmpMesh;

                meshRenderer.enabled = true;
                // The previous controller is stopped and hidden but kept; the next playMovie or
                // SkipButton destroys it.
                _criManaMovieControllerSwap.Stop();
                _meshRendererSwap.enabled = false;

                isSwapWaitNow = false;
                Debug.Log("入れ替えしたよ");
            }
            return;
        }


        if (_criManaMovieController != null)
        {
            // Ready follows the direct-prepare path in playMovie; seeking to 0 starts playback
            // from the beginning.
            if (_criManaMovieController.player.status == CriMana.Player.Status.Ready)
            {

                Debug.Log("Ready to Display");

                _criManaMovieController.player.SetSeekPosition(0);
                _criManaMovieController.Play();

                //初回再生時
                if (opningPlayCount != 0 && playNo == 0)
                {
                    // Skip and exit appear only on the very first movie of an opening, together
                    // with cue 10011.
                    _skipButton.SetActive(true);
                    _exitButton.SetActive(true);
                    CriSoundManager.bgmPlayCue(10011);
                }
            }
            else if (_criManaMovieController.player.status == CriMana.Player.Status.PlayEnd)
            {
                // Reaching the end of the last file leaves the scene: with 5 files, playNo 4
                // ending lands here. The current scene name and 03_MainQuest are stored under the
                // queue keys and flushed before redirecting to 99_Loading, the same sequence
                // OkExitButton uses.
                if (fileName.Count <= playNo + 1)
                {
                    Debug.Log("Last Change Screen");

                    QuestFriendFixView._questStart = false;

                    CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
                    CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
                    CommonPlayerPrefs.CommonFlush();

                    SceneManager.NextSceneRedirect("99_Loading");
                }
                else if (opningPlayCount != 0)
                {
                    //オープニング
                    if (playNo == 0 || playNo == 1 || playNo == 2)
                    {
                        Debug.Log("Opening Auto Next");
                        // Ending movie 0, 1 or 2 moves straight on to 1, 2 or 3 without a tap;
                        // since the status is PlayEnd, playMovie prepares the next file on a new
                        // copy.
                        playNo++;

                        playMovie(fileName[playNo]);

                        if (playNo == 2)
                        {
                            CriSoundManager.bgmPlayCue("bgm_30001");
                            _skipButton.SetActive(true);
                        }
                    }
                    // This uses playNo after any increment above; when the last opening movie is
                    // reached or ends, the skip button is hidden and skipping re-armed.
                    if (playNo == (opningPlayCount - 1))
                    {
                        skipControl = true;
                        _skipButton.SetActive(false);
                    }

                    //ストーリー以降
                    if (playNo - opningPlayCount == 0)
                    {

                        Debug.Log("Story Auto Next");

                        CriSoundManager.bgmPlayCue("bgm_30001");
                        _skipButton.SetActive(true);

                        playNo++;
                        playMovie(fileName[playNo]);
                    }
                }

                //Nextマーク表示
                if (!_nextLabel.activeSelf && nextLabelStatus == true)
                {
                    // Once a Playing frame has set nextLabelStatus, each ending swaps the skip
                    // button for the next mark and waits for OnScreenTap to advance.
                    skipControl = true;
                    _skipButton.SetActive(false);
                    _nextLabel.SetActive(true);
                }
            }
            else if (_criManaMovieController.player.status == CriMana.Player.Status.Playing)
            {
                // The renderer is shown once playing, which covers movies prepared directly on the
                // main controller with their renderer hidden.
                meshRenderer.enabled = true;

                if (opningPlayCount != 0)
                {
                    if (playNo == 3 && nextLabelStatus == false)
                    {
                        // From the fourth movie on, each ending waits for a tap instead of
                        // chaining automatically.
                        nextLabelStatus = true;
                    }

                    if (4 <= playNo && !_skipButton.activeSelf)
                    {
                        // From playNo 4 on, the skip button comes back whenever something hid it,
                        // such as the next mark or a finished skip.
                        _skipButton.SetActive(true);
                    }


                    //初回BGM変更前
                    if (playNo == 31)
                    {
                        // At playNo 31, cue bgm_30001 fires on the 190th Update call after
                        // playMovie reset nowFrame, so the delay in seconds depends on frame rate;
                        // playNo 45 and 51 work the same way with 133 and 60.
                        nowFrame++;
                        keyFrame = 190;
                        if (nowFrame == keyFrame)
                        {
                            CriSoundManager.bgmPlayCue("bgm_30001");
                        }
                    }
                    if (playNo == 45)
                    {
                        nowFrame++;
                        keyFrame = 133;
                        if (nowFrame == keyFrame)
                        {
                            CriSoundManager.bgmPlayCue("bgm_30001");
                        }
                    }
                    if (playNo == 51)
                    {
                        nowFrame++;
                        keyFrame = 60;
                        // At playNo 51 the switch to cue 20011 happens only if the sound manager
                        // exists and its opening BGM source is not playing at that moment;
                        // playMovie switches unconditionally at playNo 52.
                        if (nowFrame == keyFrame && CriSoundManager.soundManager != null && CriSoundManager.soundManager.atomSourceBgmOp.status != CriAtomSource.Status.Playing)
                        {
                            CriSoundManager.bgmStop(false);
                            CriSoundManager.bgmPlayCue(20011);
                        }
                    }

                    if (playNo - opningPlayCount == 1 && nextLabelStatus == false)
                    {
                        nextLabelStatus = true;
                    }
                }
                else
                {
                    if (playNo == 1 && nextLabelStatus == false)
                    {
                        // Without an opening, endings from the second movie on show the next mark.
                        nextLabelStatus = true;
                    }
                }
            }
        }
    }

    //Touch
    private void OnScreenTap(TapGesture gesture)
    {
        // A tap advances only when no exit popup is open, the gesture selected something, no swap
        // is pending and the current movie has ended.
        if (!isExitPopup)
        {
            if (gesture.Selection != null)
            {
                if (_criManaMovieController != null)
                {                    
                    if (isSwapWaitNow)
                    {
                        return;
                    }

                    if (_criManaMovieController.player.status == CriMana.Player.Status.PlayEnd)
                    {                  
                        //1つ進める
                        playNo++;
                        _nextLabel.SetActive(false);
                        skipControl = true;

                        // playNo is still incremented past the last index, but no movie is
                        // requested then.
                        if (playNo < fileName.Count)
                        {
                            playMovie(fileName[playNo]);
                        }
                    }
                }
            }
        }
    }

    //スキップ用
    public void SkipButton()
    {
        if (opningPlayCount != 0)
        {
            //スキップ前の準備
            if (playNo == 0)
            {
                //切り替え処理を直接書く
                CriSoundManager.bgmStop(false);
                // At playNo 0 the movie is still playing, so playMovie takes its direct-prepare
                // branch, which skips the playNo 1 BGM switch; the BGM stop is therefore done
                // here.
                _skipButton.SetActive(false);

                playNo++;
                playMovie(fileName[playNo]);
            }

            //本体のスキップ処理
            else if (skipControl)
            {
                // Ignored while a previous transition is still pending.
                if (isSwapWaitNow)
                {
                    return;
                }

                //スキップ動作には時間軸がかかるからボタンは暫く使用不可
                skipControl = false;

                // Destroys the copy left from the last transition unless it is the scene's own
                // player object, which can sit in the swap field after a swap.
                if (_SwapCreateManaControllerObject != null)
                {
                    if (_criManaMovieControllerSwap != null)
                    {
                        _criManaMovieControllerSwap.Stop();
                        if (_criManaMovieControllerSwap.gameObject != playerGameObject)
                        {
                            Destroy(_criManaMovieControllerSwap.gameObject, 0.5f);
                        }
                    }
                    _SwapCreateManaControllerObject = null;
                }

                //先にスキップ用ムービーコントローラを生成
                _SwapCreateManaControllerObject = Instantiate(playerGameObjectSwap);
                _criManaMovieControllerSwap = _SwapCreateManaControllerObject.GetComponent<CriManaMovieController>();
                _meshRendererSwap = _SwapCreateManaControllerObject.GetComponent<MeshRenderer>();


                // The copy loads the file already playing and seeks to its last frame using the
                // main controller's frame total (300 frames gives 299); Update then swaps it in
                // and the PlayEnd handling runs as if the movie had finished.
                string moviePath = string.Format("{0}/{1}", StreamingAssetsHelper.GetDownLoadPath(), fileName[playNo]);
                _criManaMovieControllerSwap.player.SetFile(null, moviePath, CriMana.Player.SetMode.New);
                _criManaMovieControllerSwap.player.SetSeekPosition((int)(_criManaMovieController.player.movieInfo.totalFrames - 1));
                _criManaMovieControllerSwap.Play();

                //保存したSE設定を加味して設定
                string seVolumeLocal = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");
                float seVolume = 0.75f; //DefalutのSE
                if (seVolumeLocal != null)
                {
                    seVolume = 0.75f * float.Parse(seVolumeLocal);
                }

                _criManaMovieControllerSwap.player.SetVolume(seVolume);

                isSwapWaitNow = true;

                Debug.Log("スキップした");
            }
        }
        else if (playNo != 0 && skipControl)
        {
            // Without an opening, skip seeks the on-screen movie itself to its last frame, with no
            // second controller.
            _skipButton.SetActive(false);
            skipControl = false;

            _criManaMovieController.player.SetSeekPosition((int)(_criManaMovieController.player.movieInfo.totalFrames - 1));
            _criManaMovieController.Play();
        }
    }

    //ExitButton用
    public void ExitButton()
    {
        // Set first, so taps cannot advance the paused movie while the popup is shown.
        isExitPopup = true;

        //押した時SE
        CriSoundManager.sePlayCue(9104);

        _criManaMovieController.Pause(true);
        CriSoundManager.bgmPause(true);

        //共通ポップアップ
        GameObject gameObject = this.gameObject;
        NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
        // The popup receives this GameObject and the two handler names as strings, so OkExitButton
        // and CancelExitButton must keep those exact names.
        nguiPopupHelper.CommonPopUpHelper(
            "停止確認",
            "ムービーを終了します",
            gameObject,
            gameObject,
            "OkExitButton",
            "CancelExitButton",
            "2_PopUp2Choice",
            "O K",
            "キャンセル",
            NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
    }

    //NGUIのポップアップ、終了処理をOKした時
    private void OkExitButton()
    {
        //終了SE鳴らす
        CriSoundManager.sePlayCue(9105);

        //歌を再生する
        CriSoundManager.bgmPause(false);
        CriSoundManager.bgmPlayCue("bgm_30001");

        //Stopしないと再生できてる証拠、ムービーが残ってる
        _criManaMovieController.Stop();

        // Same scene handoff as the end of the last movie in Update.
        QuestFriendFixView._questStart = false;

        CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
        CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
        CommonPlayerPrefs.CommonFlush();

        SceneManager.NextSceneRedirect("99_Loading");
    }

    //NGUIのポップアップ、終了処理にてキャンセルをした時
    private void CancelExitButton()
    {
        _criManaMovieController.Pause(false);
        CriSoundManager.bgmPause(false);

        // Clearing the flag re-enables tap advancing.
        isExitPopup = false;
    }

    //段階的に実行
    private void changeSpeed()
    {
        // Toggles between 1x and 3x with the movie paused, finishing 0.2 seconds later. Fast mode
        // is muted, and returning to normal sets a fixed 0.75 volume rather than the saved SE
        // level.
        if (isSpeedUp)
        {
            isSpeedUp = false;

            _criManaMovieController.Pause(true);
            _criManaMovieController.player.SetSpeed(1.0f);

            StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke(0.2f, () => {
                _criManaMovieController.Pause(false);
                _criManaMovieController.player.SetVolume(0.75f);
                _ffButton.SetActive(true);
                _skipActiveButton.SetActive(false);
            }));
        }
        else
        {
            isSpeedUp = true;

            _criManaMovieController.Pause(true);
            _criManaMovieController.player.SetVolume(0.0f);
            StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke(0.2f, () => {
                _criManaMovieController.player.SetSpeed(3.0f);
                _criManaMovieController.Pause(false);
                _ffButton.SetActive(false);
                _skipActiveButton.SetActive(true);
            }));
        }
    }

    // ムービー再生
    private void playMovie(string fileName)
    {
        // Joins the download directory and stored file_path with a slash; a missing file is
        // logged, but loading still proceeds.
        string moviePath = string.Format("{0}/{1}", StreamingAssetsHelper.GetDownLoadPath(), fileName);

        if (!File.Exists(moviePath))
        {
            Debug.LogError("File not found : " + moviePath);
        }

        // After the current movie ends, the next is prepared on a new copy with its renderer
        // hidden, so the ended movie stays visible until Update swaps them; otherwise the main
        // controller is stopped and reloaded directly.
        if (_criManaMovieController.player.status == CriMana.Player.Status.PlayEnd)
        {
            // Same teardown as in SkipButton: the old copy is stopped and destroyed after 0.5
            // seconds unless it is playerGameObject.
            if (_SwapCreateManaControllerObject != null)
            {
                if (_criManaMovieControllerSwap != null)
                {
                    _criManaMovieControllerSwap.Stop();
                    if (_criManaMovieControllerSwap.gameObject != playerGameObject)
                    {
                        Destroy(_criManaMovieControllerSwap.gameObject, 0.5f);
                    }
                }
                _SwapCreateManaControllerObject = null;
            }
            
            //先にスキップ用ムービーコントローラを生成
            _SwapCreateManaControllerObject = Instantiate(playerGameObjectSwap);
            _criManaMovieControllerSwap = _SwapCreateManaControllerObject.GetComponent<CriManaMovieController>();
            _meshRendererSwap = _SwapCreateManaControllerObject.GetComponent<MeshRenderer>();

            _criManaMovieControllerSwap.player.SetFile(null, moviePath, CriMana.Player.SetMode.New);
            _criManaMovieControllerSwap.player.Prepare();
            _meshRendererSwap.enabled = false;

            //保存したSE設定を加味して設定
            string seVolumeLocal = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");
            float seVolume = 0.75f; //DefalutのSE
            if (seVolumeLocal != null)
            {
                seVolume = 0.75f * float.Parse(seVolumeLocal);
            }

            _criManaMovieControllerSwap.player.SetVolume(seVolume);

            isSwapWaitNow = true;

            Debug.Log("再生No:" + playNo);

            // BGM changes and frame-counter resets keyed to the index of the movie about to play;
            // they run only on this swap path, and Update's Playing branch depends on the nowFrame
            // resets at 31, 45 and 51.
            if (opningPlayCount != 0)
            {
                //初回BGM切り替えポイント
                if (playNo == 1)
                {
                    CriSoundManager.bgmStop(false);
                    _skipButton.SetActive(false);

                    //もし高速でも通常にする
                    if (isSpeedUp)
                    {
                        changeSpeed();
                    }
                }

                if (playNo == 17)
                {
                    CriSoundManager.bgmPlayCue("bgm_40003");
                }
                if (playNo == 31)
                {

                    nowFrame = 0;
                }
                if (playNo == 32)
                {
                    CriSoundManager.bgmPlayCue("bgm_30001");
                }
                if (playNo == 45)
                {
                    CriSoundManager.bgmStop(false);
                    nowFrame = 0;
                }
                if (playNo == 46)
                {
                    CriSoundManager.bgmPlayCue("bgm_30001");
                }
                if (playNo == 51)
                {
                    nowFrame = 0;
                }
                if (playNo == 52)
                {
                    CriSoundManager.bgmStop(false);
                    CriSoundManager.bgmPlayCue(20011);
                }

                // BGM stops three movies before the end of the opening; with 40 opening movies,
                // that is playNo 37.
                if (playNo == opningPlayCount - 3)
                {
                    CriSoundManager.bgmStop(false);
                }

                //次へ押下マーク用
                if (playNo == opningPlayCount)
                {
                    CriSoundManager.bgmStop(false);

                    nextLabelStatus = false;
                }
            }
        }
        else
        {
            // On the direct path the main controller is stopped, reloaded and prepared with its
            // renderer hidden; Update's Ready branch plays it, and the Playing branch shows it
            // again.
            _criManaMovieController.Stop();
            _criManaMovieController.player.SetFile(null, moviePath, CriMana.Player.SetMode.New);
            _criManaMovieController.player.Prepare();
            meshRenderer.enabled = false;

            Debug.Log("通常準備");
        }
    }

    /// <summary>
    /// コンテンツダウンロードAPI
    /// </summary>
    IEnumerator ContentsDownloadApi()
    {
        // Polls the static success flag once per frame, like the first wait in Init.
        while (!ContentsDownloadApplication.success)
        {
            yield return ContentsDownloadApplication.success;
        }
    }
}
