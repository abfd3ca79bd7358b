/*
 * Keeps the battle screen's selected-character panel (portrait texture, current and maximum HP
 * labels, and a unit icon) in step with the selection held by BattleSequenceControl on the
 * BattleCharacterManager singleton. Init shows slot 0 once at setup. After that, Update polls the
 * sequence control every frame and calls ResetSelectCharacter whenever its index differs from the
 * stored one. Both paths skip the refresh for a dead or action-disabled character; otherwise they
 * fill the portrait, work out the HP labels from either hero data or battle data, and finish with
 * SetIcon. MoveIn and MoveOut move the portrait object horizontally with a TweenPosition.
 */
using System;
using UnityEngine;

/// <summary> バトルの画面で使用されているテクスチャ、ラベルなどの表示の制御を行なう
/// マネージャでInitは一回のみ、初期設定処理を行います
/// </summary>
namespace ViewLogic
{
    /// <summary> BattleView内で使用されている画像や、ラベルの描画内容を
    /// 制御するマネージャクラス
    /// ここでは選択中キャラクターの画像やステータス、アイコンを制御する
    /// SingletonMonoBehaviourFast を継承している
    /// </summary>
    public class BattleSelectCharacterManager : SingletonMonoBehaviourFast<BattleSelectCharacterManager>
    {
        [SerializeField] private GameObject _selectCharaTextureObject; //選択中キャラクターのオブジェクト

        //選択中キャラクターのステータス
        [SerializeField] private UILabel _charaNowHP; //現在のHP
        [SerializeField] private UILabel _charaMaxHP; //最大HP

        [SerializeField]
        private GameObject _selectIcon; //選択中キャラクターアイコン

        /// <summary>
        /// Index into BattleCharacterManager's _playerObjectList. Update compares it with
        /// BattleSequenceControl's own _SelectCharacterID to notice a change of selection.
        /// </summary>
        private int _SelectCharacterID; //選択されているキャラクターのId

        /// <summary>全体の初期設定を行います
        /// </summary>
        public void Init()
        {
            //選択されているキャラクターIdをリセット
            _SelectCharacterID = 0; //最初の設定は0固定

            // Slot 0 is read without a bounds check, so the player list must already hold at least
            // one character when Init runs.
            BattleCharacterBase chara =
                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_SelectCharacterID];

            //ディスが死んでいる場合は選択不可
            if (chara._battleParameter._hp <= 0)
            {
                // Returning here leaves the texture, labels and icon untouched, so nothing about
                // slot 0 is shown at setup.
                Debug.Log("Diss Dead");
                return;
            }

            //行動不能の場合は選択不可（主人公の場合は主人公だけ見る）
            if (chara._isHero && 0 < chara._heroParameter._hp)
            {
                // A hero whose hero HP is above zero is judged only by its hero flag. A hero at
                // zero hero HP, or any other unit, is judged by its battle parameters in the else
                // branch.
                if (chara._heroParameter._actionDisable)
                {
                    Debug.Log("主人公 Don't Move");
                    return;
                }
            }
            else
            {
                if (chara._battleParameter._actionDisable)
                {
                    Debug.Log("Diss Don't Move");
                    return;
                }
            }

