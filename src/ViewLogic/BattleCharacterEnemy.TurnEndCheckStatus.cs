/*
 * Runs an enemy's end-of-turn status upkeep, and holds a helper that scales damage by an attribute
 * matchup. While the enemy still has HP, each damage-over-time status (poison, burn, freeze,
 * electric shock) deals at least 1 damage and puts the enemy in its damage state. It also reports
 * the hit to the raid boss tracker during raid battles, picks a finishing player unit once every
 * enemy is down, lengthens the action wait and spawns floating number and label texts. Each listed
 * status then has its turn counter in _battleParameter._statusTurnCount decremented, and its
 * status bit is cleared through StatusChangeNotAnd once the count reaches zero or below.
 */
using System.Xml.Serialization;
using System.Security.Cryptography;
using ButtonManager;
using UnityEngine;
namespace ViewLogic
{
	public partial class BattleCharacterEnemy : BattleCharacterBase { 
		public override void TurnEndCheckStatus()
		{
			Debug.Log ("TurnEndCheckStatus HP:"+_battleParameter._hp+"/"+_battleParameter._ID);
			// HP is checked only once, here, so a later damage status in the same call still runs
			// after an earlier one drops HP to zero. A character already at zero skips everything,
			// including the counter decrements.
			if (_battleParameter._hp > 0) {
				// A key can be present with a count of zero or less; the damage block is then
				// skipped, but the decrement below still runs and the bit is cleared again.
				if(_battleParameter._statusTurnCount.ContainsKey("POISON")){
					if(_battleParameter._statusTurnCount["POISON"] > 0){
						// Damage is _monsterInfo.hp parsed as a float times POISONPARAM as a
						// percentage, truncated. For example, hp "1200" with POISONPARAM 5 gives
						// 1200*0.05 = 60, and hp "150" gives 7.5, which becomes 7. float.Parse
						// throws on a non-numeric string, and a missing POISONPARAM key throws on
						// lookup.
						int poison = (int)(float.Parse(_monsterInfo.hp)*(_battleParameter._statusTurnCount["POISONPARAM"]*0.01f));
						// Small results round down to zero, for example hp "15" at 5 percent gives
						// 0.75, which becomes 0. The clamp makes every tick cost at least 1 HP.
						if(poison < 1){
							poison = 1;
						}
						ChangeHp(-poison);
						ChangeState((int)ENUM_COMMAND_STATE.Damage);
						
						//レイドバトルのみ毒ダメージのダメージパラメータを送る
						if (BattleView._fromRaid) {
							
							// The damage is credited to the local user unless this character is
							// flagged _isFriend, in which case the first friend entry's id is
							// used, so friend_info must hold at least one entry.
							string friend_user_id = string.Empty;
							friend_user_id = Api.RaidBossStartApplication._localData.user_id;
							
							if(_battleParameter._isFriend){
								friend_user_id = Api.RaidBossStartApplication._localData.friend_info[0].user_id;
							}
							
							// The action type is sent as its numeric id in string form, the raid
							// monster id fills both id slots, and the damage goes into the amount
							// slot with 0 after it; the boss info manager then receives the same
							// amount.
							SetBattleStateParameter(friend_user_id , ((int)Api.RaidBattleStateEntity.ACTION_TYPE_ID.POISON).ToString() , Api.RaidBossStartApplication._localData.raid_info.monster_id , Api.RaidBossStartApplication._localData.raid_info.monster_id , poison , 0 );
							SingletonMonoBehaviourFast<BattleRaidBossInfoManager>.Instance.ChangeParameter(poison , true);
							Debug.Log ("毒ダメージうけた　" + poison.ToString());
						}
						
						
						// This scan runs after ChangeHp, so this enemy's reduced HP counts. Only
						// when no enemy in _enemyObjectList has HP left is a finisher considered.
						bool isEndClear = true;
						foreach(BattleCharacterBase obj in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList){
							if(obj._battleParameter._hp > 0){
								isEndClear = false;
								break;
							}
						}
						if(isEndClear){
							// A finishing unit already recorded is kept; otherwise the first
							// living player in _playerObjectList is stored, and none is stored if
							// all players are down.
							if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo == null){
								foreach(BattleCharacterBase obj in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList){
									if(obj._battleParameter._hp > 0){
										SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo = obj._unitInfo;
										break;
									}
								}
							}
						}

						// Adds ten frames' worth of frame time to the wait, about 0.167 seconds at
						// 60 frames per second, so the delay grows with frame time.
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime += Time.deltaTime*10;
						
						//ダメージテキスト
						Vector3 targetPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (gameObject.transform.localPosition);
						// Viewport x runs from 0 to 1. Shifting by 0.5 centres it on 0, and the
						// scale of 280 maps it to UI units: viewport 0.75 becomes 0.25, then 70.
						// Viewport y 0.4 becomes 200 on the next step.
						targetPos.x = targetPos.x - 0.5f;
						targetPos.x = 560 * 0.5f * targetPos.x;
						
						targetPos.y = targetPos.y * 500;
						// A file_id starting with "2" shifts the text 50 units left, and any other
						// shifts it 25, so 70 becomes 20 or 45. Substring throws if file_id is
						// empty.
						if( _monsterInfo.file_id.Substring(0,1) == "2" )
						{
							targetPos.x = targetPos.x - 50;
						}
						else
						{
							targetPos.x = targetPos.x - 25;
						}
						//レイドバトルは中央よせで
						if (BattleView._fromRaid) {
							// Raid battles override both offsets and centre the text horizontally.
							targetPos.x = 0;
						}
						
						// The number text is parented under the battle view object with unit scale
						// before its animation component is added and initialised with the damage
						// value.
						GameObject poisondamageText = new GameObject("poisondamagetext");
						poisondamageText.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						poisondamageText.transform.localScale = new Vector3(1f , 1f , 1f);
						poisondamageText.transform.localPosition = targetPos;
						poisondamageText.AddComponent<BattleDamageTextAnimation>();
						poisondamageText.GetComponent<BattleDamageTextAnimation>().Init(poison.ToString() , 10 , false , null , null , false);
						
						
						// Vector3 is a struct and localPosition was assigned a copy, so raising y
						// here moves only the label, which sits 20 units above the number.
						targetPos.y = targetPos.y + 20;
						GameObject poisontext = new GameObject("poisondamagetext");
						poisontext.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						poisontext.transform.localScale = new Vector3(1f , 1f , 1f);
						poisontext.transform.localPosition = targetPos;
						poisontext.AddComponent<BattleDamageTextAnimation>();
						poisontext.GetComponent<BattleDamageTextAnimation>().Init("POISON" , 10 , false , null , null , false);
						
						if( _monsterInfo.file_id.Substring(0,1) == "2" )
						{
							// The voice cue plays only for file_ids starting with "2", the same
							// ones that got the larger text offset.
							CriSoundEffectManager.unitVoicePlayCue(_monsterInfo.file_id, 5);
						}
					}
					// The decrement runs whether or not damage was dealt this turn. Keys are never
					// removed here, so an expired count keeps going negative and the bit is
					// cleared again each turn.
					if(_battleParameter._statusTurnCount.ContainsKey("POISON")){
						_battleParameter._statusTurnCount["POISON"] -= 1;
						if(_battleParameter._statusTurnCount["POISON"] <= 0){
							StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_POISON);
						}
					}
				}
				if(_battleParameter._statusTurnCount.ContainsKey("BURN")){
					if(_battleParameter._statusTurnCount["BURN"] > 0){
						// Burn takes its base from the stored BURN_DAMAGE entry rather than the
						// monster's hp. For example, BURN_DAMAGE 300 with BURNPARAM 10 gives
						// 300*0.1 = 30, and the result is clamped to at least 1 as with poison.
						int burn = (int)(_battleParameter._statusTurnCount["BURN_DAMAGE"]*(_battleParameter._statusTurnCount["BURNPARAM"]*0.01f));
						if(burn < 1){
							burn = 1;
						}
						ChangeHp(-burn);
						ChangeState((int)ENUM_COMMAND_STATE.Damage);
						
						// The raid report matches poison except for the BURN action type, and no
						// debug line is written.
						if (BattleView._fromRaid) {
							
							string friend_user_id = string.Empty;
							friend_user_id = Api.RaidBossStartApplication._localData.user_id;
							
							if(_battleParameter._isFriend){
								friend_user_id = Api.RaidBossStartApplication._localData.friend_info[0].user_id;
							}
							
							SetBattleStateParameter(friend_user_id , ((int)Api.RaidBattleStateEntity.ACTION_TYPE_ID.BURN).ToString() , Api.RaidBossStartApplication._localData.raid_info.monster_id , Api.RaidBossStartApplication._localData.raid_info.monster_id , burn , 0 );
							SingletonMonoBehaviourFast<BattleRaidBossInfoManager>.Instance.ChangeParameter(burn , true);
						}
						
						
						// This is the same all-enemies-down check and finisher choice as for
						// poison, run after the burn damage.
						bool isEndClear = true;
						foreach(BattleCharacterBase obj in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList){
							if(obj._battleParameter._hp > 0){
								isEndClear = false;
								break;
							}
						}
						if(isEndClear){
							if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo == null){
								foreach(BattleCharacterBase obj in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList){
									if(obj._battleParameter._hp > 0){
										SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo = obj._unitInfo;
										break;
									}
								}
							}
						}

						// The wait extension, text placement and offsets below repeat the poison
						// block, with "BURN" as the label.
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime += Time.deltaTime*10;
						
						//ダメージテキスト
						Vector3 targetPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (gameObject.transform.localPosition);
						targetPos.x = targetPos.x - 0.5f;
						targetPos.x = 560 * 0.5f * targetPos.x;
						
						targetPos.y = targetPos.y * 500;
						if( _monsterInfo.file_id.Substring(0,1) == "2" )
						{
							targetPos.x = targetPos.x - 50;
						}
						else
						{
							targetPos.x = targetPos.x - 25;
						}

						if (BattleView._fromRaid) {
							targetPos.x = 0;
						}
						
						GameObject burndamageText = new GameObject("burndamagetext");
						burndamageText.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						burndamageText.transform.localScale = new Vector3(1f , 1f , 1f);
						burndamageText.transform.localPosition = targetPos;
						burndamageText.AddComponent<BattleDamageTextAnimation>();
						burndamageText.GetComponent<BattleDamageTextAnimation>().Init(burn.ToString() , 10 , false , null , null , false);
						
						
						targetPos.y = targetPos.y + 20;
						GameObject burntext = new GameObject("burndamagetext");
						burntext.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						burntext.transform.localScale = new Vector3(1f , 1f , 1f);
						burntext.transform.localPosition = targetPos;
						burntext.AddComponent<BattleDamageTextAnimation>();
						burntext.GetComponent<BattleDamageTextAnimation>().Init("BURN" , 10 , false , null , null , false);
						
						if( _monsterInfo.file_id.Substring(0,1) == "2" )
						{
							CriSoundEffectManager.unitVoicePlayCue(_monsterInfo.file_id, 5);
						}
					}
					// The burn counter follows the same countdown rule as poison and clears
					// STATUS_BURN once it is zero or below.
					if(_battleParameter._statusTurnCount.ContainsKey("BURN")){
						_battleParameter._statusTurnCount["BURN"] -= 1;
						if(_battleParameter._statusTurnCount["BURN"] <= 0){
							StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_BURN);
						}
					}
				}
				if(_battleParameter._statusTurnCount.ContainsKey("FREEZE")){
					if(_battleParameter._statusTurnCount["FREEZE"] > 0){
						// Freeze uses FREEZE_DAMAGE times FREEZEPARAM as a percentage; for example
						// 200 at 15 gives 30. Values under 1 are raised to 1.
						int freeze = (int)(_battleParameter._statusTurnCount["FREEZE_DAMAGE"]*(_battleParameter._statusTurnCount["FREEZEPARAM"]*0.01f));
						if(freeze < 1){
							freeze = 1;
						}
						ChangeHp(-freeze);
						ChangeState((int)ENUM_COMMAND_STATE.Damage);
						
						if (BattleView._fromRaid) {
							
							string friend_user_id = string.Empty;
							friend_user_id = Api.RaidBossStartApplication._localData.user_id;
							
							if(_battleParameter._isFriend){
								friend_user_id = Api.RaidBossStartApplication._localData.friend_info[0].user_id;
							}
							
							// In raid battles freeze damage is reported under the FROST_BITE
							// action type, not a type named after freeze.
							SetBattleStateParameter(friend_user_id , ((int)Api.RaidBattleStateEntity.ACTION_TYPE_ID.FROST_BITE).ToString() , Api.RaidBossStartApplication._localData.raid_info.monster_id , Api.RaidBossStartApplication._localData.raid_info.monster_id , freeze , 0 );
							SingletonMonoBehaviourFast<BattleRaidBossInfoManager>.Instance.ChangeParameter(freeze , true);
						}
						
						
						// The finisher check is repeated after each damaging status, because any
						// one of them can defeat the last enemy.
						bool isEndClear = true;
						foreach(BattleCharacterBase obj in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList){
							if(obj._battleParameter._hp > 0){
								isEndClear = false;
								break;
							}
						}
						if(isEndClear){
							if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo == null){
								foreach(BattleCharacterBase obj in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList){
									if(obj._battleParameter._hp > 0){
										SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo = obj._unitInfo;
										break;
									}
								}
							}
						}

						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime += Time.deltaTime*10;
						
						//ダメージテキスト
						Vector3 targetPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (gameObject.transform.localPosition);
						targetPos.x = targetPos.x - 0.5f;
						targetPos.x = 560 * 0.5f * targetPos.x;
						
						targetPos.y = targetPos.y * 500;
						if( _monsterInfo.file_id.Substring(0,1) == "2" )
						{
							targetPos.x = targetPos.x - 50;
						}
						else
						{
							targetPos.x = targetPos.x - 25;
						}

						if (BattleView._fromRaid) {
							targetPos.x = 0;
						}
						
						// The freeze texts follow the same placement, with the label "FREEZE".
						GameObject frostdamageText = new GameObject("frostdamagetext");
						frostdamageText.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						frostdamageText.transform.localScale = new Vector3(1f , 1f , 1f);
						frostdamageText.transform.localPosition = targetPos;
						frostdamageText.AddComponent<BattleDamageTextAnimation>();
						frostdamageText.GetComponent<BattleDamageTextAnimation>().Init(freeze.ToString() , 10 , false , null , null , false);
						
						
						targetPos.y = targetPos.y + 20;
						GameObject frosttext = new GameObject("frostdamagetext");
						frosttext.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						frosttext.transform.localScale = new Vector3(1f , 1f , 1f);
						frosttext.transform.localPosition = targetPos;
						frosttext.AddComponent<BattleDamageTextAnimation>();
						frosttext.GetComponent<BattleDamageTextAnimation>().Init("FREEZE" , 10 , false , null , null , false);
						
						if( _monsterInfo.file_id.Substring(0,1) == "2" )
						{
							CriSoundEffectManager.unitVoicePlayCue(_monsterInfo.file_id, 5);
						}
					}
					// The FREEZE count is decremented after the damage, so with a count of 1
					// damage is dealt this turn and the bit is cleared in the same call.
					if(_battleParameter._statusTurnCount.ContainsKey("FREEZE")){
						_battleParameter._statusTurnCount["FREEZE"] -= 1;
						if(_battleParameter._statusTurnCount["FREEZE"] <= 0){
							StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_FREEZE);
						}
					}
				}
				if(_battleParameter._statusTurnCount.ContainsKey("ELECTRIC_SHOCK")){
					if(_battleParameter._statusTurnCount["ELECTRIC_SHOCK"] > 0){
						// Electric shock reads ELECTRIC_DAMAGE and ELECTRIC_SHOCKPARAM, keys whose
						// names differ from the "ELECTRIC_SHOCK" counter key; both must exist once
						// the counter is positive.
						int electricshock = (int)(_battleParameter._statusTurnCount["ELECTRIC_DAMAGE"]*(_battleParameter._statusTurnCount["ELECTRIC_SHOCKPARAM"]*0.01f));
						if(electricshock < 1){
							electricshock = 1;
						}
						ChangeHp(-electricshock);
						ChangeState((int)ENUM_COMMAND_STATE.Damage);
						
						if (BattleView._fromRaid) {
							
							string friend_user_id = string.Empty;
							friend_user_id = Api.RaidBossStartApplication._localData.user_id;
							
							if(_battleParameter._isFriend){
								friend_user_id = Api.RaidBossStartApplication._localData.friend_info[0].user_id;
							}
							
							// The raid report uses the ELECTRIC_SHOCK action type with the same id
							// and amount layout as the other statuses.
							SetBattleStateParameter(friend_user_id , ((int)Api.RaidBattleStateEntity.ACTION_TYPE_ID.ELECTRIC_SHOCK).ToString() , Api.RaidBossStartApplication._localData.raid_info.monster_id , Api.RaidBossStartApplication._localData.raid_info.monster_id , electricshock , 0 );
							SingletonMonoBehaviourFast<BattleRaidBossInfoManager>.Instance.ChangeParameter(electricshock , true);
						}
						
						
						// As above, a finisher is stored only if every enemy is down and none was
						// recorded before.
						bool isEndClear = true;
						foreach(BattleCharacterBase obj in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList){
							if(obj._battleParameter._hp > 0){
								isEndClear = false;
								break;
							}
						}
						if(isEndClear){
							if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo == null){
								foreach(BattleCharacterBase obj in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList){
									if(obj._battleParameter._hp > 0){
										SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo = obj._unitInfo;
										break;
									}
								}
							}
						}

						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime += Time.deltaTime*10;
						
						//ダメージテキスト
						Vector3 targetPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (gameObject.transform.localPosition);
						targetPos.x = targetPos.x - 0.5f;
						targetPos.x = 560 * 0.5f * targetPos.x;
						
						targetPos.y = targetPos.y * 500;
						if( _monsterInfo.file_id.Substring(0,1) == "2" )
						{
							targetPos.x = targetPos.x - 50;
						}
						else
						{
							targetPos.x = targetPos.x - 25;
						}

						if (BattleView._fromRaid) {
							targetPos.x = 0;
						}
						
						// The shock texts use the label "SHOCK", though the status key is
						// "ELECTRIC_SHOCK".
						GameObject shockdamageText = new GameObject("shockdamagetext");
						shockdamageText.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						shockdamageText.transform.localScale = new Vector3(1f , 1f , 1f);
						shockdamageText.transform.localPosition = targetPos;
						shockdamageText.AddComponent<BattleDamageTextAnimation>();
						shockdamageText.GetComponent<BattleDamageTextAnimation>().Init(electricshock.ToString() , 10 , false , null , null , false);
						
						
						targetPos.y = targetPos.y + 20;
						GameObject shocktext = new GameObject("shockdamagetext");
						shocktext.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						shocktext.transform.localScale = new Vector3(1f , 1f , 1f);
						shocktext.transform.localPosition = targetPos;
						shocktext.AddComponent<BattleDamageTextAnimation>();
						shocktext.GetComponent<BattleDamageTextAnimation>().Init("SHOCK" , 10 , false , null , null , false);
						
						if( _monsterInfo.file_id.Substring(0,1) == "2" )
						{
							CriSoundEffectManager.unitVoicePlayCue(_monsterInfo.file_id, 5);
						}
					}
					// This countdown clears STATUS_ELECTRIC_SHOCK at zero, in the same way as the
					// other damage statuses.
					if(_battleParameter._statusTurnCount.ContainsKey("ELECTRIC_SHOCK")){
						_battleParameter._statusTurnCount["ELECTRIC_SHOCK"] -= 1;
						if(_battleParameter._statusTurnCount["ELECTRIC_SHOCK"] <= 0){
							StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_ELECTRIC_SHOCK);
						}
					}
				}
				// Statuses from here on deal no damage and only count down. For example, SWOON at
				// 2 becomes 1 this turn and 0 the next, when the bit is cleared.
				if(_battleParameter._statusTurnCount.ContainsKey("SWOON")){
					_battleParameter._statusTurnCount["SWOON"] -= 1;
					if(_battleParameter._statusTurnCount["SWOON"] <= 0){
						StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_SWOON);
					}
				}
				// Paralyze expires on the same countdown, independent of the damage statuses
				// handled above.
				if(_battleParameter._statusTurnCount.ContainsKey("PARALYZE")){
					_battleParameter._statusTurnCount["PARALYZE"] -= 1;
					if(_battleParameter._statusTurnCount["PARALYZE"] <= 0){
						StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_PARALYZE);
					}
				}
				// Stat raises expire the same way. Because the key stays in the dictionary, each
				// later call decrements it further below zero and calls StatusChangeNotAnd again.
				if(_battleParameter._statusTurnCount.ContainsKey("ATTACK_UP")){
					_battleParameter._statusTurnCount["ATTACK_UP"] -= 1;
					if(_battleParameter._statusTurnCount["ATTACK_UP"] <= 0){
						StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_ATTACK_UP);
					}
				}
				// The defence raise uses its own counter and bit, so each buff expires on its own
				// schedule.
				if(_battleParameter._statusTurnCount.ContainsKey("DEFENCE_UP")){
					_battleParameter._statusTurnCount["DEFENCE_UP"] -= 1;
					if(_battleParameter._statusTurnCount["DEFENCE_UP"] <= 0){
						StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_DEFENCE_UP);
					}
				}
				if(_battleParameter._statusTurnCount.ContainsKey("AGILITY_UP")){
					_battleParameter._statusTurnCount["AGILITY_UP"] -= 1;
					if(_battleParameter._statusTurnCount["AGILITY_UP"] <= 0){
						StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_AGILITY_UP);
					}
				}
				// The magic raise has its own counter and expires the same way.
				if(_battleParameter._statusTurnCount.ContainsKey("MAGIC_UP")){
					_battleParameter._statusTurnCount["MAGIC_UP"] -= 1;
					if(_battleParameter._statusTurnCount["MAGIC_UP"] <= 0){
						StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_MAGIC_UP);
					}
				}
				// Stat reductions mirror the raises: one key and one bit each, cleared when the
				// count is zero or below.
				if(_battleParameter._statusTurnCount.ContainsKey("ATTACK_DOWN")){
					_battleParameter._statusTurnCount["ATTACK_DOWN"] -= 1;
					if(_battleParameter._statusTurnCount["ATTACK_DOWN"] <= 0){
						StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_ATTACK_DOWN);
					}
				}
				if(_battleParameter._statusTurnCount.ContainsKey("DEFENCE_DOWN")){
					_battleParameter._statusTurnCount["DEFENCE_DOWN"] -= 1;
					if(_battleParameter._statusTurnCount["DEFENCE_DOWN"] <= 0){
						StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_DEFENCE_DOWN);
					}
				}
				// The agility reduction counts down in the same way as the other stat reductions.
				if(_battleParameter._statusTurnCount.ContainsKey("AGILITY_DOWN")){
					_battleParameter._statusTurnCount["AGILITY_DOWN"] -= 1;
					if(_battleParameter._statusTurnCount["AGILITY_DOWN"] <= 0){
						StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_AGILITY_DOWN);
					}
				}
				// This is the last countdown; the checks run in a fixed order, but none depends on
				// another's result.
				if(_battleParameter._statusTurnCount.ContainsKey("MAGIC_DOWN")){
					_battleParameter._statusTurnCount["MAGIC_DOWN"] -= 1;
					if(_battleParameter._statusTurnCount["MAGIC_DOWN"] <= 0){
						StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_MAGIC_DOWN);
					}
				}
			}
		}

		/// <summary>
		/// Returns damege scaled by a multiplier chosen from the pair of attribute codes "2", "3"
		/// and "4". Attacker "2" gets 1.5 against "4", attacker "3" gets 1.5 against "2" and
		/// attacker "4" gets 1.5 against "3"; each reversed pair gets 0.5. Equal codes and any
		/// other code get 1.0. For example, 100 damage from "3" against "2" returns 150.
		/// </summary>
		int EffectSkillAttribute (string myAttributeId , string monsterAttributeId, int damege)
		{
			// ターン終了時の相性計算
			float attributeChange = 1f;
			if (myAttributeId == "2" )
			{
				//		火
				if (monsterAttributeId == "2" )
				{
					//		火
					attributeChange = 1.0f;
				} else if (monsterAttributeId == "3" )
				{
					//		草
					attributeChange = 0.5f;
				} else if (monsterAttributeId == "4" )
				{
					//		水
					attributeChange = 1.5f;
				} else
				{
					//		属性なし
					attributeChange = 1.0f;
				}
			} else if (myAttributeId == "3" )
			{
				//		草
				if (monsterAttributeId == "2" )
				{
					//		火
					attributeChange = 1.5f;
				} else if (monsterAttributeId == "3" )
				{
					//		草
					attributeChange = 1.0f;
				} else if (monsterAttributeId == "4" )
				{
					//		水
					attributeChange = 0.5f;
				} else
				{
					//		属性なし
					attributeChange = 1.0f;
				}
			} else if (myAttributeId == "4" )
			{
				//		水
				if (monsterAttributeId == "2" )
				{
					//		火
					attributeChange = 0.5f;
				} else if (monsterAttributeId == "3" )
				{
					//		草
					attributeChange = 1.5f;
				} else if (monsterAttributeId == "4" )
				{
					//		水
					attributeChange = 1.0f;
				} else
				{
					//		属性なし
					attributeChange = 1.0f;
				}
			} else
			{
				// Any attacker code outside the three handled ones, null included, leaves damage
				// unchanged.
				attributeChange = 1.0f;
			}

			// The cast truncates toward zero, so 7 damage at 0.5 returns 3 and 5 at 1.5 returns 7.
			return (int)(attributeChange*damege);
		}

	}
}
