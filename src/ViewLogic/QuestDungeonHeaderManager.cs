/*
 * Keeps the party's HP and SP between dungeon steps and shows them as header icons. Init either
 * takes over the list already held by QuestDungeonView or builds one from the quest data. It then
 * creates one small icon per slot in list order, plus a larger hero icon when character data
 * exists. ChangeUnitListHP and ChangeUnitListSP index the icon list by the party list's positions,
 * so Init must run first and both lists must keep the same order.
 */
using System.Collections.Generic;
using Api;
using UnityEngine;

namespace ViewLogic
{
	/// <summary>
	/// ダンジョンのヘッダー。パーティ（デッキ、フレンドの順。先頭のユニットが主人公の値も持つ）の
	/// HP・SPを持ってアイコンに出す。戦闘へ進むときは _playerParameterList をそのまま
	/// QuestDungeonView._parameterBackup に渡し、戦闘から戻るとそれを引き継ぐ
	/// </summary>
	public class QuestDungeonHeaderManager : MonoBehaviour
	{
		public List<QuestDungeonView.ParameterBackUp> _playerParameterList;

		private List<BattleUnitHeaderStatusIcon> _unitIconList = new List<BattleUnitHeaderStatusIcon>();
		private BattleUnitHeaderStatusIcon _heroIcon;
		private BattleCharacterBase.HeroBattleParameter _heroMax;	// 主人公の最大値

		public void Init()
		{
			QuestDungeonEntity.QuestDungeon data = QuestDungeonViewManager.QuestDungeonLocalData;
			// When a backup exists this is the same list object, so later HP and SP changes write
			// straight into QuestDungeonView._parameterBackup.
			_playerParameterList = QuestDungeonView._parameterBackup;
			if (_playerParameterList == null)
			{
				// クエスト開始時：デッキとフレンドの初期値（戦闘の初期化と同じ値）
				_playerParameterList = new List<QuestDungeonView.ParameterBackUp>();
				// Only the first deck is read; each detail adds one slot from its first unit,
				// weapon and aura entry.
				foreach (QuestDungeonEntity.DeckDetail detail in data.deck_info[0].deck_detail)
				{
					AddParameter(detail.unit_info[0], detail.weapon_info[0], detail.aura_info[0]);
				}
				if (data.friend_info != null)
				{
					AddParameter(data.friend_info[0].unit_info[0], data.friend_info[0].weapon_info[0], data.friend_info[0].aura_info[0]);
				}
				// Slot 0 is the leader and also carries the hero's values, so the deck needs at
				// least one detail.
				_playerParameterList[0]._battleParameter._isUnitLeader = true;
				// HeroParameter reads slot 0's style type, so it must come after the slots are
				// added; without character data a default hero object is stored.
				_playerParameterList[0]._heroBattleParameter = (data.chara_info != null) ? HeroParameter() : new BattleCharacterBase.HeroBattleParameter();
			}

			// The maxima are recomputed from quest data even when current values come from a
			// backup; null means no hero, and _heroIcon then stays null too.
			_heroMax = (data.chara_info != null) ? HeroParameter() : null;

			// 主人公がいればその枠(-108)を空けて並べる
			int x = (data.chara_info != null) ? -53 : -108;
			// Icons step 55 apart: with a hero the units sit at -53, 2, 57 and on, beside the hero
			// at -108; without one they start at -108.
			foreach (QuestDungeonView.ParameterBackUp parameter in _playerParameterList)
			{
				_unitIconList.Add(CreateIcon(parameter._battleParameter._hp, parameter._unitInfo, "", x, 0.75f));
				x += 55;
			}
			if (data.chara_info != null)
			{
				// The hero icon shows slot 0's unit info, with one of two fixed ids chosen by
				// whether the character id is "1".
				string heroID = (data.chara_info[0].chara_id == "1") ? "1100020" : "1100030";
				_heroIcon = CreateIcon(_playerParameterList[0]._heroBattleParameter._hp, _playerParameterList[0]._unitInfo, heroID, -108, BattleTypeConstFloats.HEADER_ICON_SIZE);
			}
			// A rate of zero adds nothing, so these calls only draw the starting bars.
			ChangeUnitListHP(0);
			ChangeUnitListSP(0);
		}

		/// <summary>
		/// HP回復：生きているユニットと主人公の最大HPの recoveryRate ％を回復する
		/// </summary>
		public void ChangeUnitListHP(int recoveryRate)
		{
			for (int i = 0; i < _playerParameterList.Count; i++)
			{
				BattleCharacterBase.BattleParameter parameter = _playerParameterList[i]._battleParameter;
				int max = int.Parse(_playerParameterList[i]._unitInfo.unit_hp);
				parameter._hp = Recover(parameter._hp, max, recoveryRate);
				// The icon gets the fraction of the maximum, e.g. 30 of 120 gives 0.25, while
				// _hpChangeValue keeps the absolute HP.
				_unitIconList[i].ChangeHeaderIconHP(parameter._hp / (float)max);
				_unitIconList[i]._hpChangeValue = parameter._hp;
			}
			if (_heroIcon != null)
			{
				BattleCharacterBase.HeroBattleParameter hero = _playerParameterList[0]._heroBattleParameter;
				hero._hp = Recover(hero._hp, _heroMax._hp, recoveryRate);
				_heroIcon.ChangeHeaderIconHP(hero._hp / (float)_heroMax._hp);
				_heroIcon._hpChangeValue = hero._hp;
			}
		}

