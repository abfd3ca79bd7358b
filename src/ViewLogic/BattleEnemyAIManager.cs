/*
 * Chooses what an enemy does on its turn and whom it targets. SetTargetThinkFromHate fills
 * _targetIndexes with the living player that has the highest hate, breaking ties at random. When
 * not in auto battle, it also picks attack, skill or sub skill. SetTargetThinkEnemyToEnemy reads
 * the command already chosen and, for ally-targeting skills, retargets onto the enemy side. It
 * should therefore run after the hate pass.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ViewLogic
{
	/// <summary>
	/// バトルエネミーAIマネージャー.
	/// </summary>
	public class BattleEnemyAIManager : SingletonMonoBehaviourFast<BattleEnemyAIManager>
	{
		/// <summary>
		/// 敵AI.
		/// </summary>
		public void SetTargetThinkFromHate(BattleCharacterBase enemy)
		{
			// Only players with HP above zero can be targeted; if none are alive, the command
			// becomes NONE and the target list is left empty.
			List<GameObject> tmpList = new List<GameObject>();
			foreach( BattleCharacterBase p in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList ){
				if(p._battleParameter._hp > 0){
					tmpList.Add(p.gameObject);
				}
			}
			
			enemy._targetIndexes.Clear();
			if(tmpList.Count > 0){
				// The strict comparison keeps the first player with the top hate. For hate values
				// [5, 9, 9], highHate ends at 9 with highIndex 1. The starting value of -1 means a
				// hate of 0 still wins.
				int highHate = -1;
				int highIndex = 0;
				for(int i = 0, max = tmpList.Count; i < max ; i++){
					if(highHate < enemy._battleParameter._hate[tmpList[i].GetComponent<BattleCharacterBase>()._battleParameter._ID]){
						highHate = enemy._battleParameter._hate[tmpList[i].GetComponent<BattleCharacterBase>()._battleParameter._ID];
						highIndex = i;
					}
				}
				enemy._targetIndexes.Add(tmpList[highIndex]);
				
				// 同じ値の場合はランダムで選ぶ
				List<GameObject> sameHateList = new List<GameObject>();
				for(int i = 0, max = tmpList.Count; i < max ; i++){
					if(highHate == enemy._battleParameter._hate[tmpList[i].GetComponent<BattleCharacterBase>()._battleParameter._ID]){
						sameHateList.Add(tmpList[i]);
					}
				}
				
				// With two or more players tied at the top, the target becomes one of them chosen
				// uniformly by Random.Range over the tied list.
				if(sameHateList.Count > 1){
					int randomIndex = Random.Range(0,sameHateList.Count);
					
					enemy._targetIndexes.Clear();
					enemy._targetIndexes.Add(sameHateList[randomIndex]);
				}
				
				// 自動戦闘判定 
				if(!SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle){
					Debug.Log ("モンスターの自動行動判定");
					// 通常攻撃
					enemy._settedCommand =  BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK;
					int skillTmp = UnityEngine.Random.Range(0,100);
					// _battleSkillRate acts as a percentage: with a rate of 30, draws 0 to 29 out
					// of 0 to 99 choose a skill.
					if (skillTmp < SingletonMonoBehaviourFast<BattleView>.Instance._battleSkillRate)
					{
						enemy._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.SKILL;
						// スキルはアクティブサブスキルと確率によって分岐をさせる

						if(enemy._monsterInfo.active_sub_skill_id != "0"){
							// A monster whose active_sub_skill_id is not "0" uses its sub skill on
							// 40 of 100 draws and its main skill otherwise.
							skillTmp = UnityEngine.Random.Range(0,100);
							// ★決め打ち
							// アクティブサブスキルの発現確率
							if(skillTmp < 40){
								enemy._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL;
								Debug.Log("Monster Active Sub Skill !!");
							}
							else{
								Debug.Log("Monster Active Skill !!");
							}
						}
						else{
							Debug.Log("Monster Active Skill !!");
						}
					}

					// 万が一のバグよけ、多分ヘルスチェックにはじかれているはず
					if(enemy._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SKILL && enemy._monsterInfo.active_skill_effect_id == null ){
						Debug.Log ("enemyskill is not  regist");
						enemy._settedCommand =  BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK;
					}
					if(enemy._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL && enemy._monsterInfo.active_sub_skill_effect_id == null ){
						Debug.Log ("enemySubskill is not  regist");
						enemy._settedCommand =  BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK;
					}
				}
				// レイドスキルの判定===============================================
				if(enemy._raidBossAttackEffectAllUsm != null && enemy._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK ){
					// ★本来の対象数を作る
					
					tmpList.Clear();
					// A raid boss whose command is still ATTACK hits every living player, so the
					// single hate target is replaced by the full list.
					foreach( BattleCharacterBase p in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList ){
						if(p._battleParameter._hp > 0){
							tmpList.Add(p.gameObject);
						}
					}
					
					enemy._targetIndexes.Clear();
					enemy._targetIndexes = tmpList;
				}
			}else{
				enemy._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.NONE;
			}
		}


		/// <summary>
		/// モンスター同士の判定(モンスターで完結するスキルを使用前に選んでおく)
		/// </summary>
		/// <param name="enemy">Enemy.</param>
		public void SetTargetThinkEnemyToEnemy(BattleCharacterBase enemy)
		{
			// The command must already be set. Only ally-targeted skills, or effect type 1005,
			// retarget here; other skills keep the hate target.
			if(enemy._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SKILL){
				// 仲間定数
				if(enemy._monsterInfo.active_skill_target_type_id == BATTLE_TARGET_TYPE.ALLIANCE
				   || int.Parse(enemy._monsterInfo.active_skill_effect_type_id) == 1005){
					enemy._targetIndexes.Clear();
					// 味方一覧から対象を絞り込む
					List<GameObject> cList = new List<GameObject>();
					foreach( BattleCharacterBase p in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList ){
						// Effect type 1005 also admits monsters at zero HP, so it can pick a
						// fallen ally.
						if(p._battleParameter._hp > 0 || int.Parse(enemy._monsterInfo.active_skill_effect_type_id) == 1005){
							cList.Add(p.gameObject);
						}
					}
					if(cList.Count > 0){
						// The pick is the lowest current/max HP ratio. Because the comparison uses
						// <=, the last of equal ratios wins. For ratios 0.3 and 0.5 it picks the
						// first; if every ratio exceeds 1, index 0 is used.
						float highMonsterHp = 1;
						int highMonsterHpHp = 0;
						for(int i = 0 ; i < cList.Count ; i++){
							// パーセントで判定
							float per = cList[i].GetComponent<BattleCharacterBase>()._battleParameter._hp / float.Parse(cList[i].GetComponent<BattleCharacterBase>()._monsterInfo.hp);
							if(per <= highMonsterHp){
								highMonsterHp = per;
								highMonsterHpHp = i;
							}
						}
						// 対象リストに登録
						enemy._targetIndexes.Add(cList[highMonsterHpHp]);
					}
				}
			}
			
			if(enemy._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL){
				// 仲間定数
				if(enemy._monsterInfo.active_sub_skill_target_type_id == BATTLE_TARGET_TYPE.ALLIANCE
				   || int.Parse(enemy._monsterInfo.active_sub_skill_effect_type_id) == 1005){
					enemy._targetIndexes.Clear();
					// 味方一覧から対象を絞り込む
					List<GameObject> cList = new List<GameObject>();
					foreach( BattleCharacterBase p in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList ){
						if(p._battleParameter._hp > 0 || int.Parse(enemy._monsterInfo.active_sub_skill_effect_type_id) == 1005){
							cList.Add(p.gameObject);
						}
					}
					if(cList.Count > 0){
						float highMonsterHp = 1;
						int highMonsterHpHp = 0;
						for(int i = 0 ; i < cList.Count ; i++){
							// パーセントで判定
							float per = cList[i].GetComponent<BattleCharacterBase>()._battleParameter._hp / float.Parse(cList[i].GetComponent<BattleCharacterBase>()._monsterInfo.hp);
							if(per <= highMonsterHp){
								highMonsterHp = per;
								highMonsterHpHp = i;
							}
						}
						// 対象リストに登録
						enemy._targetIndexes.Add(cList[highMonsterHpHp]);
					}
				}
				
			}
		}
		
	}
}
