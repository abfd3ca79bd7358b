/*
 * Plays the login bonus sequence when the scene opens. Start takes the user quest data cached by
 * MainQuestViewManager and redirects to another scene when that data is missing or holds no bonus.
 * Otherwise it plays sound effects, fills the bonus panel and prepares two CRI Mana movies with
 * their renderers hidden. Update then polls those players each frame: it starts the bonus movie
 * once Ready, launches the check mark movie after a delay, speeds up and enables the three sheet
 * animators after 1.2 seconds of playback, and marks the animation finished when the check mark
 * movie ends. Only after that does a tap open the login panel popup.
 */
using UnityEngine;
using System.Collections;

using ViewLogic;

using Extention;

using Api;

/// <summary>
/// ログインボーナス演出演出.
/// </summary>
public class LoginBonusAnimationManager : SingletonMonoBehaviourFast<LoginBonusAnimationManager>
{
    #region -SerializeField

    /// <summary>プロジェクションテクスチャ</summary>
    [SerializeField] private GameObject _checkMark = null;

    /// <summary>ログインボーナスアニメーションパーツ</summary>
    [SerializeField] private GameObject _loginBonus = null;

    /// <summary>ポップアップ元ログインパネル本体</summary>
    [SerializeField] private GameObject _loginPanel = null;

    /// <summary>ポップアップ新規ログインダイアログ</summary>
    [SerializeField] private GameObject _loginPanelPopup = null;

    /// <summary>ログインボーナスシート(シート)</summary>
    [SerializeField] private Animator _loginBounusSheetAnim = null;

    /// <summary>本日のログインボーナスシート(上部)</summary>
    [SerializeField] private Animator _todayBonusAnim = null;

    /// <summary>次回のログインボーナスシート(下部)</summary>
    [SerializeField] private Animator _nextBonusAnim = null;

    /// <summary>ローディングリリィ</summary>
    [SerializeField] private GameObject _loadingLiliPlayer = null;

    #endregion

    #region -private

    /// <summary>
    /// ユーザークエストローカルデータ
    /// </summary>
    private Api.QuestInfoEntity.UserQuest loginbonusLocalData;

    /// <summary>
    /// ログインボーナス演出フラグ
    /// </summary>
    private bool loginBonusAction;

    /// <summary>
    /// アニメーション終了フラグ
    /// </summary>
    private bool isAnimationFinish;

    /// <summary>
    /// 初回実行時フラグ
    /// </summary>
    private bool isFirstInit;

    #endregion

    // Other
    public Api.QuestInfoEntity.UserQuest GetLoginbonusLocalData()
    { return loginbonusLocalData; }

    /// <summary>
    /// 初回実行時処理
    /// </summary>
    /// <returns>The start.</returns>
    private IEnumerator Start()
    {
        // 初期化
        loginBonusAction = false;
        isAnimationFinish = false;

        // ローディングリリィ非表示
        _loadingLiliPlayer.SetActive(false);

        // BGM再生
        CriSoundManager.bgmPlayCue("bgm_30001");

        // 最新のユーザークエスト情報をローカルデータに保存
        loginbonusLocalData = MainQuestViewManager.UserQuestLocalData;

        // エラー処理
        if (loginbonusLocalData == null)
        {
            // With no cached data, the current scene name is stored under both scene queue keys
            // before going to the loading scene.
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY",Application.loadedLevelName);
            SceneManager.NextSceneRedirect("99_Loading");
            yield break;
        }

        if (loginbonusLocalData != null)
        {
            // A bonus is shown only when the list exists and is non-empty, its first entry has
            // result "1", and that entry's own bonus list is non-empty; any other shape leaves the
            // flag false.
            if (loginbonusLocalData.login_bonus != null && 0 < loginbonusLocalData.login_bonus.Count
                    && loginbonusLocalData.login_bonus[0].result == "1"
                    && 0 < loginbonusLocalData.login_bonus[0].login_bonus_list.Count)
            {
                loginBonusAction = true;
            }
        }
        else
        {
            Debug.LogError("Login Bonus : Data Not Found !!");
            SceneManager.NextSceneRedirect("01_Start");
            yield break;
        }

        if (!loginBonusAction)
        {
            Debug.LogError("Login Bonus : Data Not Found !!");
            // Without a bonus to show, the scene hands control straight to the main quest scene.
            SceneManager.NextSceneRedirect("03_MainQuest");
            yield break;
        }

        isAnimationFinish = false;

        // ログインボーナスSE
        int hitValue = UnityEngine.Random.Range(0, 7);
        // Random.Range with integers excludes the upper bound, so hitValue is 0 to 6 and picks one
        // of the first seven cues in the table.
        CriSoundManager.sePlayCue(SoundConstants.CRIADX2_LOGIN_BONUS[hitValue]);
        CriSoundManager.sePlayCue(9100);

        // 本日のログインボーマスアニメーション初期化
        LoginBonusPanelView.Instance.Init(loginbonusLocalData.login_bonus[0].login_bonus_list);


        // 各パーツの表示をOFF
        _loginBonus.GetComponent<MeshRenderer>().enabled = false;
        // Both renderers stay off until Update or PlayCheckMarkWhenReady shows them, so nothing
        // appears before a movie is ready.
        _checkMark.GetComponent<MeshRenderer>().enabled = false;

        // モヴィ-プレイヤー初期化
        _loginBonus.GetComponent<CriManaMovieController>().player.SetFile(
            null, Helper.ContentsHandler.CriLocalFilePath("LoginBonus.usm", ((int)EnumContentsIndex.MainQuestDownload).ToString(), loginbonusLocalData.contents_list));
        // Prepare moves the player towards Ready, the status Update polls for before playing.
        _loginBonus.GetComponent<CriManaMovieController>().player.Prepare();

        _checkMark.GetComponent<CriManaMovieController>().player.SetFile(
            null, Helper.ContentsHandler.CriLocalFilePath("CheckAnimation.usm", ((int)EnumContentsIndex.MainQuestDownload).ToString(), loginbonusLocalData.contents_list));
        // Additive mode blends the check mark movie over what is already drawn.
        _checkMark.GetComponent<CriManaMovieController>().player.additiveMode = true;
        _checkMark.GetComponent<CriManaMovieController>().player.Prepare();
    }

