/*
 * Handles one character's raid attack animation and hands control back to the battle sequence.
 * AttackMotion and AttackEnd reset the character's placement, then either let this object's
 * Animator run or freeze it. In the frozen case they may switch the sequence to the action-movie
 * state. ChangeSprite shifts the character and its scroll-out sprite for a different pose.
 * CommonAnimationEnd re-parents the character, restarts the Animator at "entry" and advances the
 * turn counter.
 */
using UnityEngine;
using ViewLogic;

namespace  ViewLogic
{
public class BattleRaidAttackCharaAnimationManager :MonoBehaviour
{
		/// <summary>
		/// Must be assigned before any handler runs, because every one of them dereferences it.
		/// </summary>
		public BattleCharacterBase _ControlObject;

	public void CommonAnimationEnd()
	{
		_ControlObject.transform.parent = BattleCharacterManager.Instance.transform;
		_ControlObject.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		_ControlObject._BattleEndScrollOutSprite.SetActive(false);
		_ControlObject._BattleEndScrollOutSprite.transform.localPosition = new Vector3(0.15f,0.07f,0.0f);
		gameObject.GetComponent<Animator>().Play("entry");
		_ControlObject._criManaMovieMaterialCharaStateList[1].SetSpeed(1.0f);

		// This looks at the next entry in the priority list before the counter below is
		// incremented. Example: with the counter at 2, it checks entry 3, and only if the list has
		// at least 4 entries. Voices are queued only when that entry has unit info and HP above 0.
		if(BattleCharacterManager.Instance._ActionPriorityList.Count > BattleSequenceControl.Instance._NowBattleTurnCharacter + 1 
		&& BattleCharacterManager.Instance._ActionPriorityList[BattleSequenceControl.Instance._NowBattleTurnCharacter + 1]._unitInfo != null
		&& BattleCharacterManager.Instance._ActionPriorityList[BattleSequenceControl.Instance._NowBattleTurnCharacter + 1]._battleParameter._hp > 0)
		{
			CriSoundEffectManager.RegistVoiceForStatusControl(_ControlObject._unitInfo.unit_id,13);
			CriSoundEffectManager.RegistVoiceForStatusControl(BattleCharacterManager.Instance._ActionPriorityList[BattleSequenceControl.Instance._NowBattleTurnCharacter + 1]._unitInfo.unit_id,12);
			CriSoundEffectManager.RegistVoiceStart(0);
		}
		// The state changes first and the counter advances after. The check above depends on the
		// counter's old value.
		BattleSequenceControl.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
		BattleSequenceControl.Instance._NowBattleTurnCharacter++;

	}
	//スキルによるアニメーションカットの場合、アニメーション終了時に段階数の経過演出の場合があるので、フレーム調整用の空アニメーション（旧仕様。今は直接BattleSequenceControlで動かす）
	public void WhenSkillCutWaitTime()
	{
		// This clears the sequence's character wait time.
		BattleSequenceControl.Instance._ActionCharaWaitTime = 0.0f;
	}

	//攻撃モーション開始時に呼び出す
	public void AttackMotion()
	{
		_ControlObject.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		_ControlObject._BattleEndScrollOutSprite.SetActive(false);
		_ControlObject._BattleEndScrollOutSprite.transform.localPosition = new Vector3(0.15f,0.07f,0.0f);
		// The Animator runs at speed 1 only when PrepareAction returns false and either the
		// command is not ATTACK or no enemy has HP above 0. In every other case it is set to 0.
		bool setFlag = true;
		
		//アクションスキルが使用可能ならアクションスキル演出を開始、攻撃の場合は敵が生きているか確認
		if(_ControlObject.PrepareAction())
		{
			BattleSequenceControl.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
			setFlag = false;
		}
		else if(_ControlObject._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK)
		{
			//敵に行動可能性が残っているか確認
			for(int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
			{
				if(BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp > 0)
				{
					setFlag = false;
				}
			}
			// PrepareAction is called a second time only when at least one enemy still has HP.
			if(!setFlag && _ControlObject.PrepareAction())
			{
				BattleSequenceControl.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
			}
		}
		
		//攻撃が可能そうなら攻撃モーションを進める
		if(setFlag)
		{
			this.gameObject.GetComponent<Animator>().speed = 1.0f;
		}
		//目標になる敵が一体もいないなら攻撃モーションを進めない
		else
		{
			this.gameObject.GetComponent<Animator>().speed = 0.0f;
		}
	}

	public void ChangeSprite()
	{
		_ControlObject._BattleEndScrollOutSprite.SetActive(true);
		// This raises the character by 10 and moves the scroll-out sprite down to -9.93. The other
		// handlers put them back at 0 and 0.07.
		_ControlObject.transform.localPosition = new Vector3 (0.0f, 10.0f, 0.0f);
		_ControlObject._BattleEndScrollOutSprite.transform.localPosition = new Vector3(0.15f,-9.93f,0.0f);
	}

	/// <summary>
	/// This runs the same reset and run-or-freeze decision as AttackMotion, so that choice is made
	/// again at the end of the motion.
	/// </summary>
	public void AttackEnd()
	{
		_ControlObject.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		_ControlObject._BattleEndScrollOutSprite.SetActive(false);
		_ControlObject._BattleEndScrollOutSprite.transform.localPosition = new Vector3(0.15f,0.07f,0.0f);
		bool setFlag = true;
		
		//アクションスキルが使用可能ならアクションスキル演出を開始、攻撃の場合は敵が生きているか確認
		if(_ControlObject.PrepareAction())
		{
			BattleSequenceControl.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
			setFlag = false;
		}
		else if(_ControlObject._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK)
		{
			//敵に行動可能性が残っているか確認
			for(int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
			{
				if(BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp > 0)
				{
					setFlag = false;
				}
			}
			if(!setFlag && _ControlObject.PrepareAction())
			{
				BattleSequenceControl.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
			}
		}
		
		//攻撃が可能そうなら攻撃モーションを進める
		if(setFlag)
		{
			this.gameObject.GetComponent<Animator>().speed = 1.0f;
		}
		//目標になる敵が一体もいないなら攻撃モーションを進めない
		else
		{
			this.gameObject.GetComponent<Animator>().speed = 0.0f;
		}
	}



}
}
