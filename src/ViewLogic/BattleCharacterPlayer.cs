/*
 * Draws status effect icons and builds the player-side movie visuals for a battle character.
 * CreateStatusIcon reads a status bit mask and, for each set bit whose slot is still empty, makes
 * a sprite icon. It stores that icon in a per-category slot array, either on the hero parameters
 * or on the battle parameters. Init clears and rebuilds the character's display objects, then
 * resets the battle state. It keeps _characterStateMotionList and
 * _criManaMovieMaterialCharaStateList index-aligned: index 0 is the looping wait movie, index 1 is
 * the one-shot attack movie, and index 2 is null in both. Repeated Init calls destroy the old
 * motion objects but reuse the existing movie players and material.
 */
using UnityEngine;
using Helper;

namespace ViewLogic
{
	/// <summary>
	/// 戦闘キャラクタークラスのプレイヤー用の見た目制御共通処理管理クラス
	/// </summary>
	public partial class BattleCharacterPlayer : BattleCharacterBase
	{ 
	/// <summary>ステータス異常表示処理</summary>
		/// <param name="changestate">変更されたステータス</param>
		public override void CreateStatusIcon(uint changestate)
		{
			// The hero branch runs only for a hero with HP above zero. A non-hero, or a hero at
			// zero HP, skips it and goes on to the lower block, which uses _battleParameter and
			// _battleHeaderIcon instead of the hero data and the header manager's hero icon.
			if(_isHero && _heroParameter._hp > 0)
			{
				// The null check on the slot keeps a repeated bit from stacking a second icon; the
				// slot index must stay matched to the bit, e.g. STATUS_FREEZE always fills damage slot 2.
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_POISON) != 0 && _heroParameter._StatusShowDamageIconList[0] == null)
				{
					//ダメージステータス
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					// Icons are parented to the hero unit icon on the battle header singleton, so
					// they show on the header and not on the character. Assigning transform.parent
					// keeps the world transform, so scale and local position are reset after it.
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					// Resets scale because reparenting kept the prefab's world scale, which would
					// otherwise carry into the header's space.
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "Poison";
					// Each category has its own column at y = -45: damage at x = -27,
					// action-disable at x = -10, buffs at x = 7 and debuffs at x = 24. Icons in
					// one category share the same point. For example, poison and burn both sit at
					// (-27, -45).
					Tmp.transform.localPosition = new Vector3(-27,-45,0) ;
					_heroParameter._StatusShowDamageIconList[0] = Tmp;
				}
				// Every bit is tested on its own, so one mask can create several icons in one
				// call. For example, POISON | ATTACK_UP fills damage slot 0 and buff slot 0.
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_BURN) != 0 && _heroParameter._StatusShowDamageIconList[1] == null)
				{
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "Burn";
					Tmp.transform.localPosition = new Vector3(-27,-45,0) ;
					_heroParameter._StatusShowDamageIconList[1] = Tmp;
				}
				// Freeze uses damage slot 2, and the sprite name on the prefab's UISprite picks
				// the picture shown.
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_FREEZE) != 0 && _heroParameter._StatusShowDamageIconList[2] == null)
				{
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "Freeze";
					Tmp.transform.localPosition = new Vector3(-27,-45,0) ;
					_heroParameter._StatusShowDamageIconList[2] = Tmp;
				}
				// Electric shock takes the last damage slot, 3, so the damage array needs at least
				// four entries.
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_ELECTRIC_SHOCK) != 0 && _heroParameter._StatusShowDamageIconList[3] == null)
				{
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "Shock";
					Tmp.transform.localPosition = new Vector3(-27,-45,0) ;
					_heroParameter._StatusShowDamageIconList[3] = Tmp;
				}
				//行動不能ステータス
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_SWOON) != 0 && _heroParameter._StatusShowActionDisableIconList[0] == null)
				{
					// Action-disable icons go in their own two-slot array. SWOON fills slot 0 with
					// the "Confusion" sprite, and PARALYZE fills slot 1.
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "Confusion";
					Tmp.transform.localPosition = new Vector3(-10,-45,0) ;
					_heroParameter._StatusShowActionDisableIconList[0] = Tmp;
				}
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_PARALYZE) != 0 && _heroParameter._StatusShowActionDisableIconList[1] == null)
				{
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "Paralysis";
					Tmp.transform.localPosition = new Vector3(-10,-45,0) ;
					_heroParameter._StatusShowActionDisableIconList[1] = Tmp;
				}
				//強化ステータス
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_ATTACK_UP) != 0 && _heroParameter._StatusShowUpIconList[0] == null)
				{
					// Buff icons use the four-slot up array in ATK, DEF, AGI, MAG order, all at x
					// = 7.
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "up_ATK";
					Tmp.transform.localPosition = new Vector3(7,-45,0) ;
					_heroParameter._StatusShowUpIconList[0] = Tmp;
				}
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_DEFENCE_UP) != 0 && _heroParameter._StatusShowUpIconList[1] == null)
				{
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "up_DEF";
					Tmp.transform.localPosition = new Vector3(7,-45,0) ;
					_heroParameter._StatusShowUpIconList[1] = Tmp;
				}
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_AGILITY_UP) != 0 && _heroParameter._StatusShowUpIconList[2] == null)
				{
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "up_AGI";
					Tmp.transform.localPosition = new Vector3(7,-45,0) ;
					_heroParameter._StatusShowUpIconList[2] = Tmp;
				}
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_MAGIC_UP) != 0 && _heroParameter._StatusShowUpIconList[3] == null)
				{
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "up_MAG";
					Tmp.transform.localPosition = new Vector3(7,-45,0) ;
					_heroParameter._StatusShowUpIconList[3] = Tmp;
				}
				//弱体ステータス
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_ATTACK_DOWN) != 0 && _heroParameter._StatusShowDownIconList[0] == null)
				{
					// Debuff icons mirror the buff order in the down array, at x = 24.
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "down_ATK";
					Tmp.transform.localPosition = new Vector3(24,-45,0) ;
					_heroParameter._StatusShowDownIconList[0] = Tmp;
				}
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_DEFENCE_DOWN) != 0 && _heroParameter._StatusShowDownIconList[1] == null)
				{
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "down_DEF";
					Tmp.transform.localPosition = new Vector3(24,-45,0) ;
					_heroParameter._StatusShowDownIconList[1] = Tmp;
				}
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_AGILITY_DOWN) != 0 && _heroParameter._StatusShowDownIconList[2] == null)
				{
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "down_AGI";
					Tmp.transform.localPosition = new Vector3(24,-45,0) ;
					_heroParameter._StatusShowDownIconList[2] = Tmp;
				}
				if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_MAGIC_DOWN) != 0 && _heroParameter._StatusShowDownIconList[3] == null)
				{
					var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
					Tmp.transform.parent = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.transform;
					Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					Tmp.GetComponent<UISprite> ().spriteName = "down_MAG";
					Tmp.transform.localPosition = new Vector3(24,-45,0) ;
					_heroParameter._StatusShowDownIconList[3] = Tmp;
				}
				// Returning here keeps a live hero from also getting icons written into
				// _battleParameter by the block below.
				return;
			}

			// This is the fallback path for non-heroes and heroes at zero HP. It uses the same
			// bit-to-slot mapping and the same column positions, but stores the icons in
			// _battleParameter and parents them to this character's _battleHeaderIcon.
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_POISON) != 0 && _battleParameter._StatusShowDamageIconList[0] == null)
			{
				//ダメージステータス
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				// Reparenting keeps the world transform here too, which is why scale and local
				// position are set after this line.
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite> ().spriteName = "Poison";
				Tmp.transform.localPosition = new Vector3(-27,-45,0) ;
				_battleParameter._StatusShowDamageIconList[0] = Tmp;
			}
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_BURN) != 0 && _battleParameter._StatusShowDamageIconList[1] == null)
			{
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite> ().spriteName = "Burn";
				Tmp.transform.localPosition = new Vector3(-27,-45,0) ;
				_battleParameter._StatusShowDamageIconList[1] = Tmp;
			}
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_FREEZE) != 0 && _battleParameter._StatusShowDamageIconList[2] == null)
			{
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite>().spriteName = "Freeze";
				Tmp.transform.localPosition = new Vector3(-27,-45,0) ;
				_battleParameter._StatusShowDamageIconList[2] = Tmp;
			}
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_ELECTRIC_SHOCK) != 0 && _battleParameter._StatusShowDamageIconList[3] == null)
			{
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite>().spriteName = "Shock";
				Tmp.transform.localPosition = new Vector3(-27,-45,0) ;
				_battleParameter._StatusShowDamageIconList[3] = Tmp;
			}
			//行動不能ステータス
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_SWOON) != 0 && _battleParameter._StatusShowActionDisableIconList[0] == null)
			{
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite> ().spriteName = "Confusion";
				Tmp.transform.localPosition = new Vector3(-10,-45,0) ;
				_battleParameter._StatusShowActionDisableIconList[0] = Tmp;
			}
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_PARALYZE) != 0 && _battleParameter._StatusShowActionDisableIconList[1] == null)
			{
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite> ().spriteName = "Paralysis";
				Tmp.transform.localPosition = new Vector3(-10,-45,0) ;
				_battleParameter._StatusShowActionDisableIconList[1] = Tmp;
			}
			//強化ステータス
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_ATTACK_UP) != 0 && _battleParameter._StatusShowUpIconList[0] == null)
			{
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite> ().spriteName = "up_ATK";
				Tmp.transform.localPosition = new Vector3(7,-45,0) ;
				_battleParameter._StatusShowUpIconList[0] = Tmp;
			}
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_DEFENCE_UP) != 0 && _battleParameter._StatusShowUpIconList[1] == null)
			{
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite> ().spriteName = "up_DEF";
				Tmp.transform.localPosition = new Vector3(7,-45,0) ;
				_battleParameter._StatusShowUpIconList[1] = Tmp;
			}
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_AGILITY_UP) != 0 && _battleParameter._StatusShowUpIconList[2] == null)
			{
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite> ().spriteName = "up_AGI";
				Tmp.transform.localPosition = new Vector3(7,-45,0) ;
				_battleParameter._StatusShowUpIconList[2] = Tmp;
			}
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_MAGIC_UP) != 0 && _battleParameter._StatusShowUpIconList[3] == null)
			{
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite> ().spriteName = "up_MAG";
				Tmp.transform.localPosition = new Vector3(7,-45,0) ;
				_battleParameter._StatusShowUpIconList[3] = Tmp;
			}
			//弱体ステータス
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_ATTACK_DOWN) != 0 && _battleParameter._StatusShowDownIconList[0] == null)
			{
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite> ().spriteName = "down_ATK";
				Tmp.transform.localPosition = new Vector3(24,-45,0) ;
				_battleParameter._StatusShowDownIconList[0] = Tmp;
			}
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_DEFENCE_DOWN) != 0 && _battleParameter._StatusShowDownIconList[1] == null)
			{
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite> ().spriteName = "down_DEF";
				Tmp.transform.localPosition = new Vector3(24,-45,0) ;
				_battleParameter._StatusShowDownIconList[1] = Tmp;
			}
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_AGILITY_DOWN) != 0 && _battleParameter._StatusShowDownIconList[2] == null)
			{
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite> ().spriteName = "down_AGI";
				Tmp.transform.localPosition = new Vector3(24,-45,0) ;
				_battleParameter._StatusShowDownIconList[2] = Tmp;
			}
			if((changestate & (uint)BATTLE_STATUS_BIT.STATUS_MAGIC_DOWN) != 0 && _battleParameter._StatusShowDownIconList[3] == null)
			{
				var Tmp = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleStatusUpDownIcon")) as GameObject;
				Tmp.transform.parent = _battleHeaderIcon.transform;
				Tmp.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				Tmp.GetComponent<UISprite> ().spriteName = "down_MAG";
				Tmp.transform.localPosition = new Vector3(24,-45,0) ;
				_battleParameter._StatusShowDownIconList[3] = Tmp;
			}
		}
 /// <summary>
 /// Init tears down and rebuilds this character's visuals, then resets the command state. On a
 /// second call, the motion list is cleared and refilled. The movie players and the shared material
 /// are not recreated, because they are only built while the player list is empty. The existing
 /// players are re-prepared against fresh quads instead.
 /// </summary>
 public override void Init()
		{
			
			// Hero setup runs before the display objects are built. The general ParameterInit runs
			// only at the end of this method.
			if(_isHero){
				HeroInit ();
				HeroParameterInit ();
			}
			
			
			// Each earlier motion object is passed to the movie player at the same index to be
			// destroyed. The null placeholder at index 2 is skipped. This step assumes the player
			// list is at least as long as the motion list.
			if(_characterStateMotionList.Count != 0)
			{
				for(int i = 0 , j = _characterStateMotionList.Count; i < j; i++)
				{
					if(_characterStateMotionList[i] != null)
					{
						_criManaMovieMaterialCharaStateList[i].SetDestroyGameObject(_characterStateMotionList[i]);
					}
				}
				// Clearing the list makes the rebuild start again at index 0. Without it, new
				// quads would be appended after the destroyed ones, and index 0 would still point
				// at a destroyed object.
				_characterStateMotionList.Clear();
			}
			// The target selection circle is a child of the character. It is scaled twice as wide
			// as it is tall, placed at the player target offset with local z = -5, and kept hidden
			// until targeting turns it on.
			_TargetObject = Instantiate(Resources.Load("Prefab/UseBasePrefab/42_BattleTargetCircleSelect")) as GameObject;
			_TargetObject.transform.parent = gameObject.transform;
			_TargetObject.transform.localScale = new Vector3(BattleTypeConstFloats.TARGET_SIZE * 2,BattleTypeConstFloats.TARGET_SIZE,0);
			_TargetObject.transform.localPosition = new Vector3(BattleTypeConstFloats.TARGET_POS_PLAYER_X,BattleTypeConstFloats.TARGET_POS_PLAYER_Y,-5);
			_TargetObject.SetActive(false);
			
			//戦闘終了演出用画像
			_BattleEndScrollOutSprite = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattleEndScrollOutCharaSprite")) as GameObject;
			// Reparenting keeps the world transform, so the local position and scale below are
			// applied in this object's space.
			_BattleEndScrollOutSprite.transform.parent = gameObject.transform;
			_BattleEndScrollOutSprite.transform.localPosition = new Vector3(0.15f,0.07f,0);
			_BattleEndScrollOutSprite.transform.localScale = new Vector3(BattleTypeConstFloats.CHARACTER_RUN_SPRITE_SIZE,BattleTypeConstFloats.CHARACTER_RUN_SPRITE_SIZE,1);
			_BattleEndScrollOutSprite.SetActive(false);
			// In a raid the end sprite is moved to layer 12. Every other case keeps the prefab's
			// layer.
			if(BattleView._fromRaid)
			{
				_BattleEndScrollOutSprite.layer = 12;
			}
			
			
			// The material is created only on the first Init, while no movie players exist yet.
			// Later calls and all quads reuse _criCharaMaterial[0], so every quad on this
			// character shares one material instance.
			if(_criManaMovieMaterialCharaStateList.Count == 0)
			{
				_criCharaMaterial.Add(( Instantiate(Resources.Load("Material/BattleCharaManaPlayerMaterial")) as Material));
			}
			// This builds three entries so the indices match the player list: two movie quads at 0
			// and 1 and a null at 2. Any code that walks this list has to allow for the null.
			for(int i = 0; i < 3; i++)
			{
				if(i == 2)
				{
					_characterStateMotionList.Add(null);
				}
				else
				{
					// Each movie quad is a child of the character at (0, 0.025, 0) and takes the
					// shared material on its MeshRenderer.
					var X = Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
					X.GetComponent<MeshRenderer>().material = _criCharaMaterial[0];
					X.transform.parent = gameObject.transform;
					X.transform.localPosition = new Vector3(0,0.025f,0);
					X.transform.localScale = new Vector3(BattleTypeConstFloats.CHARACTER_SIZE,BattleTypeConstFloats.CHARACTER_SIZE,1);
					// The quad takes the owning object's name, so both children carry the same
					// name as their parent.
					X.name = gameObject.name;
					
					//ムービーテクスチャの指定
					_characterStateMotionList.Add(X);
				}
			}
			
			// Quad 0 is then moved to (0.15, 0.07, 0), the same spot as the end sprite, and shrunk
			// to 0.5 scale. This overrides the position and scale the loop gave it.
			_characterStateMotionList[0].gameObject.transform.localPosition = new Vector3(0.15f,0.07f,0);
			_characterStateMotionList[0].gameObject.transform.localScale = new Vector3(0.5f,0.5f,1);
			
			// The contents id is passed as a string with the unit id and the local contents list.
			// The motion type's enum name picks the file, so RunMotionName resolves the Wait
			// motion and AtkMotionName resolves the Attack motion.
			int ContentsData = 373;
			string RunMotionName = 
				ContentsHandler.CriLocalFilePath(_unitInfo.unit_id, ContentsData.ToString(), Api.QuestDungeonApplication._localData.contents_list, (UnitMotionType.Wait).ToString());
			
			string AtkMotionName = 
				ContentsHandler.CriLocalFilePath(_unitInfo.unit_id, ContentsData.ToString(), Api.QuestDungeonApplication._localData.contents_list, (UnitMotionType.Attack).ToString());
			// Movie players are created only while the list is empty. On repeat calls the players
			// already set up here are kept, along with their file, loop and speed settings.
			if(_criManaMovieMaterialCharaStateList.Count == 0)
			{
				for(int i = 0; i < 3; i++)
				{
					if(i == 2)
					{
						_criManaMovieMaterialCharaStateList.Add(null);
					}
					else
					{
						// Players are added as components on this game object, not on the quads.
						// Index 2 gets a null so its slot lines up with the null quad.
						_criManaMovieMaterialCharaStateList.Add(gameObject.AddComponent<CriManaPlayManager>());
						_criManaMovieMaterialCharaStateList[i].InitMaterial();
					}
				}
				// Player 0 plays the wait movie at half speed on a loop with normal blending.
				// Player 1 plays the attack movie once, blended additively.
				_criManaMovieMaterialCharaStateList[0].SetSpeed(0.5f);
				_criManaMovieMaterialCharaStateList[0].SetAdditiveMode(false);
				_criManaMovieMaterialCharaStateList[0].SetLoop(true);
				_criManaMovieMaterialCharaStateList[0].SetFileModeNew(RunMotionName);
				
				_criManaMovieMaterialCharaStateList[1].SetAdditiveMode(true);
				_criManaMovieMaterialCharaStateList[1].SetLoop(false);
				_criManaMovieMaterialCharaStateList[1].SetFileModeNew(AtkMotionName);
			}
			// This walks every player index and uses the same index in the motion list, which
			// relies on both lists being three long. The null quad at index 2 also skips the null
			// player there.
			for(int i = 0; i < _criManaMovieMaterialCharaStateList.Count; i++)
			{
				if(_characterStateMotionList[i] != null)
				{
					// Renderers start hidden. Each player then binds the shared material and calls
					// Prepare, so playback can start later without loading at that moment.
					_characterStateMotionList[i].GetComponent<MeshRenderer>().enabled = false;
					_criManaMovieMaterialCharaStateList[i].SetMaterial(_criCharaMaterial[0]);
					_criManaMovieMaterialCharaStateList[i].Prepare();
				}
			}
			//ステータス異常用の基準ポジションを指定する。
			_damageMotionBasePosition = _characterStateMotionList[0].transform.localPosition;
			//ステータス異常表示時間の初期化
			_nowDamageMotionTime = 0;
			
			
			//選択された対象コレクションクリア
			_targetIndexes.Clear();
			
			//ステート初期化
			_state = 0;
			// The state and its backup both start at zero, so the first state comparison after
			// Init sees no pending change.
			_stateBackup = _state;
			// No command is set after Init. With the action flag cleared next, the character waits
			// for a new command before acting.
			_settedCommand = BATTLE_SET_COMMAND.NONE;
			
			//行動中フラグOFF
			_isActionNow = false;
			
			//戦闘パラメータ初期化
			ParameterInit ();
			
			//初期ポジションを決めておく
			_charaPositionBackUp = gameObject.transform.localPosition;
		}
	}
}
