/*
 * Shows floating damage numbers for a multi-hit skill in step with the first video player in
 * _playManaPlayerList. The clip's length is split into _comboAttack equal slices. Each call emits
 * the hits whose slices have passed since the previous call, using _comboTime as the last hit
 * index reached. Non-final hits become animated text objects under BattleView, while each target's
 * final hit is queued in _attackValueList and _attackCharaList.
 */
using UnityEngine;
using System.Linq;

namespace ViewLogic
{
	public partial class BattleCharacterPlayer : BattleCharacterBase
	{
		public override void ShowComboSkillDamage()
		{
			if (this._playManaPlayerList.Count > 0){
				// Example: 300 total frames with GetFrameRate 30000 gives 300 / 30 = 10; with
				// _comboAttack of 5, each hit slice is 2.
				float cutFrame = (float)this._playManaPlayerList[0].GetTotalFrames() / (this._playManaPlayerList[0].GetFrameRate()/1000.0f);
				cutFrame = cutFrame / (float)this._comboAttack;
				float nowTime = this._playManaPlayerList[0].GetTime() * 0.000001f;
				int nowCombo = 0;
				// Truncation: nowTime 4.5 with slice 2 gives 2, so hits 0 and 1 are due.
				nowCombo = (int)(nowTime / cutFrame);

				int befCombo = (int)this._comboTime;
				for (int i = 0 , c = this._skillDamageList.Count ; i < c ; i++ ){
					// Emits hit indices befCombo through nowCombo-1; the loop does nothing when no
					// new slice has passed.
					for (int d = 0; d < nowCombo - befCombo ; d++) {
						if (befCombo + d >= this._skillDamageList [i].Count) {
							continue;
						}
						Vector3 damagePos = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera ().WorldToViewportPoint (this._skillDamageCharaList [i].transform.localPosition);
						damagePos.x = damagePos.x - 0.5f;
						// Centres the viewport x and scales it, so viewport x 0.75 becomes 70.
						damagePos.x = 280.0f * damagePos.x;
						damagePos.y = damagePos.y * 500.0f;
						if (this._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SKILL
						    && this._unitInfo.active_skill_target_type_id == BATTLE_TARGET_TYPE.ALLIANCE) {
							damagePos.x = damagePos.x + 30f;
						} else if (this._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL
						           && this._unitInfo.active_sub_skill_target_type_id == BATTLE_TARGET_TYPE.ALLIANCE) {
							damagePos.x = damagePos.x + 30f;
						}

						// Only the last hit index, _comboAttack-1, is deferred instead of drawn.
						if (befCombo + d != this._comboAttack-1) {
							damagePos.y += (25-Random.Range (0, 50));
							damagePos.x += (30-Random.Range (0, 50));
							if (this._skillDamageCharaList [i].GetComponent<BattleCharacterBase>()._unitInfo != null) {
								damagePos.x += 20f;
							} else {
								damagePos.x -= 30f;
							}
							GameObject obj = new GameObject ("skilldamagetext");
							obj.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;
							obj.transform.localScale = new Vector3 (1f, 1f, 1f);
							obj.transform.localPosition = damagePos;
							obj.AddComponent<BattleDamageTextAnimation> ();
							// Effect type 1003 uses size 12 with different flags; other effect
							// types use size 8.
							if (this._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SKILL
							    && int.Parse (this._unitInfo.active_skill_effect_type_id) == 1003) {
								obj.GetComponent<BattleDamageTextAnimation> ().Init (this._skillDamageList [i] [befCombo + d].ToString (), 12, false, this, this._skillDamageCharaList [i], true, -1);
							} else if (this._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL
							           && int.Parse (this._unitInfo.active_sub_skill_effect_type_id) == 1003) {
								obj.GetComponent<BattleDamageTextAnimation> ().Init (this._skillDamageList [i] [befCombo + d].ToString (), 12, false, this, this._skillDamageCharaList [i], true, -1);
							} else {
								obj.GetComponent<BattleDamageTextAnimation> ().Init (this._skillDamageList [i] [befCombo + d].ToString (), 8, true, this, this._skillDamageCharaList [i], false, -1);
							}
						} else {
							this._attackValueList.Add (this._skillDamageList [i] [befCombo + d]);
							this._attackCharaList.Add (this._skillDamageCharaList [i]);
						}
						
						// This runs only after a hit is handled, so _comboTime stays unchanged
						// when every target's list is too short.
						this._comboTime = nowCombo;
					}
				}
			}
		}
	}
}
