/*
 * Runs the end-of-turn status tick for a player battle character: damage-over-time ailments hurt
 * the character, and every timed status counts down and is cleared when its count runs out. There
 * are two passes over the same set of statuses. The hero pass reads `_heroParameter` and runs only
 * when `_isHero` is set. The battle-unit pass reads `_battleParameter` and runs for any character
 * still alive, so a hero can go through both. Each ticking ailment changes HP, plays a voice cue,
 * lengthens the shared action wait in `BattleSequenceControl`, and spawns two floating labels
 * under the battle view: the damage number and the status name.
 */
namespace ViewLogic
{
	using System.Collections.Generic;
	using ButtonManager;
	using UnityEngine;

	public partial class BattleCharacterPlayer : BattleCharacterBase
	{
		/// <summary>
		/// Overrides the base turn-end hook. Both passes are self-contained, and the hero pass runs
		/// first. Statuses are handled in a fixed order inside each pass: the four damage ailments,
		/// then the flag-only statuses. When several ailments are active in one turn, their damage
		/// and popups therefore happen one after another in that order.
		/// </summary>
		public override void TurnEndCheckStatus()
		{
			// The HP check happens once, before any status is processed. If poison brings the hero
			// to zero, the burn, freeze and shock ticks that follow still run in this same pass.
			if (this._isHero && this._heroParameter._hp > 0)
			{
				// Each status keeps its remaining turns in `_statusTurnCount` under its own key.
				// Parameter values such as POISONPARAM share the same dictionary under separate
				// keys.
				if (this._heroParameter._statusTurnCount.ContainsKey("POISON"))
				{
					// Damage is applied only while turns remain. The countdown block below runs
					// even when the count is already zero or negative.
					if (this._heroParameter._statusTurnCount["POISON"] > 0)
					{
						// Poison scales with the hero's max HP, parsed from the string `hp` of the
						// first `chara_info` entry. POISONPARAM is a percentage. For example, hp
						// "1200" with POISONPARAM 5 gives 1200 * 0.05 = 60. The int cast truncates
						// toward zero, so 1210 * 0.05 = 60.5 becomes 60. POISONPARAM is read
						// without a ContainsKey check, so it is expected to exist whenever POISON
						// does.
						int num = (int)(float.Parse(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].hp) * ((float)this._heroParameter._statusTurnCount["POISONPARAM"] * 0.01f));
						// Small max HP or a tiny percentage could truncate to 0. The floor of 1
						// makes sure every active tick deals damage. For example, hp "15" with
						// POISONPARAM 5 gives 0.75, which becomes 0 and then 1.
						if (num < 1)
						{
							num = 1;
						}
						// Guard is dropped before the damage is applied, so the status tick is
						// never reduced by a guard left over from this turn.
						this._isGuard = false;
						// The amount is negated because `ChangeHp` takes a signed change. The hero
						// pass passes false as the second argument, and the battle-unit pass
						// passes true. The other flags match in every tick.
						this.ChangeHp(-num, false, 0, true, false, false, false);
						this.ChangeState(2);
						string cuename;
						// The cue is picked by comparing `chara_id` against the text "1". Any
						// other id, including an unparsable one, gets the second cue.
						if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
						{
							cuename = "1100020";
						}
						else
						{
							cuename = "1100030";
						}
						// The hero cues are fixed strings. The unit pass passes `unit_id` as the
						// cue name instead.
						CriSoundEffectManager.unitVoicePlayCue(cuename, 5);
						// Each ticking ailment lengthens the shared wait by ten frames' worth of
						// time. At 60 fps that is about 10 * 0.0167 ≈ 0.17 s. With poison and burn
						// both active, the wait grows twice.
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime += Time.deltaTime * 10f;
						// Maps the character to viewport space, where x and y run 0 to 1 across
						// the camera view. Note that `localPosition` is passed, not the world
						// position.
						Vector3 vector = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						// Converts the viewport point to the battle view's local coordinates. x is
						// centred by subtracting 0.5, scaled by 280 and shifted right by 50, and y
						// is scaled by 500. For example, viewport (0.5, 0.4) becomes (50, 200).
						vector.x -= 0.5f;
						vector.x *= 280f;
						vector.y *= 500f;
						vector.x += 50f;
						// A fresh GameObject is made for each popup and parented under the battle
						// view, so the label moves with that view. The unit scale stops it from
						// inheriting an odd size.
						GameObject gameObject = new GameObject("poisondamagetext");
						gameObject.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject.transform.localPosition = vector;
						gameObject.AddComponent<BattleDamageTextAnimation>();
						// The first popup shows the number that was actually applied, after
						// truncation and the floor of 1.
						gameObject.GetComponent<BattleDamageTextAnimation>().Init(num.ToString(), 10, false, null, null, false, -1);
						// The position is computed again from the camera, not reused, because
						// `vector` was already changed in place by the steps above.
						vector = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector.x -= 0.5f;
						vector.x *= 280f;
						vector.y *= 500f;
						vector.x += 50f;
						// The status label sits 20 units above the number. With the earlier
						// example, the number lands at (50, 200) and the label at (50, 220).
						vector.y += 20f;
						GameObject gameObject2 = new GameObject("poisondamagetext");
						gameObject2.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject2.transform.localPosition = vector;
						gameObject2.AddComponent<BattleDamageTextAnimation>();
						// The label text is a fixed word and does not always match the key. Freeze
						// shows "FREEZE" from a "frostdamagetext" object, and electric shock shows
						// "SHOCK".
						gameObject2.GetComponent<BattleDamageTextAnimation>().Init("POISON", 10, false, null, null, false, -1);
					}
					// Repeats the key check from the enclosing block. The countdown runs whether
					// or not damage was dealt this turn.
					if (this._heroParameter._statusTurnCount.ContainsKey("POISON"))
					{
						// One turn is used up. A count that was already 0 drops to -1 and passes
						// through the clear call again.
						this._heroParameter._statusTurnCount["POISON"] -= 1;
						if (this._heroParameter._statusTurnCount["POISON"] <= 0)
						{
							// Each status clears its own single bit through `StatusChangeNotAnd`.
							// The values run 1, 2, 4 up to 8192 across the fourteen statuses. The
							// second argument is true in the hero pass and false in the
							// battle-unit pass.
							this.StatusChangeNotAnd(1U, true);
						}
					}
				}
				// Burn does not scale from max HP like poison. It multiplies a stored base,
				// BURN_DAMAGE, by the percentage in BURNPARAM. Both keys are read without their
				// own ContainsKey checks.
				if (this._heroParameter._statusTurnCount.ContainsKey("BURN"))
				{
					if (this._heroParameter._statusTurnCount["BURN"] > 0)
					{
						// Example: BURN_DAMAGE 300 with BURNPARAM 10 gives 300 * 0.1 = 30. With
						// BURN_DAMAGE 8 and BURNPARAM 10 it gives 0.8, which truncates to 0 and is
						// then raised to 1.
						int num = (int)((float)this._heroParameter._statusTurnCount["BURN_DAMAGE"] * ((float)this._heroParameter._statusTurnCount["BURNPARAM"] * 0.01f));
						if (num < 1)
						{
							num = 1;
						}
						this._isGuard = false;
						this.ChangeHp(-num, false, 0, true, false, false, false);
						this.ChangeState(2);
						string cuename2;
						if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
						{
							cuename2 = "1100020";
						}
						else
						{
							cuename2 = "1100030";
						}
						CriSoundEffectManager.unitVoicePlayCue(cuename2, 5);
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime += Time.deltaTime * 10f;
						// The popup placement is the same as for poison: the number at the mapped
						// position and the label 20 units higher.
						Vector3 vector2 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector2.x -= 0.5f;
						vector2.x *= 280f;
						vector2.y *= 500f;
						vector2.x += 50f;
						GameObject gameObject3 = new GameObject("burndamagetext");
						gameObject3.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject3.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject3.transform.localPosition = vector2;
						gameObject3.AddComponent<BattleDamageTextAnimation>();
						gameObject3.GetComponent<BattleDamageTextAnimation>().Init(num.ToString(), 10, false, null, null, false, -1);
						vector2 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector2.x -= 0.5f;
						vector2.x *= 280f;
						vector2.y *= 500f;
						vector2.x += 50f;
						vector2.y += 20f;
						GameObject gameObject4 = new GameObject("burndamagetext");
						gameObject4.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject4.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject4.transform.localPosition = vector2;
						gameObject4.AddComponent<BattleDamageTextAnimation>();
						gameObject4.GetComponent<BattleDamageTextAnimation>().Init("BURN", 10, false, null, null, false, -1);
					}
					if (this._heroParameter._statusTurnCount.ContainsKey("BURN"))
					{
						this._heroParameter._statusTurnCount["BURN"] -= 1;
						if (this._heroParameter._statusTurnCount["BURN"] <= 0)
						{
							this.StatusChangeNotAnd(2U, true);
						}
					}
				}
				// Freeze follows the burn formula, using FREEZE_DAMAGE times FREEZEPARAM percent,
				// with the same floor of 1, voice, wait and two popups.
				if (this._heroParameter._statusTurnCount.ContainsKey("FREEZE"))
				{
					if (this._heroParameter._statusTurnCount["FREEZE"] > 0)
					{
						// Example: FREEZE_DAMAGE 250 and FREEZEPARAM 20 give 250 * 0.2 = 50
						// damage.
						int num = (int)((float)this._heroParameter._statusTurnCount["FREEZE_DAMAGE"] * ((float)this._heroParameter._statusTurnCount["FREEZEPARAM"] * 0.01f));
						if (num < 1)
						{
							num = 1;
						}
						this._isGuard = false;
						this.ChangeHp(-num, false, 0, true, false, false, false);
						this.ChangeState(2);
						string cuename3;
						if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
						{
							cuename3 = "1100020";
						}
						else
						{
							cuename3 = "1100030";
						}
						CriSoundEffectManager.unitVoicePlayCue(cuename3, 5);
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime += Time.deltaTime * 10f;
						Vector3 vector3 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector3.x -= 0.5f;
						vector3.x *= 280f;
						vector3.y *= 500f;
						vector3.x += 50f;
						GameObject gameObject5 = new GameObject("frostdamagetext");
						gameObject5.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject5.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject5.transform.localPosition = vector3;
						gameObject5.AddComponent<BattleDamageTextAnimation>();
						gameObject5.GetComponent<BattleDamageTextAnimation>().Init(num.ToString(), 10, false, null, null, false, -1);
						vector3 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector3.x -= 0.5f;
						vector3.x *= 280f;
						vector3.y *= 500f;
						vector3.x += 50f;
						vector3.y += 20f;
						GameObject gameObject6 = new GameObject("frostdamagetext");
						gameObject6.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject6.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject6.transform.localPosition = vector3;
						gameObject6.AddComponent<BattleDamageTextAnimation>();
						gameObject6.GetComponent<BattleDamageTextAnimation>().Init("FREEZE", 10, false, null, null, false, -1);
					}
					if (this._heroParameter._statusTurnCount.ContainsKey("FREEZE"))
					{
						this._heroParameter._statusTurnCount["FREEZE"] -= 1;
						if (this._heroParameter._statusTurnCount["FREEZE"] <= 0)
						{
							// Clears the freeze bit, 4, in the hero's status flags once the count
							// reaches zero.
							this.StatusChangeNotAnd(4U, true);
						}
					}
				}
				// Shock is the one ailment whose keys do not all share a prefix. The turn count is
				// under ELECTRIC_SHOCK, the base under ELECTRIC_DAMAGE and the percentage under
				// ELECTRIC_SHOCKPARAM.
				if (this._heroParameter._statusTurnCount.ContainsKey("ELECTRIC_SHOCK"))
				{
					if (this._heroParameter._statusTurnCount["ELECTRIC_SHOCK"] > 0)
					{
						// Example: ELECTRIC_DAMAGE 400 and ELECTRIC_SHOCKPARAM 15 give 400 * 0.15
						// = 60 damage.
						int num = (int)((float)this._heroParameter._statusTurnCount["ELECTRIC_DAMAGE"] * ((float)this._heroParameter._statusTurnCount["ELECTRIC_SHOCKPARAM"] * 0.01f));
						if (num < 1)
						{
							num = 1;
						}
						this._isGuard = false;
						this.ChangeHp(-num, false, 0, true, false, false, false);
						this.ChangeState(2);
						string cuename4;
						if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
						{
							cuename4 = "1100020";
						}
						else
						{
							cuename4 = "1100030";
						}
						CriSoundEffectManager.unitVoicePlayCue(cuename4, 5);
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime += Time.deltaTime * 10f;
						Vector3 vector4 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector4.x -= 0.5f;
						vector4.x *= 280f;
						vector4.y *= 500f;
						vector4.x += 50f;
						GameObject gameObject7 = new GameObject("shockdamagetext");
						gameObject7.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject7.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject7.transform.localPosition = vector4;
						gameObject7.AddComponent<BattleDamageTextAnimation>();
						gameObject7.GetComponent<BattleDamageTextAnimation>().Init(num.ToString(), 10, false, null, null, false, -1);
						vector4 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector4.x -= 0.5f;
						vector4.x *= 280f;
						vector4.y *= 500f;
						vector4.x += 50f;
						vector4.y += 20f;
						GameObject gameObject8 = new GameObject("shockdamagetext");
						gameObject8.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject8.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject8.transform.localPosition = vector4;
						gameObject8.AddComponent<BattleDamageTextAnimation>();
						gameObject8.GetComponent<BattleDamageTextAnimation>().Init("SHOCK", 10, false, null, null, false, -1);
					}
					if (this._heroParameter._statusTurnCount.ContainsKey("ELECTRIC_SHOCK"))
					{
						this._heroParameter._statusTurnCount["ELECTRIC_SHOCK"] -= 1;
						if (this._heroParameter._statusTurnCount["ELECTRIC_SHOCK"] <= 0)
						{
							this.StatusChangeNotAnd(8U, true);
						}
					}
				}
				// From here on, statuses have no per-turn effect in this method. They only count
				// down and clear their bit when the count reaches zero or below.
				if (this._heroParameter._statusTurnCount.ContainsKey("SWOON"))
				{
					this._heroParameter._statusTurnCount["SWOON"] -= 1;
					if (this._heroParameter._statusTurnCount["SWOON"] <= 0)
					{
						this.StatusChangeNotAnd(16U, true);
					}
				}
				if (this._heroParameter._statusTurnCount.ContainsKey("PARALYZE"))
				{
					this._heroParameter._statusTurnCount["PARALYZE"] -= 1;
					if (this._heroParameter._statusTurnCount["PARALYZE"] <= 0)
					{
						this.StatusChangeNotAnd(32U, true);
					}
				}
				// The structure is the same as the other buffs, except for the reset below.
				if (this._heroParameter._statusTurnCount.ContainsKey("ATTACK_UP"))
				{
					this._heroParameter._statusTurnCount["ATTACK_UP"] -= 1;
					if (this._heroParameter._statusTurnCount["ATTACK_UP"] <= 0)
					{
						// Only ATTACK_UP in the hero pass pins its count back to 0 when it
						// expires. Every other status, and ATTACK_UP in the unit pass, keeps the
						// zero-or-negative value.
						this._heroParameter._statusTurnCount["ATTACK_UP"] = 0;
						this.StatusChangeNotAnd(64U, true);
					}
				}
				if (this._heroParameter._statusTurnCount.ContainsKey("DEFENCE_UP"))
				{
					this._heroParameter._statusTurnCount["DEFENCE_UP"] -= 1;
					if (this._heroParameter._statusTurnCount["DEFENCE_UP"] <= 0)
					{
						this.StatusChangeNotAnd(128U, true);
					}
				}
				if (this._heroParameter._statusTurnCount.ContainsKey("AGILITY_UP"))
				{
					this._heroParameter._statusTurnCount["AGILITY_UP"] -= 1;
					if (this._heroParameter._statusTurnCount["AGILITY_UP"] <= 0)
					{
						this.StatusChangeNotAnd(256U, true);
					}
				}
				if (this._heroParameter._statusTurnCount.ContainsKey("MAGIC_UP"))
				{
					this._heroParameter._statusTurnCount["MAGIC_UP"] -= 1;
					if (this._heroParameter._statusTurnCount["MAGIC_UP"] <= 0)
					{
						this.StatusChangeNotAnd(512U, true);
					}
				}
				// The stat-down statuses use the bits 1024, 2048, 4096 and 8192, in the same order
				// as the ups.
				if (this._heroParameter._statusTurnCount.ContainsKey("ATTACK_DOWN"))
				{
					this._heroParameter._statusTurnCount["ATTACK_DOWN"] -= 1;
					if (this._heroParameter._statusTurnCount["ATTACK_DOWN"] <= 0)
					{
						this.StatusChangeNotAnd(1024U, true);
					}
				}
				if (this._heroParameter._statusTurnCount.ContainsKey("DEFENCE_DOWN"))
				{
					this._heroParameter._statusTurnCount["DEFENCE_DOWN"] -= 1;
					if (this._heroParameter._statusTurnCount["DEFENCE_DOWN"] <= 0)
					{
						this.StatusChangeNotAnd(2048U, true);
					}
				}
				if (this._heroParameter._statusTurnCount.ContainsKey("AGILITY_DOWN"))
				{
					this._heroParameter._statusTurnCount["AGILITY_DOWN"] -= 1;
					if (this._heroParameter._statusTurnCount["AGILITY_DOWN"] <= 0)
					{
						this.StatusChangeNotAnd(4096U, true);
					}
				}
				if (this._heroParameter._statusTurnCount.ContainsKey("MAGIC_DOWN"))
				{
					this._heroParameter._statusTurnCount["MAGIC_DOWN"] -= 1;
					if (this._heroParameter._statusTurnCount["MAGIC_DOWN"] <= 0)
					{
						// Clears the magic-down bit, 8192, the last of the fourteen hero statuses.
						this.StatusChangeNotAnd(8192U, true);
					}
				}
			}
			// The battle-unit pass checks `_battleParameter` HP, not the hero's. It runs for
			// heroes and non-heroes alike, and it is checked after the hero pass has possibly
			// changed HP.
			if (this._battleParameter._hp > 0)
			{
				if (this._battleParameter._statusTurnCount.ContainsKey("POISON"))
				{
					if (this._battleParameter._statusTurnCount["POISON"] > 0)
					{
						// Unit poison takes max HP from the string `_unitInfo.unit_hp` instead of
						// the quest's first `chara_info` entry. The arithmetic is otherwise the
						// same: for example, unit_hp "800" with POISONPARAM 10 gives 80.
						int num = (int)(float.Parse(this._unitInfo.unit_hp) * ((float)this._battleParameter._statusTurnCount["POISONPARAM"] * 0.01f));
						if (num < 1)
						{
							num = 1;
						}
						this._isGuard = false;
						// Passes true as the second argument, where the hero pass passes false.
						// Everything else matches the hero tick.
						this.ChangeHp(-num, true, 0, true, false, false, false);
						this.ChangeState(2);
						// The unit's own id is used directly as the voice cue name. There is no
						// fixed fallback as there is in the hero pass.
						CriSoundEffectManager.unitVoicePlayCue(this._unitInfo.unit_id, 5);
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime += Time.deltaTime * 10f;
						Vector3 vector5 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector5.x -= 0.5f;
						vector5.x *= 280f;
						vector5.y *= 500f;
						vector5.x += 50f;
						GameObject gameObject9 = new GameObject("poisondamagetext");
						gameObject9.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject9.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject9.transform.localPosition = vector5;
						gameObject9.AddComponent<BattleDamageTextAnimation>();
						gameObject9.GetComponent<BattleDamageTextAnimation>().Init(num.ToString(), 10, false, null, null, false, -1);
						vector5 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector5.x -= 0.5f;
						vector5.x *= 280f;
						vector5.y *= 500f;
						vector5.x += 50f;
						vector5.y += 20f;
						GameObject gameObject10 = new GameObject("poisondamagetext");
						gameObject10.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject10.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject10.transform.localPosition = vector5;
						gameObject10.AddComponent<BattleDamageTextAnimation>();
						gameObject10.GetComponent<BattleDamageTextAnimation>().Init("POISON", 10, false, null, null, false, -1);
					}
					if (this._battleParameter._statusTurnCount.ContainsKey("POISON"))
					{
						this._battleParameter._statusTurnCount["POISON"] -= 1;
						if (this._battleParameter._statusTurnCount["POISON"] <= 0)
						{
							// Clears the poison bit with false as the second argument, so this
							// pass works on the unit-side status flags.
							this.StatusChangeNotAnd(1U, false);
						}
					}
				}
				if (this._battleParameter._statusTurnCount.ContainsKey("BURN"))
				{
					if (this._battleParameter._statusTurnCount["BURN"] > 0)
					{
						// Same burn formula as the hero: BURN_DAMAGE 300 with BURNPARAM 10 gives
						// 30, and results below 1 become 1.
						int num = (int)((float)this._battleParameter._statusTurnCount["BURN_DAMAGE"] * ((float)this._battleParameter._statusTurnCount["BURNPARAM"] * 0.01f));
						if (num < 1)
						{
							num = 1;
						}
						this._isGuard = false;
						this.ChangeHp(-num, true, 0, true, false, false, false);
						this.ChangeState(2);
						CriSoundEffectManager.unitVoicePlayCue(this._unitInfo.unit_id, 5);
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime += Time.deltaTime * 10f;
						Vector3 vector6 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector6.x -= 0.5f;
						vector6.x *= 280f;
						vector6.y *= 500f;
						vector6.x += 50f;
						GameObject gameObject11 = new GameObject("burndamagetext");
						gameObject11.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject11.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject11.transform.localPosition = vector6;
						gameObject11.AddComponent<BattleDamageTextAnimation>();
						gameObject11.GetComponent<BattleDamageTextAnimation>().Init(num.ToString(), 10, false, null, null, false, -1);
						vector6 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector6.x -= 0.5f;
						vector6.x *= 280f;
						vector6.y *= 500f;
						vector6.x += 50f;
						vector6.y += 20f;
						GameObject gameObject12 = new GameObject("burndamagetext");
						gameObject12.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject12.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject12.transform.localPosition = vector6;
						gameObject12.AddComponent<BattleDamageTextAnimation>();
						gameObject12.GetComponent<BattleDamageTextAnimation>().Init("BURN", 10, false, null, null, false, -1);
					}
					if (this._battleParameter._statusTurnCount.ContainsKey("BURN"))
					{
						this._battleParameter._statusTurnCount["BURN"] -= 1;
						if (this._battleParameter._statusTurnCount["BURN"] <= 0)
						{
							this.StatusChangeNotAnd(2U, false);
						}
					}
				}
				if (this._battleParameter._statusTurnCount.ContainsKey("FREEZE"))
				{
					if (this._battleParameter._statusTurnCount["FREEZE"] > 0)
					{
						// Same freeze formula as the hero, read from the unit's own dictionary.
						int num = (int)((float)this._battleParameter._statusTurnCount["FREEZE_DAMAGE"] * ((float)this._battleParameter._statusTurnCount["FREEZEPARAM"] * 0.01f));
						if (num < 1)
						{
							num = 1;
						}
						this._isGuard = false;
						this.ChangeHp(-num, true, 0, true, false, false, false);
						this.ChangeState(2);
						CriSoundEffectManager.unitVoicePlayCue(this._unitInfo.unit_id, 5);
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime += Time.deltaTime * 10f;
						Vector3 vector7 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector7.x -= 0.5f;
						vector7.x *= 280f;
						vector7.y *= 500f;
						vector7.x += 50f;
						GameObject gameObject13 = new GameObject("frostdamagetext");
						gameObject13.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject13.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject13.transform.localPosition = vector7;
						gameObject13.AddComponent<BattleDamageTextAnimation>();
						gameObject13.GetComponent<BattleDamageTextAnimation>().Init(num.ToString(), 10, false, null, null, false, -1);
						vector7 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector7.x -= 0.5f;
						vector7.x *= 280f;
						vector7.y *= 500f;
						vector7.x += 50f;
						vector7.y += 20f;
						GameObject gameObject14 = new GameObject("frostdamagetext");
						gameObject14.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject14.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject14.transform.localPosition = vector7;
						gameObject14.AddComponent<BattleDamageTextAnimation>();
						gameObject14.GetComponent<BattleDamageTextAnimation>().Init("FREEZE", 10, false, null, null, false, -1);
					}
					if (this._battleParameter._statusTurnCount.ContainsKey("FREEZE"))
					{
						this._battleParameter._statusTurnCount["FREEZE"] -= 1;
						if (this._battleParameter._statusTurnCount["FREEZE"] <= 0)
						{
							this.StatusChangeNotAnd(4U, false);
						}
					}
				}
				if (this._battleParameter._statusTurnCount.ContainsKey("ELECTRIC_SHOCK"))
				{
					if (this._battleParameter._statusTurnCount["ELECTRIC_SHOCK"] > 0)
					{
						// Same mixed key names as the hero shock tick: ELECTRIC_DAMAGE for the
						// base, ELECTRIC_SHOCKPARAM for the percentage.
						int num = (int)((float)this._battleParameter._statusTurnCount["ELECTRIC_DAMAGE"] * ((float)this._battleParameter._statusTurnCount["ELECTRIC_SHOCKPARAM"] * 0.01f));
						if (num < 1)
						{
							num = 1;
						}
						this._isGuard = false;
						this.ChangeHp(-num, true, 0, true, false, false, false);
						this.ChangeState(2);
						CriSoundEffectManager.unitVoicePlayCue(this._unitInfo.unit_id, 5);
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime += Time.deltaTime * 10f;
						Vector3 vector8 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector8.x -= 0.5f;
						vector8.x *= 280f;
						vector8.y *= 500f;
						vector8.x += 50f;
						GameObject gameObject15 = new GameObject("shockdamagetext");
						gameObject15.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject15.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject15.transform.localPosition = vector8;
						gameObject15.AddComponent<BattleDamageTextAnimation>();
						gameObject15.GetComponent<BattleDamageTextAnimation>().Init(num.ToString(), 10, false, null, null, false, -1);
						vector8 = this._battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
						vector8.x -= 0.5f;
						vector8.x *= 280f;
						vector8.y *= 500f;
						vector8.x += 50f;
						vector8.y += 20f;
						GameObject gameObject16 = new GameObject("shockdamagetext");
						gameObject16.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
						gameObject16.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject16.transform.localPosition = vector8;
						gameObject16.AddComponent<BattleDamageTextAnimation>();
						gameObject16.GetComponent<BattleDamageTextAnimation>().Init("SHOCK", 10, false, null, null, false, -1);
					}
					if (this._battleParameter._statusTurnCount.ContainsKey("ELECTRIC_SHOCK"))
					{
						this._battleParameter._statusTurnCount["ELECTRIC_SHOCK"] -= 1;
						if (this._battleParameter._statusTurnCount["ELECTRIC_SHOCK"] <= 0)
						{
							this.StatusChangeNotAnd(8U, false);
						}
					}
				}
				// The unit-side flag-only countdowns use the same bits and order as the hero pass,
				// but with false passed to `StatusChangeNotAnd`.
				if (this._battleParameter._statusTurnCount.ContainsKey("SWOON"))
				{
					this._battleParameter._statusTurnCount["SWOON"] -= 1;
					if (this._battleParameter._statusTurnCount["SWOON"] <= 0)
					{
						this.StatusChangeNotAnd(16U, false);
					}
				}
				if (this._battleParameter._statusTurnCount.ContainsKey("PARALYZE"))
				{
					this._battleParameter._statusTurnCount["PARALYZE"] -= 1;
					if (this._battleParameter._statusTurnCount["PARALYZE"] <= 0)
					{
						this.StatusChangeNotAnd(32U, false);
					}
				}
				if (this._battleParameter._statusTurnCount.ContainsKey("ATTACK_UP"))
				{
					this._battleParameter._statusTurnCount["ATTACK_UP"] -= 1;
					if (this._battleParameter._statusTurnCount["ATTACK_UP"] <= 0)
					{
						// Unlike the hero pass, an expired ATTACK_UP count is not reset to 0 here,
						// so it can go negative on later turns.
						this.StatusChangeNotAnd(64U, false);
					}
				}
				if (this._battleParameter._statusTurnCount.ContainsKey("DEFENCE_UP"))
				{
					this._battleParameter._statusTurnCount["DEFENCE_UP"] -= 1;
					if (this._battleParameter._statusTurnCount["DEFENCE_UP"] <= 0)
					{
						this.StatusChangeNotAnd(128U, false);
					}
				}
				if (this._battleParameter._statusTurnCount.ContainsKey("AGILITY_UP"))
				{
					this._battleParameter._statusTurnCount["AGILITY_UP"] -= 1;
					if (this._battleParameter._statusTurnCount["AGILITY_UP"] <= 0)
					{
						this.StatusChangeNotAnd(256U, false);
					}
				}
				if (this._battleParameter._statusTurnCount.ContainsKey("MAGIC_UP"))
				{
					this._battleParameter._statusTurnCount["MAGIC_UP"] -= 1;
					if (this._battleParameter._statusTurnCount["MAGIC_UP"] <= 0)
					{
						this.StatusChangeNotAnd(512U, false);
					}
				}
				if (this._battleParameter._statusTurnCount.ContainsKey("ATTACK_DOWN"))
				{
					this._battleParameter._statusTurnCount["ATTACK_DOWN"] -= 1;
					if (this._battleParameter._statusTurnCount["ATTACK_DOWN"] <= 0)
					{
						this.StatusChangeNotAnd(1024U, false);
					}
				}
				if (this._battleParameter._statusTurnCount.ContainsKey("DEFENCE_DOWN"))
				{
					this._battleParameter._statusTurnCount["DEFENCE_DOWN"] -= 1;
					if (this._battleParameter._statusTurnCount["DEFENCE_DOWN"] <= 0)
					{
						this.StatusChangeNotAnd(2048U, false);
					}
				}
				if (this._battleParameter._statusTurnCount.ContainsKey("AGILITY_DOWN"))
				{
					this._battleParameter._statusTurnCount["AGILITY_DOWN"] -= 1;
					if (this._battleParameter._statusTurnCount["AGILITY_DOWN"] <= 0)
					{
						this.StatusChangeNotAnd(4096U, false);
					}
				}
				// Last status in the unit pass. After it, the method returns without any further
				// work.
				if (this._battleParameter._statusTurnCount.ContainsKey("MAGIC_DOWN"))
				{
					this._battleParameter._statusTurnCount["MAGIC_DOWN"] -= 1;
					if (this._battleParameter._statusTurnCount["MAGIC_DOWN"] <= 0)
					{
						this.StatusChangeNotAnd(8192U, false);
					}
				}
			}
		}
	}
}
