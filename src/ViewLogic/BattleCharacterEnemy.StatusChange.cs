/*
 * Applies a status-effect bit mask to an enemy-side battle character. The set bits are mapped to
 * turn-count, effect-parameter and continuous-damage key names plus an icon name, and the values
 * are stored under those keys. They go into the hero parameter block when the character is a hero
 * with HP above zero, otherwise into the battle parameter block. CreateStatusIcon then receives
 * the raw mask, a jump icon briefly appears near the character, and StatusShowUpdate runs last.
 */
using UnityEngine;

namespace ViewLogic
{
	/// <summary>
	/// 戦闘キャラクターの敵側
	/// </summary>
	public partial class BattleCharacterEnemy : BattleCharacterBase
	{
		//===========================================================================
		/// <summary>
		/// ステータス変更
		/// </summary>
		public override void StatusChange( uint changeValue, int turnCount, int effectParam=0, float damage=0 )
		{
			// Each key name stays empty unless a matching bit is set, and empty names are skipped
			// when storing, so a mask with no known bit only merges into the status bits.
			string		nameOfTurnCount = string.Empty;
			string		nameOfEffectParam = string.Empty;
			string		nameOfContinuosDamage = string.Empty;
			string		iconName = string.Empty;
			bool		actionDisable = false;
			
			// ステータス変更確認
			if( ( changeValue &	1u ) != 0 )				//	毒
			{
				// Every check below overwrites the same locals, so when several bits are set the
				// highest matching bit decides the keys and icon; for example 1u|8u stores under
				// the ELECTRIC_SHOCK keys with the Shock icon, yet both bits are merged into the
				// status bits.
				nameOfTurnCount			= "POISON";
				nameOfEffectParam		= "POISONPARAM";
				iconName				= "Poison";
			}
			if( ( changeValue & 2u ) != 0 )					//	火傷
			{
				nameOfTurnCount			= "BURN";
				nameOfEffectParam		= "BURNPARAM";
				nameOfContinuosDamage	= "BURN_DAMAGE";
				iconName				= "Burn";
			}
			if( ( changeValue & 4u ) != 0 )				//	凍結
			{
				nameOfTurnCount			= "FREEZE";
				nameOfEffectParam		= "FREEZEPARAM";
				nameOfContinuosDamage	= "FREEZE_DAMAGE";
				iconName				= "Freeze";
			}
			if( ( changeValue & 8u ) != 0 )		//	感電
			{
				nameOfTurnCount			= "ELECTRIC_SHOCK";
				nameOfEffectParam		= "ELECTRIC_SHOCKPARAM";
				nameOfContinuosDamage	= "ELECTRIC_DAMAGE";
				iconName				= "Shock";
			}
			if( ( changeValue & 16u ) != 0 )				//	幻惑
			{
				// Swoon and paralysis set no effect-parameter or damage key, so only their turn
				// count is stored, and they flag the character as unable to act.
				nameOfTurnCount			= "SWOON";
				iconName				= "Confusion";
				actionDisable			= true;
			}
			if( ( changeValue & 32u ) != 0 )				//	麻痺
			{
				nameOfTurnCount			= "PARALYZE";
				iconName				= "Paralysis";
				actionDisable			= true;
			}
			if( ( changeValue & 64u ) != 0 )			//	攻撃力上昇
			{
				nameOfTurnCount			= "ATTACK_UP";
				nameOfEffectParam		= "ATTACK_UPPARAM";
				iconName				= "up_ATK";
			}
			if( ( changeValue & 128u ) != 0 )			//	防御力上昇
			{
				nameOfTurnCount			= "DEFENCE_UP";
				nameOfEffectParam		= "DEFENCE_UPPARAM";
				iconName				= "up_DEF";
			}
			if( ( changeValue & 256u ) != 0 )			//	素早さ上昇
			{
				nameOfTurnCount			= "AGILITY_UP";
				nameOfEffectParam		= "AGILITY_UPPARAM";
				iconName				= "up_AGI";
			}
			if( ( changeValue & 512u ) != 0 )				//	魔力上昇
			{
				nameOfTurnCount			= "MAGIC_UP";
				nameOfEffectParam		= "MAGIC_UPPARAM";
				iconName				= "up_MAG";
			}
			if( ( changeValue & 1024u ) != 0 )			//	攻撃力低下
			{
				nameOfTurnCount			= "ATTACK_DOWN";
				nameOfEffectParam		= "ATTACK_DOWNPARAM";
				iconName				= "down_ATK";
			}
			if( ( changeValue & 2048u ) != 0 )			//	防御力低下
			{
				nameOfTurnCount			= "DEFENCE_DOWN";
				nameOfEffectParam		= "DEFENCE_DOWNPARAM";
				iconName				= "down_DEF";
			}
			if( ( changeValue & 4096u ) != 0 )			//	素早さ低下
			{
				nameOfTurnCount			= "AGILITY_DOWN";
				nameOfEffectParam		= "AGILITY_DOWNPARAM";
				iconName				= "down_AGI";
			}
			if( ( changeValue & 8192u ) != 0 )			//	魔力低下
			{
				nameOfTurnCount			= "MAGIC_DOWN";
				nameOfEffectParam		= "MAGIC_DOWNPARAM";
				iconName				= "down_MAG";
			}
			Debug.Log("StatusChange : " + nameOfTurnCount);
			
			// A hero at zero or less HP falls through to the battle parameter block instead.
			if( _isHero && ( _heroParameter._hp > 0 ) )
			{
				_heroParameter._statusBit	|=	changeValue;
	            if( nameOfTurnCount != string.Empty )
	            {
					_heroParameter._statusTurnCount[ nameOfTurnCount ]			= turnCount;
	            }
	            if( nameOfEffectParam != string.Empty )
	            {
					_heroParameter._statusTurnCount[ nameOfEffectParam ]		= effectParam;
	            }
	            if( nameOfContinuosDamage != string.Empty )
	            {
					// The cast truncates toward zero, so a damage of 12.9 is stored as 12.
					_heroParameter._statusTurnCount[ nameOfContinuosDamage ]	= (int)damage;
	            }
				// The disable follows the merged status bits, so it stays while swoon or paralysis
				// is still set.
				_heroParameter._actionDisable									= actionDisable || ( _heroParameter._statusBit & 48u ) != 0;
			}
			else
			{
				// The OR keeps earlier effects; bits are only added here, never cleared.
				_battleParameter._statusBit	|=	changeValue;
	            if( nameOfTurnCount != string.Empty )
	            {
					_battleParameter._statusTurnCount[ nameOfTurnCount ]		= turnCount;
	            }
	            if( nameOfEffectParam != string.Empty )
	            {
					_battleParameter._statusTurnCount[ nameOfEffectParam ]		=  effectParam;
	            }
	            if( nameOfContinuosDamage != string.Empty )
	            {
					_battleParameter._statusTurnCount[ nameOfContinuosDamage ]	= (int)damage;
	            }
				_battleParameter._actionDisable									= actionDisable || ( _battleParameter._statusBit & 48u ) != 0;
			}
			
			CreateStatusIcon( changeValue );
			
	        // Fixed offset of the jump icon from the character's mapped point.
	        float	x = -25.0f;
	        float	y = 25.0f;
			
			GameObject	effectChangeObj	= Instantiate( Resources.Load( "Prefab/UseBasePrefab/BattleStatusChangeJumpIcon" ) ) as GameObject;
			effectChangeObj.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;
			effectChangeObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			effectChangeObj.GetComponent<UISprite>().spriteName = iconName;
			// Viewport coordinates run from 0 to 1; x is shifted so the centre becomes 0, then x
			// is scaled by 280 and y by 500. For viewport (0.75, 0.4) the icon lands at
			// (0.25*280-25, 0.4*500+25) = (45, 225).
			Vector3	playerPos = _battleCharacterManager.GetCamera().WorldToViewportPoint( transform.localPosition );
			playerPos.x -= 0.5f;
			playerPos.x *= 280.0f;
			playerPos.y *= 500.0f;
			playerPos.x += ( x );
			playerPos.y += ( y );
			effectChangeObj.transform.localPosition			= playerPos;
			// The jump icon is destroyed after half a second, whatever happens to the status
			// afterwards.
			Destroy( effectChangeObj, 0.5f );
			
			StatusShowUpdate();
		}
	}
}