            // Stays empty unless slot 0 is selected and the hero is alive. In that case it is
            // chosen from chara_info[0].chara_id, compared as the strings "1" and "2"; any other
            // id leaves it empty and only logs a warning.
            string ConfigSPText = string.Empty;
            if (_SelectCharacterID == 0 && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance
                    ._playerObjectList[0]
                    ._heroParameter._hp)
            {
                if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id ==
                    1.ToString())
                {
                    ConfigSPText = 1100020.ToString();
                }
                else if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id ==
                         2.ToString())
                {
                    ConfigSPText = 1100030.ToString();
                }
                else
                {
                    Debug.LogWarning("えっ・・・主人公オカマだったの？？？");
                }
            }

            // The portrait is initialised even when ConfigSPText is empty.
            _selectCharaTextureObject.GetComponent<BattleUnitDetailTexture>()
                .Init(chara._unitInfo, Api.QuestDungeonApplication._localData.contents_list, ConfigSPText);

            // Hero path is slot 0 with hero HP above zero. A slot-0 hero at zero hero HP drops to
            // the else branch and shows battle-parameter HP instead.
            if (_SelectCharacterID == 0 && 0 < chara._heroParameter._hp)
            {
                int styleHp = 0;
                int styleSp = 0;
                int styleAtk = 0;
                int styleDef = 0;
                int styleAgi = 0;
                int styleMag = 0;

                // Linear scan for the first style_status entry whose style_type_id equals the
                // unit's. With no match, every style bonus stays 0. int.Parse throws
                // FormatException if a field is not numeric.
                for (int i = 0; i < Api.QuestDungeonApplication._localData.style_status.Count; ++i)
                {
                    if (Api.QuestDungeonApplication._localData.style_status[i].style_type_id ==
                        chara._unitInfo.style_type_id)
                    {
                        styleHp = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].hp);
                        styleSp = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].sp);
                        styleAtk = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].atk);
                        styleDef = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].def);
                        styleAgi = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].agi);
                        styleMag = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].mag);
                        break;
                    }
                }

                //ステータス
                _charaNowHP.text = chara._heroParameter._hp.ToString();
                // Max HP is the base hp of chara_info[0] plus the style bonus. For example, base
                // "120" with a matching style hp of "30" gives the label "150".
                _charaMaxHP.text =
                    (int.Parse(Api.QuestDungeonApplication._localData.chara_info[0].hp) + styleHp).ToString();
            }
            else
            {
                //ステータス
                _charaNowHP.text = chara._battleParameter._hp.ToString();
                // Non-hero path shows battle HP over the unit's own unit_hp.
                _charaMaxHP.text = chara._unitInfo.unit_hp.ToString();
            }

            // SetIcon looks the character up again through _SelectCharacterID rather than taking
            // chara.
            SetIcon();
        }

        //選択中キャラのアイコンを表示
        public void SetIcon()
        {
            // Outside a raid, the living hero in slot 0 gets no icon. In a raid
            // (BattleView._fromRaid), for any other slot, or for a hero at zero hero HP, the icon
            // is shown and filled.
            if (!BattleView._fromRaid && _SelectCharacterID == 0 && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_SelectCharacterID]._heroParameter._hp)
            {
                _selectIcon.SetActive(false);
            }
            else
            {
                _selectIcon.SetActive(true);
                // The icon takes its contents list from QuestDungeonViewManager, while the
                // portrait above takes it from Api.QuestDungeonApplication.
                _selectIcon.GetComponent<BattleUnitIcon>().Init(
                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance
                        ._playerObjectList[_SelectCharacterID]._unitInfo,
                    QuestDungeonViewManager.QuestDungeonLocalData.contents_list);
                //前にセットされていたテクスチャを解放
                Destroy(_selectIcon.GetComponent<UITexture>().mainTexture);
                // Clearing the reference after Destroy keeps the UITexture from pointing at a
                // destroyed texture.
                _selectIcon.GetComponent<UITexture>().mainTexture = null;
            }

        }


        /// <summary> アクティブカーソルを動かした時に選択中キャラクターを変更をステータス画面等に反映
        /// </summary>
        public void ResetSelectCharacter()
        {
            //選択されているキャラクターIdをリセット
            _SelectCharacterID =
                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetComponent<BattleSequenceControl>()
                    ._SelectCharacterID;

            //面倒なのでこっそりここで確認
            if (_SelectCharacterID >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count)
            {
                // An index past the end of the list leaves the display as it was. Because the
                // field already holds the new index, Update sees no difference and will not call
                // this method again until the sequence control's selection changes once more.
                return;
            }

            BattleCharacterBase chara =
                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_SelectCharacterID];

            //ディスが死んでいる場合は選択不可
            if (chara._battleParameter._hp <= 0)
            {
                // As with the range check, a dead or action-disabled character keeps the previous
                // character's display on screen while the field keeps the new index.
                Debug.Log("Diss Dead");
                return;
            }

            //行動不能の場合は選択不可（主人公の場合は主人公だけ見る）
            if (chara._isHero && 0 < chara._heroParameter._hp)
            {
                if (chara._heroParameter._actionDisable)
                {
                    Debug.Log("主人公 Don't Move");
                    return;
                }
            }
            else
            {
				if (chara._battleParameter._actionDisable)
				{
					Debug.Log("Diss Don't Move");
					return;
				}
            }

            // From here on, the steps match Init but apply to the newly selected index. The SP
            // text again depends on slot 0 and the hero's HP.
            string ConfigSPText = string.Empty;
            if (_SelectCharacterID == 0 && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance
                    ._playerObjectList[0]
                    ._heroParameter._hp)
            {
                if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id ==
                    1.ToString())
                {
                    ConfigSPText = 1100020.ToString();
                }
                else if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id ==
                         2.ToString())
                {
                    ConfigSPText = 1100030.ToString();
                }
                else
                {
                    Debug.LogWarning("えっ・・・主人公オカマだったの？？？");
                }
            }

            _selectCharaTextureObject.GetComponent<BattleUnitDetailTexture>()
                .Init(chara._unitInfo, Api.QuestDungeonApplication._localData.contents_list, ConfigSPText);

            // Same split as in Init: hero-based HP for a living hero in slot 0, and
            // battle-parameter HP for everyone else.
            if (_SelectCharacterID == 0 && 0 < chara._heroParameter._hp)
            {
                int styleHp = 0;
                int styleSp = 0;
                int styleAtk = 0;
                int styleDef = 0;
                int styleAgi = 0;
                int styleMag = 0;

                for (int i = 0; i < Api.QuestDungeonApplication._localData.style_status.Count; ++i)
                {
                    if (Api.QuestDungeonApplication._localData.style_status[i].style_type_id ==
                        chara._unitInfo.style_type_id)
                    {
                        styleHp = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].hp);
                        styleSp = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].sp);
                        styleAtk = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].atk);
                        styleDef = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].def);
                        styleAgi = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].agi);
                        styleMag = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].mag);
                        break;
                    }
                }

                //ステータス
                _charaNowHP.text = chara._heroParameter._hp.ToString();
                // Max HP uses chara_info[0] whatever the unit, which is consistent because this
                // branch only runs for slot 0.
                _charaMaxHP.text =
                    (int.Parse(Api.QuestDungeonApplication._localData.chara_info[0].hp) + styleHp).ToString();
            }
            else
            {
                //ステータス
                _charaNowHP.text = chara._battleParameter._hp.ToString();
                _charaMaxHP.text = chara._unitInfo.unit_hp.ToString();
            }

            // The icon is refreshed only when every check above passed.
            SetIcon();
        }

        /// <summary>
        /// Polls once per frame, fetching BattleSequenceControl with GetComponent each time, and
        /// refreshes only when the two indices disagree.
        /// </summary>
        void Update()
        {
            //選択されているキャラクターIdが変更されたら表示を変更する
            if (_SelectCharacterID !=
                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetComponent<BattleSequenceControl>()
                    ._SelectCharacterID)
            {
                // ResetSelectCharacter copies the new index first, so this triggers once per
                // change even if the refresh itself returns early.
                ResetSelectCharacter();
            }
        }

        public void AnimationCloseEndDeleteSprite()
        {
        }

        public void MoveIn()
        {
            // Places the portrait at x = -1000, y = -130 and tweens it to x = 0 at the same
            // height, with a 0.02 s delay set on the component.
            TweenPositionMove(_selectCharaTextureObject, 0.02f, -130, true);
        }

        public void MoveOut()
        {
            // Uses the same height and delay but targets x = 1000.
            TweenPositionMove(_selectCharaTextureObject, 0.02f, -130, false);
        }

        private void TweenPositionMove(GameObject targetG, float delayTime, float posy, bool animationIn)
        {
            TweenPosition tweenPosition = targetG.GetComponent<TweenPosition>();
            // Without a TweenPosition on the target, the call does nothing.
            if (tweenPosition == null)
            {
                return;
            }

            if (animationIn)
            {
                //ずらしておく
                tweenPosition.from = new Vector3(-1000.0f, posy, 0.0f);
                tweenPosition.to = new Vector3(0.0f, posy, 0.0f);
                // value is set to the start point so the object sits offscreen at x = -1000 before
                // the 0.1 s tween toward x = 0 plays.
                tweenPosition.value = new Vector3(-1000.0f, posy, 0.0f);
                //遅延
                tweenPosition.delay = delayTime;
                //再生する
                TweenPosition.Begin(targetG, 0.1f, new Vector3(0.0f, posy, 0.0f));
            }
            else
            {
                //元の場所に
                tweenPosition.from = new Vector3(0.0f, posy, 0.0f);
                // from and to describe a rightward move from x = 0 to x = 1000 at height posy.
                tweenPosition.to = new Vector3(1000.0f, posy, 0.0f);
                // value is set to x = 1000, the same point that Begin is given as its target.
                tweenPosition.value = new Vector3(1000.0f, posy, 0.0f);
                tweenPosition.delay = delayTime;
                //再生する
                TweenPosition.Begin(targetG, 0.1f, new Vector3(1000.0f, posy, 0.0f));
            }
        }
    }
}
