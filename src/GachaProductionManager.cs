/*
 * Plays a multi-stage gacha reveal built from CriManaPlayer movies, unit and weapon sprites and
 * sound cues, then hands off to a single or list result view. Start loads the pull record into the
 * static UserGachaPullLocalData, resolves the three opening movies with SetUsmSetting(true), loads
 * the first unit with SetGachaData(0), waits until every opening player is Ready, and only then
 * sets _isInitEnd. FixedUpdate then acts as a status-driven chain: each branch fires when a given
 * player reaches Ready or Stop, starts the next movie, and nulls used slots so later frames fall
 * through to later branches. OnGachaTap either skips the opening, moves listCount to the next unit
 * by reloading its data and effect movies, or shows the results once listCount reaches maxCount.
 * The flags waitTap, skipFlag, _isFirstMovieRendering and isResultDisplay are shared by the tap
 * handler and FixedUpdate, and they decide which branch runs next.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using System.Threading;
using UnityEngine;
using Helper;
using ViewLogic;
using Extention;
using static Api.ContentsEntity;
using static Api.GachaPullEntity;
using Debug = UnityEngine.Debug;

/// <summary>
/// Apart from _fingerForCollider, which is null-checked, most serialized references below are
/// dereferenced directly, so they need to be assigned in the Inspector.
/// </summary>
public class GachaProductionManager : SingletonMonoBehaviourFast<GachaProductionManager>
{
    /// <summary>
    /// Opening players in a fixed order: index 0 plays scene A, index 1 plays scene B and index 2
    /// plays the splash, matching fileNames in Start. At least three entries are needed. Slots 0
    /// and 1 are set to null once their movie ends, while slot 2 is replayed for every later unit.
    /// </summary>
    [SerializeField]
    private List<GameObject> mainPlayers;

    /// <summary>
    /// Burst movie for the current unit's attribute. SetUsmSetting and SetFile point it at a file,
    /// and it is played either by DivisionPlay or by the skip branch of FixedUpdate.
    /// </summary>
    [SerializeField]
    private GameObject burstPlayer;

    /// <summary>
    /// Rarity movie for the current unit. DivisionPlay starts it only after the burst has stopped.
    /// </summary>
    [SerializeField]
    private GameObject rarityPlayer;

    /// <summary>
    /// Last effect in the reveal chain. While isFirstAnimTap is false, FixedUpdate re-enables the
    /// tap collider only when this player's status is Stop.
    /// </summary>
    [SerializeField]
    private GameObject rarityAddPlayer;

    /// <summary>
    /// One-shot unit background. Its file path is set only inside SetUsmSetting, because its name
    /// is not kept in a field.
    /// </summary>
    [SerializeField]
    private GameObject unitBgPlayer;

    /// <summary>
    /// Looping unit background that follows the one-shot. DivisionPlay starts it, or the skip
    /// branch does.
    /// </summary>
    [SerializeField]
    private GameObject unitBgLoopPlayer;

    /// <summary>
    /// One-shot weapon background. Like unitBgPlayer, only SetUsmSetting sets its path.
    /// </summary>
    [SerializeField]
    private GameObject weaponBgPlayer;

    [SerializeField]
    private GameObject weaponBgLoopPlayer;

    /// <summary>
    /// Carries the SpriteRenderer that SetGachaData fills with the current unit image. It is
    /// switched active and inactive around each reveal.
    /// </summary>
    [SerializeField]
    private GameObject characterObj;

    /// <summary>
    /// Carries the SpriteRenderer for the current weapon image, which SetGachaData also builds.
    /// </summary>
    [SerializeField]
    private GameObject weaponObj;

    /// <summary>
    /// Result view used when exec_count is "1". It receives the whole pull record through Init.
    /// </summary>
    [SerializeField]
    private GameObject _gachaResult;

    /// <summary>
    /// Result list used for multi-pulls. It is shown together with _gachaResultListBg.
    /// </summary>
    [SerializeField]
    private GameObject _gachaResultList;

    [SerializeField]
    private GameObject _gachaResultListBg;

    /// <summary>
    /// Destroyed when scene A starts. Unity's overloaded == then reports it as null, and that is
    /// the condition OnGachaTap checks before it allows the intro skip.
    /// </summary>
    [SerializeField]
    private GameObject _loadingManaplayer;

    /// <summary>
    /// Parent of the opening movie objects. FixedUpdate removes its first child as each opening
    /// movie ends, and OnGachaTap removes children named "1" or "2".
    /// </summary>
    [SerializeField]
    private Transform _criManaObj;

    /// <summary>
    /// Toggled as the reveal progresses. OnGachaTap disables it on every tap, and FixedUpdate
    /// enables it again.
    /// </summary>
    [SerializeField]
    private BoxCollider _fingerForCollider;

    //リストで返ってきた時いる
    public static Api.GachaPullEntity.GachaPull UserGachaPullLocalData;

    /// <summary>
    /// Built in Start in the same index order as mainPlayers, so entry i becomes the movie path of
    /// mainPlayers[i].
    /// </summary>
    private List<string> fileNames;
    /// <summary>
    /// Rarity codes are kept as strings because they are compared with == against unit.rarity and
    /// formatted into file names in SetUsmSetting. The same string "2" also serves as an attribute
    /// code.
    /// </summary>
    private string RarityNormal = 2.ToString();
    private string RarityRare = 3.ToString();
    private string RaritySupperRare = 4.ToString();
    /// <summary>
    /// Attribute codes compared against unit.attribute_id to choose the burst and background files.
    /// </summary>
    private string AttributeFire = 2.ToString();
    private string AttributeWater = 3.ToString();
    private string AttributeWind = 4.ToString();
    private string playName = string.Empty;
    /// <summary>
    /// Filled only by SetUsmSetting(true), which has to run before Start copies these names into
    /// fileNames. Otherwise the paths end with an empty name.
    /// </summary>
    private string sceneNameA = string.Empty;
    private string sceneNameB = string.Empty;
    private string splashName = string.Empty;
    /// <summary>
    /// Each burst name is written only when SetUsmSetting(false) finds the matching file for the
    /// current attribute. FixedUpdate and OnGachaTap reuse it with SetFile. An attribute that no
    /// unit has used yet leaves its name empty.
    /// </summary>
    private string burstNameFire = string.Empty;
    private string burstNameWater = string.Empty;
    private string burstNameWind = string.Empty;
    private string rarityNormalName = string.Empty;
    private string rarityRareName = string.Empty;
    private string raritySupperRareName = string.Empty;
    private string rarityNormalAddName = string.Empty;
    private string rarityRareAddName = string.Empty;
    private string raritySupperRareAddName = string.Empty;
    /// <summary>
    /// Loop background names, stored by SetUsmSetting. Only the advance path of OnGachaTap reads
    /// them again.
    /// </summary>
    private string unitFireBgLoopName = string.Empty;
    private string unitWaterBgLoopName = string.Empty;
    private string unitWindBgLoopName = string.Empty;
    private string weaponFireBgLoopName = string.Empty;
    private string weaponWaterBgLoopName = string.Empty;
    private string weaponWindBgLoopName = string.Empty;
    /// <summary>
    /// Stays true while a reveal is in progress, and the tap handler advances or shows results only
    /// when it is false. Because it starts true, taps during the opening go to the skip path
    /// instead.
    /// </summary>
    private bool waitTap = true;
    /// <summary>
    /// Set by a tap that skips or advances. FixedUpdate's last branch then waits for the splash to
    /// end, shows every remaining effect at once, and clears the flag.
    /// </summary>
    private bool skipFlag = false;
    /// <summary>
    /// Once true, OnGachaTap ignores every tap, and waitTap is never cleared again.
    /// </summary>
    private bool isResultDisplay = false;
    /// <summary>
    /// True while the opening movies run. While it is false, the collider check at the end of
    /// FixedUpdate ties the collider to rarityAddPlayer having stopped.
    /// </summary>
    private bool isFirstAnimTap = false;
    /// <summary>
    /// unitId, rarity and attribute_id describe the unit being revealed. SetGachaData sets all
    /// three.
    /// </summary>
    private string unitId;
    private string rarity;
    /// <summary>
    /// Rarity of the last unit in unit_list, from SetRarity. It chooses the voice played with scene
    /// B.
    /// </summary>
    private string rarityForVoice;
    private string attribute_id;
    /// <summary>
    /// Last valid index for listCount, equal to exec_count − 1. For example, "10" gives 9. When
    /// listCount equals it, the next tap shows the results.
    /// </summary>
    private int maxCount;
    private int listCount = 0;

    /// <summary>
    /// Gate for FixedUpdate. Only the end of Start sets it, after every opening player has reported
    /// Ready.
    /// </summary>
    private bool _isInitEnd = false;
    /// <summary>
    /// Once true, the first-reveal branch of FixedUpdate cannot run again, so later endings of the
    /// splash go to the skip branch.
    /// </summary>
    private bool _isFirstMovieRendering = false;

    /// <summary>
    /// Unity runs this as a coroutine, and the order of its steps matters. The record must be
    /// loaded before SetUsmSetting(true) names the opening movies. Those names must exist before
    /// fileNames is built. FixedUpdate stays idle until the last step.
    /// </summary>
    private IEnumerator Start()
    {
        // A missing result view is only logged, and startup continues.
        if (_gachaResult == null)
        {
            Debug.LogError("コンポーネント外れんてんで。");
        }
        //仮実装
        var loadCouroutin = GachaPullLoad();
        // Yielding the enumerator makes Unity run GachaPullLoad as a nested coroutine and resume
        // here after it finishes.
        yield return loadCouroutin;
        loadCouroutin.MoveNext();

        // The record is read back from the enumerator and stored in the shared static field.
        // GachaPullLoad also writes this field directly.
        UserGachaPullLocalData = (GachaPull)loadCouroutin.Current;
        // ガチャタイプ分だけsoundsettingを撮ってくる。
        CriSoundEffectManager.createCriWareSetting(UserGachaPullLocalData.contents_list);
        // With true, SetUsmSetting only sets sceneNameA, sceneNameB and splashName. The rarity and
        // attribute movies are resolved later, when scene B ends.
        SetUsmSetting(true);

        fileNames = new List<string>();
        fileNames.Add(sceneNameA);
        fileNames.Add(sceneNameB);
        fileNames.Add(splashName);

        // Loads the first unit and weapon sprites and sets attribute_id, rarity and unitId.
        // FixedUpdate relies on these when it resolves effect files after scene B.
        SetGachaData(0);
        // Must run after the record is loaded, because it reads unit_list.
        SetRarity();

        // Prepares the opening players one after another. This assumes mainPlayers has at least
        // fileNames.Count entries.
        for (int i = 0; i < fileNames.Count; ++i)
        {
            // Paths are the download folder joined with the resolved name, the same format SetFile
            // and PlayMovie use.
            string filePath = string.Format("{0}/{1}", StreamingAssetsHelper.GetDownLoadPath(),
                                         fileNames[i]);

            //debug
            Debug.Log(mainPlayers[i].name);

            mainPlayers[i].GetComponent<CriManaPlayer>().moviePath = filePath;
            mainPlayers[i].GetComponent<CriManaPlayer>().loop = false;
            mainPlayers[i].GetComponent<CriManaPlayer>().flipLeftRight = false;
            mainPlayers[i].GetComponent<CriManaPlayer>().flipTopBottom = false;
            // Prepare only loads the movie. FixedUpdate starts playback itself once the player is
            // Ready.
            mainPlayers[i].GetComponent<CriManaPlayer>().Prepare();
            mainPlayers[i].GetComponent<CriManaPlayer>().playOnStart = false;

            // A bool is not a yield instruction, so Unity just waits one frame per loop until the
            // status is Ready. If a player never gets there, Start never finishes and _isInitEnd
            // stays false.
            while (mainPlayers[i].GetComponent<CriManaPlayer>().status != CriManaPlayer.Status.Ready)
                yield return (mainPlayers[i].GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Ready);
        }

        // Fixed pause of 0.75 s after all players are Ready, before the chain is allowed to start.
        yield return new WaitForSeconds(0.75f);

        Debug.Log(fileNames.Count);
        // int.Parse throws on a non-numeric exec_count, and Start then stops before it sets
        // _isInitEnd.
        maxCount = int.Parse(UserGachaPullLocalData.exec_count) - 1;
        _isInitEnd = true;
    }

    /// <summary>
    /// Exactly one branch of the if/else-if chain runs per call, tested in order, so an earlier
    /// match hides every later one. The collider check at the end runs on every call after init.
    /// </summary>
    private void FixedUpdate()
    {
        // 初期化
        if (!_isInitEnd)
        {
            return;
        }

        if (mainPlayers != null)
        {
            // Scene A is ready, so it is shown and started, and the loading movie is removed.
            if (mainPlayers[0] != null && mainPlayers[0].GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Ready)
            {
                //ガチャタイプ回転レッドのエフェクトを再生
                GameObject.Destroy(_loadingManaplayer);
                mainPlayers[0].GetComponent<MeshRenderer>().enabled = true;
                mainPlayers[0].GetComponent<CriManaPlayer>().Play();
                // Cue 9301 plays with scene A.
                CriSoundEffectManager.seGachaPlayCue(9301);

                // Setting isFirstAnimTap to true keeps the end-of-method check from touching the
                // collider while the opening runs.
                if (_fingerForCollider != null)
                {
                    isFirstAnimTap = true;
                    _fingerForCollider.enabled = true;
                }
            }
            else if (mainPlayers[0] != null && mainPlayers[0].GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Stop)
            {
                // Scene A has ended. Its player is torn down, and scene B starts if it is ready.
                if (_fingerForCollider != null)
                {
                    _fingerForCollider.enabled = true;
                    isFirstAnimTap = true;
                }
                //回転停止
                mainPlayers[0].GetComponent<CriManaPlayer>().Stop();
                mainPlayers[0].GetComponent<CriManaPlayer>().DestroyTexture();
                // Nulling slot 0 retires this branch and the one above, since both test
                // mainPlayers[0] != null.
                mainPlayers[0] = null;
                // GetChild(0) throws if _criManaObj has no children left, for example after a tap
                // has removed them.
                UnityEngine.GameObject.Destroy(_criManaObj.GetChild(0).gameObject);

                // 黒背景のエフェクトを再生
                if (mainPlayers[1] != null && mainPlayers[1].GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Ready)
                {
                    // Scene B is shown and started only if it is Ready in this same frame.
                    mainPlayers[1].GetComponent<MeshRenderer>().enabled = true;
                    mainPlayers[1].GetComponent<CriManaPlayer>().Play();
                    // Cue 9302 plays with scene B.
                    CriSoundEffectManager.seGachaPlayCue(9302);

                    // ランダムで特定voice再生
                    if (rarityForVoice == RarityRare)
                    {
                        // Range(0, 100) on ints returns 0–99. Values 0–29 play RARE[1] (30%), and
                        // 30–99 play RARE[0] (70%).
                        int cueRand = UnityEngine.Random.Range(0, 100);
                        if (0 <= cueRand && cueRand < 30)
                        {
                            CriSoundEffectManager.seGachaPlayCue(SoundConstants.CRIADX2_GACHA_RARE[1]);
                        }
                        else
                        {
                            CriSoundEffectManager.seGachaPlayCue(SoundConstants.CRIADX2_GACHA_RARE[0]);
                        }
                    }
                    else if (rarityForVoice == RaritySupperRare)
                    {
                        // Bands: 0–29 → [0], 30–49 → [1], 50–69 → [2], 70–79 → [3], 80–89 → [4],
                        // 90–94 → [5], 95–99 → [0]. Entry [0] therefore gets 35%, and a roll of 92
                        // plays [5]. Normal rarity, or a null rarityForVoice, plays no voice.
                        int cueRand = UnityEngine.Random.Range(0, 100);
                        if (0 <= cueRand && cueRand < 30)
                        {
                            CriSoundEffectManager.seGachaPlayCue(SoundConstants.CRIADX2_GACHA_SUPER_RARE[0]);
                        }
                        else if (30 <= cueRand && cueRand < 50)
                        {
                            CriSoundEffectManager.seGachaPlayCue(SoundConstants.CRIADX2_GACHA_SUPER_RARE[1]);
                        }
                        else if (50 <= cueRand && cueRand < 70)
                        {
                            CriSoundEffectManager.seGachaPlayCue(SoundConstants.CRIADX2_GACHA_SUPER_RARE[2]);
                        }
                        else if (70 <= cueRand && cueRand < 80)
                        {
                            CriSoundEffectManager.seGachaPlayCue(SoundConstants.CRIADX2_GACHA_SUPER_RARE[3]);
                        }
                        else if (80 <= cueRand && cueRand < 90)
                        {
                            CriSoundEffectManager.seGachaPlayCue(SoundConstants.CRIADX2_GACHA_SUPER_RARE[4]);
                        }
                        else if (90 <= cueRand && cueRand < 95)
                        {
                            CriSoundEffectManager.seGachaPlayCue(SoundConstants.CRIADX2_GACHA_SUPER_RARE[5]);
                        }
                        else
                        {
                            CriSoundEffectManager.seGachaPlayCue(SoundConstants.CRIADX2_GACHA_SUPER_RARE[0]);
                        }
                    }
                }
            }
            else if (mainPlayers[1] != null && mainPlayers[1].GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Stop)
            {
                // Scene B has ended. SetUsmSetting(false) resolves the rarity and attribute movies
                // for the unit that SetGachaData(0) loaded, and prepares them through SetFile
                // before anything below plays them.
                SetUsmSetting(false);

                //黒エフェクト停止
                mainPlayers[1].GetComponent<CriManaPlayer>().Stop();
                mainPlayers[1].GetComponent<CriManaPlayer>().DestroyTexture();
                // Nulling slot 1 retires this branch. If the splash below is not Ready in this
                // frame, this branch will not try to start it again.
                mainPlayers[1] = null;
                UnityEngine.GameObject.Destroy(_criManaObj.GetChild(0).gameObject);

                // 黒背景のエフェクトを再生
                PlayMovie(unitBgPlayer);
                PlayMovie(weaponBgPlayer);

                // Points the burst player at the name SetUsmSetting stored. An attribute outside
                // the three codes leaves the burst player unchanged.
                if (attribute_id == AttributeFire)
                {
                    SetFile(burstPlayer, burstNameFire);
                }
                else if (attribute_id == AttributeWater)
                {
                    SetFile(burstPlayer, burstNameWater);
                }
                else if (attribute_id == AttributeWind)
                {
                    SetFile(burstPlayer, burstNameWind);
                }

                // ユニットの画像ロード
                characterObj.SetActive(true);
                // The unit and weapon sprites are revealed together with the backgrounds.
                weaponObj.SetActive(true);

                // The splash plays in additive mode over the backgrounds.
                if (mainPlayers[2] != null && mainPlayers[2].GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Ready)
                { 
                    mainPlayers[2].GetComponent<CriManaPlayer>().additiveMode = true;
                    mainPlayers[2].GetComponent<MeshRenderer>().enabled = true;

                    mainPlayers[2].GetComponent<CriManaPlayer>().Play();
                }
            }
            else if (mainPlayers[2].GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Stop && !_isFirstMovieRendering)
            {
                // The first reveal's splash has ended. The one-shot backgrounds are stopped, and
                // the rest of the effect sequence is handed to DivisionPlay. mainPlayers[2] is
                // indexed without a null check, and no code here ever nulls it.
                Debug.Log("スタートの処理完了。");
                //」スタート時のキラキラを停止
                mainPlayers[2].GetComponent<MeshRenderer>().enabled = false;
                mainPlayers[2].GetComponent<CriManaPlayer>().Stop();
                mainPlayers[2].GetComponent<CriManaPlayer>().DestroyTexture();

                //　レアリティエフェクト停止
                unitBgPlayer.GetComponent<MeshRenderer>().enabled = false;
                weaponBgPlayer.GetComponent<MeshRenderer>().enabled = false;
                unitBgPlayer.GetComponent<CriManaPlayer>().Stop();
                weaponBgPlayer.GetComponent<CriManaPlayer>().Stop();
                unitBgPlayer.GetComponent<CriManaPlayer>().DestroyTexture();
                weaponBgPlayer.GetComponent<CriManaPlayer>().DestroyTexture();

                // フォロー
                StartCoroutine(DivisionPlay());

                // ランダムで特定voice再生
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    // Range(0, 2) on ints returns 0 or 1, so voices 9 and 10 are each played about
                    // half the time.
                    CriSoundEffectManager.unitVoicePlayCue(unitId, 9);
                }
                else
                {
                    CriSoundEffectManager.unitVoicePlayCue(unitId, 10);
                }

                // Makes this branch run once. From now on, the end of the splash is handled by the
                // skip branch.
                _isFirstMovieRendering = true;

                // 結果出たら
                if(isResultDisplay == false)
                {
                    // From here on a tap advances to the next unit or shows the results, unless
                    // the results are already on screen.
                    waitTap = false;
                }
            }
            // スキップで最初から再生する時
            else if (skipFlag)
            {
                // Reached only after a tap set skipFlag. A Ready splash starts after Thread.Sleep
                // blocks the main thread for 150 ms.
                if (mainPlayers[2] != null && mainPlayers[2].GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Ready)
                {
                    Thread.Sleep(150);
                    mainPlayers[2].GetComponent<MeshRenderer>().enabled = true;
                    mainPlayers[2].GetComponent<CriManaPlayer>().additiveMode = true;
                    mainPlayers[2].GetComponent<MeshRenderer>().enabled = true;
                    mainPlayers[2].GetComponent<CriManaPlayer>().Play();
                }
                else if (mainPlayers[2].GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Stop)
                { 
                    //」スタート時のキラキラを停止
                    mainPlayers[2].GetComponent<CriManaPlayer>().Stop();
                    // The splash has ended. It and the one-shot backgrounds are stopped, and every
                    // remaining effect is then started in this one frame, not staggered as in
                    // DivisionPlay.
                    mainPlayers[2].GetComponent<CriManaPlayer>().DestroyTexture();

                    //　レアリティエフェクト停止
                    unitBgPlayer.GetComponent<MeshRenderer>().enabled = false;
                    weaponBgPlayer.GetComponent<MeshRenderer>().enabled = false;
                    unitBgPlayer.GetComponent<CriManaPlayer>().Stop();
                    weaponBgPlayer.GetComponent<CriManaPlayer>().Stop();
                    unitBgPlayer.GetComponent<CriManaPlayer>().DestroyTexture();
                    weaponBgPlayer.GetComponent<CriManaPlayer>().DestroyTexture();

                    // スキップのバーストのバグ
                    if (unitBgLoopPlayer.GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Playing)
                    {
                        // A loop that is still playing only gets its renderers shown again.
                        // Otherwise both loops are started from their current paths.
                        unitBgLoopPlayer.GetComponent<MeshRenderer>().enabled = true;
                        weaponBgLoopPlayer.GetComponent<MeshRenderer>().enabled = true;
                    }
                    else
                    { 
                        PlayMovie(unitBgLoopPlayer);
                        PlayMovie(weaponBgLoopPlayer);
                    }
                    // Burst, rarity and rarity-add start together. Each was already pointed at a
                    // file and prepared by SetFile, in SetUsmSetting or in the tap handler.
                    PlayMovie(burstPlayer);
                    PlayMovie(rarityPlayer);
                    PlayMovie(rarityAddPlayer);

                    // ランダムで特定voice再生
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        // Same 50/50 choice between voices 9 and 10 as on the first reveal.
                        CriSoundEffectManager.unitVoicePlayCue(unitId, 9);
                    }
                    else
                    {
                        CriSoundEffectManager.unitVoicePlayCue(unitId, 10);
                    }

                    // 結果出たら
                    if (isResultDisplay == false)
                    {
                        // Makes the next tap advance, unless the results are showing.
                        waitTap = false;
                    }
                    // Clearing skipFlag ends this branch. Until the next tap, only the collider
                    // check runs.
                    skipFlag = false;
                }
            }

            // This runs on every call after init, whichever branch ran above.
            if (isFirstAnimTap == false)
            {
                // After a tap, the collider returns only when rarityAddPlayer's status is Stop,
                // meaning before its movie starts or after it ends.
                if (_fingerForCollider != null && rarityAddPlayer.GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Stop)
                {
                    _fingerForCollider.enabled = true;
                }
                else if (_fingerForCollider != null)
                {
                    _fingerForCollider.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Has three outcomes, chosen by the flags: show the results, move to the next unit, or skip
    /// the opening. Taps are ignored once the results are displayed.
    /// </summary>
    private void OnGachaTap(TapGesture gesture)
    {
        // Testing for Selection so the event works like a button
        if (gesture.Selection && isResultDisplay == false)
        {
            // Disables the collider until FixedUpdate enables it again, and removes the opening
            // movie objects named "1" or "2". Destroy takes effect at the end of the frame, so the
            // child indices do not shift during this loop.
            if (_fingerForCollider != null)
            {
                _fingerForCollider.enabled = false;
                isFirstAnimTap = false;
                for (int i = 0; i < _criManaObj.childCount; i++)
                {
                    if (_criManaObj.GetChild(i).name == "1" || _criManaObj.GetChild(i).name == "2")
                    {
                        GameObject.Destroy(_criManaObj.GetChild(i).gameObject);
                    }
                }
            }

            // waitTap is false only after a reveal has finished showing its effects.
            if (waitTap == false)
            {
                // ガチャ最後のキャラまでいってたら
                if (maxCount == listCount)
                {
                    // The activeSelf checks make the result views initialize only once.
                    if (_gachaResult.activeSelf == false && _gachaResultList.activeSelf == false)
                    {
                        Debug.Log("結果画面表示");
                        characterObj.SetActive(false);
                        weaponObj.SetActive(false);

                        DisableWeaponBgPlayer();

                        // Blocks further taps and keeps waitTap set.
                        isResultDisplay = true;
                        waitTap = true;
                        //1件ならシングルの演出
                        if (UserGachaPullLocalData.exec_count == 1.ToString())
                        {
                            // exec_count is compared as the string "1". A single pull uses
                            // GachaResultView with the whole record. Any other count stops the
                            // remaining effects and uses the list view.
                            _gachaResult.SetActive(true);
                            _gachaResult.GetComponent<GachaResultView>().Init(UserGachaPullLocalData);
                        }
                        else
                        {
                            DisableRarityPlayer();
                            DisableUnitBgPlayer();

                            _gachaResultListBg.SetActive(true);
                            _gachaResultList.SetActive(true);
                            _gachaResultList.GetComponent<GachaResultListView>().Init();
                        }
                    }
                }
                else
                {
                    // 次のキャラいくよーむービキュー
                    Debug.Log("キャラ再生をループキュー");

                    //　各レアリティエフェクト停止
                    burstPlayer.GetComponent<MeshRenderer>().enabled = false;
                    // Advance path. Every effect player of the previous unit is hidden and
                    // stopped, and its texture is freed.
                    rarityPlayer.GetComponent<MeshRenderer>().enabled = false;
                    rarityAddPlayer.GetComponent<MeshRenderer>().enabled = false;
                    unitBgLoopPlayer.GetComponent<MeshRenderer>().enabled = false;
                    weaponBgLoopPlayer.GetComponent<MeshRenderer>().enabled = false;

                    burstPlayer.GetComponent<CriManaPlayer>().Stop();
                    rarityPlayer.GetComponent<CriManaPlayer>().Stop();
                    rarityAddPlayer.GetComponent<CriManaPlayer>().Stop();
                    unitBgLoopPlayer.GetComponent<CriManaPlayer>().Stop();
                    weaponBgLoopPlayer.GetComponent<CriManaPlayer>().Stop();
                    burstPlayer.GetComponent<CriManaPlayer>().DestroyTexture();
                    rarityPlayer.GetComponent<CriManaPlayer>().DestroyTexture();
                    rarityAddPlayer.GetComponent<CriManaPlayer>().DestroyTexture();
                    unitBgLoopPlayer.GetComponent<CriManaPlayer>().DestroyTexture();
                    weaponBgLoopPlayer.GetComponent<CriManaPlayer>().DestroyTexture();

                    // waitTap blocks a second advance, skipFlag sends the end of the splash to the
                    // skip branch, and _isFirstMovieRendering keeps the first-reveal branch from
                    // firing.
                    waitTap = true;
                    skipFlag = true;
                    _isFirstMovieRendering = true;

                    //ガチャキャラ変更処理
                    listCount++;
                    // For example, listCount going from 0 to 1 loads the second unit and weapon
                    // and updates attribute_id, rarity and unitId. This must come before
                    // SetUsmSetting(false), which looks up files by those values.
                    SetGachaData(listCount);
                    SetUsmSetting(false);
                    // The Disable calls stop players that SetUsmSetting just prepared. The
                    // PlayMovie calls below restart the one-shot backgrounds.
                    DisableUnitBgPlayer();
                    DisableWeaponBgPlayer();
                    DisableRarityPlayer();

                    PlayMovie(unitBgPlayer);
                    PlayMovie(weaponBgPlayer);
                    // The name fields read here were written by SetUsmSetting for the current
                    // attribute. Names for other attributes keep values from earlier units.
                    if (attribute_id == AttributeFire)
                    {
                        SetFile(burstPlayer, burstNameFire);
                        SetFile(unitBgLoopPlayer, unitFireBgLoopName);
                        SetFile(weaponBgLoopPlayer, weaponFireBgLoopName);
                    }
                    else if (attribute_id == AttributeWater)
                    {
                        SetFile(burstPlayer, burstNameWater);
                        SetFile(unitBgLoopPlayer, unitWaterBgLoopName);
                        SetFile(weaponBgLoopPlayer, weaponWaterBgLoopName);
                    }
                    else if (attribute_id == AttributeWind)
                    {
                        SetFile(burstPlayer, burstNameWind);
                        SetFile(unitBgLoopPlayer, unitWindBgLoopName);
                        SetFile(weaponBgLoopPlayer, weaponWindBgLoopName);
                    }

                    // The rarity pair is chosen the same way. A rarity outside the three codes
                    // leaves both players unchanged.
                    if (rarity == RarityNormal)
                    {
                        SetFile(rarityPlayer, rarityNormalName);
                        SetFile(rarityAddPlayer, rarityNormalAddName);
                    }
                    else if (rarity == RarityRare)
                    {
                        SetFile(rarityPlayer, rarityRareName);
                        SetFile(rarityAddPlayer, rarityRareAddName);
                    }
                    else if (rarity == RaritySupperRare)
                    {
                        SetFile(rarityPlayer, raritySupperRareName);
                        SetFile(rarityAddPlayer, raritySupperRareAddName);
                    }

                    // ユニットの情報初期化
                    characterObj.SetActive(false);
                    weaponObj.SetActive(false);
                    // Replays the splash from slot 2 with its existing path. When it stops, the
                    // skip branch of FixedUpdate shows the rest.
                    PlayMovie(mainPlayers[2]);
                    // ユニットの情報セット
                    characterObj.SetActive(true);
                    weaponObj.SetActive(true);

                    // Stops the current sound effects before cue 9300 plays.
                    CriSoundManager.seStop();
                    CriSoundEffectManager.seGachaPlayCue(9300);

                    //メモリー開放
                    Resources.UnloadUnusedAssets();
                }
            }
            else if (skipFlag == false && _loadingManaplayer == null)
            {
                // Intro skip. It runs only while waitTap is true and no skip is pending, after the
                // loading movie has been destroyed. It jumps from the opening straight to the
                // first unit's reveal.
                _isFirstMovieRendering = true;
                //　各レアリティエフェクト停止
                burstPlayer.GetComponent<MeshRenderer>().enabled = false;
                rarityPlayer.GetComponent<MeshRenderer>().enabled = false;
                rarityAddPlayer.GetComponent<MeshRenderer>().enabled = false;
                unitBgLoopPlayer.GetComponent<MeshRenderer>().enabled = false;
                weaponBgLoopPlayer.GetComponent<MeshRenderer>().enabled = false;

                burstPlayer.GetComponent<CriManaPlayer>().Stop();
                rarityPlayer.GetComponent<CriManaPlayer>().Stop();
                rarityAddPlayer.GetComponent<CriManaPlayer>().Stop();
                unitBgLoopPlayer.GetComponent<CriManaPlayer>().Stop();
                weaponBgLoopPlayer.GetComponent<CriManaPlayer>().Stop();
                burstPlayer.GetComponent<CriManaPlayer>().DestroyTexture();
                rarityPlayer.GetComponent<CriManaPlayer>().DestroyTexture();
                rarityAddPlayer.GetComponent<CriManaPlayer>().DestroyTexture();
                unitBgLoopPlayer.GetComponent<CriManaPlayer>().DestroyTexture();
                weaponBgLoopPlayer.GetComponent<CriManaPlayer>().DestroyTexture();

                Debug.Log("スキップ フラグ:" + skipFlag);

                // Stops every opening player that has not already stopped. Slots that were already
                // nulled are skipped.
                if (mainPlayers.Count > 0)
                {
                    foreach (GameObject movie in mainPlayers)
                    {
                        if (movie != null && movie.GetComponent<CriManaPlayer>().status != CriManaPlayer.Status.Stop)
                        {
                            movie.GetComponent<MeshRenderer>().enabled = false;
                            movie.GetComponent<CriManaPlayer>().Stop();
                            movie.GetComponent<CriManaPlayer>().DestroyTexture();
                        }
                    }
                }

                //ガチャキャラ変更処理
                SetGachaData(0);
                // SetGachaData(0) has reloaded the first unit, and SetUsmSetting(false) now
                // resolves and prepares its effect files.
                SetUsmSetting(false);

                // The splash starts right away. Its end reaches the skip branch because skipFlag
                // is set at the end of this block.
                PlayMovie(mainPlayers[2]);
                PlayMovie(unitBgPlayer);
                PlayMovie(weaponBgPlayer);
                if (attribute_id == AttributeFire)
                {
                    SetFile(burstPlayer, burstNameFire);
                }
                else if (attribute_id == AttributeWater)
                {
                    SetFile(burstPlayer, burstNameWater);
                }
                else if (attribute_id == AttributeWind)
                {
                    SetFile(burstPlayer, burstNameWind);
                }

                // ユニットの画像も変更
                characterObj.SetActive(true);
                weaponObj.SetActive(true);

                CriSoundManager.seStop();
                CriSoundEffectManager.seGachaPlayCue(9300);

                skipFlag = true;
            }
        }
    }

    // 次の再生を設定して、再生を行う
    // ファイル名がnullの場合はスタートしたところから再生する
    private void PlayMovie(GameObject gameObject, string fileName = null)
    {
        // With a file name, the player is pointed at the file. A stopped player then starts after
        // a 25 ms block. Any other player is stopped, prepared again and hidden, and needs a later
        // Play. A missing file is only logged. Every call in this class omits fileName, so only
        // the lower path runs.
        if (fileName != null)
        {
            string filePath = string.Format("{0}/{1}", StreamingAssetsHelper.GetDownLoadPath(), fileName);

            if (!File.Exists(filePath))
            {
                ///エラー表示
                Debug.LogError("File not found : " + filePath + "Error ダイアログで本当はチェック関数を入れる。");
            }

            gameObject.GetComponent<CriManaPlayer>().moviePath = filePath;

            if (gameObject.GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Stop)
            {
                Thread.Sleep(25);
                gameObject.GetComponent<CriManaPlayer>().Play();
            }
            else
            {
                gameObject.GetComponent<CriManaPlayer>().Stop();
                gameObject.GetComponent<CriManaPlayer>().Prepare();
                gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        else
        {
            // Keeps the current moviePath and blocks the main thread for 25 ms before it shows and
            // plays.
            Thread.Sleep(25);
            gameObject.GetComponent<MeshRenderer>().enabled = true;
            gameObject.GetComponent<CriManaPlayer>().Play();
        }
    }

    /// <summary>
    /// Staggers the effects: unit loop, then weapon loop, then burst, then rarity once the burst
    /// has stopped, then rarity-add. Each wait yields one frame per check, and the fixed pauses add
    /// at least 0.9 s before the burst. If a player never reaches the awaited status, the coroutine
    /// waits forever.
    /// </summary>
    private IEnumerator DivisionPlay()
    {
        while (unitBgLoopPlayer.GetComponent<CriManaPlayer>().status != CriManaPlayer.Status.Ready)
            yield return (unitBgLoopPlayer.GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Ready);

        // A 0.3 s gap follows the Ready check, so the loop starts a little after it is prepared.
        yield return new WaitForSeconds(0.3f);

        unitBgLoopPlayer.GetComponent<MeshRenderer>().enabled = true;
        unitBgLoopPlayer.GetComponent<CriManaPlayer>().Play();

        while (weaponBgLoopPlayer.GetComponent<CriManaPlayer>().status != CriManaPlayer.Status.Ready)
            yield return (weaponBgLoopPlayer.GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Ready);

        yield return new WaitForSeconds(0.3f);
        weaponBgLoopPlayer.GetComponent<MeshRenderer>().enabled = true;
        weaponBgLoopPlayer.GetComponent<CriManaPlayer>().Play();

        yield return new WaitForSeconds(0.3f);

        while (burstPlayer.GetComponent<CriManaPlayer>().status != CriManaPlayer.Status.Ready)
            yield return (burstPlayer.GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Ready);

        burstPlayer.GetComponent<MeshRenderer>().enabled = true;
        burstPlayer.GetComponent<CriManaPlayer>().Play();

        // Waits for the burst to finish playing, not just to start. rarityPlayer below is started
        // without a Ready check.
        while (burstPlayer.GetComponent<CriManaPlayer>().status != CriManaPlayer.Status.Stop)
            yield return (burstPlayer.GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Stop);

        rarityPlayer.GetComponent<MeshRenderer>().enabled = true;
        rarityPlayer.GetComponent<CriManaPlayer>().Play();

        // rarityAddPlayer starts only once it reports Ready. Its later Stop is what FixedUpdate
        // watches before it enables the collider again.
        while (rarityAddPlayer.GetComponent<CriManaPlayer>().status != CriManaPlayer.Status.Ready)
            yield return (rarityAddPlayer.GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Ready);

        rarityAddPlayer.GetComponent<MeshRenderer>().enabled = true;
        rarityAddPlayer.GetComponent<CriManaPlayer>().Play();

        yield break;
    }

    // ファイルセット
    private void SetFile(GameObject gameObject, string fileName)
    {
        // Prepares a movie without playing it. The renderer is hidden, the path is set, and the
        // player is stopped and then prepared, so PlayMovie or DivisionPlay must later show and
        // play it. A missing file is only logged, and the path is set anyway.
        string filePath = string.Format("{0}/{1}", StreamingAssetsHelper.GetDownLoadPath(), fileName);

        if (!File.Exists(filePath))
        {
            ///エラー表示
            Debug.LogError("File not found : " + filePath);
        }

        gameObject.GetComponent<MeshRenderer>().enabled = false;
        gameObject.GetComponent<CriManaPlayer>().moviePath = filePath;
        gameObject.GetComponent<CriManaPlayer>().Stop();
        gameObject.GetComponent<CriManaPlayer>().Prepare();
    }

    /// <summary>
    /// With true, it sets only the three opening movie names. With false, it finds the rarity and
    /// attribute movies for the current rarity and attribute_id and calls SetFile as soon as each
    /// one matches. The first call indexes gacha_usm[0], so that list must not be empty.
    /// </summary>
    private void SetUsmSetting(bool isfrist)
    {
        // Once all expected files are found, these stop further matching: 2 files for rarity and 5
        // for attribute.
        var rarityCount = 0;
        var attributeCount = 0;
        var isRarity = false;
        var isAttribute = false;
        //ファイル処理、Local/Downloadフォルダー参照用
        foreach (var content in UserGachaPullLocalData.contents_list)
        {
            if (isfrist)
            {
                if(content.org_name == UserGachaPullLocalData.gacha_usm[0].scene_a)
                {
                    sceneNameA = WWW.UnEscapeURL(content.file_path);
                }

                if (content.org_name == UserGachaPullLocalData.gacha_usm[0].scene_b)
                {
                    sceneNameB = WWW.UnEscapeURL(content.file_path);
                }

                // The splash is matched by a fixed org_name, not by a field of gacha_usm.
                if (content.org_name == "gacha_result_splash.usm")
                {
                    splashName = WWW.UnEscapeURL(content.file_path);
                }
            }
            else
            { 
                //レアリティ
                if (!isRarity)
                {
                    // For rarity "3", for example, it looks for "gacha_reality_add_3.usm" and
                    // "gacha_reality_normal_3.usm". After two matches, isRarity ends the search.
                    // Matches are counted, not distinct names, so two entries with the same
                    // org_name also reach 2.
                    if (rarityCount <= 2 && rarity == RarityNormal)
                    {
                        if (content.org_name == string.Format("gacha_reality_add_{0}.usm", RarityNormal))
                        {
                            rarityNormalAddName = WWW.UnEscapeURL(content.file_path);
                            SetFile(rarityAddPlayer, rarityNormalAddName);
                            rarityCount++;
                        }
                        if (content.org_name == string.Format("gacha_reality_normal_{0}.usm", RarityNormal))
                        {
                            rarityNormalName = WWW.UnEscapeURL(content.file_path);
                            SetFile(rarityPlayer, rarityNormalName);
                            rarityCount++;
                        }

                        // If the list ends before both files are found, the players keep whatever
                        // files they had before.
                        if (rarityCount == 2)
                        {
                            Debug.Log("星2");
                            isRarity = true;
                        }
                    }
                    if (rarityCount <= 2 && rarity == RarityRare)
                    {
                        if (content.org_name == string.Format("gacha_reality_add_{0}.usm", RarityRare))
                        {
                            rarityRareAddName = WWW.UnEscapeURL(content.file_path);
                            SetFile(rarityAddPlayer, rarityRareAddName);
                            rarityCount++;
                        }
                        if (content.org_name == string.Format("gacha_reality_normal_{0}.usm", RarityRare))
                        {
                            rarityRareName = WWW.UnEscapeURL(content.file_path);
                            SetFile(rarityPlayer, rarityRareName);
                            rarityCount++;
                        }

                        if (rarityCount == 2)
                        {
                            Debug.Log("星3");
                            isRarity = true;
                        }
                    }
                    if (rarityCount <= 2 && rarity == RaritySupperRare)
                    {
                        if (content.org_name == string.Format("gacha_reality_add_{0}.usm", RaritySupperRare))
                        {
                            raritySupperRareAddName = WWW.UnEscapeURL(content.file_path);
                            SetFile(rarityAddPlayer, raritySupperRareAddName);
                            rarityCount++;
                        }
                        if (content.org_name == string.Format("gacha_reality_normal_{0}.usm", RaritySupperRare))
                        {
                            raritySupperRareName = WWW.UnEscapeURL(content.file_path);
                            SetFile(rarityPlayer, raritySupperRareName);
                            rarityCount++;
                        }

                        if (rarityCount == 2)
                        {
                            Debug.Log("星4");
                            isRarity = true;
                        }
                    }
                }

                //属性
                if (!isAttribute)
                {
                    // For attribute "2", for example, it matches "gacha_result_fire_2.usm"
                    // (burst), "gacha_result_bg_2.usm" and "gacha_result_bg_2_loop.usm" (unit),
                    // and "gacha_result_weapon_add_2.usm" and its "_loop" (weapon). Five matches
                    // end the search.
                    if (attributeCount <= 5 && attribute_id == AttributeFire)
                    {
                        if (content.org_name == string.Format("gacha_result_fire_{0}.usm", AttributeFire))
                        {
                            burstNameFire = WWW.UnEscapeURL(content.file_path);
                            SetFile(burstPlayer, burstNameFire);
                            attributeCount++;
                        }
                        if (content.org_name == string.Format("gacha_result_bg_{0}.usm", AttributeFire))
                        {
                            // The one-shot background names are not stored, so this call is the
                            // only place unitBgPlayer and weaponBgPlayer get a path.
                            SetFile(unitBgPlayer, WWW.UnEscapeURL(content.file_path));
                            attributeCount++;
                        }
                        if (content.org_name == string.Format("gacha_result_bg_{0}_loop.usm", AttributeFire))
                        {
                            unitFireBgLoopName = WWW.UnEscapeURL(content.file_path);
                            SetFile(unitBgLoopPlayer, unitFireBgLoopName);
                            attributeCount++;
                        }
                        if (content.org_name == string.Format("gacha_result_weapon_add_{0}.usm", AttributeFire))
                        {
                            SetFile(weaponBgPlayer, WWW.UnEscapeURL(content.file_path));
                            attributeCount++;
                        }
                        if (content.org_name == string.Format("gacha_result_weapon_add_{0}_loop.usm", AttributeFire))
                        {
                            weaponFireBgLoopName = WWW.UnEscapeURL(content.file_path);
                            SetFile(weaponBgLoopPlayer, weaponFireBgLoopName);
                            attributeCount++;
                        }

                        if (attributeCount == 5)
                        {
                            Debug.Log("火属性");
                            isAttribute = true;
                        }
                    }

                    // Uses the same five name patterns, formatted with AttributeWater.
                    if (attributeCount <= 5 && attribute_id == AttributeWater)
                    {
                        if (content.org_name == string.Format("gacha_result_fire_{0}.usm", AttributeWater))
                        {
                            burstNameWater = WWW.UnEscapeURL(content.file_path);
                            SetFile(burstPlayer, burstNameWater);
                            attributeCount++;
                        }
                        if (content.org_name == string.Format("gacha_result_bg_{0}.usm", AttributeWater))
                        {
                            SetFile(unitBgPlayer, WWW.UnEscapeURL(content.file_path));
                            attributeCount++;
                        }
                        if (content.org_name == string.Format("gacha_result_bg_{0}_loop.usm", AttributeWater))
                        {
                            unitWaterBgLoopName = WWW.UnEscapeURL(content.file_path);
                            SetFile(unitBgLoopPlayer, unitWaterBgLoopName);
                            attributeCount++;
                        }
                        if (content.org_name == string.Format("gacha_result_weapon_add_{0}.usm", AttributeWater))
                        {
                            SetFile(weaponBgPlayer, WWW.UnEscapeURL(content.file_path));
                            attributeCount++;
                        }
                        if (content.org_name == string.Format("gacha_result_weapon_add_{0}_loop.usm", AttributeWater))
                        {
                            weaponWaterBgLoopName = WWW.UnEscapeURL(content.file_path);
                            SetFile(weaponBgLoopPlayer, weaponWaterBgLoopName);
                            attributeCount++;
                        }

                        if (attributeCount == 5)
                        {
                            Debug.Log("水属性");
                            isAttribute = true;
                        }
                    }

                    // Uses the same five name patterns, formatted with AttributeWind.
                    if (attributeCount <= 5 && attribute_id == AttributeWind)
                    {
                        if (content.org_name == string.Format("gacha_result_fire_{0}.usm", AttributeWind))
                        {
                            burstNameWind = WWW.UnEscapeURL(content.file_path);
                            SetFile(burstPlayer, burstNameWind);
                            attributeCount++;
                        }
                        if (content.org_name == string.Format("gacha_result_bg_{0}.usm", AttributeWind))
                        {
                            SetFile(unitBgPlayer, WWW.UnEscapeURL(content.file_path));
                            attributeCount++;
                        }
                        if (content.org_name == string.Format("gacha_result_bg_{0}_loop.usm", AttributeWind))
                        {
                            unitWindBgLoopName = WWW.UnEscapeURL(content.file_path);
                            SetFile(unitBgLoopPlayer, unitWindBgLoopName);
                            attributeCount++;
                        }
                        if (content.org_name == string.Format("gacha_result_weapon_add_{0}.usm", AttributeWind))
                        {
                            SetFile(weaponBgPlayer, WWW.UnEscapeURL(content.file_path));
                            attributeCount++;
                        }
                        if (content.org_name == string.Format("gacha_result_weapon_add_{0}_loop.usm", AttributeWind))
                        {
                            weaponWindBgLoopName = WWW.UnEscapeURL(content.file_path);
                            SetFile(weaponBgLoopPlayer, weaponWindBgLoopName);
                            attributeCount++;
                        }

                        if (attributeCount == 5)
                        {
                            Debug.Log("風属性");
                            isAttribute = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides and stops both rarity players but frees only the add player's texture. The two Disable
    /// methods below follow the same pattern for the loop players.
    /// </summary>
    private void DisableRarityPlayer()
    {
        rarityPlayer.GetComponent<MeshRenderer>().enabled = false;
        rarityAddPlayer.GetComponent<MeshRenderer>().enabled = false;

        rarityPlayer.GetComponent<CriManaPlayer>().Stop();
        rarityAddPlayer.GetComponent<CriManaPlayer>().Stop();
        rarityAddPlayer.GetComponent<CriManaPlayer>().DestroyTexture();
    }

    /// <summary>
    /// Only the looping unit background has its texture freed.
    /// </summary>
    private void DisableUnitBgPlayer()
    {
        unitBgPlayer.GetComponent<MeshRenderer>().enabled = false;
        unitBgLoopPlayer.GetComponent<MeshRenderer>().enabled = false;

        unitBgPlayer.GetComponent<CriManaPlayer>().Stop();
        unitBgLoopPlayer.GetComponent<CriManaPlayer>().Stop();
        unitBgLoopPlayer.GetComponent<CriManaPlayer>().DestroyTexture();
    }

    /// <summary>
    /// Only the looping weapon background has its texture freed.
    /// </summary>
    private void DisableWeaponBgPlayer()
    {
        weaponBgPlayer.GetComponent<MeshRenderer>().enabled = false;
        weaponBgLoopPlayer.GetComponent<MeshRenderer>().enabled = false;

        weaponBgPlayer.GetComponent<CriManaPlayer>().Stop();
        weaponBgLoopPlayer.GetComponent<CriManaPlayer>().Stop();
        weaponBgLoopPlayer.GetComponent<CriManaPlayer>().DestroyTexture();
    }

    // ガチャキャラ変更
    private void SetGachaData(int loadCount)
    {
        // ユニットキャラ画像
        var curCount = 0;
        // Walks the list counting items until it reaches position loadCount. For example, 2
        // selects the third unit. If loadCount is not less than the count, nothing changes, and
        // attribute_id, rarity and unitId keep the previous unit's values.
        foreach (var unit in UserGachaPullLocalData.unit_list)
        {
            if (curCount != loadCount)
            {
                curCount++;
            }
            else
            {
                // ソートされてないため、XMLからのロードではない画像用にコンポーネントを取得して
                var spRenderer = characterObj.GetComponent<SpriteRenderer>();

                // テクスチャをロードして、ロードしたデータをもとにSpriteを作成します。
                //「params:pvr_size pvr_width pvr_height pvr_max_mips ImageId」
                Texture2D tmpTexture =
                Helper.ContentsHandler.UnitTextueMaterial(unit.unit_id, 372.ToString(),
                UserGachaPullLocalData.contents_list, 538, 694, 0,
                unit.image_id);

                // テクスチャを指定してSpriteを作る。
                spRenderer.sprite = Sprite.Create(tmpTexture, new Rect(0, 0, 538f, 694f), Vector2.zero);
                // The sprite is named after the unit's image_id.
                spRenderer.sprite.name = unit.image_id;

                // 属性
                attribute_id = unit.attribute_id;
                // レアリティ
                rarity = unit.rarity;

                //ボイスキュー
                unitId = unit.unit_id;
                // The unitId set here is what FixedUpdate later passes to unitVoicePlayCue.
                CriSoundEffectManager.addUnitCueSheet(UserGachaPullLocalData.contents_list, unitId, false, true);
                break;
            }
        }

        // 武器キャラ画像
        curCount = 0;
        // Weapons are selected by the same position, so weapon_list pairs with unit_list by order.
        // A shorter weapon list leaves the previous weapon sprite in place.
        foreach (var weapon in UserGachaPullLocalData.weapon_list)
        {
            if (curCount != loadCount)
            {
                curCount++;
            }
            else
            {
                // ソートされてないため、XMLからのロードではない画像用にコンポーネントを取得して
                var spRenderer = weaponObj.GetComponent<SpriteRenderer>();

                // テクスチャをロードして、ロードしたデータをもとにSpriteを作成します。
                //「params:pvr_size pvr_width pvr_height pvr_max_mips ImageId」
                Texture2D tmpTexture =
                Helper.ContentsHandler.UnitTextueMaterial(weapon.weapon_id, 361.ToString(),
                UserGachaPullLocalData.contents_list, 170, 170, 0, "L");

                // テクスチャを指定してSpriteを作る。
                spRenderer.sprite = Sprite.Create(tmpTexture, new Rect(0, 0, 500, 500), Vector2.zero);
                // The sprite is named after the weapon_id.
                spRenderer.sprite.name = weapon.weapon_id;

                break;
            }
        }
    }

    /// <summary>
    /// The loop stops at the last index, so the result is the rarity of the last unit. An empty
    /// list leaves rarityForVoice null, and then scene B plays no voice.
    /// </summary>
    private void SetRarity()
    {
        //最後のレアリティを取得
        for (int i = 0; i < UserGachaPullLocalData.unit_list.Count; i++)
        {
            //ボイス取得用にレアリティを保管
            if (i == UserGachaPullLocalData.unit_list.Count - 1)
            {
                rarityForVoice = UserGachaPullLocalData.unit_list[i].rarity;
                break;
            }
        }
    }

    // ガチャロード情報
    private IEnumerator GachaPullLoad()
    {
        // Loads the stored pull record under the key "user_gacha_exec" straight into the shared
        // static field.
        UserGachaPullLocalData = Extention.GachaPullPrefs.GachaPullLoad<Api.GachaPullEntity.GachaPull>("user_gacha_exec");

        // The loop does not load again. It only yields one frame per check until the static field
        // is non-null.
        while (UserGachaPullLocalData == null)
            yield return UserGachaPullLocalData == null ? false : true;

        // The final yielded value is the record, which Start reads back from the enumerator.
        yield return UserGachaPullLocalData;
    }
}
