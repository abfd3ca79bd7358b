/*
 * Enemy-side battle unit that builds its battle numbers from monster data, sets up one
 * movie-playback child per command state, places a target marker and an HP gauge, and applies HP
 * and SP changes. Init creates the movie objects and their CriManaPlayManager components, prepares
 * the Standby, Action and Damage clips from local files, then calls ParameterInit and copies the
 * aura fields. ChangeHp and ChangeSp read and write _battleParameter, so they need ParameterInit
 * (through Init) to have run first. Layout depends on whether file_id starts with "2" and on
 * BattleView._fromRaid, and CreateHPGauge does nothing in a raid.
 */
using UnityEngine;

namespace ViewLogic
{
	/// <summary>
	/// バトルキャラクター(Enemy用)
	/// </summary>
	public partial class BattleCharacterEnemy : BattleCharacterBase 
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ViewLogic.BattleCharacterEnemy"/> class.
		/// </summary>
		public BattleCharacterEnemy()
		{
		}

		/// <summary>
		/// Initializes the battle parameters.
		/// </summary>
		public override void ParameterInit()
		{
			//初期化
			_battleParameter = new BattleParameter();

			//パラメータ作成
			_battleParameter._hp = int.Parse(_monsterInfo.hp);
			// sp may be missing from the monster data, and the unit then starts with 0 SP.
			// ChangeSp then applies no cap.
			if (_monsterInfo.sp != null)
			{
				// sp is held as a string, so a value that is not an integer makes int.Parse throw
				// here.
				_battleParameter._sp = int.Parse(_monsterInfo.sp);
			}
			else
			{
				_battleParameter._sp = 0;
			}
			// Limit break and critical rate come from fixed values, not from the monster data.
			_battleParameter._LimitBreak = 0;
			_battleParameter._Critical = BattleTypeConstFloats.ENEMY_CRITICAL_RATE;
			// One hate entry per player object is appended, each starting at 0, so hate entries
			// line up with _playerObjectList by index; ChangeHp's hateIndex addresses this list.
			foreach(var player in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
			{
				int NowHateValue = 0;
				_battleParameter._hate.Add(NowHateValue);
			}
			// Enemies attack once per turn and hit a single target.
			_battleParameter._attackCombo = 1;
			_battleParameter._attackRange = BATTLE_ATTACK_TARGET_RANGE_BIT.ONE;
		}

		/// <summary>
		/// Mana初期化
		/// </summary>
		public override void Init()
		{
			//Materialはどのキャラクターも同じ物
			Material charaStateMaterial = Instantiate(Resources.Load("Material/BattleCharaManaPlayerMaterial")) as Material;

			// The first character of file_id picks the layout; "2" takes the alternate placement
			// and sizing used throughout Init and CreateHPGauge. An empty file_id makes Substring
			// throw.
			string type = _monsterInfo.file_id.Substring(0, 1);
			if (type == "2")
			{
				// One entry is added per command state, so list indexes equal ENUM_COMMAND_STATE
				// values; for type "2" the FriendStandby slot is null even in a raid.
				for (int i = 0, m = (int)ENUM_COMMAND_STATE.Max; i < m; i++)
				{
					if (i == (int)ENUM_COMMAND_STATE.FriendStandby)
					{
						_characterStateMotionList.Add(null);
					}
					else
					{
						// Each slot gets its own quad, but every quad shares the single
						// charaStateMaterial instance created above.
						GameObject charaStateMotion = (GameObject)Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab"));
						charaStateMotion.GetComponent<MeshRenderer>().material = charaStateMaterial;
						charaStateMotion.transform.parent = gameObject.transform;
						charaStateMotion.transform.localPosition = new Vector3(0f, 0.015f, 0f);//レンダリング順番的な暫定対応
						// The negative x scale mirrors the quad horizontally.
						charaStateMotion.transform.localScale = new Vector3(BattleTypeConstFloats.CHARACTER_SIZE * -1f, BattleTypeConstFloats.CHARACTER_SIZE, 1f);
						charaStateMotion.name = gameObject.name;
						charaStateMotion.GetComponent<BoxCollider>().center = new Vector3(0.25f, 0f, 0f);
						charaStateMotion.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 1f);
						_characterStateMotionList.Add(charaStateMotion);
					}
				}
				
				// For type "2" the unit's sound cue sheet is registered here; other types register
				// it only in a raid.
				CriSoundEffectManager.addUnitCueSheet(Api.QuestDungeonApplication._localData.contents_list, _monsterInfo.file_id, true, false);
				// The whole character is shifted 0.1 to the right.
				Vector3 position = gameObject.transform.localPosition;
				position.x = position.x + 0.1f;
				gameObject.transform.localPosition = position;
			}
			else
			{
				for (int i = 0, m = (int)ENUM_COMMAND_STATE.Max; i < m; i++)
				{
					// Outside a raid FriendStandby stays null; in a raid every slot gets an
					// object.
					if(!BattleView._fromRaid && i == (int)ENUM_COMMAND_STATE.FriendStandby)
					{
						_characterStateMotionList.Add(null);
					}
					else
					{
						GameObject charaStateMotion = (GameObject)Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab"));
						charaStateMotion.GetComponent<MeshRenderer>().material = charaStateMaterial;
						charaStateMotion.transform.parent = gameObject.transform;
						charaStateMotion.transform.localPosition = new Vector3(0f, 0f, 0f);
						charaStateMotion.transform.localScale = new Vector3(_sizeForUSM * -1f, _sizeForUSM, 1f);
						charaStateMotion.name = gameObject.name;
						charaStateMotion.GetComponent<BoxCollider>().center = new Vector3(0f, 0f, 0f);
						charaStateMotion.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 1f);

						// In a raid the fixed scale replaces the _sizeForUSM scale, and the
						// character itself is moved to a fixed spot; this runs for each slot but
						// writes the same values.
						if (BattleView._fromRaid)
						{
							charaStateMotion.transform.localScale = new Vector3(1.17f, 2.01f, 1f);
							Vector3 position = this.transform.localPosition;
							position.x = -7.853f;
							position.y = -1.75f;
							this.transform.localPosition = position;
						}
						_characterStateMotionList.Add(charaStateMotion);
					}
				}
			}

