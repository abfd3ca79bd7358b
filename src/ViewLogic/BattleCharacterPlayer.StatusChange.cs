/*
 * Applies a status bitmask to a battle character. It picks the text keys and an icon name from the
 * set bits, then merges the bits into the hero or battle parameters. It stores the turn count,
 * effect value and per-turn damage under those keys. Last, it shows a jump icon over the character
 * for half a second and refreshes the status display.
 */
using UnityEngine;

namespace ViewLogic
{
	public partial class BattleCharacterPlayer : BattleCharacterBase
	{
		/// <summary>
		/// changeValue is a bitmask with known bits from 1 to 8192. effectParam is stored under the
		/// PARAM key, and damage under the DAMAGE key.
		/// </summary>
		public override void StatusChange(uint changeValue, int turnCount, int effectParam = 0,
										float damage = 0)
		{
			string statusText = string.Empty;
			string statusParamText = string.Empty;
			string statusTurndamageText = string.Empty;
			string statusIconName = string.Empty;
			bool actionDisable = false;

			float offsetX = 40;
			float offsetY = 40;

            // The checks run in rising bit order, and each match overwrites the strings. For
            // changeValue 3 the poison branch runs and then burn replaces it. Only BURN, BURNPARAM
            // and BURN_DAMAGE get entries, yet both bits are merged into _statusBit.
            if ((changeValue & 1u) != 0)
            { 
				statusText = "POISON";
				statusParamText = "POISONPARAM";
				statusIconName = "Poison";
            }
            if ((changeValue & 2u) != 0) 
            { 
				statusText = "BURN";
				statusParamText = "BURNPARAM";
				statusTurndamageText = "BURN_DAMAGE";
				statusIconName = "Burn";
            }
            if ((changeValue & 4u) != 0) 
            {
                statusText = "FREEZE";
                statusParamText = "FREEZEPARAM";
                statusTurndamageText = "FREEZE_DAMAGE";
                statusIconName = "Freeze";
            }
            if ((changeValue & 8u) != 0)
            {
                statusText = "ELECTRIC_SHOCK";
                statusParamText = "ELECTRIC_SHOCKPARAM";
                statusTurndamageText = "ELECTRIC_DAMAGE";
                statusIconName = "Shock";                                
            }
            // Confusion and paralysis set no PARAM or DAMAGE key. They are the only bits that
            // block actions.
            if ((changeValue & 16u) != 0)
            {
                statusText = "SWOON";
                statusIconName = "Confusion";
				actionDisable = true;
            }
			if((changeValue & 32u) != 0)
			{
                statusText = "PARALYZE";
                statusIconName = "Paralysis";
                actionDisable = true;
            }
			if((changeValue & 64u) != 0)
			{
                statusText = "ATTACK_UP";
                statusParamText = "ATTACK_UPPARAM";
                statusIconName = "up_ATK";
            }
			if ((changeValue & 128u) != 0)
			{
                statusText = "DEFENCE_UP";
                statusParamText = "DEFENCE_UPPARAM";
                statusIconName = "up_DEF";
            }
			if ((changeValue & 256u) != 0)
			{
                statusText = "AGILITY_UP";
                statusParamText = "AGILITY_UPPARAM";
                statusIconName = "up_AGI";
            }
			if((changeValue & 512u) != 0)
			{
                statusText = "MAGIC_UP";
                statusParamText = "MAGIC_UPPARAM";
                statusIconName = "up_MAG";
            }
			if((changeValue & 1024u) != 0)
			{
                statusText = "ATTACK_DOWN";
                statusParamText = "ATTACK_DOWNPARAM";
                statusIconName = "down_ATK";
            }
			if((changeValue & 2048u) != 0)
			{
                statusText = "DEFENCE_DOWN";
                statusParamText = "DEFENCE_DOWNPARAM";
                statusIconName = "down_DEF";
            }
			if((changeValue & 4096u) != 0)
			{
                statusText = "AGILITY_DOWN";
                statusParamText = "AGILITY_DOWNPARAM";
                statusIconName = "down_AGI";
            }
			if((changeValue & 8192u) != 0)
			{
                statusText = "MAGIC_DOWN";
                statusParamText = "MAGIC_DOWNPARAM";
                statusIconName = "down_MAG";
            }

            // Shows the last matched key, or an empty text when no known bit is set.
            Debug.Log("StatusChange : " + statusText);

			// Hero data is used only while the hero has HP left. A defeated hero, or a non-hero,
			// writes to _battleParameter.
			if(_isHero && (_heroParameter._hp > 0) )
			{
				_heroParameter._statusBit |= changeValue;
				// Empty keys are skipped, so unknown bits add no entries. A repeat status
				// overwrites its existing entry instead of adding to it.
				if(statusText != string.Empty)
				{
            	    _heroParameter._statusTurnCount[statusText] = turnCount;
            	}
            	if(statusParamText != string.Empty)
				{
            	    _heroParameter._statusTurnCount[statusParamText] = effectParam;
            	}
				if(statusTurndamageText != string.Empty)
				{
            	    // The cast drops the fraction, so 12.9 damage is stored as 12.
            	    _heroParameter._statusTurnCount[statusTurndamageText] = (int)damage;
            	}
				// The action block follows the merged status bits, so it stays while confusion or
				// paralysis is still set.
				_heroParameter._actionDisable = actionDisable || (_heroParameter._statusBit & 48u) != 0;
			}
			else
			{
				_battleParameter._statusBit |= changeValue;
				if(statusText != string.Empty)
				{
            	    _battleParameter._statusTurnCount[statusText] = turnCount;
            	}
            	if(statusParamText != string.Empty)
				{
                	_battleParameter._statusTurnCount[statusParamText] = effectParam;
            	}
				if(statusTurndamageText != string.Empty)
				{
            	    _battleParameter._statusTurnCount[statusTurndamageText] = (int)damage;
            	}
				// The mask 48 is bits 16 and 32, the same rule as the hero branch.
				_battleParameter._actionDisable = actionDisable || (_battleParameter._statusBit & 48u) != 0;
			}

            // Receives the raw mask, not the icon name chosen above.
            CreateStatusIcon(changeValue);

            // ステータス付与演出
            GameObject objstat = Instantiate( Resources.Load("Prefab/UseBasePrefab/BattleStatusChangeJumpIcon") ) as GameObject;
            objstat.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;
            objstat.transform.localScale = new Vector3(1f,1f,1f);
            objstat.GetComponent<UISprite>().spriteName = statusIconName;

            // Viewport x from 0 to 1 becomes -140 to 140, and y becomes 0 to 500, then 40 is added
            // to each. For example, viewport (0.75, 0.5) gives (110, 290).
            Vector3 pos = _battleCharacterManager.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
            pos.x -= 0.5f;
            pos.x *= 280;
            pos.y *= 500;

			pos.x += offsetX;
			pos.y += offsetY;

            objstat.transform.localPosition = pos;
            // The pop-up is removed 0.5 seconds after creation.
            Destroy(objstat, 0.5f);
			// Runs after the stored values change, so the display reflects the new entries.
			StatusShowUpdate();
		}
	}
}
