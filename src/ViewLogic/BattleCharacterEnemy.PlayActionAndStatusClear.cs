/*
 * Plays one enemy turn in battle and clears status bits with their icons. PlayAction reads the
 * command in _settedCommand. It plays voices and sound cues, and for skills it attaches hit-movie
 * prefabs. It then loops over _targetIndexes, and for each target it rolls a counter, applies
 * reduced attack damage plus aura damage, or hands the target to SkillEffectCases. While damage is
 * reduced it borrows the first player object's target lists and then puts them back.
 * StatusChangeNotAnd clears bits from _battleParameter._statusBit, then hides the icon and zeroes
 * the turn count for every status whose bit is now clear.
 */
using System.Collections.Generic;
using UnityEngine;
using ViewLogic;
using Api;

namespace ViewLogic
{
public partial class BattleCharacterEnemy : BattleCharacterBase
{

	/// <summary>
	/// Runs the enemy's chosen command against every GameObject in _targetIndexes, and also against
	/// _targetIndexesDummy for skills. It fills _attackValueList, _attackCharaList and
	/// _auraValueList, and changes target HP and state. At the end it empties _targetIndexesDummy
	/// and _criticalFlagList.
	/// </summary>
	public override void PlayAction()
	{
		// In a raid the flag is reset to false for attacks below instead of entering the Action
		// state; skills also reset it further down.
		_isActionNow = true;
		if (_settedCommand == BATTLE_SET_COMMAND.ATTACK)
		{

			if (!BattleView._fromRaid)
			{
				ChangeState((int)ENUM_COMMAND_STATE.Action);
			}
			else
			{			
				_isActionNow = false;
			}
		
			// The attack voice plays only when no aura effect is active or pending. It also needs
			// the first character of file_id to be "2". Cue 3 plays for a critical hit and cue 2
			// otherwise.
			if (_auraEffectSelf == null && !_auraPlayWaitOneTime)
			{
                string st = _monsterInfo.file_id.Substring(0, 1);
                if (st == "2")
                {
                    if (_isCritical)
                    {
                        CriSoundEffectManager.unitVoicePlayCue(_monsterInfo.file_id, 3);
                    }
                    else
                    {
                        CriSoundEffectManager.unitVoicePlayCue(_monsterInfo.file_id, 2);

                    }
                }
				
			}
		}
		// Skill path: it waits 0.5 for the sequence and builds one hidden hit-movie prefab per
		// target. These prefabs go into _hitEffectManaPlayerList.
		if (_settedCommand == BATTLE_SET_COMMAND.SKILL || _settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
		{
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime = 0.5f;
			_isActionNow = false;
			
			for (int i = 0; i < _targetIndexes.Count; i++)
			{
				// The attribute check does not depend on i, so an attribute of none breaks on the
				// first pass and no prefab is made for any target.
				if (int.Parse(_monsterInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_NONE) break;
				GameObject NewPrefab = GameObject.Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
				NewPrefab.GetComponent<CriManaPlayManager>().Init();
				NewPrefab.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
				NewPrefab.GetComponent<MeshRenderer>().enabled = false;

				// Only fire, wind and water choose a movie file here. Any other non-none attribute
				// gets a prepared player with no file set by these lines.
				if (int.Parse(_monsterInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_FIRE)
				{
					NewPrefab.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[(int)BattleView.BATTLE_MANAPLAYER_ID.HIT_RED_BIG]);
				}
				if (int.Parse(_monsterInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WIND)
				{
					NewPrefab.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[(int)BattleView.BATTLE_MANAPLAYER_ID.HIT_GREEN_BIG]);
				}
				if (int.Parse(_monsterInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WATER)
				{
					NewPrefab.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[(int)BattleView.BATTLE_MANAPLAYER_ID.HIT_BLUE_BIG]); 
				}

			
				NewPrefab.GetComponent<CriManaPlayManager>().Prepare();
				NewPrefab.GetComponent<BoxCollider>().enabled = false;
				// Parenting to the target makes the local position of z -6 relative to that
				// target, so each effect sits in front of the character it hits.
				NewPrefab.transform.parent = _targetIndexes[i].gameObject.transform;
				NewPrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				NewPrefab.transform.localPosition = new Vector3(0, 0, -6.0f);
	            _hitEffectManaPlayerList.Add(NewPrefab.GetComponent<CriManaPlayManager>());	
			}
		}

		// A skill or sub-skill whose effect type id is "1003" turns the generic attack cue off;
		// every other command plays cue 9701.
		bool attackSEPlayFlag = true;

		if (_settedCommand == BATTLE_SET_COMMAND.SKILL)
		{
			if (_monsterInfo.active_skill_effect_type_id == 1003.ToString())
			{
				attackSEPlayFlag = false;
			}

		}
		else if (_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
		{
			if (_monsterInfo.active_sub_skill_effect_type_id == 1003.ToString())
			{
				attackSEPlayFlag = false;
			}

		}

		//ヒールなら再生しない
		if (attackSEPlayFlag)
		{
			Debug.Log ("モンスター攻撃するよん");
			CriSoundEffectManager.sePlayCue (9701);
			
		}

		bool attack = true;
		bool bufFlag = true;
		
		int index = UnityEngine.Random.Range(0,_targetIndexes.Count);

		// max is taken once. Later in this loop _targetIndexes is swapped for the player's list
		// and back to a copy with the same contents, so the bound stays valid.
		for (int i = 0, max = _targetIndexes.Count; i < max; i++)
		{
			// randRet == 0 means the target counters. The roll uses the first player object's
			// style when that hero is alive. Range(0,5) gives 0 in 1 of 5 rolls, Range(0,3) in 1
			// of 3 and Range(0,4) in 1 of 4. A style id other than 1, 2 or 3 keeps randRet at 1,
			// so there is no counter.
			int randRet = 1;
			if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter != null)
			{
				if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp > 0)
				{

					switch (int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo.style_type_id))
					{
						case 1:
							randRet = UnityEngine.Random.Range(0, 5);
							break;
						case 2:
							randRet = UnityEngine.Random.Range(0, 3);
							break;
						case 3:
							randRet = UnityEngine.Random.Range(0, 4);
							break;
					}
				}
				else
				{
					randRet = UnityEngine.Random.Range(0, 5);
				}
			}
			else
			{
				randRet = UnityEngine.Random.Range(0, 5);
			}
			
			// Each of these conditions forces randRet to 1, which blocks a counter. They are a
			// skill or sub-skill, a guarding target, a target that is alive but action-disabled,
			// an active or pending aura, and auto battle.
			if (_settedCommand == BATTLE_SET_COMMAND.SKILL || _settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
			{
				randRet = 1;
			}
			if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._settedCommand == BATTLE_SET_COMMAND.GUARD)
			{
				randRet = 1;
			}
			if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._isHero)
			{
				if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._heroParameter._hp > 0 && _targetIndexes[i].GetComponent<BattleCharacterBase>()._heroParameter._actionDisable)
				{
					randRet = 1;
				}
			}
			else
			{
				// Non-hero targets are checked through _battleParameter, while heroes are checked
				// through _heroParameter.
				if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._battleParameter._hp > 0 && _targetIndexes[i].GetComponent<BattleCharacterBase>()._battleParameter._actionDisable)
				{
					randRet = 1;
				}
			}