			// Managers are only added while the list is empty, so calling Init again reuses the
			// existing components instead of stacking more onto the GameObject.
			if (_criManaMovieMaterialCharaStateList.Count == 0)
			{
				for (int i = 0, m = (int)ENUM_COMMAND_STATE.Max; i < m; i++)
				{
					if(!BattleView._fromRaid && i == (int)ENUM_COMMAND_STATE.FriendStandby)
					{
						_criManaMovieMaterialCharaStateList.Add(null);
					}
					else
					{
						_criManaMovieMaterialCharaStateList.Add(gameObject.AddComponent<CriManaPlayManager>());
						// Indexing by i works because the list started empty, so the entry just
						// added sits at index i.
						_criManaMovieMaterialCharaStateList[i].InitMaterial();
					}
				}
			}

			// The target circle is a child of the unit and starts hidden, with a width 1.22 times
			// its height.
			_TargetObject = (GameObject)Instantiate(Resources.Load("Prefab/UseBasePrefab/42_BattleTargetCircleSelect"));
			_TargetObject.transform.parent = gameObject.transform;
			_TargetObject.transform.localScale = new Vector3(1.22f * BattleTypeConstFloats.TARGET_SIZE, BattleTypeConstFloats.TARGET_SIZE, 1f);
			_TargetObject.transform.localPosition = new Vector3(-0.05f, 0f, -5f);
			_TargetObject.SetActive(false);

			// Type "2" moves the marker a further 0.1 to the left.
			if (type == "2")
			{
				_TargetObject.transform.localPosition = new Vector3(-0.15f, 0f, -5f);
			}

			// The three clip paths share motion id 373 and differ only in the UnitMotionType name.
			int motion_id = 373;
			string waitLocalPath = Helper.ContentsHandler.CriLocalFilePath(_monsterInfo.file_id, motion_id.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Wait.ToString());