		/// <summary>
		/// SP回復：生きているユニットと主人公の最大SPの recoveryRate ％を回復する
		/// </summary>
		public void ChangeUnitListSP(int recoveryRate)
		{
			for (int i = 0; i < _playerParameterList.Count; i++)
			{
				BattleCharacterBase.BattleParameter parameter = _playerParameterList[i]._battleParameter;
				int max = int.Parse(_playerParameterList[i]._unitInfo.unit_sp);
				// A fallen unit keeps its SP; Recover also leaves an SP of zero unchanged.
				if (parameter._hp > 0)
				{
					parameter._sp = Recover(parameter._sp, max, recoveryRate);
				}
				_unitIconList[i].ChangeHeaderIconSP(parameter._sp / (float)max);
			}
			if (_heroIcon != null)
			{
				BattleCharacterBase.HeroBattleParameter hero = _playerParameterList[0]._heroBattleParameter;
				if (hero._hp > 0)
				{
					hero._sp = Recover(hero._sp, _heroMax._sp, recoveryRate);
				}
				_heroIcon.ChangeHeaderIconSP(hero._sp / (float)_heroMax._sp);
			}
		}

		private void AddParameter(QuestDungeonEntity.UnitInfo unitInfo, QuestDungeonEntity.WeaponInfo weaponInfo, QuestDungeonEntity.AuraInfo auraInfo)
		{
			QuestDungeonView.ParameterBackUp parameter = new QuestDungeonView.ParameterBackUp();
			parameter._unitInfo = unitInfo;
			parameter._weaponInfo = weaponInfo;
			parameter._auraInfo = auraInfo;
			parameter._battleParameter = new BattleCharacterBase.BattleParameter();
			// The slot number is the count before adding, so slots run 0, 1, 2 in the order added,
			// with the friend last.
			parameter._battleParameter._ID = _playerParameterList.Count;	// パーティの枠番号（戦闘のキャラの番号）
			parameter._battleParameter._hp = int.Parse(unitInfo.unit_hp);
			parameter._battleParameter._sp = int.Parse(unitInfo.unit_sp);
			parameter._battleParameter._Critical = BattleTypeConstFloats.UNIT_CRITICAL_RATE;
			parameter._battleParameter._attackCombo = 1;
			parameter._battleParameter._attackRange = BATTLE_ATTACK_TARGET_RANGE_BIT.ONE;
			_playerParameterList.Add(parameter);
		}

		// 倒れている(HP0)ものは回復しない
		private static int Recover(int value, int max, int recoveryRate)
		{
			// Integer arithmetic: max 120 at rate 25 adds 30, so 100 is capped at 120; max 57 at
			// rate 10 adds 5 because the division truncates.
			return (value > 0) ? Mathf.Min(value + max * recoveryRate / 100, max) : value;
		}

		// 主人公の値：キャラの値＋先頭ユニットのスタイルの値（戦闘の初期化と同じ）
		private BattleCharacterBase.HeroBattleParameter HeroParameter()
		{
			QuestDungeonEntity.CharaInfo chara = QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0];
			// With no style matching slot 0's type id, Find gives null and only the character's
			// own values count.
			QuestDungeonEntity.StyleStatus style = QuestDungeonViewManager.QuestDungeonLocalData.style_status.Find(s => s.style_type_id == _playerParameterList[0]._unitInfo.style_type_id);
			BattleCharacterBase.HeroBattleParameter hero = new BattleCharacterBase.HeroBattleParameter();
			hero._chara_id = int.Parse(chara.chara_id);
			hero._lv = int.Parse(chara.lv);
			hero._hp = int.Parse(chara.hp) + (style != null ? int.Parse(style.hp) : 0);
			hero._sp = int.Parse(chara.sp) + (style != null ? int.Parse(style.sp) : 0);
			hero._atk = int.Parse(chara.atk) + (style != null ? int.Parse(style.atk) : 0);
			hero._def = int.Parse(chara.def) + (style != null ? int.Parse(style.def) : 0);
			hero._agi = int.Parse(chara.agi) + (style != null ? int.Parse(style.agi) : 0);
			hero._mag = int.Parse(chara.mag) + (style != null ? int.Parse(style.mag) : 0);
			return hero;
		}

		private BattleUnitHeaderStatusIcon CreateIcon(int hp, QuestDungeonEntity.UnitInfo unitInfo, string heroID, int x, float scale)
		{
			// The parent is set before scale and position, so both are local to the header, at a
			// fixed height of 220.
			GameObject icon = Instantiate(Resources.Load("Prefab/UseBasePrefab/42_BattleUnitHeaderStatusIcon")) as GameObject;
			icon.GetComponent<BattleUnitHeaderStatusIcon>().Init(hp.ToString(), unitInfo, QuestDungeonViewManager.QuestDungeonLocalData.contents_list, heroID);
			icon.transform.parent = this.gameObject.transform;
			icon.transform.localScale = new Vector3(scale, scale, 1);
			icon.transform.localPosition = new Vector3(x, 220, 0);
			return icon.GetComponent<BattleUnitHeaderStatusIcon>();
		}
	}
}
