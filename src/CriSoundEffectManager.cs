/*
 * Plays sound effects and unit voices through CRI Atom sources that one component instance creates
 * on itself, and registers downloaded cue sheets with CriAtom so those sources can find them.
 * Start adds the sources, stores the instance in a static field and sets volumes from the saved SE
 * volume. Every static play method goes through that field and skips playing if no instance has
 * started; the voice-queue methods read it without a check, so they need Start to have run.
 * Downloaded content lists go to createCriWareSetting or addUnitCueSheet, which must add a sheet
 * by name before any cue in it can play. Unit voices are spread over a pool of eleven sources
 * keyed by sheet name, and Update plays a queue of unit/cue pairs back to back on a separate
 * source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Api;
using Extention;

public class CriSoundEffectManager : MonoBehaviour
{
    /// <summary>
    /// Plays the queued status-screen voices one after another; Update moves to the next entry each
    /// time this source reaches PlayEnd.
    /// </summary>
    public CriAtomSource atomSourceForStatusControl;
    public CriAtomSource atomSourceSoundEffect;
    public CriAtomSource atomSourceGacha;
    public CriAtomSource atomSourceActiveSkill;
    public CriAtomSource atomSourceUnitVoice;
    /// <summary>
    /// Pool of unit-voice sources, one per unit sheet in use; Start appends eleven to it, and a
    /// source whose cueSheet is the empty string counts as a free slot.
    /// </summary>
    public List<CriAtomSource> atomSourceUnitVoiceList;

    /// <summary>
    /// Set by Start; every static method acts on this instance.
    /// </summary>
    private static CriSoundEffectManager SoundEffectManager;
    /// <summary>
    /// Saved SE volume text read in Start; Update compares seVolume against it to tell whether the
    /// volume setting has changed since then.
    /// </summary>
    public static string seVolumeLocal;
    /// <summary>
    /// Current SE volume text, copied from seVolumeLocal in Start; assigning a different value
    /// makes Update reapply it to every source.
    /// </summary>
    public static string seVolume;
    private static bool debugLog = false;
    /// <summary>
    /// Multiplier applied to the saved volume in Start, so a stored "0.5" becomes 0.6 and "1"
    /// becomes 1.2.
    /// </summary>
    private static float maxVolume = 1.2f;

    /// <summary>
    /// ステータスルーレットで使う用
    /// </summary>
    public List<string> CueControlForVoiceListUnitID = new List<string>();
    /// <summary>
    /// Parallel to CueControlForVoiceListUnitID: entry n of both lists forms one queued voice, and
    /// every method adds to or clears both lists together.
    /// </summary>
    public List<int> CueControlForVoiceListCueID = new List<int>();
    /// <summary>
    /// Queue position now playing on atomSourceForStatusControl; -1 means no queued playback is
    /// running.
    /// </summary>
    public int nowPlayVoiceIndex = -1;

    /// <summary>
    /// ユニットボイスのキューID (バトルの覚醒・勝利ボイス14, 紹介ボイス16)
    /// </summary>
    public static class UnitVoiceType
    {
        public const int CALL_LVUP_00 = 14;
        public const int CALL_LVUP_01 = 16;
    }



    void Start()
    {
        // Each kind of sound gets its own source, so one kind can play without cutting off
        // another.
        atomSourceForStatusControl = gameObject.AddComponent<CriAtomSource>();
        atomSourceActiveSkill = gameObject.AddComponent<CriAtomSource>();
        atomSourceUnitVoice = gameObject.AddComponent<CriAtomSource>();
        atomSourceSoundEffect = gameObject.AddComponent<CriAtomSource>();
        atomSourceGacha = gameObject.AddComponent<CriAtomSource>();

        // Gives eleven pool slots that unitVoicePlayCue binds to distinct unit sheets; a twelfth
        // distinct unit finds no slot.
        for (int i = 0; i < 11; i++)
        {
            // 最大11枠
            atomSourceUnitVoiceList.Add(gameObject.AddComponent<CriAtomSource>());
        }

        // Published before volumes are set; until this runs the static play methods skip playing.
        SoundEffectManager = this;
        // A null result means no volume was saved and selects the full-volume branch below.
        seVolumeLocal = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");
        seVolume = seVolumeLocal;
        if (seVolumeLocal != null)
        {
            // The stored text is parsed as a float and scaled by maxVolume for every source, pool
            // included.
            atomSourceForStatusControl.volume = float.Parse(seVolumeLocal) * maxVolume;
            atomSourceActiveSkill.volume = float.Parse(seVolumeLocal) * maxVolume;
            atomSourceUnitVoice.volume = float.Parse(seVolumeLocal) * maxVolume;
            atomSourceSoundEffect.volume = float.Parse(seVolumeLocal) * maxVolume;
            atomSourceGacha.volume = float.Parse(seVolumeLocal) * maxVolume;
            foreach (CriAtomSource atomSource in atomSourceUnitVoiceList)
            {
                atomSource.volume = float.Parse(seVolumeLocal) * maxVolume;
            }
        }
        else
        {
            // With no saved setting every source plays at volume 1, not at 1 times maxVolume.
            atomSourceForStatusControl.volume = 1;
            atomSourceActiveSkill.volume = 1;
            atomSourceUnitVoice.volume = 1;
            atomSourceSoundEffect.volume = 1;
            atomSourceGacha.volume = 1;
            foreach (CriAtomSource atomSource in atomSourceUnitVoiceList)
            {
                atomSource.volume = 1;
            }
        }
    }
    /// <summary>
    /// // 効果音再生
    /// </summary>
    /// <param name="cueId"></param>
    public static void sePlayCue(int cueId)
    {
        // Cue ids refer to this sheet, which createCriWareSetting or addUnitCueSheet must have
        // registered beforehand.
        string sheetName = "CueSheetQuestBattle";
        if (debugLog) Debug.Log(sheetName + " : " + cueId);
        if (SoundEffectManager != null)
        {
            // The sheet is set before Play because Play(int) looks the cue id up in the source's
            // current sheet; cueName then records the id as text.
            SoundEffectManager.atomSourceSoundEffect.cueSheet = sheetName;
            SoundEffectManager.atomSourceSoundEffect.Play(cueId);
            SoundEffectManager.atomSourceSoundEffect.cueName = cueId.ToString();
        }
    }

    public static CriSoundEffectManager seGachaPlayCueReturn(int cueId)
    {
        // Plays on atomSourceSoundEffect, the same source sePlayCue uses, so a gacha cue replaces
        // that source's sheet and cue; the manager is returned, or null if none has started.
        string sheetName = "CueSheetGacha";
        if (SoundEffectManager != null)
        {
            SoundEffectManager.atomSourceSoundEffect.cueSheet = sheetName;
            SoundEffectManager.atomSourceSoundEffect.Play(cueId);
            SoundEffectManager.atomSourceSoundEffect.cueName = cueId.ToString();
        }
        return SoundEffectManager;
    }

    public static void seGachaPlayCue(int cueId)
    {
        // Same playback as seGachaPlayCueReturn, without returning the manager.
        string sheetName = "CueSheetGacha";
        if (SoundEffectManager != null)
        {
            SoundEffectManager.atomSourceSoundEffect.cueSheet = sheetName;
            SoundEffectManager.atomSourceSoundEffect.Play(cueId);
            SoundEffectManager.atomSourceSoundEffect.cueName = cueId.ToString();
        }
    }


    /// <summary>
    /// アクティブスキル
    /// </summary>
    /// <param name="cueId"></param>
    public static void seSkillPlayCue(int cueId)
    {
        string sheetName = "CueSheetSkill";
        if (debugLog) Debug.Log(sheetName + " : " + cueId);
        if (SoundEffectManager != null)
        {
            // Cue id 0 is treated as no skill sound and plays nothing.
            if (cueId != 0)
            {
                SoundEffectManager.atomSourceActiveSkill.cueSheet = sheetName;
                SoundEffectManager.atomSourceActiveSkill.Play(cueId);
                SoundEffectManager.atomSourceActiveSkill.cueName = cueId.ToString();
            }
        }
    }


    /// <summary>
    /// ボイスを再生する ここで再生するのは、ドロップ,ボス登場 showWord :ショーワード
    /// top,com,com2,com3 :ハロゲナイター
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    public static CriSoundEffectManager unitVoicePlayCueReturn(string id, int type)
    {
        // Each unit's voices live in a sheet named after its id; this plays on the single
        // atomSourceUnitVoice, whose state IsVoiceStatusPlayEnd reports.
        string sheetName = "CueSheetUnitVoice_" + id;
        if (SoundEffectManager != null)
        {
            SoundEffectManager.atomSourceUnitVoice.cueSheet = sheetName;
            SoundEffectManager.atomSourceUnitVoice.Play(type);
            SoundEffectManager.atomSourceUnitVoice.cueName = type.ToString();
        }
        return SoundEffectManager;
    }


    public static void unitVoicePlayCue(string unitId, int cueId)
    {

        // A unit keeps the pool slot bound to its sheet, so repeated calls for one unit reuse one
        // source and a new voice replaces that unit's previous one while other units keep playing.
        string sheetName = "CueSheetUnitVoice_" + unitId;
        if (debugLog) Debug.Log(sheetName + " : " + cueId);
        if (SoundEffectManager != null)
        {
            bool isSameSheet = false;
            // 全て検索をかけてシートが一致した物に対して再生する
            foreach (CriAtomSource atomSource in SoundEffectManager.atomSourceUnitVoiceList)
            {
                if (atomSource.cueSheet == sheetName)
                {
                    if (debugLog) Debug.Log("シートごとに再生");
                    isSameSheet = true;
                    atomSource.Play(cueId);
                    atomSource.cueName = cueId.ToString();
                    break;
                }
            }
            // If no slot holds this sheet, the first free slot is bound to it; when all eleven are
            // bound to other units nothing plays.
            if (!isSameSheet)
            {
                // 一致しなかったので空いている場所を探す
                foreach (CriAtomSource atomSource in SoundEffectManager.atomSourceUnitVoiceList)
                {
                    if (atomSource.cueSheet == string.Empty)
                    {
                        if (debugLog) Debug.Log("未登録のシートなので登録して再生 - unitId : " + unitId);
                        atomSource.cueSheet = sheetName;
                        atomSource.Play(cueId);
                        atomSource.cueName = cueId.ToString();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// ボイス設定
    /// </summary>
    /// <param name="contents_list"></param>
    public static void createCriWareSetting(List<ContentsEntity.Contents> contents_list)
    {
        // Only streaming SE, gacha, skill and quest entries whose original name has the extension
        // .acb are registered; every other entry in the list is skipped.
        string acbName;//データ名
        string acbPath;
        string awbPath;
        string contentsType;//データ拡張子
        foreach (ContentsEntity.Contents contents in contents_list)
        {
            //スキル、クエスト、ガチャ
            if (contents.file_type_id == ((int)(CONTENT_ID.STREAMING_SE)).ToString() ||
                contents.file_type_id == ((int)(CONTENT_ID.STREAMING_GACHA)).ToString() ||
                contents.file_type_id == ((int)(CONTENT_ID.STREAMING_SKILL)).ToString() ||
                contents.file_type_id == ((int)(CONTENT_ID.STREAMING_QUEST)).ToString())
            {
                contentsType = Path.GetExtension(contents.org_name);
                if (contentsType == ".acb")
                {
                    // The sheet name is the original name without ".acb", and the .awb path is the
                    // same unescaped download path with ".acb" replaced by ".awb", so a path
                    // ending in se.acb pairs with se.awb.
                    acbName = contents.org_name.Replace(".acb", "");
                    acbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path);
                    awbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path).Replace(".acb", ".awb");
                    CriAtomCueSheet sheet = CriAtom.GetCueSheet(acbName);
                    // A sheet already registered under the same name is removed first, so the new
                    // paths replace it instead of being skipped.
                    if (sheet == null)
                    {
                        CriAtom.AddCueSheet(acbName, acbPath, awbPath);
                    }
                    else
                    {
                        CriAtom.RemoveCueSheet(sheet.name);//ClearじゃないとnullExceptionに
                        CriAtom.AddCueSheet(acbName, acbPath, awbPath);
                    }
                }
            }
        }
    }

    /// <summary>
    /// ユニットボイスを追加する
    /// </summary>
    /// <param name="contents_list"></param>
    /// <param name="unitId"></param>
    public static void addUnitCueSheet(List<ContentsEntity.Contents> contents_list, string unitId, bool isSkillEntry = true,bool isGacha = false)
    {
        string acbPath;
        string awbPath;
        // ボイス
        string voiceName = "CueSheetUnitVoice_" + unitId;
        // The unit's voice sheet is added only when missing, never replaced, and the search stops
        // at the first entry with the matching name.
        foreach (ContentsEntity.Contents contents in contents_list)
        {
            if (contents.org_name == voiceName+ ".acb")
            {
                CriAtomCueSheet sheet = CriAtom.GetCueSheet(voiceName);
                if (sheet == null)
                {
                    acbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path);
                    awbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path).Replace(".acb", ".awb");
                    CriAtom.AddCueSheet(voiceName, acbPath, awbPath);
                }
                break;
            }
        }

        // Quest battle and skill sheets are looked for only among STREAMING_QUEST entries and are
        // re-registered every time, replacing any sheet of the same name.
        if (isSkillEntry)
        {
            // クエストバトル
            string questBattle = "CueSheetQuestBattle";
            // スキル
            string skillName = "CueSheetSkill";
            
            // スキルと効果音は初回のCS取得のみ行う
            foreach (ContentsEntity.Contents contents in contents_list)
            {
                if (contents.file_type_id == ((int)(CONTENT_ID.STREAMING_QUEST)).ToString())
                {
                    if (contents.org_name == questBattle + ".acb")
                    {
                        CriAtomCueSheet sheet = CriAtom.GetCueSheet(questBattle);
                        if (sheet == null)
                        {
                            acbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path);
                            awbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path).Replace(".acb", ".awb");
                            CriAtom.AddCueSheet(questBattle, acbPath, awbPath);
                        }
                        else
                        {
                            //追加の場合はClear必須
                            CriAtom.RemoveCueSheet(sheet.name);
                            acbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path);
                            awbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path).Replace(".acb", ".awb");
                            CriAtom.AddCueSheet(questBattle, acbPath, awbPath);
                        }
                    }
                    if (contents.org_name == skillName + ".acb")
                    {
                        CriAtomCueSheet sheet = CriAtom.GetCueSheet(skillName);
                        if (sheet == null)
                        {
                            acbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path);
                            awbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path).Replace(".acb", ".awb");
                            CriAtom.AddCueSheet(skillName, acbPath, awbPath);
                        }
                        else
                        {
                            //追加の場合はClear必須
                            CriAtom.RemoveCueSheet(sheet.name);
                            acbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path);
                            awbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path).Replace(".acb", ".awb");
                            CriAtom.AddCueSheet(skillName, acbPath, awbPath);
                        }
                    }
                }
            }
        }

        // ガチャ
        if (isGacha)
        {
            // The gacha sheet is taken from STREAMING_GACHA entries only and replaces a sheet
            // already registered under that name.
            string gacha = "CueSheetGacha";
            foreach (ContentsEntity.Contents contents in contents_list)
            {
                if (contents.file_type_id == ((int)(CONTENT_ID.STREAMING_GACHA)).ToString())
                {
                    if (contents.org_name == gacha + ".acb")
                    {
                        CriAtomCueSheet sheet = CriAtom.GetCueSheet(gacha);
                        if (sheet == null)
                        {
                            acbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path);
                            awbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path).Replace(".acb", ".awb");
                            CriAtom.AddCueSheet(gacha, acbPath, awbPath);
                        }
                        else
                        {
                            CriAtom.RemoveCueSheet(sheet.name);
                            acbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path);
                            awbPath = StreamingAssetsHelper.GetDownLoadPath() + WWW.UnEscapeURL(contents.file_path).Replace(".acb", ".awb");
                            CriAtom.AddCueSheet(gacha, acbPath, awbPath);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// ユニットボイス削除
    /// </summary>
    /// <param name="unitId"></param>
    public static void removeUnitCueSheet(string unitId)
    {
        string voiceSheetName = "CueSheetUnitVoice_" + unitId;
        // After the sheet is unloaded, the pool slot bound to it is emptied so unitVoicePlayCue
        // can give it to another unit; i follows the foreach position to index the list.
        CriAtom.RemoveCueSheet(voiceSheetName);
        int i = 0;
        foreach (CriAtomSource atomSource in SoundEffectManager.atomSourceUnitVoiceList)
        {
            if (atomSource.cueSheet == voiceSheetName)
            {
                Debug.Log("削除ボイス:" + voiceSheetName);
                SoundEffectManager.atomSourceUnitVoiceList[i].cueSheet = string.Empty;
                SoundEffectManager.atomSourceUnitVoiceList[i].cueName = string.Empty;
                break;
            }
            i++;
        }
    }


    /// <summary>
    /// ステータスルーレット用　ボイス機能
    /// </summary>
    public static void RegistVoiceForStatusControl(string unitId, int cueId)
    {
        // Registering while a queue is playing stops it and discards the old queue, so the new
        // entry starts a fresh list.
        if (SoundEffectManager.nowPlayVoiceIndex >= 0)
        {
            SoundEffectManager.CueControlForVoiceListUnitID.Clear();
            SoundEffectManager.CueControlForVoiceListCueID.Clear();
            SoundEffectManager.atomSourceForStatusControl.Stop();
            SoundEffectManager.nowPlayVoiceIndex = -1;
        }
        SoundEffectManager.CueControlForVoiceListUnitID.Add(unitId);
        SoundEffectManager.CueControlForVoiceListCueID.Add(cueId);
    }

    public static void RegistVoiceStart(int startIndex = 0)
    {
        // Does nothing while a queue is already playing or when nothing is queued.
        if (SoundEffectManager.nowPlayVoiceIndex >= 0) return;
        if (SoundEffectManager.CueControlForVoiceListCueID.Count == 0) return;

        // Starts only if startIndex lies within the queue: with three entries, 0 to 2 start
        // playback and 3 only logs a warning; Update then plays the remaining entries in order.
        if (SoundEffectManager.CueControlForVoiceListCueID.Count > startIndex && startIndex >= 0)
        {
            SoundEffectManager.nowPlayVoiceIndex = startIndex;
            string sheetName = "CueSheetUnitVoice_" + SoundEffectManager.CueControlForVoiceListUnitID[SoundEffectManager.nowPlayVoiceIndex];
            SoundEffectManager.atomSourceForStatusControl.cueSheet = sheetName;
            SoundEffectManager.atomSourceForStatusControl.Play(SoundEffectManager.CueControlForVoiceListCueID[SoundEffectManager.nowPlayVoiceIndex]);
            SoundEffectManager.atomSourceForStatusControl.cueName = SoundEffectManager.CueControlForVoiceListCueID[SoundEffectManager.nowPlayVoiceIndex].ToString();
        }
        else
        {
            Debug.LogWarning("連続再生ボイス登録してないものを再生しようとしてますよ？");
        }
    }

    public static bool RegistVoiceEmpty()
    {
        // True when no voice is queued; only the cue-id list is checked, which stays the same
        // length as the unit list.
        if (SoundEffectManager.CueControlForVoiceListCueID.Count == 0) return true;
        return false;
    }


    /// <summary>
    /// ユニット再生の再生状態取得
    /// </summary>
    public static bool IsVoiceStatusPlayEnd()
    {
        // Reports on atomSourceUnitVoice alone, the source unitVoicePlayCueReturn uses; the pool
        // and queue sources are not checked, and both PlayEnd and Stop count as finished.
        if (SoundEffectManager.atomSourceUnitVoice.status == CriAtomSource.Status.PlayEnd || SoundEffectManager.atomSourceUnitVoice.status == CriAtomSource.Status.Stop)
        {
            return true;// 再生終了
        }
        return false;
    }

    public static void AllClearAndStopVoiceStatus()
    {
        // Empties the queue, marks it idle and stops the queued voice that is playing.
        SoundEffectManager.CueControlForVoiceListUnitID.Clear();
        SoundEffectManager.CueControlForVoiceListCueID.Clear();
        SoundEffectManager.nowPlayVoiceIndex = -1;
        SoundEffectManager.atomSourceForStatusControl.Stop();
    }



    void Update()
    {
        if (SoundEffectManager != null)
        {
            // While seVolume differs from seVolumeLocal, each frame sets every source's volume to
            // the parsed seVolume itself, without the maxVolume factor used in Start.
            if (seVolume != seVolumeLocal)
            {
                atomSourceForStatusControl.volume = float.Parse(seVolume);
                atomSourceActiveSkill.volume = float.Parse(seVolume);
                atomSourceUnitVoice.volume = float.Parse(seVolume);
                atomSourceSoundEffect.volume = float.Parse(seVolume);
                atomSourceGacha.volume = float.Parse(seVolume);
                foreach (CriAtomSource atomSource in atomSourceUnitVoiceList)
                {
                    atomSource.volume = float.Parse(seVolume);
                }
            }
        }



        // ステータスの連続ボイス再生関連 ================================================================
        if (nowPlayVoiceIndex >= 0 && CueControlForVoiceListCueID.Count != 0 && atomSourceForStatusControl.status == CriAtomSource.Status.PlayEnd)
        {
            // When the queued voice reaches PlayEnd the index advances: with two entries, 0 ends
            // and 1 plays, then 1 ends and 2 is past the end, so the lists are cleared and the
            // index returns to -1.
            nowPlayVoiceIndex++;
            if (nowPlayVoiceIndex >= CueControlForVoiceListCueID.Count)
            {
                CueControlForVoiceListUnitID.Clear();
                CueControlForVoiceListCueID.Clear();
                nowPlayVoiceIndex = -1;
            }
            else
            {
                // Each entry's sheet is set before Play, so consecutive entries may belong to
                // different units.
                string sheetName = "CueSheetUnitVoice_" + CueControlForVoiceListUnitID[nowPlayVoiceIndex];
                SoundEffectManager.atomSourceForStatusControl.cueSheet = sheetName;
                SoundEffectManager.atomSourceForStatusControl.Play(CueControlForVoiceListCueID[nowPlayVoiceIndex]);
                SoundEffectManager.atomSourceForStatusControl.cueName = CueControlForVoiceListCueID[nowPlayVoiceIndex].ToString();
            }
        }
    }

}