			string attackLocalPath = Helper.ContentsHandler.CriLocalFilePath(_monsterInfo.file_id, motion_id.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Attack.ToString());

			string damageLocalPath = Helper.ContentsHandler.CriLocalFilePath(_monsterInfo.file_id, motion_id.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Damage.ToString());

			// The standby clip loops at half speed; its renderer is disabled here, so it is not
			// drawn until something enables it.
			_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Standby].SetAdditiveMode(false);
			_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Standby].SetLoop(true);
			_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Standby].SetFileModeNew(waitLocalPath);
			_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Standby].Prepare();
			_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Standby].SetSpeed(0.5f);
			_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Standby].SetMaterial(charaStateMaterial);
			_characterStateMotionList[(int)ENUM_COMMAND_STATE.Standby].GetComponent<MeshRenderer>().enabled = false;

			if (BattleView._fromRaid)
			{
				// In a raid the Action object is handed to SetDestroyGameObject and both list
				// entries are nulled, so later code must check the Action slot for null, as the
				// type "2" branch below does.
				_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Action].SetDestroyGameObject(_characterStateMotionList[(int)ENUM_COMMAND_STATE.Action]);
				_characterStateMotionList[(int)ENUM_COMMAND_STATE.Action] = null;
				_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Action] = null;
			}
			else
			{
				_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Action].SetAdditiveMode(false);
				_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Action].SetFileModeNew(attackLocalPath);
				_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Action].Prepare();
				_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Action].SetMaterial(charaStateMaterial);
				_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Action].Prepare();
				_characterStateMotionList[(int)ENUM_COMMAND_STATE.Action].GetComponent<MeshRenderer>().enabled = false;
			}

			// The damage clip is only prepared in a raid; otherwise the Damage slot keeps its
			// object and manager with no file set.
			if (BattleView._fromRaid)
			{
				_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Damage].SetAdditiveMode(false);
				_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Damage].SetFileModeNew(damageLocalPath);
				_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Damage].SetMaterial(charaStateMaterial);
				_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Damage].Prepare();
				_characterStateMotionList[(int)ENUM_COMMAND_STATE.Damage].GetComponent<MeshRenderer>().enabled = false;
			}

			if(type == "2")
			{
				// Type "2" replaces the standby position and scale that the creation loop gave it.
				_characterStateMotionList[(int)ENUM_COMMAND_STATE.Standby].gameObject.transform.localPosition = new Vector3(-0.15f, 0.07f, 0f);
				_characterStateMotionList[(int)ENUM_COMMAND_STATE.Standby].gameObject.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);

				_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Standby].SetSpeed(0.5f);
				// The Action manager is null in a raid, having been cleared above.
				if (_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Action] != null)
				{
					_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Action].SetAdditiveMode(true);
				}
			}

			if (BattleView._fromRaid)
			{
				CriSoundEffectManager.addUnitCueSheet(Api.QuestDungeonApplication._localData.contents_list, _monsterInfo.file_id, true, false);
			}

			// Targets, state, pending command and action flag are reset so the unit starts idle in
			// Standby.
			_targetIndexes.Clear();

			_state = (int)ENUM_COMMAND_STATE.Standby;
			_settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.NONE;
			_isActionNow = false;
			// ParameterInit creates a new BattleParameter, so hp, sp and hate go back to their
			// starting values on every Init.
			ParameterInit();
			// The backup is taken after any raid or type "2" shift, so it holds the adjusted
			// position.
			_charaPositionBackUp = this.gameObject.transform.localPosition;


			// The aura is rebuilt from the monster's aura fields, one field at a time.
			_auraInfo = new Api.QuestDungeonEntity.AuraInfo();
			_auraInfo.aura_id = _monsterInfo.aura_id;
			_auraInfo.aura_name = _monsterInfo.aura_name;
			_auraInfo.aura_size = _monsterInfo.aura_size;
			_auraInfo.attribute_id = _monsterInfo.aura_attribute_id;
			_auraInfo.aura_type_id = _monsterInfo.aura_type_id;
			_auraInfo.effect_rate = _monsterInfo.aura_effect_rate;
			_auraInfo.effect_param = _monsterInfo.aura_effect_param;
			_auraInfo.effect_id = _monsterInfo.aura_effect_id;
			_auraInfo.sound_id = _monsterInfo.aura_sound_id;
		}

		/// <summary>
		/// Outside a raid, destroys any previous gauge and builds a new one under BattleView,
		/// placed from the camera viewport point; reset makes every fade instant. Example: viewport
		/// (0.75, 0.6) gives x = (0.75 - 0.5) * 280 - 70 = 0 and y = 300 + 42 = 342 in manual
		/// battle, with x = -25 for type "2"; in auto battle x = -40 and y = 350.
		/// </summary>
		public override void CreateHPGauge(bool reset = false)
		{
			if(!BattleView._fromRaid)
			{
				if (_hpGaugeObject != null)
				{
					Destroy(_hpGaugeObject);
					_hpGaugeObject = null;
				}

				GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleHPGauge"));
				obj.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.gameObject.transform;

				obj.transform.localScale = new Vector3(1f, 1f, 1f);
				Vector3 pos = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(this.transform.localPosition);
				pos.x -= 0.5f;
				pos.x *= 280;
				pos.y *= 500;
				pos.x -= 70;

				if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
				{
					pos.x -= 40;
					pos.y += 8;
				}
				else
				{
					string type = _monsterInfo.file_id.Substring(0, 1);

					if(type == "2")
					{
						pos.x -= 25;
					}
				}

				pos.y += 42;

				obj.transform.localPosition = pos;
				_hpGaugeObject = obj;

				if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
				{
					// Auto battle shows the monster level in the header; manual battle passes an
					// empty string.
					_hpGaugeObject.GetComponent<BattleUnitHeaderStatusIcon>().Init(_monsterInfo.monster_lv);
				}
				else
				{
					_hpGaugeObject.GetComponent<BattleUnitHeaderStatusIcon>().Init(string.Empty);
				}

				// All four parts fade from opaque to transparent.
				_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE).GetComponent<TweenAlpha>().from = 1f;
				_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE_BACK).GetComponent<TweenAlpha>().from = 1f;
				_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPTEXT).GetComponent<TweenAlpha>().from = 1f;
				_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPNUM).GetComponent<TweenAlpha>().from = 1f;

				_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE).GetComponent<TweenAlpha>().to = 0f;
				_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE_BACK).GetComponent<TweenAlpha>().to = 0f;
				_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPTEXT).GetComponent<TweenAlpha>().to = 0f;
				_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPNUM).GetComponent<TweenAlpha>().to = 0f;

				// With reset every fade takes no time; otherwise only the text and number get a 2
				// second fade, and the gauge parts keep the durations they already have.
				if (reset)
				{
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE).GetComponent<TweenAlpha>().duration = 0f;
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE_BACK).GetComponent<TweenAlpha>().duration = 0f;
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPTEXT).GetComponent<TweenAlpha>().duration = 0f;
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPNUM).GetComponent<TweenAlpha>().duration = 0f;
				}
				else
				{
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPTEXT).GetComponent<TweenAlpha>().duration = 2f;
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPNUM).GetComponent<TweenAlpha>().duration = 2f;
				}

				// Auto battle plays the fade from the start; manual battle forces every part fully
				// transparent at once with zero duration, so the gauge stays hidden until
				// ShowHpGauge reveals it.
				if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
				{
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE).GetComponent<TweenAlpha>().ResetToBeginning();
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE_BACK).GetComponent<TweenAlpha>().ResetToBeginning();
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPTEXT).GetComponent<TweenAlpha>().ResetToBeginning();
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPNUM).GetComponent<TweenAlpha>().ResetToBeginning();

					_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE).GetComponent<TweenAlpha>().PlayForward();
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE_BACK).GetComponent<TweenAlpha>().PlayForward();
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPTEXT).GetComponent<TweenAlpha>().PlayForward();
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPNUM).GetComponent<TweenAlpha>().PlayForward();
				}
				else
				{
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE).GetComponent<TweenAlpha>().value = 0f;
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE_BACK).GetComponent<TweenAlpha>().value = 0f;
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPTEXT).GetComponent<TweenAlpha>().value = 0f;
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPNUM).GetComponent<TweenAlpha>().value = 0f;

					_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE).GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE_BACK).GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPTEXT).GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 0f);
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPNUM).GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 0f);

					_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE).GetComponent<TweenAlpha>().duration = 0f;
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.KARAGAUGE_BACK).GetComponent<TweenAlpha>().duration = 0f;
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPTEXT).GetComponent<TweenAlpha>().duration = 0f;
					_hpGaugeObject.transform.GetChild((int)HP_PARAM.HPNUM).GetComponent<TweenAlpha>().duration = 0f;
				}
			}
		}

		/// <summary>
		/// Changes the hp.
		/// </summary>
		/// <param name="hpValue">Hp value.</param>
		public override void ChangeHp(int hpValue, bool disableHero = false, int hateIndex = 0, bool hateAdd = true,bool SwoonHeal = true,bool isDeath = true, bool isAlreadyDeathCalculate = false)
		{
			// Hate is tracked only outside auto battle; subtracting hpValue means damage raises
			// hate for the player at hateIndex, e.g. hpValue -120 adds 120.
			if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle == false)
			{
				if (hateAdd)
				{
					_battleParameter._hate[hateIndex] -= hpValue;
				}
			}

			_battleParameter._hp += hpValue;
			// With isDeath false the unit survives at 1 HP; otherwise HP is set to 0 and all
			// status bits are cleared.
			if (_battleParameter._hp <= 0)
			{
				if (isDeath == true)
				{
					_battleParameter._hp = 0;
					_battleParameter._statusBit = 0;
					// In auto battle a dead unit's wait time is zeroed and it leaves the PvP
					// action list; in manual battle it is frozen instead.
					if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
					{
						_nowActionWaitTime = 0f;
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.pvpActionListDeleteChara(this);
					}
					else
					{
						_actionFreeze = true;
					}
				}
				else
				{
					_battleParameter._hp = 1;
				}
			}
			// HP is capped at the maximum parsed from monster data on each call, e.g. max 1000 at
			// 950 healed by 100 gives 1050, cut to 1000.
			if (int.Parse(_monsterInfo.hp) < _battleParameter._hp)
			{
				_battleParameter._hp = int.Parse(_monsterInfo.hp);
			}

			//ダメージだったら気絶治す
			if (hpValue < 0)
			{
				// Damage clears swoon unless the caller passes SwoonHeal false.
				if (SwoonHeal)
				{
					StatusChangeNotAnd((uint)BATTLE_STATUS_BIT.STATUS_SWOON, false);
				}
			}

			if (_hpGaugeObject != null)
			{
				// The gauge gets the fraction of max HP as a float, e.g. 250 of 1000 gives 0.25.
				_hpGaugeObject.GetComponent<BattleUnitHeaderStatusIcon>().ChangeHeaderIconHP(_battleParameter._hp / float.Parse(_monsterInfo.hp));

				// After each change the gauge is shown using the 2 second value.
				ShowHpGauge(false, 2f);
			}
		}

		public override void ChangeSp(int spValue, bool disablehero = false)
		{
			// A unit holding player data is treated as not an enemy, and SP is left unchanged.
			if (_unitInfo != null)
			{
				Debug.LogWarning("敵なのにプレイヤデータもってるの？？おかしいよ？");
				return;
			}
			Debug.Log("敵スキルつかっってｓｐ減らすよ");
			// Positive values add SP and negative ones spend it, e.g. at 10 SP spending 15 gives
			// -5, raised to 0.
			_battleParameter._sp += spValue;
			// SP is clamped to 0..max, with max parsed from _monsterInfo.sp on each call; without
			// an sp value only the floor of 0 applies.
			if (_battleParameter._sp < 0)
			{
				_battleParameter._sp = 0;
			}
			if (_monsterInfo.sp != null && _battleParameter._sp > int.Parse(_monsterInfo.sp))
			{
				_battleParameter._sp = int.Parse(_monsterInfo.sp);
			}
		}
	}
}
