/*
 * Runs a tutorial: it downloads content through a download API and engine, plays a numbered
 * sequence of movies for the selected character, then downloads the remaining content and reports
 * the result. Start or either movie button ends in Init, which builds the ordered file list and
 * plays the entry at playNo; Update then advances on its own or waits for a tap. A movie started
 * after another has ended is loaded into a newly instantiated second player and swapped in once it
 * plays, and isSwapWaitNow holds off Update, taps and skips until then. After the last movie,
 * OpeningFinish runs FinishDownload, which calls the result API and offers a retry popup on error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using Api;
using Extention;
using Helper;

public class TutorialManager : SingletonMonoBehaviourFast<TutorialManager>
{
 
    [SerializeField]
    private GameObject _shaderParent = null;

    [SerializeField]
    private GameObject _skipButton = null;
    [SerializeField]
    private GameObject _ffButton = null;
    [SerializeField]
    private GameObject _skipActiveButton = null;

    [SerializeField]
    private GameObject _nextLabel = null;

    [SerializeField]
    private GameObject _LoadingManaplayer = null;

    [SerializeField]
    private GameObject _LoadingTopic = null;

    /// <summary>
    /// Scene object whose CriManaMovieController and MeshRenderer start as the main player; after a
    /// role swap it can sit in the swap slot, which is why the destroy calls skip it.
    /// </summary>
    [SerializeField]
    private GameObject playerGameObject = null;
    /// <summary>
    /// Template instantiated for every swap player; each copy is destroyed 0.5 s after a newer one
    /// replaces it.
    /// </summary>
    [SerializeField]
    private GameObject playerGameObjectSwap = null;

    [SerializeField]
    private Helper.ContentDownloadEngine _contentDownloadEngine = null;

    private ContentsDownloadApplication contentsDownloadApplication;

    /// <summary>
    /// The unsuffixed controller and renderer always refer to the player on screen; the Swap pair
    /// holds either the one being prepared or, after a swap, the stopped previous one.
    /// </summary>
    private CriManaMovieController _criManaMovieController;
    private MeshRenderer meshRenderer;

    private CriManaMovieController _criManaMovieControllerSwap;
    private MeshRenderer _meshRendererSwap;
    private GameObject _SwapCreateManaControllerObject;
    /// <summary>
    /// True from the moment a swap player is set up until Update has swapped it in.
    /// </summary>
    private bool isSwapWaitNow = false;

    private string charaId;
    private string orgName;
    /// <summary>
    /// Unescaped file paths in playback order; playNo indexes into it.
    /// </summary>
    private List<string> fileName;
    /// <summary>
    /// Each entry is deleted from the download folder by FinishDownload.
    /// </summary>
    private List<string> fileDeleteList;

    //通常カウント用
    private int opningPlayCount;

    /// <summary>
    /// Index of the current movie; Init sets 0 for use type "1" and 1 otherwise.
    /// </summary>
    private int playNo = 0;

    /// <summary>
    /// Counts Update calls while movies 31, 45 and 51 play; playMovie resets it, and a delayed cue
    /// fires when it equals keyFrame.
    /// </summary>
    private uint nowFrame;
    private uint keyFrame;

    private bool isSpeedUp = false;
    /// <summary>
    /// Allows one skip per movie: SkipButton clears it, and a tap or Update's PlayEnd handling sets
    /// it again.
    /// </summary>
    private bool skipControl = true;
    /// <summary>
    /// Set once movie 3 is playing; from then on a finished movie shows _nextLabel and waits for a
    /// tap.
    /// </summary>
    private bool nextLabelStatus = false;

    /// <summary>
    /// Set by OpeningFinish; afterwards Start's download, Update's end-of-list handling, taps and
    /// skips do nothing.
    /// </summary>
    private bool movieLoadingFinished = false;

    private IEnumerator Start()
    {
        if (!movieLoadingFinished)
        {
            Debug.Log("一括ダウンロード開始");
            // A character chosen on the tutorial button screen wins; otherwise the id from the
            // loaded tutorial data is used.
            if (ButtonManager.TutorialButtonManager.charaId != null)
            {
                charaId = ButtonManager.TutorialButtonManager.charaId;
            }
            else
            {
                charaId = TutorialApplication.UserTutorialLoadData.chara_id;
            }

            // The loading overlays stay up through both waits; Init hides them.
            _LoadingManaplayer.SetActive(true);
            _LoadingTopic.SetActive(true);
            ContentsDownloadApplication._useTypeId = 0.ToString();
            new ContentsDownloadApplication();
            // Yielding a plain value makes Unity resume the coroutine on the next frame, so this
            // polls the static flag once per frame.
            while (!ContentsDownloadApplication.success)
            {
                yield return ContentsDownloadApplication.success;
            }

            //ContentsDownloadApplication API関係の処理
            List<ContentsEntity.Contents> storyContentsList = new List<ContentsEntity.Contents>();
            // Every entry is queued, unfiltered, for the first bulk download.
            foreach (var contents in ContentsDownloadApplication.ContentsDownloadData.contents_list)
            {
                storyContentsList.Add(contents);
            }

            //ダウンロード開始
            if (_contentDownloadEngine != null)
            {
                if (storyContentsList.Count != 0)
                {
                    _contentDownloadEngine.MultipleDownload(storyContentsList, false);
                }
                else
                {
                    Debug.LogError("ダウンロードするファイルありますのん？ : " + storyContentsList.Count);
                }
            }
            else
            {
                Debug.LogError("ContentsDownloadFirstTime あったってないーい");
            }


            while (!ContentDownloadEngine._isLoadFin)
            {
                yield return ContentDownloadEngine._isLoadFin;
            }

            // The static flag is shared by every wait in this class; without resetting it, the
            // next wait in OpeningDownload or FinishDownload would pass at once.
            ContentDownloadEngine._isLoadFin = false;


            // Use type "1" makes Init start at movie 0 and store OPENING_DWNLOAD_KEY. This second
            // request is not waited on, so createCriWareSetting and Init read whatever
            // contents_list holds at that moment.
            ContentsDownloadApplication._useTypeId = 1.ToString();
            new ContentsDownloadApplication();

            CriSoundManager.createCriWareSetting(ContentsDownloadApplication.ContentsDownloadData.contents_list);

            Init();
        }
    }

    /// <summary>
    /// Chooses use type "0", so Init restarts at playNo 1 and the first movie is left out;
    /// OnMovieButton does the same with "1" and starts at movie 0.
    /// </summary>
    private void NonMovieButton()
    {
        CriSoundManager.sePlayCue(9105);
        ContentsDownloadApplication._useTypeId = 0.ToString();
        Init();
    }

    private void OnMovieButton()
    {
        CriSoundManager.sePlayCue(9105);
        ContentsDownloadApplication._useTypeId = 1.ToString();
        Init();
    }

    /// <summary>
    /// Downloads only this character's op_&lt;charaId&gt;_1.usm entry of file type "301", waits for
    /// the engine, resets its flag and reruns Init.
    /// </summary>
    private IEnumerator OpeningDownload()
    {

        List<ContentsEntity.Contents> openingContentsList = new List<ContentsEntity.Contents>();
        foreach (var contents in ContentsDownloadApplication.ContentsDownloadData.contents_list)
        {
            if (contents.file_type_id == 301.ToString() &&
                contents.org_name == "op_" + charaId + "_1.usm")
            {
                openingContentsList.Add(contents);
            }
        }

            //ダウンロード開始
            if (_contentDownloadEngine != null)
        {
            if (openingContentsList.Count != 0)
            {
                _contentDownloadEngine.MultipleDownload(openingContentsList, false);
            }
            else
            {
                Debug.LogError("ダウンロードするファイルありますのん？ : " + openingContentsList.Count);
            }
        }
        else
        {
            Debug.LogError("ContentsDownloadFirstTime あったってないーい");
        }


        while (!ContentDownloadEngine._isLoadFin)
        {
            yield return ContentDownloadEngine._isLoadFin;
        }

        ContentDownloadEngine._isLoadFin = false;

        Init();
    }

    private void OpeningFinish()
    {
        // Setting the flag first keeps Update from calling this again on later frames while the
        // final movie stays at PlayEnd.
        movieLoadingFinished = true;
        _LoadingManaplayer.SetActive(true);
        _LoadingTopic.SetActive(true);
        _LoadingTopic.GetComponent<LoadingTopicsManager>().Init();
        StartCoroutine(FinishDownload());
    }

    /// <summary>
    /// Downloads every entry whose file type is neither "311" nor "301", then deletes the listed
    /// files and sends the tutorial result. HttpErrorOkButton runs it again as a retry.
    /// </summary>
    private IEnumerator FinishDownload() {

        List<ContentsEntity.Contents> gameContentsList = new List<ContentsEntity.Contents>();
        foreach (var contents in ContentsDownloadApplication.ContentsDownloadData.contents_list)
        {
            if(contents.file_type_id != 311.ToString())
            {
                if(contents.file_type_id != 301.ToString())
                {
                    gameContentsList.Add(contents);
                }
            }
        }
        //ダウンロード開始
        if (_contentDownloadEngine != null && 0 < gameContentsList.Count)
        {
            if (gameContentsList.Count != 0)
            {
                _contentDownloadEngine.MultipleDownload(gameContentsList, false);
            }
            else
            {
                Debug.LogError("ダウンロードするファイルありますのん？ : " + gameContentsList.Count);
            }
        }
        else
        {
            Debug.LogError("ContentsDownloadFirstTime あったってないーい");
        }


        // Waits under the same condition that started the download, so an empty list or a missing
        // engine moves straight on.
        while (_contentDownloadEngine != null && 0 < gameContentsList.Count && !ContentDownloadEngine._isLoadFin)
        {
            yield return ContentDownloadEngine._isLoadFin;
        }

        ContentDownloadEngine._isLoadFin = false;

        // The event is sent only when ApiData._env is "product".
        if(ApiData._env == "product")
        {
            Partytrack.sendEvent(34103);
        }

        foreach (var file in fileDeleteList)
        {
            File.Delete(StreamingAssetsHelper.GetDownLoadPath() + file);
        }

        // The result call runs as its own coroutine after the cleanup.
        StartCoroutine(tutorialResultApi());
    }

    private void Init()
    {
        _LoadingManaplayer.SetActive(false);
        _LoadingTopic.SetActive(false);

        // Both lists are recreated on every call, so rerunning Init from a button or
        // OpeningDownload rebuilds playback from scratch.
        fileName = new List<string>();
        fileDeleteList = new List<string>();

        //メインでAPIを使った方
        if (ContentsDownloadApplication._useTypeId == 1.ToString())
        {
            CommonPlayerPrefs.CommonSetString("OPENING_DWNLOAD_KEY", "1");
            CommonPlayerPrefs.CommonFlush();
            playNo = 0;
        }
        else
        {
            playNo = 1;
        }

        // Counts type "301" entries whose org_name contains "op_<charaId>_". The next loop looks
        // up op_<charaId>_1.usm, _2.usm and so on up to that count in order, skipping numbers with
        // no entry. For example, charaId "3" with op_3_1.usm and op_3_2.usm gives a count of 2 and
        // two paths in that order.
        foreach (var content in ContentsDownloadApplication.ContentsDownloadData.contents_list)
        {
            if (content.file_type_id == 301.ToString() && 0 <= content.org_name.IndexOf("op_" + charaId + "_"))
            {
                opningPlayCount++;
            }

        }

        for (int i = 1; i <= opningPlayCount; i++)
        {
            orgName = "op_" + charaId + "_" + i + ".usm";
            foreach (var contents in ContentsDownloadApplication.ContentsDownloadData.contents_list)
            {
                if (contents.file_type_id == 301.ToString() && orgName == contents.org_name)
                {
                    // file_path is URL-escaped in the content data and is unescaped before it is
                    // joined to the download folder.
                    fileName.Add(WWW.UnEscapeURL(contents.file_path));
                    break;
                }
            }
        }

        Debug.Log("再生数 : " + fileName.Count);
        CriSoundManager.bgmStop(false);

        //SE音量読み込み
        string tmpSeVolumeData = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");
        // The volume defaults to 0.75 when nothing is stored; otherwise it is 0.75 times the
        // stored number, so "0.8" gives 0.6. float.Parse throws on a stored value that is not a
        // number. SkipButton and playMovie repeat this for each new player.
        float se_volume = 0.75f;
        if (tmpSeVolumeData != null)
        {
            se_volume = 0.75f * float.Parse(tmpSeVolumeData);
        }


        _criManaMovieController = playerGameObject.GetComponent<CriManaMovieController>();

        _criManaMovieController.player.SetVolume(se_volume);

        meshRenderer = playerGameObject.GetComponent<MeshRenderer>();

        // fileName[playNo] throws if playNo is past the end, for example playNo 1 with a single
        // file.
        if (fileName.Count != 0)
        {
            if (fileName[playNo] != null)
            {
                // If the main player is not at PlayEnd, playMovie loads the file into it directly
                // and Update's Ready branch starts it; otherwise the file goes to a swap player.
                playMovie(fileName[playNo]);
            }
            else
            {
                Debug.Log("再生Noあってるぅ〜？？");
            }
        } else
        {
            Debug.Log("再生ふぁいるがないよぉ");
        }
    }

    void Update()
    {


        // While a swap is pending, only the swap player is watched; the main player's branches
        // below wait until it has been swapped in.
        if (_criManaMovieControllerSwap != null && isSwapWaitNow)
        {
            // playMovie only prepared it; it is started as soon as it reports Ready.
            if (_criManaMovieControllerSwap.player.status == CriMana.Player.Status.Ready)
            {
                _criManaMovieControllerSwap.player.Start();
            }

            if (_criManaMovieControllerSwap.player.status == CriMana.Player.Status.Playing || _criManaMovieControllerSwap.player.status == CriMana.Player.Status.PlayEnd)
            {
                Debug.Log("フレーム数" + _criManaMovieControllerSwap.player.movieInfo.totalFrames.ToString());

                // The roles are exchanged: the new player becomes the main one and is shown, while
                // the old one is stopped and hidden. Until this point the old renderer stays
                // enabled, so its last frame remains on screen.
                CriManaMovieController CreateManaController = null;
                CreateManaController = _criManaMovieController;
                _criManaMovieController = _criManaMovieControllerSwap;
                _criManaMovieControllerSwap = CreateManaController;

                MeshRenderer MeshRenderer = null;
                MeshRenderer = meshRenderer;
                meshRenderer = _meshRendererSwap;
                _meshRendererSwap = MeshRenderer;

                meshRenderer.enabled = true;

                _criManaMovieControllerSwap.Stop();
                _meshRendererSwap.enabled = false;

                isSwapWaitNow = false;
                Debug.Log("入れ替えしたよ");
            }
        }
        else
        {

            if (_criManaMovieController != null)
            {
                // Reached for a file loaded by playMovie's direct branch: it rewinds to frame 0
                // and plays, and on movie 0 it also shows the skip button and starts BGM cue
                // 10011.
                if (_criManaMovieController.player.status == CriMana.Player.Status.Ready)
                {
                    Debug.Log("Ready to Display");
                    _criManaMovieController.player.SetSeekPosition(0);

                    _criManaMovieController.Play();

                    //最初はスキップボタンを表示
                    if (playNo == 0)
                    {
                        _skipButton.SetActive(true);
                        CriSoundManager.bgmPlayCue(10011);
                    }
                }
                else if (_criManaMovieController.player.status == CriMana.Player.Status.PlayEnd)
                {

                    // This is the last entry; for example, 5 files and playNo 4 give 5 <= 5.
                    // OpeningFinish then runs only once, because it sets movieLoadingFinished.
                    if(fileName.Count <= playNo + 1)
                    {
                        if (!movieLoadingFinished) {
                            Debug.Log("Last Change Screen");
                            OpeningFinish();
                        }
                    }
                    else { 

                        // Movies 0 to 2 move on without a tap; reaching movie 2 restarts the BGM
                        // and shows the skip button again.
                        if (playNo == 0 || playNo == 1 || playNo == 2)
                        {
                            Debug.Log("Opening Auto Next");
                            playNo++;
                            playMovie(fileName[playNo]);

                            if (playNo == 2)
                            {
                                CriSoundManager.bgmPlayCue("bgm_30001");
                                _skipButton.SetActive(true);
                            }
                        }

                        // At index opningPlayCount - 1 the skip button is hidden and skipping is
                        // re-armed.
                        if (playNo == opningPlayCount - 1)
                        {
                            skipControl = true;
                            _skipButton.SetActive(false);
                        }

                        // When playNo equals opningPlayCount, the following movie also starts
                        // without a tap.
                        if (playNo - opningPlayCount == 0)
                        {
                            Debug.Log("Story Auto Next");
                            CriSoundManager.bgmPlayCue("bgm_30001");
                            _skipButton.SetActive(true);
                            playNo++;
                            playMovie(fileName[playNo]);
                        }

                    }
                    // From movie 3 on, an ended movie hides the skip button and shows _nextLabel,
                    // and OnScreenTap moves on.
                    if (_nextLabel.activeSelf == false && nextLabelStatus == true && movieLoadingFinished == false)
                    {
                        skipControl = true;
                        _skipButton.SetActive(false);
                        _nextLabel.SetActive(true);
                    }
                }
                else if (_criManaMovieController.player.status == CriMana.Player.Status.Playing)
                {
                    // The renderer hidden by playMovie's direct branch is shown again once
                    // playback is under way.
                    meshRenderer.enabled = true;

                    if (playNo == 3 && nextLabelStatus == false)
                    {
                        nextLabelStatus = true;
                    }

                    if (4 <= playNo && _skipButton.activeSelf == false)
                    {
                        _skipButton.SetActive(true);
                    }

                    //BGM変更用
                    //keyFrameで再生する場所を記入していただければ！！！

                    if (playNo == 31)
                    {
                        // nowFrame counts Update calls, not movie frames, so the timing depends on
                        // frame rate: 190 calls is about 3.2 s at 60 fps.
                        nowFrame++;
                        keyFrame = 190;
                        //固定時間再生
                        if (nowFrame == keyFrame)
                        {
                            CriSoundManager.bgmPlayCue("bgm_30001");
                        }
                    }

                    if (playNo == 45)
                    {
                        nowFrame++;
                        keyFrame = 130 + 3;
                        //固定時間再生
                        if (nowFrame == keyFrame)
                        {
                            CriSoundManager.bgmPlayCue("bgm_30001");
                        }
                    }

                    if (playNo == 51)
                    {
                        // After 60 calls into movie 51, the BGM is replaced by cue 20011;
                        // playMovie's check on movie 52 starts it if this point was never reached.
                        nowFrame++;
                        keyFrame = 60;
                        //固定時間再生
                        if (nowFrame == keyFrame)
                        {

                            CriSoundManager.bgmStop(false);
                            CriSoundManager.bgmPlayCue(20011);
                        }
                    }
                }
            }

        }
    }

    void OnScreenTap(TapGesture gesture)
    {
        // Taps move on only when the current movie has ended and no swap is pending; they also
        // re-arm skipping and hide _nextLabel.
        if (movieLoadingFinished == false)
        {
            if (gesture.Selection && _criManaMovieController != null)
            {
                if (isSwapWaitNow)
                {
                    return;
                }

                if (_criManaMovieController.player.status == CriMana.Player.Status.PlayEnd)
                {
                    playNo++;
                    _nextLabel.SetActive(false);
                    skipControl = true;
                    // playNo still rises past the last file, but then nothing is played.
                    if (playNo < fileName.Count)
                    {
                        playMovie(fileName[playNo]);
                    }
                }
            }
        }
    }

    public void SkipButton()
    {

        if (movieLoadingFinished == false)
        {
            // On movie 0, a skip goes straight to movie 1 through playMovie, which then takes the
            // direct or swap path as usual.
            if (playNo == 0)
            {
                CriSoundManager.bgmStop(false);
                _skipButton.SetActive(false);
                playNo++;
                playMovie(fileName[playNo]);
            }
            else if (skipControl)
            {
                if (isSwapWaitNow)
                {
                    return;
                }

                // Cleared so that further presses do nothing until a tap or Update's PlayEnd
                // handling re-arms it.
                skipControl = false;

                // Any earlier swap player is stopped and destroyed after 0.5 s. The comparison
                // with playerGameObject keeps the scene's own player, which an earlier swap may
                // have put in this slot.
                if (_SwapCreateManaControllerObject != null)
                {

                    if (_criManaMovieControllerSwap != null)
                    {
                        _criManaMovieControllerSwap.Stop();
                    }

                    if (_criManaMovieControllerSwap != null && _criManaMovieControllerSwap.gameObject != playerGameObject)
                    {
                        Destroy(_criManaMovieControllerSwap.gameObject, 0.5f);
                    }

                    _SwapCreateManaControllerObject = null;
                }

                _SwapCreateManaControllerObject = Instantiate(playerGameObjectSwap) as GameObject;



                //生成したやつからマネマネコントローラー取得、ましぇーん！
                _criManaMovieControllerSwap = _SwapCreateManaControllerObject.GetComponent<CriManaMovieController>();

                //あめっしゅ・れんだらーを取得しまーす
                _meshRendererSwap = _SwapCreateManaControllerObject.GetComponent<MeshRenderer>();




                // Loads the file of the current movie and seeks to one before the main player's
                // total frame count, so 300 frames give position 299. Once Update swaps it in, it
                // reaches PlayEnd almost at once and the usual end handling continues.
                string newPath = string.Format("{0}/{1}", StreamingAssetsHelper.GetDownLoadPath(), fileName[playNo]);
                //ふぁいるすれっとするゥ
                _criManaMovieControllerSwap.player.SetFile(null, newPath, CriMana.Player.SetMode.New);
                _criManaMovieControllerSwap.player.SetSeekPosition((int)_criManaMovieController.player.movieInfo.totalFrames - 1);
                _criManaMovieControllerSwap.Play();

                //新しく生成したやつの音量を設定する
                string tmpSeVolumeData = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");
                float se_volume = 0.75f;
                if (tmpSeVolumeData != null)
                {
                    se_volume = 0.75f * float.Parse(tmpSeVolumeData);
                }

                _criManaMovieControllerSwap.player.SetVolume(se_volume);


                // Update now takes the swap branch and ignores the main player until the swap is
                // done.
                isSwapWaitNow = true;

                Debug.Log("スキップした");
            }
        }
    }

    /// <summary>
    /// Toggles between normal speed and 3x: it pauses, then after 0.2 s applies the change and
    /// resumes. Speeding up mutes the player; returning to normal sets the volume to 0.75, not the
    /// stored SE level. The fast-forward buttons are swapped either way. playMovie calls it on
    /// movie 1 to return to normal speed.
    /// </summary>
    private void changeSpeed()
    {

        if (isSpeedUp)
        {
            isSpeedUp = false;

            _criManaMovieController.Pause(true);
            _criManaMovieController.player.SetSpeed(1.0f);

            StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke(0.2f, () =>
            {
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
            _criManaMovieController.player.SetVolume(0);

            StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke(0.2f, () =>
            {
                _criManaMovieController.player.SetSpeed(3.0f);
                _criManaMovieController.Pause(false);
                _ffButton.SetActive(false);
                _skipActiveButton.SetActive(true);
            }));
        }

    }

    private void playMovie(string fileName)
    {
        // A missing file is only logged; loading goes on with the same path.
        string filePath = string.Format("{0}{1}", StreamingAssetsHelper.GetDownLoadPath(), fileName);

        if (!File.Exists(filePath))
        {
            Debug.LogError("File not found : " + filePath);
        }

        // If the current movie has ended, the next one goes to a new swap player so the ended
        // movie stays visible until Update swaps. Otherwise it is loaded straight into the main
        // player.
        if (_criManaMovieController.player.status == CriMana.Player.Status.PlayEnd)
        {
            if (_SwapCreateManaControllerObject != null)
            {

                if (_criManaMovieControllerSwap != null)
                {
                    _criManaMovieControllerSwap.Stop();
                }

                // This applies the same rule as in SkipButton: the scene's own player is never
                // destroyed, even when it sits in the swap slot.
                if (_criManaMovieControllerSwap != null && _criManaMovieControllerSwap.gameObject != playerGameObject)
                {
                    Destroy(_criManaMovieControllerSwap.gameObject, 0.5f);
                }

                _SwapCreateManaControllerObject = null;
            }

            _SwapCreateManaControllerObject = Instantiate(playerGameObjectSwap) as GameObject;

            //生成したやつからマネマネコントローラー取得、ましぇーん！
            _criManaMovieControllerSwap = _SwapCreateManaControllerObject.GetComponent<CriManaMovieController>();

            //あめっしゅ・れんだらーを取得しまーす
            _meshRendererSwap = _SwapCreateManaControllerObject.GetComponent<MeshRenderer>();

            _criManaMovieControllerSwap.player.SetFile(null, filePath, CriMana.Player.SetMode.New);
            // It is only prepared here; Update starts it on Ready and then swaps it in.
            _criManaMovieControllerSwap.player.Prepare();

            // It stays hidden until Update makes it the main player.
            _meshRendererSwap.enabled = false;

            //新しく生成したやつの音量を設定する
            string tmpSeVolumeData = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");
            float se_volume = 0.75f;
            if (tmpSeVolumeData != null)
            {
                se_volume = 0.75f * float.Parse(tmpSeVolumeData);
            }

            _criManaMovieControllerSwap.player.SetVolume(se_volume);

            isSwapWaitNow = true;

            Debug.Log("再生No:" + playNo);

            // Entering movie 1 stops the BGM, hides the skip button and drops any 3x speed.
            if (playNo == 1)
            {
                CriSoundManager.bgmStop(false);
                _skipButton.SetActive(false);
                if (isSpeedUp)
                {
                    changeSpeed();
                }
            }

            if (playNo == 17)
            {
                CriSoundManager.bgmPlayCue("bgm_40003");
            }

            // Movies 31, 45 and 51 reset nowFrame, so Update's Playing branch can fire their
            // delayed cues.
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

            //演出解除ぼたん出した後とまっていたら再生
            if (playNo == 52)
            {
                // If movie 51 ended before its 60-call cue, for example after a skip, the BGM is
                // not playing, so cue 20011 is started here.
                if (CriSoundManager.soundManager != null)
                {
                    if (CriSoundManager.soundManager.atomSourceBgmOp.status != CriAtomSource.Status.Playing)
                    {
                        CriSoundManager.bgmStop(false);
                        CriSoundManager.bgmPlayCue(20011);
                    }
                }
            }

            // For example, with opningPlayCount 60 the BGM stops when movies 57 and 60 start.
            if (playNo == opningPlayCount - 3)
            {
                CriSoundManager.bgmStop(false);
            }

            if (playNo == opningPlayCount)
            {
                CriSoundManager.bgmStop(false);
            }

        }
        else
        {
            // The renderer stays hidden until Update sees Playing; Update's Ready branch seeks to
            // 0 and starts playback.
            _criManaMovieController.Stop();

            _criManaMovieController.player.SetFile(null, filePath, CriMana.Player.SetMode.New);
            _criManaMovieController.player.Prepare();

            meshRenderer.enabled = false;
            Debug.Log("通常準備");
        }


    }

    /// <summary>
    /// Polls the static success flag once per frame until it is set.
    /// </summary>
    private IEnumerator ContentsDownloadApi()
    {
        //APIで情報を取得
        while (!ContentsDownloadApplication.success)
        {
            yield return ContentsDownloadApplication.success;
        }
    }

    private IEnumerator tutorialResultApi()
    {
        // Sends the tutorial result with argument "2", then waits for the static success flag.
        TutorialResultApplication tutorialResultApplication = new TutorialResultApplication(2.ToString());
        //APIで情報を取得
        while (!TutorialResultApplication.success)
        {
            yield return TutorialResultApplication.success;
        }

        //エラーがあった場合
        if (TutorialResultApplication._errorData != null)
        {
            // Disabling the NGUI UICamera blocks UI input while the error is handled;
            // HttpErrorOkButton enables it again.
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;

            GameObject api_error_popup = this.gameObject;

            string httpErrorCode = TutorialResultApplication._errorData.errorCode;
            string httpErrorMessage = TutorialResultApplication._errorData.errorMsg;

            // Only error code "9999" opens the popup; its buttons call HttpErrorOkButton and
            // HttpErrorCancelButton on this object by name.
            if (httpErrorCode == "9999")
            {

                string tmpPopupType = "2_PopUp2Choice";
                string tmpMassageTitle = "エラーが発生しました";

                NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                nguiPopupHelper.CommonPopUpHelper(
                        tmpMassageTitle,
                        httpErrorMessage,
                        api_error_popup,
                        api_error_popup,
                        "HttpErrorOkButton",
                        "HttpErrorCancelButton",
                        tmpPopupType,
                        "O K",
                        "キャンセル",
                        Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING
                    );
            }
        }
    }

    #region エラー処理中に使用するボタン
    /// <summary>
    /// Restores input, removes the loading animation if there is one and reruns FinishDownload from
    /// the start, which downloads again and resends the result.
    /// </summary>
    public void HttpErrorOkButton()
    {
        CriSoundManager.sePlayCue(9105);

        GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;

        if (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null)
        {
            Destroy(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
        }

        StartCoroutine(FinishDownload());
    }

    /// <summary>
    /// Gives up on the tutorial and redirects to scene "01_Start".
    /// </summary>
    public void HttpErrorCancelButton()
    {
        CriSoundManager.sePlayCue(9106);

        SceneManager.NextSceneRedirect("01_Start");
    }
    #endregion
}