    /// <summary>
    /// フレーム毎処理
    /// </summary>
    private void Update()
    {
        if (_loginBonus.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Ready)
        {
            if (!isFirstInit)
            {
                // The flag is set before Play, so later frames that still report Ready do not
                // restart the movie or schedule a second check mark.
                isFirstInit = true;
                _loginBonus.GetComponent<MeshRenderer>().enabled = true;
                _loginBonus.GetComponent<CriManaMovieController>().Play();

                // The check mark starts 2.5 s after the bonus movie, or later once its own Prepare
                // has reached Ready, so it always reaches PlayEnd and taps are accepted.
                StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke(2.5f, (() =>
                    {
                        StartCoroutine(PlayCheckMarkWhenReady());
                    })));
            }
        }
        else if (_loginBonus.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Playing)
        {
            // GetTime is in microseconds, so the factor turns it into seconds; for example,
            // 1,500,000 becomes 1.5 and passes the 1.2 s threshold.
            if (_loginBonus.GetComponent<CriManaMovieController>().player.GetTime() * 1e-06f > 1.2f)
            {
                // From then on, every Playing frame sets the same values on the three animators,
                // running each at 2.5 times normal speed.
                _loginBounusSheetAnim.speed = 2.5f;
                _loginBounusSheetAnim.enabled = true;
                _loginBounusSheetAnim.applyRootMotion = true;

                _todayBonusAnim.speed = 2.5f;
                _todayBonusAnim.enabled = true;
                _todayBonusAnim.applyRootMotion = true;

                _nextBonusAnim.speed = 2.5f;
                _nextBonusAnim.enabled = true;
                _nextBonusAnim.applyRootMotion = true;
            }
        }

        if (_checkMark.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.PlayEnd)
        {
            // Taps in OnTap are ignored until this flag is set.
            isAnimationFinish = true;
        }
    }

    /// <summary>
    /// タッチ時処理
    /// </summary>
    /// <param name="gesture">Gesture.</param>
    private void OnTap(TapGesture gesture)
    {
        // タッチされたオブジェクトがあったら
        if (gesture.Selection)
        {
            //アニメーション終了でなければタップ判定を行わない.
            if (isAnimationFinish)
            {
                // A tap on a selected object after the check mark finishes plays a sound; taps
                // before that return without effect.
                CriSoundManager.sePlayCue(9105);

                // With either panel reference unset, the tap only plays the sound.
                if (_loginPanel != null && _loginPanelPopup != null)
                {
                    // Disables the bonus object's collider and hides the check mark before showing
                    // the login panel and its popup.
                    _loginBonus.GetComponent<BoxCollider>().enabled = false;
                    _checkMark.GetComponent<MeshRenderer>().enabled = false;
                    _loginPanel.SetActive(true);
                    _loginPanelPopup.SetActive(true);
                }
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// メインクエストシーンリダイレクト退避
    /// </summary>
    public void MainModalRedirect()
    {
        CriSoundManager.sePlayCue(9105);
        // Plays the same tap sound used in OnTap, then leaves for the main quest scene.
        SceneManager.NextSceneRedirect("03_MainQuest");
    }

    // Other
    private IEnumerator PlayCheckMarkWhenReady()
    {
        CriManaMovieController controller = _checkMark.GetComponent<CriManaMovieController>();
        // Checks once per frame until the check mark player reports Ready, which may already be
        // true at the first check.
        while (controller.player.status != CriMana.Player.Status.Ready)
        {
            yield return null;
        }
        _checkMark.GetComponent<MeshRenderer>().enabled = true;
        controller.Play();
    }

    // Other
    private IEnumerator MainQuestLoad()
    {
        // Reads the stored user_quest entry into the same field that Start fills from
        // MainQuestViewManager.
        loginbonusLocalData = MainQuestPrefs.MainQuestLoad<Api.QuestInfoEntity.UserQuest>("user_quest");

        while (loginbonusLocalData == null)
        {
            yield return loginbonusLocalData != null;
        }

        // The loaded data is the last value yielded to whoever iterates this coroutine.
        yield return loginbonusLocalData;
    }
}
