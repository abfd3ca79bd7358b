/*
 * Plays a unit-awakening video sequence for each result unit whose awake_flag is "1", then returns
 * to the "04_Battle" scene. Start loads the quest-end data, registers voice cue sheets for the
 * deck and friend units, and calls Init. Init moves CharaCount to the next flagged unit, builds
 * before/after sprites, and loads four video players. Update then chains those players in order:
 * circle, light, clash, then rarity. It sets isAnimationFinish when the rarity video ends, and a
 * tap then advances to the next unit through Init.
 */
using System.Collections;
using System.Collections.Generic;
using Api;
using UnityEngine;
using Extention;

/// <summary>
/// Start, Init, Update and the tap handler all share CharaCount, unitInfo, isAnimationFinish and
/// alreadyPrepareCrimanaPlayManager, so Init must run before Update's sequencing has anything to
/// play.
/// </summary>
public class StrengtheningLastArousalAnimationManager : SingletonMonoBehaviourFast<StrengtheningLastArousalAnimationManager>
{

    /// <summary>
    /// アニメーションを再生するオブジェクト達
    /// </summary>
    [SerializeField] private GameObject _arousalCircle3;
    /// <summary>
    /// Each of these objects carries both a CriManaPlayManager and a MeshRenderer; the code drives
    /// playback through the first and visibility through the second.
    /// </summary>
    [SerializeField] private GameObject _arousalClashRender;
    [SerializeField] private GameObject _arousalLight;
    [SerializeField] private GameObject _rarerity;
    /// <summary>
    /// キャラクター画像
    /// </summary>
    [SerializeField] private GameObject _spriteBefore;
    /// <summary>
    /// The before sprite shows until the light video ends, and then Update swaps to this after
    /// sprite.
    /// </summary>
    [SerializeField] private GameObject _spriteAfter;

    /// <summary>
    /// Index into quest_result_data[0].exp_info of the unit being shown; it starts at 1, so entry 0
    /// is never shown.
    /// </summary>
    int CharaCount = 1;
    /// <summary>
    /// Player初期化、開始
    /// </summary>
    List<CriManaPlayManager> _playManaPlayerList;

    /// <summary>
    /// 各ユニットの詳細データ(レアリティ)
    /// </summary>
    QuestDungeonEndEntity.UnitInfo unitInfo;

    /// <summary>
    /// Prepareを使うためには、事前にsetfilemodeをしなければならない
    /// </summary>
    bool alreadyPrepareCrimanaPlayManager = false;

    /// <summary>
    /// Stays null when the application holds no quest-end data, and Start then leaves the scene
    /// without calling Init.
    /// </summary>
    QuestDungeonEndEntity.QuestDungeonEnd _localData = null;
    /// <summary>
    /// Set by Update when the rarity video ends; it stops further sequencing and is the only state
    /// in which a tap advances.
    /// </summary>
    bool isAnimationFinish;

