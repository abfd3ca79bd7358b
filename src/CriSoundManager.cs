/*
 * Keeps one persistent sound object with three CRI Atom sources: one for named BGM cues, one for
 * numbered BGM cues, and one for sound effects. Static methods reach them through the static
 * soundManager, which Start sets and OnDestroy clears. A named BGM requested before that instance
 * exists is held in waitingBgm and played by the first Update. Volumes come from stored strings at
 * Start, and Update restarts the named BGM when it ends while a cue name is still recorded.
 * createCriWareSetting registers downloaded .acb/.awb pairs as cue sheets and replaces any sheet
 * that already has the same name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CriSoundManager : MonoBehaviour
{

    /// <summary>sound manager</summary>
    public static CriSoundManager soundManager = null;

    /// <summary>
    /// Holds the name passed to bgmPlayCue(string) while no manager exists; a later call overwrites
    /// an earlier one, so only the latest request is played.
    /// </summary>
    private static string waitingBgm = null;

    /// <summary>bgm volume stack</summary>
    public static string bgmVolumeLocal;
    /// <summary>
    /// Update compares this with bgmVolumeLocal every frame, and assigning a different string makes
    /// Update parse it and apply it to both BGM sources.
    /// </summary>
    public static string bgmVolume = null;
    /// <summary>se volume stack</summary>
    public static string seVolumeLocal;
    /// <summary>
    /// Works the same way as bgmVolume, but only for the SE source.
    /// </summary>
    public static string seVolume = null;

    /// <summary>bgm atomsource</summary>
    public CriAtomSource atomSourceBgm;
    public CriAtomSource atomSourceBgmOp;
    /// <summary>se atomsource</summary>
    public CriAtomSource atomSourceSE;

    /// <summary>
    /// Start multiplies stored volume strings by this, so "0.5" becomes 0.6 and "1" becomes 1.2.
    /// </summary>
    private static float maxVolume = 1.2f;

    public static List<CriAtomAcfInfo.AcbInfo> criwareAcbList = new List<CriAtomAcfInfo.AcbInfo>();

    /// <summary>CueSheetSoundEffectのキューID: 9101 確定, 9104 閉じる, 9105 決定, 9106 キャンセル, 9107 ページ送り</summary>
    public const int DEFINE_SE_DECIDE = 9105;
    public const int DEFINE_SE_CANCEL = 9106;
    public const int DEFINE_SE_CONFIRM = 9101;
    public const int DEFINE_SE_UPDATE = 9105;

    public enum SE
    {
        SE9104 = 9104,
        SE9105 = 9105,
        SE9106 = 9106,
        SE9107 = 9107,
    }

    public static class SE_AIS
    {
        public const int SE_SYS_SCROLL = 9107;
    }

    public static class CueSheet
    {
        public const int SE_9105 = 9105;
    }

    /// <summary>Start</summary>
    void Start()
    {

        // A second instance destroys its own GameObject, so the first manager and its sources
        // carry on across scene loads.
        if (soundManager != null)
        {
            Destroy(this.gameObject);
        }
        else
        {

            // The sources are added at runtime, so these fields point to these components even if
            // others were assigned in the Inspector.
            this.atomSourceBgm = this.gameObject.AddComponent<CriAtomSource>();
            this.atomSourceSE = this.gameObject.AddComponent<CriAtomSource>();
            this.atomSourceSE.cueSheet = "CueSheetSoundEffect";

            this.atomSourceBgmOp = this.gameObject.AddComponent<CriAtomSource>();

            DontDestroyOnLoad(this.gameObject);
            
            // Set only after all three sources exist, because every static method reads them
            // through this field.
            soundManager = this;

            // BGM VOLUME
            bgmVolumeLocal =  Extention.CommonPlayerPrefs.CommonGetString("BGM_VOLUME_KEY");
            bgmVolume = bgmVolumeLocal;
            // With no stored value the volume stays at 1; a non-numeric string makes float.Parse
            // throw, and Start stops before the SE volume is read.
            if (bgmVolumeLocal != null)
            {
                atomSourceBgm.volume = float.Parse(bgmVolumeLocal) * maxVolume;
                atomSourceBgmOp.volume = float.Parse(bgmVolumeLocal) * maxVolume;
            }
            else
            {
                atomSourceBgm.volume = 1f;
                atomSourceBgmOp.volume = 1f;
            }

            // SE VOLUME
            seVolumeLocal = Extention.CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");
            seVolume = seVolumeLocal;
            if (seVolumeLocal != null)
            {
                atomSourceSE.volume = float.Parse(seVolumeLocal) * maxVolume;
            }
            else
            {
                atomSourceSE.volume = 1f;
            }
        }
    }

    void Update()
    {
        if (soundManager != null)
        {
            // A named BGM requested before startup plays here once, and is then cleared so it is
            // not requested again.
            if (waitingBgm != null) {
                bgmPlayCue(waitingBgm);
                waitingBgm = null;
                Debug.Log("悪魔的にBGM整いましたぁ╭( ･ㅂ･)و");
            }

            // 音量変更
            if (bgmVolume != bgmVolumeLocal)
            {
                // Applies the string value as it stands, without the maxVolume scaling Start uses;
                // bgmVolumeLocal is not updated, so this runs every frame while the two differ.
                atomSourceBgm.volume = float.Parse(bgmVolume);
                atomSourceBgmOp.volume = float.Parse(bgmVolume);
            }
            if (seVolume != seVolumeLocal)
            {
                atomSourceSE.volume = float.Parse(seVolume);
            }

            // 音の終わり待ち
            if (soundManager.atomSourceBgm.status == CriAtomSource.Status.PlayEnd &&
                    soundManager.atomSourceBgm.cueName != string.Empty)
            {
                Debug.LogError("止まったので復活させるよ Auto Play BGM");
                
                string wkcueName = soundManager.atomSourceBgm.cueName;

                // The recorded name is cleared first, otherwise the same-name check in bgmPlayCue
                // would skip the replay; because bgmStop also clears the name, a stopped BGM is
                // not restarted.
                soundManager.atomSourceBgm.cueName = string.Empty;
                bgmPlayCue(wkcueName);
            }
        }
    }

    /// <summary>
    /// BGM再生
    /// </summary>
    /// <param name="cueName">BGM名</param>
    public static void bgmPlayCue(string cueName)
    {
        if (soundManager != null) { 
            // If the same cue is already recorded nothing happens, so asking again for the current
            // track does not restart it.
            if (soundManager.atomSourceBgm.cueName != cueName)
            {

                // Only "bgm_30001" is read from CueSheetBGMBase; every other name uses
                // CueSheetBGM.
                soundManager.atomSourceBgm.cueSheet = (cueName == "bgm_30001") ? "CueSheetBGMBase" : "CueSheetBGM";

                soundManager.atomSourceBgm.Play(cueName);
                // Recorded after Play, so the same-name check and the restart in Update can see
                // it.
                soundManager.atomSourceBgm.cueName = cueName;
            }
        }
        else
        {
            waitingBgm = cueName;
            Debug.Log("悪魔的にもぅちょいBGM準備かかるよぉ");
        }
    }

    /// <summary>
    /// BGM再生
    /// </summary>
    /// <param name="cueId">BGM ID</param>
    public static void bgmPlayCue(int cueId)
    {
        if (soundManager != null)
        {
            // The source stores the ID as text, so ID 5 matches a recorded "5".
            if (soundManager.atomSourceBgmOp.cueName != cueId.ToString())
            {

                // Every ID resolves to CueSheetTutorial.
                soundManager.atomSourceBgmOp.cueSheet = (cueId == 0) ? "CueSheetTutorial" : "CueSheetTutorial";

                soundManager.atomSourceBgmOp.Play(cueId);
                soundManager.atomSourceBgmOp.cueName = cueId.ToString();
            }
        }
        else
        {
            // Unlike the named overload, nothing is queued here, so a request made before the
            // manager exists is dropped.
            Debug.Log("マネが作られてないっぽいー");
        }
    }

    /// <summary>
    /// BGM停止
    /// 一時停止中は状態に関係なく停止する
    /// </summary>
    public static void bgmStop(bool isForce = false)
    {
        if (soundManager != null)
        {
            Debug.Log("BGM Stop");
            // A forced stop clears and stops both BGM sources whatever their status, including
            // paused ones.
            if (isForce)
            {
                // 強制終了
                soundManager.atomSourceBgm.cueName = string.Empty;
                soundManager.atomSourceBgm.Stop();
                soundManager.atomSourceBgmOp.cueName = string.Empty;
                soundManager.atomSourceBgmOp.Stop();

                return;
            }

            // Without force only sources in Playing status are stopped, so a paused source keeps
            // its cue name and stays paused.
            if (soundManager.atomSourceBgm.status == CriAtomSource.Status.Playing)
            {
                soundManager.atomSourceBgm.cueName = string.Empty;
                soundManager.atomSourceBgm.Stop();
            }
            if (soundManager.atomSourceBgmOp.status == CriAtomSource.Status.Playing)
            {
                soundManager.atomSourceBgmOp.cueName = string.Empty;
                soundManager.atomSourceBgmOp.Stop();
            }
        }
    }

    /// <summary>
    /// bgmPause
    /// </summary>
    public static void bgmPause(bool isPlay)
    {
        // Has no null check, so it needs the manager to exist; the flag goes unchanged to both BGM
        // sources.
        soundManager.atomSourceBgm.Pause(isPlay);
        soundManager.atomSourceBgmOp.Pause(isPlay);
    }


    /// <summary>
    /// SE再生
    /// </summary>
    /// <param name="cueName">SE名</param>
    public static void sePlayCue(string cueName)
    {
        if (soundManager != null)
        {
            // Unlike BGM, it plays on every call even when the cue repeats, using the
            // CueSheetSoundEffect sheet set in Start.
            soundManager.atomSourceSE.Play(cueName);
            soundManager.atomSourceSE.cueName = cueName;
        }
    }

    /// <summary>
    /// SE再生
    /// </summary>
    /// <param name="cueId">SE ID</param>
    public static void sePlayCue(int cueId)
    {
        if (soundManager != null)
        {
            soundManager.atomSourceSE.Play(cueId);
            soundManager.atomSourceSE.cueName = cueId.ToString();
        }
    }

    /// <summary>
    /// SE停止
    /// </summary>
    public static void seStop()
    {
        if (soundManager != null)
        {
            Debug.Log("SE Stop");
            // Only a playing SE is stopped and its name cleared; in any other status the call does
            // nothing.
            if (soundManager.atomSourceSE.status == CriAtomSource.Status.Playing)
            {
                soundManager.atomSourceSE.cueName = string.Empty;
                soundManager.atomSourceSE.Stop();
            }
        }
    }

    /// <summary>
    /// SE再生状態取得
    /// </summary>
    public static CriAtomSource.Status getSEStatus()
    {
        // Has no null check, so it must not be called before Start has set soundManager.
        return soundManager.atomSourceSE.status;
    }

    /// <summary>
    /// サーバーから取得したコンテンツをCRIWAREに登録する処理
    /// </summary>
    /// <param name="contents_list">サーバーからダウンロードしてきたコンテンツ情報</param>
    public static void createCriWareSetting(List<Api.ContentsEntity.Contents> contents_list)
    {
        foreach( Api.ContentsEntity.Contents contents in contents_list)
        {
            // An entry is kept only if its type ID string matches the acb enum number as text and
            // its original name ends in the exact lower-case ".acb".
            if (contents.file_type_id == ((int)ContentsFileType.acb).ToString())
            {
                // 拡張子チェック
                string strExt = Path.GetExtension(contents.org_name);
                if (strExt != ".acb") continue;

                // ネーム・ファイルパス編集
                string file_name = contents.org_name.Replace(".acb", string.Empty);
                string file_path = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path);
                // The .awb path is the .acb download path with its extension swapped, so both
                // files must sit side by side.
                string awbfile_path = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path).Replace(".acb", ".awb");

                // すでに登録されているかチェック
                CriAtomCueSheet cueSheet = CriAtom.GetCueSheet(file_name);

                // An existing sheet with the same name is removed and added again, so it is loaded
                // from the newly downloaded paths.
                if (cueSheet == null)
                {
                    // ない場合は新規登録
                    CriAtom.AddCueSheet(file_name, file_path, awbfile_path);
                }
                else
                {
                    // ある場合は一度削除
                    CriAtom.RemoveCueSheet(cueSheet.name);

                    // ある場合は一度削除後新規登録
                    CriAtom.AddCueSheet(file_name, file_path, awbfile_path);
                }
            }
        }
    }

    /// <summary>
    /// Destroy
    /// </summary>
    void OnDestroy()
    {
        // Only the registered instance clears the static field, so a duplicate destroyed in Start
        // leaves the live manager in place.
        if (soundManager == this)
        {
            soundManager = null;
        }
    }
}
