/*
 * Holds the state shared by every battle character and the default bodies of its virtual methods,
 * which derived characters override. Server data (_unitInfo for allies, _monsterInfo for enemies),
 * commands, targets, motion movies, effect movies and attack results live in public fields that
 * the battle flow reads and writes across frames. Movies follow one pattern: CreateManaPlayer or
 * HeroInit builds them hidden and calls Prepare, callers play them once they are Ready, and they
 * are destroyed after PlayEnd. SetBattleStatus must size the four status icon lists before
 * CreateStatusIcon fills them and StatusShowUpdate cycles them. TimeCountForAutoBattle and
 * ThinkAction drive auto battle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ViewLogic
{
	/// <summary>
	/// バトルキャラクター共通のメンバー（Player/Enemy の各ピースが使うフィールドと、
	/// 両者が override する仮想メソッドの基本動作）
	/// </summary>
	public partial class BattleCharacterBase : MonoBehaviour
	{
		/// <summary>
		/// キャラクターのモーション（_characterStateMotionList / _criManaMovieMaterial*StateList の添字）
		/// </summary>
		public enum ENUM_COMMAND_STATE
		{
			/// <summary>
			/// These values double as list indexes. HeroInit adds the Standby (0) and Action (1)
			/// movies and a null Damage (2) entry in that order, and ChangeState rejects a state
			/// that is not below the list's count.
			/// </summary>
			Standby,		// 待機
			Action,			// 攻撃
			Damage,			// ダメージ
			FriendStandby,	// フレンド待機（レイドのみ）
			Max,
		}

		/// <summary>
		/// ユニットボイスのキュー番号
		/// </summary>
		public enum UNIT_VOICE_TYPE
		{
			BATTLE_WIN = 14,	// 勝利
		}

		/// <summary>
		/// HPゲージの子オブジェクト番号
		/// </summary>
		public enum HP_PARAM
		{
			KARAGAUGE,
			KARAGAUGE_BACK,
			HPTEXT,
			HPNUM,
		}

		/// <summary>
		/// BattleDamageTextAnimation に渡す文字サイズ
		/// </summary>
		public enum BATTLE_TEXT_KINDS
		{
			DEFENSE_CHARGE_TEXT = 8,
		}

		/// <summary>
		/// 効果音キュー番号
		/// </summary>
		public enum SE
		{
			LIMIT_BREAK_ACTIVATE = 9604,	// リミットブレイク発動
		}

		/// <summary>
		/// スキル発動時のスタイル別効果音キュー番号
		/// </summary>
		public static class SoundEffectCue
		{
			public const int prof1_special	= 9601;
			public const int prof2_attack	= 9602;
			public const int prof3_control	= 9603;
		}

		// 受け渡しデータ
		public Api.QuestDungeonEntity.UnitInfo _unitInfo;
		/// <summary>
		/// _unitInfo is set on allies and _monsterInfo on enemies; TimeCountForAutoBattle and
		/// ThinkAction choose the side by testing _unitInfo for null.
		/// </summary>
		public Api.QuestDungeonEntity.MonsterList _monsterInfo;
		public Api.QuestDungeonEntity.WeaponInfo _weaponInfo;
		public Api.QuestDungeonEntity.AuraInfo _auraInfo;
		/// <summary>
		/// ParameterInit replaces this whole instance, which drops any status lists or counts the
		/// old one held.
		/// </summary>
		public BattleParameter _battleParameter = new BattleParameter();
		/// <summary>
		/// Used only while _isHero is true; ChangeSp and StatusShowUpdate switch to it as long as
		/// its _hp is above 0.
		/// </summary>
		public HeroBattleParameter _heroParameter = new HeroBattleParameter();
		public bool _isHero;
		public BattleCharacterManager _battleCharacterManager;

		// コマンドとターゲット
		public BATTLE_SET_COMMAND _settedCommand = BATTLE_SET_COMMAND.NONE;
		public BATTLE_SET_COMMAND _commandHistory = BATTLE_SET_COMMAND.NONE;
		/// <summary>
		/// Holds the targets in order. CreateAuraEffectTarget indexes it, the raid prepare methods
		/// treat more than one entry as an all-target attack, and ThinkAction refills it with at
		/// most one.
		/// </summary>
		public List<GameObject> _targetIndexes = new List<GameObject>();
		public List<GameObject> _targetIndexesDummy = new List<GameObject>();
		public List<GameObject> _targetIndexesDummyForHisoryCommand = new List<GameObject>();
		public List<GameObject> _targetIndexesLimitbreakBackup = new List<GameObject>();

		// ステート
		public int _state;
		public int _stateBackup;
		public bool _isActionNow;
		public bool _actionFreeze;
		public float _actionDisableWaitTime;
		/// <summary>
		/// The auto battle gauge: TimeCountForAutoBattle adds agility times fixedDeltaTime and
		/// resets the gauge to 0 when it reaches 100.
		/// </summary>
		public float _nowActionWaitTime;
		public bool _isGuard;
		public bool _isCritical;
		public bool _limitBreakBonus;
		public bool _limitBreakAfterShowEffect;
		public bool _skillFailedShortageSP;
		public bool _isSkillCutInMoviePlayed;
		public bool _charaMoveWindowOut;
		public bool _alreadyDieHero;
		public bool _alreadyDieChara;
		public float _CharaAlpha = 1f;
		public float _heroCharaAlpha = 1f;
		public Vector3 _charaPositionBackUp;
		public float _sizeForUSM = 1f;

		// モーション
		public List<GameObject> _characterStateMotionList = new List<GameObject>();
		/// <summary>
		/// Parallel to _criManaMovieMaterialHeroStateList; after HeroInit both hold three entries,
		/// and the third is null.
		/// </summary>
		public List<GameObject> _HeroStateMotionList = new List<GameObject>();
		public List<GameObject> _spriteMotionList = new List<GameObject>();
		public List<GameObject> _spriteHeroMotionList = new List<GameObject>();
		/// <summary>
		/// Indexed by state number, like _characterStateMotionList. A null entry means that state
		/// has no movie, and ChangeState then refuses the state.
		/// </summary>
		public List<CriManaPlayManager> _criManaMovieMaterialCharaStateList = new List<CriManaPlayManager>();
		public List<CriManaPlayManager> _criManaMovieMaterialHeroStateList = new List<CriManaPlayManager>();
		public List<Material> _criCharaMaterial = new List<Material>();
		/// <summary>
		/// Seconds into the current damage shake; ChangeStateDelayUpdateCheck ends the shake at
		/// 0.5.
		/// </summary>
		public float _nowDamageMotionTime;
		public bool _damageMotionPlayEnd;
		/// <summary>
		/// Position of the Standby motion object, captured when Damage starts; the shake offsets
		/// from it and restores it at the end.
		/// </summary>
		public Vector3 _damageMotionBasePosition;

		// 表示物
		public GameObject _hpGaugeObject;
		public GameObject _TargetObject;
		public GameObject _BattleEndScrollOutSprite;
		public GameObject _DeathMovie;
		public GameObject _battleHeaderIcon;
		public GameObject _animationForRaidFighter;
		public GameObject _raidBossDeathUsm;
		/// <summary>
		/// When this is non-null the boss attack movie is already prepared, so RaidAttackPrepare
		/// returns; ClearRaidAttackUSM sets it back to null.
		/// </summary>
		public GameObject _raidBossAttackUsm;
		public GameObject _raidBossAttackEffectUsm;
		/// <summary>
		/// For all-target attacks this points at the same object as _raidBossAttackEffectUsm, not
		/// at a second movie.
		/// </summary>
		public GameObject _raidBossAttackEffectAllUsm;

		// 再生中のマナプレイヤー
		public List<CriManaPlayManager> _playManaPlayerList = new List<CriManaPlayManager>();
		/// <summary>
		/// CheckHitEffectEndManaPlayer destroys and removes the entries whose movies have ended.
		/// </summary>
		public List<CriManaPlayManager> _hitEffectManaPlayerList = new List<CriManaPlayManager>();
		public List<CriManaPlayManager> _auraEffectManaPlayerList = new List<CriManaPlayManager>();
		public CriManaPlayManager _auraEffectSelf;

		// 攻撃結果
		public List<BattleCharacterBase> _attackCharaList = new List<BattleCharacterBase>();
		public List<int> _attackValueList = new List<int>();
		public List<int> _auraValueList = new List<int>();
		public List<BattleCharacterBase> _healCharaList = new List<BattleCharacterBase>();
		public List<bool> _criticalFlagList = new List<bool>();
		public List<Vector3> _attackPositionList = new List<Vector3>();
		public List<Vector3> _attackPositionForAuraList = new List<Vector3>();
		public List<List<int>> _skillDamageList = new List<List<int>>();
		public List<BattleCharacterBase> _skillDamageCharaList = new List<BattleCharacterBase>();
		/// <summary>
		/// Holds one total per hit. SkillEffectCases reads _skillTotalDamageList[index] as that
		/// hit's value, so the index must be in range.
		/// </summary>
		public List<int> _skillTotalDamageList = new List<int>();
		public int _comboAttack = 1;
		public float _comboTime;

		// オーラ
		public bool _auraPlayWaitOneTime;
		public bool _auraTargetSoundPlay;
		public bool _auraActionForRaid;

		// 反撃
		public BattleCharacterBase _CounterAttackChara;
		public bool _CounterAttackAction;
		public int _CounterAttackDamage;
		public float _CounterAttackTime;
		public bool _counterEffectPrepare;

		// レイド攻撃アニメーション
		public int _raidAttackAnimationDamage;
		public int _raidAttackAnimationCombo;
		public int _raidAttackAnimationComboCount;
		public float _raidAttackAnimationComboDelta;

		// ステータス異常の表示順（ビット, 表示リスト, 枠番号, アイコン名, 表示位置X）
		private static readonly uint[] STATUS_ICON_BIT = { 1u, 2u, 4u, 8u, 16u, 32u, 64u, 128u, 256u, 512u, 1024u, 2048u, 4096u, 8192u };
		/// <summary>
		/// Entry i of the bit, group, slot and name arrays describes one icon. Groups run 0 damage,
		/// 1 action disable, 2 up and 3 down. The index of each group's first entry (0, 4, 6, 10)
		/// is what StatusShowUpdate passes as firstBit. Example: index 7 is bit 128, group 2, slot
		/// 1, named up_DEF.
		/// </summary>
		private static readonly int[] STATUS_ICON_GROUP = { 0, 0, 0, 0, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3 };
		private static readonly int[] STATUS_ICON_SLOT = { 0, 1, 2, 3, 0, 1, 0, 1, 2, 3, 0, 1, 2, 3 };
		private static readonly string[] STATUS_ICON_NAME = { "Poison", "Burn", "Freeze", "Shock", "Confusion", "Paralysis", "up_ATK", "up_DEF", "up_AGI", "up_MAG", "down_ATK", "down_DEF", "down_AGI", "down_MAG" };
		/// <summary>
		/// Indexed by group, not by slot, so every icon of one group sits at the same x and
		/// StatusShowGroup shows only one of them at a time.
		/// </summary>
		private static readonly float[] STATUS_ICON_POS_X = { -27f, -10f, 7f, 24f };

		//------------------------------------------------------------------
		// Player / Enemy が override する
		//------------------------------------------------------------------

		/// <summary>
		/// 味方ユニットの戦闘パラメータ初期化（敵は BattleCharacterEnemy が上書き）
		/// </summary>
		public virtual void ParameterInit()
		{
			// A fresh instance, so status bits and icon lists from an earlier use do not carry
			// over.
			_battleParameter = new BattleParameter();
			// 味方はリストの番号の名前を持つ（結果画面用の仮キャラは 0）
			int.TryParse(gameObject.name, out _battleParameter._ID);
			// HP and SP start at the unit's full values, which ChangeSp and
			// ChangeIconHpImmediately also treat as the maximums; int.Parse throws if these
			// strings are not numbers.
			_battleParameter._hp = int.Parse(_unitInfo.unit_hp);
			_battleParameter._sp = int.Parse(_unitInfo.unit_sp);
			_battleParameter._LimitBreak = 0;
			_battleParameter._Critical = BattleTypeConstFloats.UNIT_CRITICAL_RATE;
			_battleParameter._attackCombo = 1;
			_battleParameter._attackRange = BATTLE_ATTACK_TARGET_RANGE_BIT.ONE;
		}

		public virtual void Init()
		{
		}

		public virtual void CreateHPGauge(bool reset = false)
		{
		}

		/// <summary>
		/// The base body does nothing. SkillEffectCases calls it with the caster's _ID as
		/// hateIndex, and with hateAdd false for healing.
		/// </summary>
		public virtual void ChangeHp(int hpValue, bool disableHero = false, int hateIndex = 0, bool hateAdd = true, bool SwoonHeal = true, bool isDeath = true, bool isAlreadyDeathCalculate = false)
		{
		}

		/// <summary>
		/// 味方のSP変更（主人公は主人公のSP、それ以外はユニットのSP。0から最大値の間に収める）
		/// </summary>
		public virtual void ChangeSp(int spValue, bool disablehero = false)
		{
			// The hero branch applies only while the hero is alive and disablehero is false; a
			// dead hero's SP change falls through to the unit's SP. Example: hero SP 30 of a
			// maximum 50 with spValue +40 clamps to 50, and the header shows 1.0.
			if (_isHero && _heroParameter._hp > 0 && !disablehero)
			{
				_heroParameter._sp = Mathf.Clamp(_heroParameter._sp + spValue, 0, HeroMaxSp());
				SingletonMonoBehaviourFast<BattleHeaderManager>.Instance._HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon>().ChangeHeaderIconSP(_heroParameter._sp / (float)HeroMaxSp());
				return;
			}
			// unit_sp is both the starting SP and the cap, so SP 10 with spValue -25 clamps to 0.
			_battleParameter._sp = Mathf.Clamp(_battleParameter._sp + spValue, 0, int.Parse(_unitInfo.unit_sp));
			// A character with no header icon still gets the new SP; only the display update is
			// skipped.
			if (_battleHeaderIcon != null)
			{
				_battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon>().ChangeHeaderIconSP(_battleParameter._sp / float.Parse(_unitInfo.unit_sp));
			}
		}

		/// <summary>
		/// Both damage calculations return 0 unless a derived class overrides them.
		/// </summary>
		public virtual float CalculateDamage(int index, GameObject targetChara, string auraAttribute = "")
		{
			return 0f;
		}

		public virtual float CalculateAura(int index, GameObject targetChara, string auraAttribute, float fixRate)
		{
			return 0f;
		}

		/// <summary>
		/// 敵スキルの回復量（攻撃力 x 強化 x 弱体 x 0.5 x レベル/100 + スキル値）x 0.9～1.1
		/// </summary>
		public virtual float CalculateHeal()
		{
			// A value of 1 means no buff or debuff.
			float atkUp = 1f;
			float atkDown = 1f;
			// A status counts only while its turn count is above 0. Its PARAM entry holds a
			// percent, so ATTACK_UPPARAM 120 gives a factor of 1.2.
			if (_battleParameter._statusTurnCount.ContainsKey("ATTACK_UP") && _battleParameter._statusTurnCount["ATTACK_UP"] > 0)
			{
				atkUp = _battleParameter._statusTurnCount["ATTACK_UPPARAM"] * 0.01f;
			}
			if (_battleParameter._statusTurnCount.ContainsKey("ATTACK_DOWN") && _battleParameter._statusTurnCount["ATTACK_DOWN"] > 0)
			{
				atkDown = _battleParameter._statusTurnCount["ATTACK_DOWNPARAM"] * 0.01f;
			}
			// Every command other than SUB_SKILL uses the main skill's param.
			string skillParam = (_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL) ? _monsterInfo.active_sub_skill_param : _monsterInfo.active_skill_param;
			// Example: atk 200, level 50, no status and param 30 give 200 x 0.5 x 0.5 + 30 = 80,
			// which the random factor turns into a value from 72 to 88.
			return (float.Parse(_monsterInfo.atk) * atkUp * atkDown * 0.5f * (float.Parse(_monsterInfo.monster_lv) * 0.01f) + float.Parse(skillParam)) * Random.Range(0.9f, 1.1f);
		}

		public virtual void ShowComboSkillDamage()
		{
		}

		public virtual bool PrepareAction()
		{
			return false;
		}

		public virtual void PlayAction()
		{
		}

		public virtual void StatusChange(uint changeValue, int turnCount, int effectParam = 0, float damage = 0)
		{
		}

		public virtual void StatusChangeNotAnd(uint changevalue, bool toHero = false)
		{
		}

		public virtual void TurnEndCheckStatus()
		{
		}

		/// <summary>
		/// Returns an empty id unless overridden; HeroInit uses the result as the file id of the
		/// hero movies.
		/// </summary>
		public virtual string GetHeroID()
		{
			return string.Empty;
		}

		/// <summary>
		/// モーション変更（敵用。ダメージは揺れで表現し、準備のできていない動画は遅延再生）
		/// </summary>
		public virtual void ChangeState(int state)
		{
			// The current state, a negative state and any state at or beyond the movie list's
			// count are ignored. Damage therefore needs a list of at least three entries, even
			// though its own entry may be null, and a repeated Damage does not restart the shake.
			if (state == _state || state < 0 || state >= _criManaMovieMaterialCharaStateList.Count)
			{
				return;
			}
			// Damage is tested before the null check because it uses no movie: it only resets the
			// timer and records the base position for the shake in ChangeStateDelayUpdateCheck.
			if (state == (int)ENUM_COMMAND_STATE.Damage)
			{
				_nowDamageMotionTime = 0;
				_state = state;
				// The Standby object is the one that shakes, so its position serves as the base.
				_damageMotionBasePosition = _characterStateMotionList[(int)ENUM_COMMAND_STATE.Standby].transform.localPosition;
				return;
			}
			// 動画の無いモーションには変えない
			if (_criManaMovieMaterialCharaStateList[state] == null)
			{
				return;
			}
			// The state switches even when the movie is not Ready yet; ChangeStateDelayUpdateCheck
			// starts it once it is Ready.
			_state = state;
			if (_criManaMovieMaterialCharaStateList[state].StatusEqual(CriManaPlayManager.Status.Ready))
			{
				PlayStateMovie(_criManaMovieMaterialCharaStateList, state);
			}
		}

		/// <summary>
		/// 遅延したモーション変更の実行（敵用）
		/// </summary>
		public virtual void ChangeStateDelayUpdateCheck()
		{
			// Each call advances by Time.deltaTime and finishes what ChangeState began; the same
			// range rule applies.
			if (_state < 0 || _state >= _criManaMovieMaterialCharaStateList.Count)
			{
				return;
			}
			if (_state == (int)ENUM_COMMAND_STATE.Damage)
			{
				_nowDamageMotionTime += Time.deltaTime;
				Transform standby = _characterStateMotionList[(int)ENUM_COMMAND_STATE.Standby].transform;
				// At 0.5 seconds the timer resets, _damageMotionPlayEnd is set and the object
				// returns to its base. Before that, each call moves it by up to 0.01 on x and y.
				if (_nowDamageMotionTime >= 0.5f)
				{
					_nowDamageMotionTime = 0;
					_damageMotionPlayEnd = true;
					standby.localPosition = _damageMotionBasePosition;
				}
				else
				{
					standby.localPosition = _damageMotionBasePosition + new Vector3(Random.Range(-0.01f, 0.01f), Random.Range(-0.01f, 0.01f), 0);
				}
				return;
			}
			// Stopped movies, including those PlayStateMovie stopped, are prepared again so a
			// later state change can play them.
			for (int i = 0; i < _criManaMovieMaterialCharaStateList.Count; i++)
			{
				if (_criManaMovieMaterialCharaStateList[i] != null && _criManaMovieMaterialCharaStateList[i].StatusEqual(CriManaPlayManager.Status.Stop))
				{
					_criManaMovieMaterialCharaStateList[i].Prepare();
				}
			}
			CriManaPlayManager current = _criManaMovieMaterialCharaStateList[_state];
			if (current == null)
			{
				return;
			}
			if (current.StatusEqual(CriManaPlayManager.Status.Ready))
			{
				PlayStateMovie(_criManaMovieMaterialCharaStateList, _state);
			}
			// Meshes switch only once the new movie is Playing, so the previous motion stays
			// visible until then; null motion objects are skipped.
			if (current.StatusEqual(CriManaPlayManager.Status.Playing))
			{
				for (int i = 0; i < _characterStateMotionList.Count; i++)
				{
					if (_characterStateMotionList[i] != null)
					{
						_characterStateMotionList[i].GetComponent<MeshRenderer>().enabled = (i == _state);
					}
				}
			}
		}

		/// <summary>
		/// 指定のモーション動画を再生し、他の再生中の動画は止める
		/// </summary>
		private void PlayStateMovie(List<CriManaPlayManager> list, int state)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == null)
				{
					continue;
				}
				// Apart from the chosen movie, any movie that is Ready stays prepared and every
				// other one is stopped.
				if (i == state)
				{
					list[i].Play();
				}
				else if (list[i].StatusNotEqual(CriManaPlayManager.Status.Ready))
				{
					list[i].Stop();
				}
			}
		}

		public virtual bool LimitBreakCheck()
		{
			return false;
		}

		/// <summary>
		/// 敵スキル1ヒット分の効果（ダメージ・回復・蘇生・吸収・状態異常・強化・弱体）
		/// 呼び出し元がボイスを鳴らすかどうかを返す
		/// </summary>
		public virtual bool SkillEffectCases(BattleCharacterBase target, int index, bool playvoice = false, bool attackvoiceplay = false)
		{
			bool sub = (_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL);
			// Commands other than SKILL and SUB_SKILL have no skill effect and return playvoice
			// unchanged.
			if (_settedCommand != BATTLE_SET_COMMAND.SKILL && !sub)
			{
				return playvoice;
			}
			// All four values come from the sub skill fields when the command is SUB_SKILL, and
			// from the main skill fields otherwise.
			int effectType = int.Parse(sub ? _monsterInfo.active_sub_skill_effect_type_id : _monsterInfo.active_skill_effect_type_id);
			int stateTurn = int.Parse(sub ? _monsterInfo.active_sub_skill_state_turn : _monsterInfo.active_skill_state_turn);
			int stateParam = int.Parse(sub ? _monsterInfo.active_sub_skill_state_param : _monsterInfo.active_skill_state_param);
			// Random.Range on ints excludes 101, so the roll runs from 1 to 100. A rate of 30 hits
			// on 30 of the 100 rolls, a rate of 0 never hits and a rate of 100 always does.
			bool stateHit = Random.Range(1, 101) <= int.Parse(sub ? _monsterInfo.active_sub_skill_state_rate : _monsterInfo.active_skill_state_rate);
			int value = _skillTotalDamageList[index];
			switch (effectType)
			{
			// Healing, resurrection and buffs return false before the damage step, so the target
			// does not shake and the caller gets false instead of playvoice.
			case (int)BATTLE_EFFECT_TYPE.HEALING:
				target.ChangeHp(value, false, _battleParameter._ID, false);
				return false;
			case (int)BATTLE_EFFECT_TYPE.RESURRECTION:
				// Resurrection affects only a target whose HP is at or below 0, and it passes
				// isAlreadyDeathCalculate true.
				if (target._battleParameter._hp <= 0)
				{
					target.ChangeHp(value, false, _battleParameter._ID, false, true, true, true);
				}
				return false;
			case (int)BATTLE_EFFECT_TYPE.ABSORB_DAMAGE_TO_HP:
				target.ChangeHp(-value, false, _battleParameter._ID);
				// The caster heals stateParam percent of the damage dealt: 200 damage with
				// stateParam 25 heals 50.
				ChangeHp((int)(value * (stateParam * 0.01f)), false, _battleParameter._ID, false);
				break;
			// The shift (effectType - ATTACk_UP) / 2 maps onto bits 64 to 512, the up_ATK to
			// up_MAG icons. An effectType equal to ATTACk_UP gives 64, and one 2 higher gives 128.
			case (int)BATTLE_EFFECT_TYPE.ATTACk_UP:
			case (int)BATTLE_EFFECT_TYPE.DEFENCE_UP:
			case (int)BATTLE_EFFECT_TYPE.AGILITY_UP:
			case (int)BATTLE_EFFECT_TYPE.MAGIC_UP:
				// 強化は必ずかかる
				target.StatusChange(64u << ((effectType - (int)BATTLE_EFFECT_TYPE.ATTACk_UP) / 2), stateTurn, stateParam, 0f);
				return false;
			default:
				// Every other type deals damage. On a stateHit, types from POISON to PARALYZE add
				// bit 1 << (type - POISON), so POISON itself sets 1, the Poison icon, and the
				// damage value goes along as the status damage.
				target.ChangeHp(-value, false, _battleParameter._ID);
				if (stateHit && effectType >= (int)BATTLE_EFFECT_TYPE.POISON && effectType <= (int)BATTLE_EFFECT_TYPE.PARALYZE)
				{
					target.StatusChange(1u << (effectType - (int)BATTLE_EFFECT_TYPE.POISON), stateTurn, stateParam, value);
				}
				// Debuffs map the same way as buffs, but starting from 1024 (down_ATK).
				if (stateHit && effectType >= (int)BATTLE_EFFECT_TYPE.ATTACK_DOWN && effectType <= (int)BATTLE_EFFECT_TYPE.MAGIC_DOWN)
				{
					target.StatusChange(1024u << ((effectType - (int)BATTLE_EFFECT_TYPE.ATTACK_DOWN) / 2), stateTurn, stateParam, 0f);
				}
				break;
			}
			// Reached only after damage, so the target is marked as acting and switched to the
			// Damage shake.
			target._isActionNow = true;
			target.ChangeState((int)ENUM_COMMAND_STATE.Damage);
			return playvoice;
		}

		public virtual void CounterAttack()
		{
		}

		/// <summary>
		/// ステータス異常アイコン作成（敵用。HPゲージ、無ければ自分の下に並べる）
		/// </summary>
		public virtual void CreateStatusIcon(uint changestate)
		{
			// The lists come in group order, matching STATUS_ICON_GROUP.
			List<GameObject>[] lists = StatusIconLists(_battleParameter);
			Transform parent = (_hpGaugeObject != null) ? _hpGaugeObject.transform : transform;
			for (int i = 0; i < STATUS_ICON_BIT.Length; i++)
			{
				List<GameObject> list = lists[STATUS_ICON_GROUP[i]];
				// An icon is skipped when its bit is not in changestate, when SetBattleStatus has
				// not sized the list to reach the slot, or when the slot already holds an icon, so
				// a second call creates no duplicates.
				if ((changestate & STATUS_ICON_BIT[i]) == 0 || list.Count <= STATUS_ICON_SLOT[i] || list[STATUS_ICON_SLOT[i]] != null)
				{
					continue;
				}
				GameObject icon = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				icon.transform.parent = parent;
				icon.transform.localScale = new Vector3(1f, 1f, 1f);
				icon.GetComponent<UISprite>().spriteName = STATUS_ICON_NAME[i];
				// Example: changestate 65 sets bits 1 and 64, which creates Poison at x -27 and
				// up_ATK at x 7, both at y -45.
				icon.transform.localPosition = new Vector3(STATUS_ICON_POS_X[STATUS_ICON_GROUP[i]], -45, 0);
				list[STATUS_ICON_SLOT[i]] = icon;
			}
		}

		//------------------------------------------------------------------
		// 共通処理
		//------------------------------------------------------------------

		/// <summary>
		/// 戦闘用ステータス異常アイコンの枠を確保し直す（SetHeroStatus の戦闘パラメータ版）
		/// </summary>
		public void SetBattleStatus()
		{
			List<GameObject>[] lists = StatusIconLists(_battleParameter);
			// The sizes must follow the same order that StatusIconLists returns.
			int[] sizes = { (int)BATTLE_STATUS_DAMAGE.BATTLE_STATUS_DAMAGE_TOTAL, (int)BATTLE_STATUS_ACTION_DISABLE.BATTLE_STATUS_ACTION_DISABLE_TOTAL, (int)BATTLE_STATUS_UP.BATTLE_STATUS_UP_TOTAL, (int)BATTLE_STATUS_DOWN.BATTLE_STATUS_DOWN_TOTAL };
			for (int g = 0; g < lists.Length; g++)
			{
				// Existing icons are destroyed, then each list is refilled with nulls so
				// CreateStatusIcon finds every slot empty.
				foreach (GameObject obj in lists[g])
				{
					Object.Destroy(obj);
				}
				lists[g].Clear();
				for (int i = 0; i < sizes[g]; i++)
				{
					lists[g].Add(null);
				}
			}
		}

		private static List<GameObject>[] StatusIconLists(BattleParameter p)
		{
			// The order is damage, action disable, up, down; CreateStatusIcon, SetBattleStatus and
			// STATUS_ICON_GROUP all depend on it.
			return new List<GameObject>[] { p._StatusShowDamageIconList, p._StatusShowActionDisableIconList, p._StatusShowUpIconList, p._StatusShowDownIconList };
		}

		/// <summary>
		/// ステータス異常アイコンの表示更新。同じ列に重なるアイコンは1秒ごとに順番に表示する
		/// </summary>
		public void StatusShowUpdate()
		{
			// The hero's parameters drive the icons only while the hero is alive. Each group's
			// returned timer is stored back for the next call.
			if (_isHero && _heroParameter._hp > 0)
			{
				HeroBattleParameter h = _heroParameter;
				h._statusDamageShowTime = StatusShowGroup(h._StatusShowDamageIconList, h._statusBit, 0, h._statusDamageShowTime);
				h._statusActionDisableShowTime = StatusShowGroup(h._StatusShowActionDisableIconList, h._statusBit, 4, h._statusActionDisableShowTime);
				h._statusUpShowTime = StatusShowGroup(h._StatusShowUpIconList, h._statusBit, 6, h._statusUpShowTime);
				h._statusDownShowTime = StatusShowGroup(h._StatusShowDownIconList, h._statusBit, 10, h._statusDownShowTime);
				return;
			}
			BattleParameter b = _battleParameter;
			b._statusDamageShowTime = StatusShowGroup(b._StatusShowDamageIconList, b._statusBit, 0, b._statusDamageShowTime);
			b._statusActionDisableShowTime = StatusShowGroup(b._StatusShowActionDisableIconList, b._statusBit, 4, b._statusActionDisableShowTime);
			b._statusUpShowTime = StatusShowGroup(b._StatusShowUpIconList, b._statusBit, 6, b._statusUpShowTime);
			b._statusDownShowTime = StatusShowGroup(b._StatusShowDownIconList, b._statusBit, 10, b._statusDownShowTime);
		}

		private static float StatusShowGroup(List<GameObject> icons, uint statusBit, int firstBit, float showTime)
		{
			List<GameObject> active = new List<GameObject>();
			for (int i = 0; i < icons.Count; i++)
			{
				if (icons[i] == null)
				{
					continue;
				}
				// Icon i of a group belongs to bit firstBit + i. Icons whose bit is clear are
				// hidden and left out of the rotation.
				if ((statusBit & STATUS_ICON_BIT[firstBit + i]) != 0)
				{
					active.Add(icons[i]);
				}
				else
				{
					icons[i].SetActive(false);
				}
			}
			// With nothing active the timer returns to 0, so the next rotation starts with the
			// first icon.
			if (active.Count == 0)
			{
				return 0f;
			}
			showTime += Time.deltaTime;
			// Whole seconds pick the icon. With 3 active icons and showTime 4.3, the second icon
			// shows (4 % 3 = 1), and each icon stays up for one second.
			int shown = (int)showTime % active.Count;
			for (int i = 0; i < active.Count; i++)
			{
				active[i].SetActive(i == shown);
			}
			return showTime;
		}

		/// <summary>
		/// 主人公のモーション（待機・攻撃）動画を作り直す
		/// </summary>
		public void HeroInit()
		{
			// Old hero motion objects are handed to their players for destruction before both
			// lists are cleared; the null damage entry is skipped.
			for (int i = 0; i < _HeroStateMotionList.Count; i++)
			{
				if (_HeroStateMotionList[i] != null)
				{
					_criManaMovieMaterialHeroStateList[i].SetDestroyGameObject(_HeroStateMotionList[i]);
				}
			}
			_HeroStateMotionList.Clear();
			_criManaMovieMaterialHeroStateList.Clear();

			// Both motions share this one material instance.
			Material heroMaterial = Instantiate(Resources.Load("Material/BattleCharaManaPlayerMaterial")) as Material;
			string[] motionNames = { UnitMotionType.Wait.ToString(), UnitMotionType.Attack.ToString() };
			// 待機と攻撃だけ（ダメージは動画なしで揺れで表現）
			for (int i = 0; i < motionNames.Length; i++)
			{
				GameObject motion = Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
				motion.GetComponent<MeshRenderer>().material = heroMaterial;
				motion.GetComponent<MeshRenderer>().enabled = false;
				motion.transform.parent = gameObject.transform;
				motion.transform.localPosition = new Vector3(0.15f, 0.07f, 0);
				motion.transform.localScale = new Vector3(0.5f, 0.5f, 1);
				motion.name = gameObject.name;
				CriManaPlayManager player = motion.GetComponent<CriManaPlayManager>();
				player.Init();
				// Standby loops at half speed and draws normally, while Attack plays once in
				// additive mode.
				player.SetAdditiveMode(i != (int)ENUM_COMMAND_STATE.Standby);
				player.SetLoop(i == (int)ENUM_COMMAND_STATE.Standby);
				if (i == (int)ENUM_COMMAND_STATE.Standby)
				{
					player.SetSpeed(0.5f);
				}
				// 373 is the file type, the same number as UnitMotionType.RaidPanelImage, and the
				// motion name fills in the file name.
				player.SetFileModeNew(Helper.ContentsHandler.CriLocalFilePath(GetHeroID(), 373.ToString(), Api.QuestDungeonApplication._localData.contents_list, motionNames[i]));
				player.SetMaterial(heroMaterial);
				// The objects start with their mesh hidden; only Prepare is called here, and
				// playing is left to callers.
				player.Prepare();
				_HeroStateMotionList.Add(motion);
				_criManaMovieMaterialHeroStateList.Add(player);
			}
			// ダメージの枠は空（キャラと同じく3枠で状態番号に揃える）
			_HeroStateMotionList.Add(null);
			_criManaMovieMaterialHeroStateList.Add(null);
		}

		/// <summary>
		/// 主人公の戦闘パラメータ初期化（キャラ基本値 + スタイル補正）
		/// </summary>
		public void HeroParameterInit()
		{
			// chara_info[0] is the hero's base record. The style matching this unit's
			// style_type_id adds to each stat, and a missing style adds nothing. Example: hp 500
			// with style hp 120 gives 620, which equals HeroMaxHp, so the hero starts at full HP.
			Api.QuestDungeonEntity.CharaInfo chara = Api.QuestDungeonApplication._localData.chara_info[0];
			Api.QuestDungeonEntity.StyleStatus style = HeroStyleStatus();
			_heroParameter = new HeroBattleParameter();
			_heroParameter._chara_id = int.Parse(chara.chara_id);
			_heroParameter._lv = int.Parse(chara.lv);
			_heroParameter._hp = int.Parse(chara.hp) + (style != null ? int.Parse(style.hp) : 0);
			_heroParameter._sp = int.Parse(chara.sp) + (style != null ? int.Parse(style.sp) : 0);
			_heroParameter._atk = int.Parse(chara.atk) + (style != null ? int.Parse(style.atk) : 0);
			_heroParameter._def = int.Parse(chara.def) + (style != null ? int.Parse(style.def) : 0);
			_heroParameter._agi = int.Parse(chara.agi) + (style != null ? int.Parse(style.agi) : 0);
			_heroParameter._mag = int.Parse(chara.mag) + (style != null ? int.Parse(style.mag) : 0);
			_heroParameter._LimitBreak = 0;
		}

		private Api.QuestDungeonEntity.StyleStatus HeroStyleStatus()
		{
			// The first style with a matching style_type_id wins; the result is null when none
			// matches.
			foreach (Api.QuestDungeonEntity.StyleStatus style in Api.QuestDungeonApplication._localData.style_status)
			{
				if (style.style_type_id == _unitInfo.style_type_id)
				{
					return style;
				}
			}
			return null;
		}

		private int HeroMaxHp()
		{
			// Recomputed from the same data on every call, so it follows any change to chara_info
			// or style_status.
			Api.QuestDungeonEntity.StyleStatus style = HeroStyleStatus();
			return int.Parse(Api.QuestDungeonApplication._localData.chara_info[0].hp) + (style != null ? int.Parse(style.hp) : 0);
		}

		private int HeroMaxSp()
		{
			Api.QuestDungeonEntity.StyleStatus style = HeroStyleStatus();
			return int.Parse(Api.QuestDungeonApplication._localData.chara_info[0].sp) + (style != null ? int.Parse(style.sp) : 0);
		}

		/// <summary>
		/// ヘッダーの主人公HPを即時反映
		/// </summary>
		public void ChangeHeroHpImmediately(BattleUnitHeaderStatusIcon icon)
		{
			// Example: HP 310 of 620 shows as 0.5.
			icon.ChangeHeaderIconHPImmediately(_heroParameter._hp / (float)HeroMaxHp());
			icon.ChangeHeaderIconHPTextImmediately(_heroParameter._hp);
		}

		/// <summary>
		/// ヘッダーの主人公SPを即時反映
		/// </summary>
		public void ChangeHeroSpImmediately(BattleUnitHeaderStatusIcon icon)
		{
			icon.ChangeHeaderIconSPImmediately(_heroParameter._sp / (float)HeroMaxSp());
		}

		/// <summary>
		/// ヘッダーのユニットHPを即時反映
		/// </summary>
		public void ChangeIconHpImmediately()
		{
			// Unlike ChangeSp, this requires _battleHeaderIcon to be set.
			BattleUnitHeaderStatusIcon icon = _battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon>();
			icon.ChangeHeaderIconHPImmediately(_battleParameter._hp / float.Parse(_unitInfo.unit_hp));
			icon.ChangeHeaderIconHPTextImmediately(_battleParameter._hp);
		}

		/// <summary>
		/// ヘッダーのユニットSPを即時反映
		/// </summary>
		public void ChangeIconSpImmediately()
		{
			_battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon>().ChangeHeaderIconSPImmediately(_battleParameter._sp / float.Parse(_unitInfo.unit_sp));
		}

		/// <summary>
		/// レイドの行動記録を追加（user_raid_end の result_data になる）
		/// </summary>
		public void SetBattleStateParameter(string userId, string actionTypeId, string unitId, string monsterId, int damage, int recovery)
		{
			// Damage and recovery are stored as strings. Each call appends to the shared static
			// list, so entries from every character collect in call order.
			Api.RaidBattleStateEntity.RaidBattleState state = new Api.RaidBattleStateEntity.RaidBattleState();
			state.user_id = userId;
			state.action_type_id = actionTypeId;
			state.unit_id = unitId;
			state.monster_id = monsterId;
			state.damage = damage.ToString();
			state.recovery = recovery.ToString();
			Api.RaidBattleStateEntity._RaidBattleStateList.Add(state);
		}

		//------------------------------------------------------------------
		// マナプレイヤー
		//------------------------------------------------------------------

		/// <summary>
		/// スキル動画がすべて準備できているか
		/// </summary>
		public bool CheckReadyManaPlayer()
		{
			// An empty list counts as not ready, so a caller waiting here cannot go on before a
			// skill movie exists.
			if (_playManaPlayerList.Count == 0)
			{
				return false;
			}
			foreach (CriManaPlayManager player in _playManaPlayerList)
			{
				if (player.StatusNotEqual(CriManaPlayManager.Status.Ready))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// スキル動画がすべて再生し終わったら片付ける。再生中のものが無ければ true
		/// </summary>
		public bool CheckPlayendManaPlayer()
		{
			// With an empty list both loops are skipped and the result is true. Nothing is
			// destroyed until every movie has reached PlayEnd.
			foreach (CriManaPlayManager player in _playManaPlayerList)
			{
				if (player.StatusNotEqual(CriManaPlayManager.Status.PlayEnd))
				{
					return false;
				}
			}
			foreach (CriManaPlayManager player in _playManaPlayerList)
			{
				player.SetDestroyGameObject(player.gameObject);
			}
			_playManaPlayerList.Clear();
			return true;
		}

		/// <summary>
		/// 再生し終わったヒットエフェクトを片付ける
		/// </summary>
		public void CheckHitEffectEndManaPlayer()
		{
			RemovePlayEnd(_hitEffectManaPlayerList);
		}

		/// <summary>
		/// 再生し終わったオーラエフェクトを片付ける
		/// </summary>
		public void CheckAuraEffectEndManaPlayer()
		{
			RemovePlayEnd(_auraEffectManaPlayerList);
			if (_auraEffectSelf != null && _auraEffectSelf.StatusEqual(CriManaPlayManager.Status.PlayEnd))
			{
				_auraEffectSelf.SetDestroyGameObject(_auraEffectSelf.gameObject);
				_auraEffectSelf = null;
			}
		}

		private static void RemovePlayEnd(List<CriManaPlayManager> list)
		{
			// Walking backwards keeps RemoveAt from skipping the entry after a removed one; null
			// entries stay in the list.
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i] != null && list[i].StatusEqual(CriManaPlayManager.Status.PlayEnd))
				{
					list[i].SetDestroyGameObject(list[i].gameObject);
					list.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// 隠した状態で準備だけしたマナプレイヤーを作る
		/// </summary>
		private CriManaPlayManager CreateManaPlayer(string filePath, Transform parent, Vector3 localPosition, bool additive)
		{
			// Mesh and collider start disabled, so the movie stays hidden and untouchable until a
			// caller such as ShowRaidMovie enables the mesh.
			GameObject obj = Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
			CriManaPlayManager player = obj.GetComponent<CriManaPlayManager>();
			player.Init();
			player.SetAdditiveMode(additive);
			obj.GetComponent<MeshRenderer>().enabled = false;
			obj.GetComponent<BoxCollider>().enabled = false;
			player.SetFileModeNew(filePath);
			player.Prepare();
			obj.transform.parent = parent;
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			obj.transform.localPosition = localPosition;
			return player;
		}

		/// <summary>
		/// オーラ発動エフェクト（自分）
		/// </summary>
		public void CreateAuraEffectSelf()
		{
			if (_auraInfo == null)
			{
				return;
			}
			// Uses file type 323 with no motion name; the effect sits at z -6 under this object
			// and plays in additive mode.
			string path = Helper.ContentsHandler.CriLocalFilePath(_auraInfo.effect_id, 323.ToString(), Api.QuestDungeonApplication._localData.contents_list, string.Empty);
			_auraEffectSelf = CreateManaPlayer(path, transform, new Vector3(0f, 0f, -6f), true);
			_auraTargetSoundPlay = true;
		}

		/// <summary>
		/// オーラのヒットエフェクト（ターゲット）。オーラ属性の大ヒット動画を使う
		/// </summary>
		public void CreateAuraEffectTarget(int index)
		{
			// No aura, or an index outside _targetIndexes, creates nothing.
			if (_auraInfo == null || index >= _targetIndexes.Count)
			{
				return;
			}
			int path = (int)BattleView.BATTLE_MANAPLAYER_ID.HIT_RED_BIG;
			// Only the first character of attribute_id counts, so "31" reads as 3. NONE makes no
			// effect, WIND uses green, WATER uses blue, and anything else keeps the red default.
			switch (int.Parse(_auraInfo.attribute_id.Substring(0, 1)))
			{
			case BattleTypeConstFloats.ATTRIBUTE_NONE:
				return;
			case BattleTypeConstFloats.ATTRIBUTE_WIND:
				path = (int)BattleView.BATTLE_MANAPLAYER_ID.HIT_GREEN_BIG;
				break;
			case BattleTypeConstFloats.ATTRIBUTE_WATER:
				path = (int)BattleView.BATTLE_MANAPLAYER_ID.HIT_BLUE_BIG;
				break;
			}
			// The effect is parented to the target and tracked in _auraEffectManaPlayerList so
			// CheckAuraEffectEndManaPlayer can clean it up.
			_auraEffectManaPlayerList.Add(CreateManaPlayer(BattleView._manaPlayerFilePath[path], _targetIndexes[index].transform, new Vector3(0f, 0f, -6f), true));
		}

		//------------------------------------------------------------------
		// レイドボスの攻撃動画
		//------------------------------------------------------------------

		/// <summary>
		/// ボス攻撃動画の準備（ターゲットが複数なら全体攻撃）
		/// </summary>
		public void RaidAttackPrepare()
		{
			if (_raidBossAttackUsm != null)
			{
				return;
			}
			// More than one target selects the all-target motion.
			UnitMotionType motion = (_targetIndexes.Count > 1) ? UnitMotionType.RaidAttackAll : UnitMotionType.RaidAttackOne;
			// The attack movie draws normally at z 0 and is stretched by the scale below, while
			// the effect movie sits in front of it at z -6 in additive mode.
			_raidBossAttackUsm = CreateManaPlayer(RaidMotionPath(motion), transform, Vector3.zero, false).gameObject;
			_raidBossAttackUsm.transform.localScale = new Vector3(1.17f, 2.01f, 1f);
		}

		/// <summary>
		/// ボス攻撃動画の再生開始。始まったら true
		/// </summary>
		public bool RaidAttackPlay()
		{
			// RaidAttackPrepare must have run first. The method returns false until the movie is
			// Ready, so the caller keeps polling until it returns true.
			CriManaPlayManager player = _raidBossAttackUsm.GetComponent<CriManaPlayManager>();
			if (player.StatusEqual(CriManaPlayManager.Status.Ready))
			{
				player.Play();
				return true;
			}
			return false;
		}

		/// <summary>
		/// ボス攻撃動画の再生終了確認
		/// </summary>
		public bool RaidAttackPlayEndCheck()
		{
			return ShowRaidMovie(_raidBossAttackUsm);
		}

		/// <summary>
		/// ボス攻撃エフェクト動画の準備
		/// </summary>
		public void RaidAttackEffectPrepare()
		{
			// Each call builds a new player; with several targets the same object is also kept in
			// _raidBossAttackEffectAllUsm.
			bool all = (_targetIndexes.Count > 1);
			_raidBossAttackEffectUsm = CreateManaPlayer(RaidMotionPath(all ? UnitMotionType.RaidAttackEffectAll : UnitMotionType.RaidAttackEffectOne), transform, new Vector3(0f, 0f, -6f), true).gameObject;
			_raidBossAttackEffectUsm.transform.localScale = new Vector3(1.17f, 2.01f, 1f);
			if (all)
			{
				_raidBossAttackEffectAllUsm = _raidBossAttackEffectUsm;
			}
		}

		/// <summary>
		/// ボス攻撃エフェクト動画の再生
		/// </summary>
		public void RaidAttackEffectPlay()
		{
			CriManaPlayManager player = _raidBossAttackEffectUsm.GetComponent<CriManaPlayManager>();
			// The movie plays only if it is Ready at this call; otherwise nothing happens.
			if (player.StatusEqual(CriManaPlayManager.Status.Ready))
			{
				player.Play();
			}
		}

		/// <summary>
		/// ボス攻撃エフェクト動画の再生終了確認
		/// </summary>
		public bool RaidAttackEffectPlayEndCheck()
		{
			return ShowRaidMovie(_raidBossAttackEffectUsm);
		}

		private bool ShowRaidMovie(GameObject movie)
		{
			// Shows the mesh while the movie plays, then hides it and returns true at PlayEnd; the
			// object is kept until ClearRaidAttackUSM.
			CriManaPlayManager player = movie.GetComponent<CriManaPlayManager>();
			if (player.StatusEqual(CriManaPlayManager.Status.Playing))
			{
				movie.GetComponent<MeshRenderer>().enabled = true;
			}
			if (player.StatusEqual(CriManaPlayManager.Status.PlayEnd))
			{
				movie.GetComponent<MeshRenderer>().enabled = false;
				return true;
			}
			return false;
		}

		private string RaidMotionPath(UnitMotionType motion)
		{
			// Uses the same file type 373 as the hero motions, with the monster's file_id and the
			// motion name.
			return Helper.ContentsHandler.CriLocalFilePath(_monsterInfo.file_id, 373.ToString(), Api.QuestDungeonApplication._localData.contents_list, motion.ToString());
		}

		/// <summary>
		/// レイド攻撃動画を片付ける
		/// </summary>
		public void ClearRaidAttackUSM()
		{
			// _raidBossAttackEffectAllUsm is not destroyed separately because it is the effect
			// object itself. Setting all three to null lets RaidAttackPrepare build a new attack.
			GameObject[] movies = { _raidBossAttackUsm, _raidBossAttackEffectUsm };
			foreach (GameObject movie in movies)
			{
				if (movie != null)
				{
					movie.GetComponent<CriManaPlayManager>().SetDestroyGameObject(movie);
				}
			}
			_raidBossAttackUsm = null;
			_raidBossAttackEffectUsm = null;
			_raidBossAttackEffectAllUsm = null;
		}

		//------------------------------------------------------------------
		// オートバトル（BattleCharacterAgentPlayer / BattleCharacterAgentEnemy で使う）
		//------------------------------------------------------------------

		/// <summary>
		/// 行動ゲージがたまるまでの値（素早さ x 秒）
		/// </summary>
		private const float AUTO_BATTLE_ACTION_TIME = 100f;

		/// <summary>
		/// 素早さに応じて行動ゲージをためる。たまったら行動待ちリストに入る
		/// </summary>
		public void TimeCountForAutoBattle()
		{
			// A character with no HP gains no gauge.
			if (_battleParameter._hp <= 0)
			{
				return;
			}
			// Allies use unit_agi and enemies use agi. Each call adds agility x fixedDeltaTime:
			// agi 50 with 0.02 adds 1, so 100 calls fill the gauge.
			_nowActionWaitTime += int.Parse(_unitInfo != null ? _unitInfo.unit_agi : _monsterInfo.agi) * Time.fixedDeltaTime;
			if (_nowActionWaitTime >= AUTO_BATTLE_ACTION_TIME)
			{
				// Any overshoot is dropped, and each fill adds this character to the manager's
				// waiting list once more.
				_nowActionWaitTime = 0f;
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._nowAutoBattleActionCharaList.Add(this);
			}
		}

		/// <summary>
		/// 行動を決めて実行させる（生きている最初の相手に通常攻撃）
		/// </summary>
		public void ThinkAction()
		{
			BattleCharacterManager manager = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance;
			_targetIndexes.Clear();
			// Allies search the enemy list and enemies search the player list. The first one alive
			// becomes the only target, and if none is alive the list stays empty.
			foreach (BattleCharacterBase opponent in (_unitInfo != null) ? manager._enemyObjectList : manager._playerObjectList)
			{
				if (opponent._battleParameter._hp > 0)
				{
					_targetIndexes.Add(opponent.gameObject);
					break;
				}
			}
			_settedCommand = BATTLE_SET_COMMAND.ATTACK;
			// Only this character is queued, as turn 0, before the sequence moves to
			// BATTLE_PREPARE_OBJECT.
			manager._ActionPriorityList.Clear();
			manager._ActionPriorityList.Add(this);
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter = 0;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_OBJECT;
		}
	}
}