			if (_auraPlayWaitOneTime || _auraEffectSelf != null)
			{
				randRet = 1;
			}
			if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
			{
				randRet = 1;
			}



            // Counter branch: it picks the countering target's voice id. A living hero uses one of
            // two fixed ids, chosen by whether the first chara_id is "1". A downed hero or any
            // non-hero uses its own unit_id.
            if (randRet == 0)
            {
                string s = string.Empty;
                if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._isHero)
                {
                    if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._heroParameter._hp > 0)
                    {
                        if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
                        {
                            s = "1100020";
                        }
                        else
                        {
                            s = "1100030";
                        }
                    }
                    else
                    {
                        s =  _targetIndexes[i].GetComponent<BattleCharacterBase>()._unitInfo.unit_id;
                    }

                }
                else
                {
                    s = _targetIndexes[i].GetComponent<BattleCharacterBase>()._unitInfo.unit_id;
                }

                    CriSoundEffectManager.unitVoicePlayCue(s, 4);

                //準備
                _targetIndexes[i].GetComponent<BattleCharacterBase>()._CounterAttackChara = this;
                _targetIndexes[i].GetComponent<BattleCharacterBase>()._isActionNow = true;
                _targetIndexes[i].GetComponent<BattleCharacterBase>()._CounterAttackAction = false;
                
                //カウンター文字出します
                Vector3 charaPos = _battleCharacterManager.GetCamera().WorldToViewportPoint(_targetIndexes[i].GetComponent<BattleCharacterBase>().transform.localPosition);
                charaPos.x = charaPos.x - 0.5f;
                charaPos.x = 280f * charaPos.x;
                charaPos.y = charaPos.y * 500f;
                charaPos.x = charaPos.x + 30f;
                charaPos.y = charaPos.y + 40f;

                GameObject Counter = new GameObject("counter");
                Counter.AddComponent<BattleDamageTextAnimation>();
                // A raid shows "AVOID!" and every other mode shows "COUNTER!".
                if (BattleView._fromRaid)
                {
                    Counter.GetComponent<BattleDamageTextAnimation>().Init("AVOID!", 8, false, null, null, false);
                }
                else if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                {
                    Counter.GetComponent<BattleDamageTextAnimation>().Init("COUNTER!", 8, false, null, null, false);
                }
                else
                {
                    Counter.GetComponent<BattleDamageTextAnimation>().Init("COUNTER!", 8, false, null, null, false);
                }
                Counter.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
                Counter.transform.localScale = new Vector3(1f, 1f, 1f);
                Counter.transform.localPosition = charaPos;

                // The countering target is moved by COUNTER_BACK_POSX along x. Heroes with a state
                // motion move _HeroStateMotionList[0] when alive and _characterStateMotionList[0]
                // when down. Heroes without one move every hero sprite when alive, or every plain
                // sprite when down.
                if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._isHero)
                {
                    if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._HeroStateMotionList[0] != null)
                    {
                        if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._heroParameter._hp > 0)
                        {
                            Vector3 targetHeroPos = _targetIndexes[i].GetComponent<BattleCharacterBase>()._HeroStateMotionList[0].gameObject.transform.localPosition;
                            targetHeroPos.x = targetHeroPos.x + BattleTypeConstFloats.COUNTER_BACK_POSX;
                            _targetIndexes[i].GetComponent<BattleCharacterBase>()._HeroStateMotionList[0].gameObject.transform.localPosition = targetHeroPos;
                        }
                        else
                        {
                            Vector3 targetHeroPos = _targetIndexes[i].GetComponent<BattleCharacterBase>()._characterStateMotionList[0].gameObject.transform.localPosition;
                            targetHeroPos.x = targetHeroPos.x + BattleTypeConstFloats.COUNTER_BACK_POSX;
                            _targetIndexes[i].GetComponent<BattleCharacterBase>()._characterStateMotionList[0].gameObject.transform.localPosition = targetHeroPos;
                        }

                    }
                    else if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._heroParameter._hp > 0)
                    {
                        // The loop bound and the sprites moved both come from target i.
                        for (int j = 0; j < _targetIndexes[i].GetComponent<BattleCharacterBase>()._spriteHeroMotionList.Count; j++)
                        {
                            Vector3 targetHeroPos = _targetIndexes[i].GetComponent<BattleCharacterBase>()._spriteHeroMotionList[j].transform.localPosition;
                            targetHeroPos.x = targetHeroPos.x + BattleTypeConstFloats.COUNTER_BACK_POSX;
                            _targetIndexes[i].GetComponent<BattleCharacterBase>()._spriteHeroMotionList[j].transform.localPosition = targetHeroPos;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < _targetIndexes[i].GetComponent<BattleCharacterBase>()._spriteMotionList.Count; j++)
                        {
                            Vector3 targetHeroPos = _targetIndexes[i].GetComponent<BattleCharacterBase>()._spriteMotionList[j].transform.localPosition;
                            targetHeroPos.x = targetHeroPos.x + BattleTypeConstFloats.COUNTER_BACK_POSX;
                            _targetIndexes[i].GetComponent<BattleCharacterBase>()._spriteMotionList[j].transform.localPosition = targetHeroPos;
                        }
                    }
                }
                else
                {
                    // Non-hero targets move their first character state motion if it exists, and
                    // otherwise every sprite in _spriteMotionList.
                    if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._characterStateMotionList[0] != null)
                    {
                        Vector3 targetHeroPos = _targetIndexes[i].GetComponent<BattleCharacterBase>()._characterStateMotionList[0].gameObject.transform.localPosition;
                        targetHeroPos.x = targetHeroPos.x + BattleTypeConstFloats.COUNTER_BACK_POSX;
                        _targetIndexes[i].GetComponent<BattleCharacterBase>()._characterStateMotionList[0].gameObject.transform.localPosition = targetHeroPos;
                    }
                    else
                    {
                        for (int j = 0; j < _targetIndexes[i].GetComponent<BattleCharacterBase>()._spriteMotionList.Count; j++)
                        {
                            Vector3 targetHeroPos = _targetIndexes[i].GetComponent<BattleCharacterBase>()._spriteMotionList[j].transform.localPosition;
                            targetHeroPos.x = targetHeroPos.x + BattleTypeConstFloats.COUNTER_BACK_POSX;
                            _targetIndexes[i].GetComponent<BattleCharacterBase>()._spriteMotionList[j].transform.localPosition = targetHeroPos;
                        }
                    }
                }

                // A counter cancels the visuals of this attack. Every hit-effect player and every
                // non-null aura player is handed to SetDestroyGameObject, and both lists are
                // emptied. Hit entries are not null-checked the way aura entries are.
                foreach (var data in _hitEffectManaPlayerList)
                {
                    data.SetDestroyGameObject(data.gameObject);
                }

                _hitEffectManaPlayerList.Clear();

                foreach (var data in _auraEffectManaPlayerList)
                {
                    if (data != null)
                    {
                        data.SetDestroyGameObject(data.gameObject);
                    }
                }

                _auraEffectManaPlayerList.Clear();
            }
            else
            {
                if (_settedCommand == BATTLE_SET_COMMAND.ATTACK)
                {
                    // The base damage is clamped to at least 1 before the effect reductions.
                    // oldDamageValue keeps this clamped figure, so every percentage reduction is
                    // taken from it and not from the running total.
                    float damageValue = CalculateDamage(i, _targetIndexes[i], string.Empty);

                    if (damageValue < 1f)
                    {

                        damageValue = 1f;

                    }

                    float oldDamageValue = damageValue;
                    // This copy is needed because _targetIndexes is cleared on the first effect
                    // pass and then becomes the same list object as the player's _targetIndexes.
                    // Without it, target i and the later HP change would be lost.
                    List<GameObject> oldGameObjectList = new List<GameObject>();
                    foreach (var data in _targetIndexes)
                    {
                        oldGameObjectList.Add(data);
                    }

                    List<GameObject> oldPCObjectList = new List<GameObject>();
                    foreach (var data in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexes)
                    {
                        oldPCObjectList.Add(data);
                    }

                    // The first player object's _targetIndexes and _targetIndexesDummy are also
                    // copied. After the effect loop they are replaced with these copies, so they
                    // hold their old contents again.
                    List<GameObject> oldPCObjectDummyList = new List<GameObject>();
                    foreach (var data in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexesDummy)
                    {
                        oldPCObjectDummyList.Add(data);
                    }

                    Debug.Log("エフェクトパラム　判定するよ");
                    Debug.Log("もとダメージ　" + damageValue.ToString());

                    //対象者に対する　バフ・デバフの処理
                    for (int j = 0; j < Api.QuestDungeonApplication._localData.app_effect_list.Count; j++)
                    {
                        _targetIndexes.Clear();
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexes.Clear();

                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].ThinkSkillTargetCases(Api.QuestDungeonApplication._localData.app_effect_list[j].range_type_id, Api.QuestDungeonApplication._localData.app_effect_list[j].target_range_id, Api.QuestDungeonApplication._localData.app_effect_list[j].target_type_id, Api.QuestDungeonApplication._localData.app_effect_list[j].target_org_id, string.Empty);
                        _targetIndexes = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexes;

                        Debug.Log("effect_range_type_id = " + (Api.QuestDungeonApplication._localData.app_effect_list[j].range_type_id));
                        Debug.Log("effect_range_id = " + (Api.QuestDungeonApplication._localData.app_effect_list[j].target_range_id));
                        Debug.Log("effect_type_id = " + (Api.QuestDungeonApplication._localData.app_effect_list[j].range_type_id));
                        Debug.Log("effect_org_id = " + (Api.QuestDungeonApplication._localData.app_effect_list[j].target_org_id));

                        if (_targetIndexes.Count == 1 && Api.QuestDungeonApplication._localData.app_effect_list[j].unit_id != "0")
                        {
                            _targetIndexes.Clear();
                            for (int m = 0; m < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; m++)
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[m]._unitInfo.unit_id == Api.QuestDungeonApplication._localData.app_effect_list[j].unit_id)
                                {
                                    if (Api.QuestDungeonApplication._localData.app_effect_list[j].friend_flag != "0")
                                    {
                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[m]._battleParameter._isFriend)
                                        {
                                            _targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[m].gameObject);
                                        }
                                    }
                                    else
                                    {
                                        _targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[m].gameObject);
                                    }
                                }
                            }
                        }

                        // Only effects whose target set holds this attack's original target i
                        // apply. Effect type 5006 lowers damage, and any other type is ignored
                        // here.
                        for (int k = 0; k < _targetIndexes.Count; k++)
                        {
                            if (oldGameObjectList[i] == _targetIndexes[k])
                            {
                                switch (int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_type_id))
                                {
                                    case 5006:
                                        Debug.Log(" cl_id = " + (Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id));
                                        // param_cl_id "1" subtracts a flat amount and "2"
                                        // subtracts a percentage of oldDamageValue. For example,
                                        // damage 100 with a flat 20 becomes 80. Two 30% effects on
                                        // 100 subtract 30 each, giving 40, because each is taken
                                        // from the original 100.
                                        if (Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == "1")
                                        {
                                            damageValue -= int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param);
                                            Debug.Log("減算 ダメージ減ったあと　" + damageValue.ToString());
                                        }
                                        if (Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == "2")
                                        {
                                            damageValue = damageValue - (oldDamageValue * (float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param) * 0.01f));
                                            Debug.Log("rate ダメージ減ったあと　" + damageValue.ToString());
                                        }

                                        Debug.LogWarning("attack damage decrease");
                                        Debug.LogWarning("対象者 " + oldGameObjectList[i].GetComponent<BattleCharacterBase>()._unitInfo.unit_name);
                                        break;
                                }
                            }
                        }
                    
                    }
                    _targetIndexes = oldGameObjectList;
                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexes = oldPCObjectList;
                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexesDummy = oldPCObjectDummyList;

                    Debug.Log("エフェクトパラム　判定おわったよ");

                    // The damage is clamped to 1 again because reductions can push it to zero or
                    // below; an attack that lands always deals at least 1.
                    if (damageValue < 1f)
                    {

                        damageValue = 1f;

                    }
                    // The recorded value and the HP loss both use the damage truncated to an int.
                    // The target is then put into the Damage state with _isActionNow set.
                    _attackValueList.Add((int)damageValue);
                    _attackCharaList.Add(_targetIndexes[i].GetComponent<BattleCharacterBase>());
                    _targetIndexes[i].GetComponent<BattleCharacterBase>().ChangeHp((int)-damageValue, false);
                    _targetIndexes[i].GetComponent<BattleCharacterBase>()._isActionNow = true;
                    _targetIndexes[i].GetComponent<BattleCharacterBase>().ChangeState((int)ENUM_COMMAND_STATE.Damage);

                    List<int> auraDamageList = new List<int>();

                    // Each character of _auraInfo.attribute_id is one aura attribute. The first is
                    // weighted 0.7 and each later one 0.3. For "12" CalculateAura runs twice, with
                    // rates 0.7 and 0.3.
                    if (_auraEffectSelf != null)
                    {
                        for (int j = 0; j < _auraInfo.attribute_id.Length; j++)
                        {
                            string auraValue = _auraInfo.attribute_id.Substring(j, 1);
                            float auraRate = 0.7f;

                            if (j != 0)
                            {
                                auraRate = 0.3f;
                            }

                            int auraDamage = (int)CalculateAura(i, _targetIndexes[i], auraValue, auraRate);
                            auraDamageList.Add(auraDamage);
                        }
                    }

                    if (auraDamageList.Count > 0)
                    {
                        for (int j = 0; j < auraDamageList.Count; j++)
                        {
                            Debug.Log("User Aura Damge : " + auraDamageList[j]);
                            // Each aura hit is applied as its own HP change, passing this enemy's
                            // _ID. For ADD auras, the last _attackValueList entry is overwritten
                            // on each pass, so it ends as base damage plus the final aura value.
                            // Other aura types are listed separately in _auraValueList.
                            _targetIndexes[i].GetComponent<BattleCharacterBase>().ChangeHp(-auraDamageList[j], false, _battleParameter._ID);
                            if (_auraInfo.aura_type_id == AURA_TYPE.ADD)
                            {
                                _attackValueList[_attackValueList.Count - 1] = (int)damageValue + auraDamageList[j];
                            }
                            else
                            {
                                _auraValueList.Add(auraDamageList[j]);
                            }
                        }
                    }

                    // The hit voice belongs to the damaged target. It uses the same id rule as the
                    // counter voice, but here a missing chara_info falls back to the target's
                    // unit_id.
                    if (attack)
                    {
                        string sEnemyVoice = string.Empty;
						if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._isHero)
						{
							if (Api.QuestDungeonApplication._localData.chara_info != null)
							{
                                if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._heroParameter._hp > 0)
								{
                                    if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
                                    {
                                        sEnemyVoice = "1100020";
                                    }
                                    else
                                    {
                                        sEnemyVoice = "1100030";
                                    }
								}
								else
								{
                                    sEnemyVoice = _targetIndexes[i].GetComponent<BattleCharacterBase>()._unitInfo.unit_id;
								}
							}
							else
							{
							    sEnemyVoice = _targetIndexes[i].GetComponent<BattleCharacterBase>()._unitInfo.unit_id;
							}
						}
						else
						{
							sEnemyVoice = _targetIndexes[i].GetComponent<BattleCharacterBase>()._unitInfo.unit_id;
						}
                        // The rate is damage divided by max HP: chara_info[0].hp for a living
                        // hero, otherwise the target's unit_hp. Damage 60 against 100 HP gives
                        // 0.6, which is at least 0.5, so cue 6 plays; smaller rates play cue 5.
                        float emmemyRate = 0;
						if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._isHero)
						{
							if (Api.QuestDungeonApplication._localData.chara_info != null)
							{
								if (_targetIndexes[i].GetComponent<BattleCharacterBase>()._heroParameter._hp > 0)
								{
									emmemyRate = (damageValue / int.Parse(Api.QuestDungeonApplication._localData.chara_info[0].hp));
								}
								else
								{
									emmemyRate = (damageValue / int.Parse(_targetIndexes[i].GetComponent<BattleCharacterBase>()._unitInfo.unit_hp));
								}
							}
							else
							{
                                emmemyRate = (damageValue / int.Parse(_targetIndexes[i].GetComponent<BattleCharacterBase>()._unitInfo.unit_hp));
							}
						}
						else
						{
                            emmemyRate = (damageValue / int.Parse(_targetIndexes[i].GetComponent<BattleCharacterBase>()._unitInfo.unit_hp));
						}

                        if (attack)
                        {
                            if (emmemyRate >= 0.5f)
                            {
                                CriSoundEffectManager.unitVoicePlayCue(sEnemyVoice, 6);
                            }
                            else
                            {

                                CriSoundEffectManager.unitVoicePlayCue(sEnemyVoice, 5);
                            }

                            // Clearing attack means only the first damaged target in the loop gets
                            // a hit voice.
                            attack = false;
                        }
					}
				}

				// Skills pass each target to SkillEffectCases and carry its returned flag forward.
				// bufFlag is true only for the first target's call.
				if (_settedCommand == BATTLE_SET_COMMAND.SKILL || _settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
				{

					attack = SkillEffectCases(_targetIndexes[i].GetComponent<BattleCharacterBase>(), i, attack, bufFlag);
                    bufFlag = false;
                }
            }
        }

        // Dummy targets get a "0" damage text, but only for skills or sub-skills and only when
        // their HP is above zero. Other commands skip every dummy target.
        for (int i = 0, max = _targetIndexesDummy.Count; i < max; i++)
        {
            if (_targetIndexesDummy[i].GetComponent<BattleCharacterBase>()._battleParameter._hp <= 0)
            {
                continue;
            }
            if (_settedCommand != BATTLE_SET_COMMAND.SKILL && _settedCommand != BATTLE_SET_COMMAND.SUB_SKILL)
            {
                continue;
            }
            // The position uses the same viewport mapping as the counter text. Targets with
            // _unitInfo are offset by +30 and +10, and targets without it by -20 and +10.
            Vector3 charaPos = _battleCharacterManager.GetCamera().WorldToViewportPoint(_targetIndexesDummy[i].transform.localPosition);
            charaPos.x = charaPos.x - 0.5f;
            charaPos.x = 280f * charaPos.x;
            charaPos.y = charaPos.y * 500f;
            if (_targetIndexesDummy[i].GetComponent<BattleCharacterBase>()._unitInfo != null)
            {
                charaPos.x = charaPos.x + 30f;
                charaPos.y = charaPos.y + 10f;
            }
            else
            {
                charaPos.x = charaPos.x - 20f;
                charaPos.y = charaPos.y + 10f;
            }
            GameObject Damage = new GameObject("zerodamagetext");
            Damage.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
            Damage.transform.localScale = new Vector3(1f, 1f, 1f);
            Damage.transform.localPosition = charaPos;
            Damage.AddComponent<BattleDamageTextAnimation>();
            Damage.GetComponent<BattleDamageTextAnimation>().Init("0", 13, true, null, null, false);
        }

        // Both lists are emptied on every path, including counters and non-skill commands, so the
        // next action starts without leftover dummies or critical flags.
        _targetIndexesDummy.Clear();
           
        _criticalFlagList.Clear();

		// Raids also run ClearRaidAttackUSM after the turn.
		if (BattleView._fromRaid)
		{
			ClearRaidAttackUSM();
		}

	}

    /// <summary>
    /// Removes every bit set in changevalue from _statusBit; for example, 49 with changevalue 48
    /// leaves 1. It then checks each known bit in the result. Damage statuses use 1, 2, 4 and 8,
    /// action-disable statuses 16 and 32, up statuses 64 to 512, and down statuses 1024 to 8192.
    /// Any bit that is now clear gets its turn count set to 0 and its icon hidden, even if it was
    /// already clear before the call. An empty icon list skips its whole group, and a null icon
    /// slot skips that status.
    /// </summary>
    public override void StatusChangeNotAnd(uint changevalue, bool toHero = false)
    {
        _battleParameter._statusBit &= ~changevalue;

        if (_battleParameter._StatusShowDamageIconList.Count > 0)
        {
            #region POISON
            if ((_battleParameter._statusBit & 1u) == 0u)
            {
                if (_battleParameter._StatusShowDamageIconList[0] != null)
                {
                    // Setting through the dictionary indexer adds the key if it is missing, so a
                    // status never counted still gets a zero entry.
                    _battleParameter._statusTurnCount["POISON"] = 0;
                    _battleParameter._StatusShowDamageIconList[0].SetActive(false);
                }
            }
            #endregion
            #region BURN
            if ((_battleParameter._statusBit & 2u) == 0u)
            {
                if (_battleParameter._StatusShowDamageIconList[1] != null)
                {
                    _battleParameter._statusTurnCount["BURN"] = 0;
                    _battleParameter._StatusShowDamageIconList[1].SetActive(false);
                }
            }
            #endregion
            #region FREEZE
            if ((_battleParameter._statusBit & 4u) == 0u)
            {
                if (_battleParameter._StatusShowDamageIconList[2] != null)
                {
                    _battleParameter._statusTurnCount["FREEZE"] = 0;
                    _battleParameter._StatusShowDamageIconList[2].SetActive(false);
                }
            }
            #endregion
            #region ELECTRIC_SHOCK
            if ((_battleParameter._statusBit & 8u) == 0u)
            {
                if (_battleParameter._StatusShowDamageIconList[3] != null)
                {
                    _battleParameter._statusTurnCount["ELECTRIC_SHOCK"] = 0;
                    _battleParameter._StatusShowDamageIconList[3].SetActive(false);
                }
            }
            #endregion
        }

        if (_battleParameter._StatusShowActionDisableIconList.Count > 0)
        {
            #region KONSUI
            if ((_battleParameter._statusBit & 16u) == 0u)
            {
                if (_battleParameter._StatusShowActionDisableIconList[0] != null)
                {
                    _battleParameter._statusTurnCount["SWOON"] = 0;
                    _battleParameter._StatusShowActionDisableIconList[0].SetActive(false);
                }
            }
            #endregion
            #region PARALYZE
            if ((_battleParameter._statusBit & 32u) == 0u)
            {
                if (_battleParameter._StatusShowActionDisableIconList[1] != null)
                {
                    // The paralyze icon is hidden, and its count reset.
                    _battleParameter._statusTurnCount["PARALYZE"] = 0;
                    _battleParameter._StatusShowActionDisableIconList[1].SetActive(false);
                }
            }
            #endregion
            #region ActionDisable
            // _actionDisable is reset only when both the 16 and 32 bits are clear. It is also only
            // reached when the action-disable icon list has entries, so with that list empty the
            // flag stays as it was.
            if (((_battleParameter._statusBit & 32u) == 0u)
                && ((_battleParameter._statusBit & 16u) == 0u))
            {
                _battleParameter._actionDisable = false;

            }
            #endregion
        }

        if (_battleParameter._StatusShowUpIconList.Count > 0)
        {
            #region ATK_UP
            // The up-status icons are ordered attack, defence, agility and magic, and the
            // down-status group below uses the same order.
            if ((_battleParameter._statusBit & 64u) == 0u)
            {
                if (_battleParameter._StatusShowUpIconList[0] != null)
                {
                    _battleParameter._statusTurnCount["ATTACK_UP"] = 0;
                    _battleParameter._StatusShowUpIconList[0].SetActive(false);
                }
            }
            #endregion
            #region DEF_UP
            if ((_battleParameter._statusBit & 128u) == 0u)
            {
                if (_battleParameter._StatusShowUpIconList[1] != null)
                {
                    _battleParameter._statusTurnCount["DEFENCE_UP"] = 0;
                    _battleParameter._StatusShowUpIconList[1].SetActive(false);
                }
            }
            #endregion
            #region AGL_UP
            if ((_battleParameter._statusBit & 256u) == 0u)
            {
                if (_battleParameter._StatusShowUpIconList[2] != null)
                {
                    _battleParameter._statusTurnCount["AGILITY_UP"] = 0;
                    _battleParameter._StatusShowUpIconList[2].SetActive(false);
                }
            }
            #endregion
            #region MAG_UP
            if ((_battleParameter._statusBit & 512u) == 0u)
            {
                if (_battleParameter._StatusShowUpIconList[3] != null)
                {
                    _battleParameter._statusTurnCount["MAGIC_UP"] = 0;
                    _battleParameter._StatusShowUpIconList[3].SetActive(false);
                }
            }
            #endregion
        }

        if (_battleParameter._StatusShowDownIconList.Count > 0)
        {
            #region ATK_DOWN
            if ((_battleParameter._statusBit & 1024u) == 0u)
            {
                if (_battleParameter._StatusShowDownIconList[0] != null)
                {
                    _battleParameter._statusTurnCount["ATTACK_DOWN"] = 0;
                    _battleParameter._StatusShowDownIconList[0].SetActive(false);
                }
            }
            #endregion
            #region DEF_DOWN
            if ((_battleParameter._statusBit & 2048u) == 0u)
            {
                if (_battleParameter._StatusShowDownIconList[1] != null)
                {
                    _battleParameter._statusTurnCount["DEFENCE_DOWN"] = 0;
                    _battleParameter._StatusShowDownIconList[1].SetActive(false);
                }
            }
            #endregion
            #region AGL_DOWN
            if ((_battleParameter._statusBit & 4096u) == 0u)
            {
                if (_battleParameter._StatusShowDownIconList[2] != null)
                {
                    _battleParameter._statusTurnCount["AGILITY_DOWN"] = 0;
                    _battleParameter._StatusShowDownIconList[2].SetActive(false);
                }
            }
            #endregion
            #region MAG_DOWN
            if ((_battleParameter._statusBit & 8192u) == 0u)
            {
                if (_battleParameter._StatusShowDownIconList[3] != null)
                {
                    _battleParameter._statusTurnCount["MAGIC_DOWN"] = 0;
                    _battleParameter._StatusShowDownIconList[3].SetActive(false);
                }
            }
            #endregion
        }

    }

}
}