    private IEnumerator Start()
    {
        // Copies the data held on QuestDungeonEndApplication; with none, it falls through to the
        // redirect below.
        if(QuestDungeonEndApplication._localData == null)
        {
            Debug.Log("QuestDungeonEnd データがないよ");
        }
        else
        {
            _localData = QuestDungeonEndApplication._localData;
        }

        // All four players are initialised before Init calls Stop, SetFileModeNew and the other
        // setup methods on them.
        _arousalCircle3.GetComponent<CriManaPlayManager>().Init();
        _arousalClashRender.GetComponent<CriManaPlayManager>().Init();
        _arousalLight.GetComponent<CriManaPlayManager>().Init();
        _rarerity.GetComponent<CriManaPlayManager>().Init();

        if(_localData != null)
        {
            // Adds a voice cue sheet for every deck unit and for the first friend unit; each path
            // that leaves the scene removes the same set.
            foreach (var deckDetail in _localData.deck_info[0].deck_detail)
            {
                CriSoundEffectManager.addUnitCueSheet(_localData.contents_list,deckDetail.unit_info[0].unit_id,true);//ボイスを追加
            }
            if (_localData.friend_info != null)
            {
                CriSoundEffectManager.addUnitCueSheet(_localData.contents_list, _localData.friend_info[0].unit_info[0].unit_id, true);//ボイスを追加
            }
            Init();
        }
        else
        {
            // Records this scene's name under the queue key and flushes before redirecting, the
            // same as every other exit path here.
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "08_StrengtheningArousalProduction");
            CommonPlayerPrefs.CommonFlush();
            SceneManager.NextSceneRedirect("04_Battle");
        }
        yield break;
    }

    /// <summary>
    /// 更新するキャラのデータ取得(Init)
    /// アニメーションを再生する前の状態にしておく
    /// 終わったらデータをinitializeする
    /// プレハブにアタッチして
    /// </summary>
    public void Init()
    {
        // Scans forward from CharaCount for a unit with awake_flag "1". Example: with 4 entries
        // and flags at 1..3 of "0","1","0", CharaCount goes 1→2 and the loop breaks. If no later
        // flag is found, CharaCount reaches Count inside the loop and the first branch leaves the
        // scene.
        for (int i = CharaCount; i <= _localData.quest_result_data[0].exp_info.Count; i++)
        {
            if (CharaCount >= _localData.quest_result_data[0].exp_info.Count)
            {
                for (var k = 0; k < _localData.deck_info[0].deck_detail.Count; k++)
                {
                    CriSoundEffectManager.removeUnitCueSheet(_localData.deck_info[0].deck_detail[k].unit_info[0].unit_id);//ボイスを削除
                }
                if (_localData.friend_info != null)
                {
                    CriSoundEffectManager.removeUnitCueSheet(_localData.friend_info[0].unit_info[0].unit_id);//ボイスを削除
                }

                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "08_StrengtheningArousalProduction");
                CommonPlayerPrefs.CommonFlush();

                SceneManager.NextSceneRedirect("04_Battle");

                return;
            }
            else if (_localData.quest_result_data[0].exp_info[CharaCount].awake_flag == "1")
            {
                // CharaCount now indexes the unit to display.
                break;
            }

            CharaCount++;
        }

        // Catches the case where the loop body never ran, such as an empty exp_info where 1 <= 0
        // is false.
        if (CharaCount >= _localData.quest_result_data[0].exp_info.Count)
        {
            for (var k = 0; k < _localData.deck_info[0].deck_detail.Count; k++)
            {
                CriSoundEffectManager.removeUnitCueSheet(_localData.deck_info[0].deck_detail[k].unit_info[0].unit_id);//ボイスを削除
            }
            if (_localData.friend_info != null)
            {
                CriSoundEffectManager.removeUnitCueSheet(_localData.friend_info[0].unit_info[0].unit_id);//ボイスを削除
            }

            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "08_StrengtheningArousalProduction");
            CommonPlayerPrefs.CommonFlush();

            SceneManager.NextSceneRedirect("04_Battle");

            return;
        }

        //ユニットのレアリティを探したい
        //ユニット表示

        for (int i = 0; i < _localData.deck_info[0].deck_detail.Count; i++)
        {
            // Takes rarity and the before image from the deck unit with the same unit_id; if none
            // matches, unitInfo keeps the previous unit's value.
            if (_localData.deck_info[0].deck_detail[i].unit_info[0].unit_id == _localData.quest_result_data[0].exp_info[CharaCount].unit_id)
            {
                unitInfo = _localData.deck_info[0].deck_detail[i].unit_info[0];
                break;
            }
        }

        var spriteRendererBefore = _spriteBefore.GetComponent<SpriteRenderer>();
        // Both textures use the same size arguments; the before image passes the unit_id as its
        // image, while the after image uses exp_info's image_id.
        var textureBefore = Helper.ContentsHandler.UnitTextueMaterial(unitInfo.unit_id, "372", _localData.contents_list, 538, 694, 0, unitInfo.unit_id);
        var spriteRendererAfter = _spriteAfter.GetComponent<SpriteRenderer>();
        var textureAter = Helper.ContentsHandler.UnitTextueMaterial(_localData.quest_result_data[0].exp_info[CharaCount].unit_id, "372", _localData.contents_list, 538, 694, 0, _localData.quest_result_data[0].exp_info[CharaCount].image_id);

        if (spriteRendererBefore.sprite != null)
        {
            // Sprites from the previous unit are destroyed before replacement, since each Init
            // creates new ones.
            Destroy(spriteRendererBefore.sprite);
        }
        // Vector2.zero puts the sprite pivot at its bottom-left corner.
        spriteRendererBefore.sprite = Sprite.Create(textureBefore, new Rect(0, 0, textureBefore.width, textureBefore.height), Vector2.zero);
        spriteRendererBefore.sprite.name = unitInfo.unit_id;

        if (spriteRendererAfter.sprite != null)
        {
            Destroy(spriteRendererAfter.sprite);
        }
        spriteRendererAfter.sprite = Sprite.Create(textureAter, new Rect(0, 0, textureAter.width, textureAter.height), Vector2.zero);
        spriteRendererAfter.sprite.name = _localData.quest_result_data[0].exp_info[CharaCount].image_id;


        //CriManaPlayer

        //非アクティブ
        if(CharaCount < 2)
        _arousalCircle3.GetComponent<MeshRenderer>().enabled = false;
        // Without braces, the if above governs only the circle renderer, which is hidden only
        // while CharaCount is below 2. These three renderers are hidden on every call.
        _arousalClashRender.GetComponent<MeshRenderer>().enabled = false;
        _arousalLight.GetComponent<MeshRenderer>().enabled = false;
        _rarerity.GetComponent<MeshRenderer>().enabled = false;


        //Stop
        _arousalCircle3.GetComponent<CriManaPlayManager>().Stop();
        //画像の登録とプレイバックオプションの記述
        _arousalCircle3.GetComponent<CriManaPlayManager>().SetFileModeNew(Helper.ContentsHandler.CriLocalFilePath("ArousalCircle3.usm", "351", _localData.contents_list));
        // Looping and additive mode are set only on the first Init; later calls only swap the
        // file.
        if (!alreadyPrepareCrimanaPlayManager)
        {
            //画像をループさせるか
            _arousalCircle3.GetComponent<CriManaPlayManager>().SetLoop(true);
            _arousalCircle3.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
        }


        //Stop
        _arousalClashRender.GetComponent<CriManaPlayManager>().Stop();
        _arousalClashRender.GetComponent<CriManaPlayManager>().SetFileModeNew(Helper.ContentsHandler.CriLocalFilePath("arousal_clash_render.usm", "351", _localData.contents_list));
        if (!alreadyPrepareCrimanaPlayManager)
        {
            _arousalClashRender.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
        }

        //Stop
        _arousalLight.GetComponent<CriManaPlayManager>().Stop();
        _arousalLight.GetComponent<CriManaPlayManager>().SetFileModeNew(Helper.ContentsHandler.CriLocalFilePath("arousal_light_render.usm", "351", _localData.contents_list));
        if (!alreadyPrepareCrimanaPlayManager)
        {
            _arousalLight.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
        }

        // int.Parse throws if rarity is not a whole number.
        int rarity = int.Parse(unitInfo.rarity);

        //Stop
        _rarerity.GetComponent<CriManaPlayManager>().Stop();
        // Rarity 1 to 4 map to reality2 to reality5. Any other value loads no new file, so the
        // player keeps whatever file it had.
        if (rarity == 1)
        {
            _rarerity.GetComponent<CriManaPlayManager>().SetFileModeNew(Helper.ContentsHandler.CriLocalFilePath("reality2.usm", "351", _localData.contents_list));
        }
        else if (rarity == 2)
        {
            _rarerity.GetComponent<CriManaPlayManager>().SetFileModeNew(Helper.ContentsHandler.CriLocalFilePath("reality3.usm", "351", _localData.contents_list));
        }
        else if (rarity == 3)
        {
            _rarerity.GetComponent<CriManaPlayManager>().SetFileModeNew(Helper.ContentsHandler.CriLocalFilePath("reality4.usm", "351", _localData.contents_list));
        }
        else if (rarity == 4)
        {
            _rarerity.GetComponent<CriManaPlayManager>().SetFileModeNew(Helper.ContentsHandler.CriLocalFilePath("reality5.usm", "351", _localData.contents_list));
        }
        if (!alreadyPrepareCrimanaPlayManager)
        {
            _rarerity.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
        }

        // On the first pass, all four players are stopped once more after setup, so Update sees
        // Stop and calls Prepare.
        if (!alreadyPrepareCrimanaPlayManager)
        {
            _arousalCircle3.GetComponent<CriManaPlayManager>().Stop();
            _arousalClashRender.GetComponent<CriManaPlayManager>().Stop();
            _arousalLight.GetComponent<CriManaPlayManager>().Stop();
            _rarerity.GetComponent<CriManaPlayManager>().Stop();
        }


        // ビフォーのスプライトレンダラーをアクティブにしておく
        _spriteBefore.gameObject.SetActive(true);
        _spriteAfter.gameObject.SetActive(false);


        // The negative Y scale flips the circle vertically; Update later enlarges it to (4.5,
        // -3.6, 0.2) for the after state.
        _arousalCircle3.transform.localScale = new Vector3(1.9f, -1.5f, 0.1f);

        //サウンド
        CriSoundManager.sePlayCue(9201);//「バッ」
        // Plays voice cue 14 for the unit; cue 17 is registered later, when the clash video
        // starts.
        CriSoundEffectManager.unitVoicePlayCue(unitInfo.unit_id,14);

        _arousalClashRender.GetComponent<CriManaPlayManager>().SetSpeed(1.0f);
        _arousalLight.GetComponent<CriManaPlayManager>().SetSpeed(1.0f);
        _rarerity.GetComponent<CriManaPlayManager>().SetSpeed(1.0f);
        // Re-enables Update's sequencing for the new unit.
        isAnimationFinish = false;

        alreadyPrepareCrimanaPlayManager = true;
    }

    private void Update()
    {
        // Once the rarity video has ended, nothing more happens until a tap.
        if (isAnimationFinish) {
            return;
        }

        //CriManaPlayer
        if (_arousalCircle3.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Stop))
        {
            // Any player found in Stop is prepared every frame, so the Stop calls in Init lead to
            // reloading with the new files.
            _arousalCircle3.GetComponent<CriManaPlayManager>().Prepare();
        }
        if (_arousalClashRender.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Stop))
        {
            _arousalClashRender.GetComponent<CriManaPlayManager>().Prepare();
        }
        if (_arousalLight.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Stop))
        {
            _arousalLight.GetComponent<CriManaPlayManager>().Prepare();
        }
        if (_rarerity.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Stop))
        {
            _rarerity.GetComponent<CriManaPlayManager>().Prepare();
        }

        //Prepare完了で再生
        if (_arousalCircle3.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
        {
            // The circle plays as soon as it is ready; the other videos wait on it in a chain.
            _arousalCircle3.GetComponent<CriManaPlayManager>().Play();
        }
        //再生中で有効
        else if (_arousalCircle3.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
        {
            _arousalCircle3.GetComponent<MeshRenderer>().enabled = true;

            //何秒経った―
            var time = _arousalCircle3.GetComponent<CriManaPlayManager>().GetTime() * 0.000001f;
            // GetTime is scaled by 0.000001; the light starts once the circle's scaled time passes
            // 0, and it is revealed only while playing.
            if (0f < time)
            {
                if (_arousalLight.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
                {
                    _arousalLight.GetComponent<CriManaPlayManager>().Play();
                }
                //再生中で有効
                if (_arousalLight.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
                {
                    _arousalLight.GetComponent<MeshRenderer>().enabled = true;
                }
            }
        }

        // The light's PlayEnd state persists, so this block runs every frame afterward, but Play
        // and the voice only fire while the clash is Ready.
        if (_arousalLight.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
        {
            _spriteBefore.SetActive(false);
            _spriteAfter.SetActive(true);
            //再生中で有効
            _arousalCircle3.GetComponent<MeshRenderer>().enabled = true;

            // Uses the larger after-state size; it is reapplied each frame with no further effect.
            _arousalCircle3.transform.localScale = new Vector3(4.5f, -3.6f, 0.2f);

            // Play moves the clash out of Ready, so the clash video and the voice start only once
            // per unit.
            if (_arousalClashRender.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
            {
                _arousalClashRender.GetComponent<CriManaPlayManager>().Play();
                _arousalClashRender.GetComponent<MeshRenderer>().enabled = true;

                CriSoundEffectManager.RegistVoiceForStatusControl(unitInfo.unit_id, 17);
                CriSoundEffectManager.RegistVoiceStart();
            }
        }
        //再生中で有効
        if (_arousalClashRender.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
        {
            _arousalLight.GetComponent<MeshRenderer>().enabled = false;

            var time = _arousalClashRender.GetComponent<CriManaPlayManager>().GetTime() * 0.000001f;
            // The rarity video starts once the clash's scaled time passes 3.5, which is 3,500,000
            // raw GetTime units.
            if (3.5f < time)
            {
                if (_rarerity.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
                {
                    _rarerity.GetComponent<CriManaPlayManager>().Play();
                }
                //再生中で有効
                if (_rarerity.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
                {
                    _rarerity.GetComponent<MeshRenderer>().enabled = true;
                }
            }
        }
        if (_arousalClashRender.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
        {
            _arousalClashRender.GetComponent<MeshRenderer>().enabled = false;
        }
        if (_rarerity.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
        {
            // The rarity video is the last in the chain, so its end marks the whole sequence done.
            isAnimationFinish = true;
        }

    }

    /// <summary>
    /// アニメーション終了したら次の素材に変更する
    /// </summary>
    void OnLastArousalTap(TapGesture gesture)
    {
        // Taps during playback are ignored.
        if (isAnimationFinish)
        {
            CharaCount++;
            // Past the last entry, it removes the voice cue sheets and leaves. Otherwise Init
            // rescans from this index for the next flagged unit.
            if (CharaCount >= _localData.quest_result_data[0].exp_info.Count)
            {
                for (var k = 0; k < _localData.deck_info[0].deck_detail.Count; k++)
                {
                    CriSoundEffectManager.removeUnitCueSheet(_localData.deck_info[0].deck_detail[k].unit_info[0].unit_id);//ボイスを削除
                }
                if (_localData.friend_info != null)
                {
                    CriSoundEffectManager.removeUnitCueSheet(_localData.friend_info[0].unit_info[0].unit_id);//ボイスを削除
                }

                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "08_StrengtheningArousalProduction");
                CommonPlayerPrefs.CommonFlush();

                SceneManager.NextSceneRedirect("04_Battle");
            }
            else
            {
                Init();
            }
        }
    }

    IEnumerator ArousalUserDataLoad()
    {
        // Reads saved quest-end data under the key "user_quest_end".
        _localData = QuestDungeonEndPrefs.QuestDungeonEndLoad<QuestDungeonEndEntity.QuestDungeonEnd>("user_quest_end");

        // Yields false each frame while _localData is null, then yields the loaded data as its
        // final value.
        while (_localData == null)
        {
            yield return (_localData == null ? false : true);
        }

        yield return _localData;
    }
}
