/*
 * Fills a unit header with its base stats, its skills and the bonuses of a chosen weapon, for the
 * user status scene and the strengthening scene. InitStrengthening reads
 * StrengtheningViewManager's local data and InitUserStatus reads UserStatusViewManager's. Each
 * first calls AlreadyEquippedWithWeaponCheck, which marks entries in two weapon lists whose names
 * match a weapon some unit holds. That check picks its data source by the loaded scene name and
 * leaves it in contentsList for GetImageIdByWeaponId. An empty weapon id clears the weapon area
 * through ResetInitiarizeData. Update starts the character movie once its player is ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Api;
using Helper;

namespace ViewLogic
{
	public class UnitOfWeaponChangeHeaderView : SingletonMonoBehaviourFast<UnitOfWeaponChangeHeaderView>
	{

		[SerializeField]
		ContentDownloadEngine _contentDownloadEngine;

		/// <summary>
		/// キャラクターのUSM
		/// </summary>
		[SerializeField]
		GameObject _characterUsm = null;

		/// <summary>
		/// 武器テクスチャ
		/// </summary>
		[SerializeField]
		UITexture _weaponTexture;

		[SerializeField]
		UILabel _unitLv;

		[SerializeField]
		UILabel _weaponLv;

		[SerializeField]
		UILabel _hp;

		[SerializeField]
		UILabel _addHp;

		[SerializeField]
		UILabel _sp;

		[SerializeField]
		UILabel _addSp;

		[SerializeField]
		UILabel _atk;

		[SerializeField]
		UILabel _addAtk;

		[SerializeField]
		UILabel _def;

		[SerializeField]
		UILabel _addDef;

		[SerializeField]
		UILabel _agi;

		[SerializeField]
		UILabel _addAgi;

		[SerializeField]
		UILabel _cost;

		/// <summary>
		/// UniterId表示ラベル
		/// </summary>
		[SerializeField]
		UILabel _unitIdLabel;

		string _unitId = string.Empty;

		/// <summary>
		/// スキル名
		/// </summary>
		[SerializeField]
		UILabel _activeSkill_1;
		
		/// <summary>
		/// サブスキル名
		/// </summary>
		[SerializeField]
		UILabel _activeSkill_2;
		
		/// <summary>
		/// スキルレベル
		/// </summary>
		[SerializeField]
		UILabel _activeSkill_level_1;
		
		/// <summary>
		/// サブスキルレベル
		/// </summary>
		[SerializeField]
		UILabel _activeSkill_level_2;

		/// <summary>
		/// サブスキル開放
		/// </summary>
		[SerializeField]
		GameObject _subActiveSkillOn;
		
		/// <summary>
		/// サブスキル未開放
		/// </summary>
		[SerializeField]
		GameObject _subActiveSkillOff;

		/// <summary>
		/// 武器リスト
		/// </summary>
		[SerializeField]
		Transform _weaponList_1;

		[SerializeField]
		Transform _weaponList_2;

		/// <summary>
		/// Content list for the current scene. AlreadyEquippedWithWeaponCheck and
		/// GetImageIdByWeaponId both overwrite it, and it is passed to the marker texture loads.
		/// </summary>
		List<Api.ContentsEntity.Contents> contentsList;

		/// <summary>
		/// Runs every frame: while the player reports Ready it enables the collider and the mesh
		/// and calls Play.
		/// </summary>
		void Update()
		{
			if (_characterUsm.GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Ready)
			{
				_characterUsm.GetComponent<BoxCollider2D> ().enabled = true;
				_characterUsm.GetComponent<MeshRenderer> ().enabled = true;
				_characterUsm.GetComponent<CriManaPlayer>().Play();
			}
		}

		/// <summary>
		/// Strengthening version of the header setup. The unit fields are filled from the matching
		/// unit, and then the weapon bonuses come from the weapon_list entry whose id equals
		/// weaponId.
		/// </summary>
		public void InitStrengthening ( string unitId, string weaponId = "", bool isReload = false )
		{
			_unitId = unitId;

			List<Api.ContentsEntity.Contents> contents_list = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

			// The equipped markers are refreshed before the labels. With isReload false, markers
			// that are already shown can be left as they are.
			AlreadyEquippedWithWeaponCheck ( isReload );

			foreach ( Api.UnitInfoEntity.UnitInfo unit in StrengtheningViewManager._strengtheningLocalUserData.unit_list)
			{
				if ( unit.unit_id == unitId )
				{
					if ( _weaponTexture != null )
					{
						// A unit with weapon id "0" or empty gets an empty texture and an unnamed
						// texture object. A unit with a weapon leaves the texture to the weaponId
						// block below.
						if ( unit.weapon_id == "0" || unit.weapon_id == string.Empty )
						{
							_weaponTexture.mainTexture = new Texture (); // 何も指定しない場合はMissingTexを挿す
							_weaponTexture.gameObject.name = string.Empty;
						}
					}

					if ( _unitIdLabel != null )
					{
						_unitIdLabel.gameObject.name = unitId;
						_unitIdLabel.text = unitId;
					}

					if ( _unitLv != null )
					{
						_unitLv.text = unit.unit_lv;
					}

					if ( _hp != null )
					{
						_hp.text = unit.unit_hp;
					}

					if ( _sp != null )
					{
						_sp.text = unit.unit_sp;
					}
					
					if ( _atk != null )
					{
						_atk.text = unit.unit_atk;
					}

					if ( _def != null )
					{
						_def.text = unit.unit_def;
					}

					if ( _agi != null )
					{
						_agi.text = unit.unit_agi;
					}

					if ( _cost != null )
					{
						_cost.text = unit.cost;
					}
								
					if ( _activeSkill_1 != null )
					{
						_activeSkill_1.text = unit.active_skill_name;
					}

					if ( _activeSkill_2 != null )
					{
						_activeSkill_2.text = unit.active_sub_skill_name;

						// Only "0" and "1" switch the sub skill indicators. Any other flag leaves
						// both objects in their earlier state.
						if ( unit.active_sub_skill_open_flag == "0" )
						{
							if ( _subActiveSkillOff != null )
							{
								_subActiveSkillOff.SetActive ( true );
							}

							if ( _subActiveSkillOn != null )
							{
								_subActiveSkillOn.SetActive ( false );
							}
						} else if ( unit.active_sub_skill_open_flag == "1" )
						{
							if ( _subActiveSkillOff != null )
							{
								_subActiveSkillOff.SetActive ( false );
							}
							if ( _subActiveSkillOn != null )
							{
								_subActiveSkillOn.SetActive ( true );
							}
						}
					}

					if ( _activeSkill_level_1 != null )
					{
						_activeSkill_level_1.text = unit.active_skill_lv;
					}

					if ( _activeSkill_level_2 != null )
					{
						_activeSkill_level_2.text = unit.active_sub_skill_lv;
					}
				}
			}

			// With no weapon id, the weapon level, texture and bonus labels are cleared instead of
			// filled.
			if ( weaponId != string.Empty )
			{

				foreach ( Api.WeaponInfoEntity.WepontList weapon in StrengtheningViewManager._strengtheningLocalUserData.weapon_list)
				{
					if ( weaponId == weapon.weapon_id )
					{
						if ( _weaponLv != null )
						{
							_weaponLv.text = weapon.weapon_lv;
						}

						if ( _weaponTexture != null )
						{
							_weaponTexture.gameObject.name = weaponId;
							// イメージタイプ(固定で合射の361を参照)1体目の情報
							int top_1_image_type = 361;
							// The texture object is named after the weapon id, and the image
							// itself is loaded by the download engine using the weapon id and the
							// fixed image type.
							_contentDownloadEngine.TexureLoadSet (weapon.weapon_id, top_1_image_type, contents_list, _weaponTexture.gameObject, "S");
						} else
						{
							Debug.LogError ( "コンポーネントが外れてまっせ！");
						}

						if ( _addHp != null )
						{
							// A zero bonus is shown as "0" and any other value gets a plus sign,
							// for example "15" becomes "+15".
							if ( weapon.weapon_hp == "0" )
							{
								_addHp.text = "0";
							} else
							{
								_addHp.text = "+" + weapon.weapon_hp;
							}
						}

						if ( _addSp != null )
						{
							if ( weapon.weapon_sp == "0" )
							{
								_addSp.text = "0";
							} else
							{
								_addSp.text = "+" + weapon.weapon_sp;
							}
						}

						if ( _addAtk != null )
						{
							if ( weapon.weapon_atk == "0" )
							{
								_addAtk.text = "0";
							} else
							{
								_addAtk.text = "+" + weapon.weapon_atk;
							}
						}

						if ( _addDef != null )
						{
							if ( weapon.weapon_def == "0" )
							{
								_addDef.text = "0";
							} else
							{
								_addDef.text = "+" + weapon.weapon_def;
							}
						}

						if ( _addAgi != null )
						{
							if ( weapon.weapon_agi == "0" )
							{
								_addAgi.text = "0";
							} else
							{
								_addAgi.text = "+" + weapon.weapon_agi;
							}
						}

					}
				}
			} else
			{
				ResetInitiarizeData ();
			}
		}

		/// <summary>
		/// User status version of the header setup. It differs from InitStrengthening in its data
		/// source, in weapon id "0" meaning that the equipped weapon was removed, and in the bonus
		/// format.
		/// </summary>
		public void InitUserStatus ( string unitId, string weaponId = "", bool isReload = false )
		{
			AlreadyEquippedWithWeaponCheck ( isReload );

			// Used when no unit matches. It then picks the sword placeholder.
			string unitStyleTypeId = "1"; // basic sword.

			_unitId = unitId;
			List<Api.ContentsEntity.Contents> contents_list = UserStatusViewManager.UserStatusLocalData.contents_list;

			foreach ( Api.UnitInfoEntity.UnitInfo unit in UserStatusViewManager.UserStatusLocalData.unit_list )
			{
				if ( unit.unit_id == unitId )
				{
					if ( _weaponTexture != null )
					{
						if ( unit.weapon_id == "0" || unit.weapon_id == string.Empty )
						{
							_weaponTexture.mainTexture = new Texture (); // 何も指定しない場合はMissingTexを挿す
							_weaponTexture.gameObject.name = string.Empty;
						}
					}

					if ( _unitIdLabel != null )
					{
						_unitIdLabel.gameObject.name = unitId;
						_unitIdLabel.text = unitId;
					}

					if ( _unitLv != null )
					{
						_unitLv.text = unit.unit_lv;
					}
					
					if ( _hp != null )
					{
						_hp.text = unit.unit_hp;
					}
					
					if ( _sp != null )
					{
						_sp.text = unit.unit_sp;
					}
					
					if ( _atk != null )
					{
						_atk.text = unit.unit_atk;
					}
					
					if ( _def != null )
					{
						_def.text = unit.unit_def;
					}
					
					if ( _agi != null )
					{
						_agi.text = unit.unit_agi;
					}
					
					if ( _cost != null )
					{
						_cost.text = unit.cost;
					}
					
					if ( _activeSkill_1 != null )
					{
						_activeSkill_1.text = unit.active_skill_name;
					}
					
					if ( _activeSkill_2 != null )
					{
						_activeSkill_2.text = unit.active_sub_skill_name;
						if ( unit.active_sub_skill_open_flag == "0" )
						{
							if ( _subActiveSkillOff != null )
							{
								_subActiveSkillOff.SetActive ( true );
							}
							
							if ( _subActiveSkillOn != null )
							{
								_subActiveSkillOn.SetActive ( false );
							}
						} else if ( unit.active_sub_skill_open_flag == "1" )
						{
							if ( _subActiveSkillOff != null )
							{
								_subActiveSkillOff.SetActive ( false );
							}
							if ( _subActiveSkillOn != null )
							{
								_subActiveSkillOn.SetActive ( true );
							}
						}
					}
					
					if ( _activeSkill_level_1 != null )
					{
						_activeSkill_level_1.text = unit.active_skill_lv;
					}
					
					if ( _activeSkill_level_2 != null )
					{
						// An empty sub skill level keeps the label's earlier text.
						if ( unit.active_sub_skill_lv != string.Empty )
						{
							_activeSkill_level_2.text = unit.active_sub_skill_lv;
						}
					}
					
					// get unit_style_type_id for reset.
					unitStyleTypeId = unit.unit_style_type_id;
				}
			}
			
			if ( weaponId != string.Empty )
			{
				// Weapon id "0" shows a placeholder picked by the unit's style type and sets every
				// bonus to "0". The weapon level label is not changed.
				if ( weaponId == "0" ) // if weapon_id is 0, reset weapon data.
				{
					if ( _weaponTexture != null )
					{
						// Styles 1, 2 and 3 map to the sword, arrow and rod placeholders. Any
						// other number leaves the texture as it was, and style text that is not a
						// number throws here.
						if ( int.Parse ( unitStyleTypeId ) == 1 )
						{
							// The placeholder is read from streaming assets in a coroutine, so it
							// appears a few frames after this method returns.
							StartCoroutine ( SetEasyTexture ( "CommonCallTexture/sword_blank.png", _weaponTexture ) );
						} else if ( int.Parse ( unitStyleTypeId ) == 2 )
						{
							StartCoroutine ( SetEasyTexture ( "CommonCallTexture/arrow_blank.png", _weaponTexture ) );
						} else if ( int.Parse ( unitStyleTypeId ) == 3 )
						{
							StartCoroutine ( SetEasyTexture ( "CommonCallTexture/rod_blank.png", _weaponTexture ) );
						}
					}

					if ( _addHp != null )
					{
						_addHp.text = "0";
					}
					
					if ( _addSp != null )
					{
						_addSp.text = "0";
					}
					
					if ( _addAtk != null )
					{
						_addAtk.text = "0";
					}
					
					if ( _addDef != null )
					{
						_addDef.text = "0";
					}
					
					if ( _addAgi != null )
					{
						_addAgi.text = "0";
					}
				} else {
					// Every weapon whose id matches is applied. An id that is not in the list
					// leaves the weapon area unchanged.
					foreach ( Api.WeaponInfoEntity.WepontList weapon in UserStatusViewManager.UserStatusLocalData.weapon_list )
					{
						if ( weaponId == weapon.weapon_id )
						{
							if ( _weaponLv != null )
							{
								_weaponLv.text = weapon.weapon_lv;
							}
							
							if ( _weaponTexture != null )
							{
								_weaponTexture.gameObject.name = weaponId;
								// イメージタイプ(固定で武器視覚はのイメージID361を参照)
								int top_1_image_type = 361;
								_contentDownloadEngine.TexureLoadSet ( weapon.weapon_id, top_1_image_type, contents_list, _weaponTexture.gameObject, "S" );
							} else
							{
								Debug.LogError ( "コンポーネントが外れてまっせ！");
							}
							
							if ( _addHp != null )
							{
								// The plus sign is always added here, so a zero bonus reads "+0".
								_addHp.text = "+" + weapon.weapon_hp;
							}
							
							if ( _addSp != null )
							{
								_addSp.text = "+" + weapon.weapon_sp;
							}
							
							if ( _addAtk != null )
							{
								_addAtk.text = "+" + weapon.weapon_atk;
							}
							
							if ( _addDef != null )
							{
								_addDef.text = "+" + weapon.weapon_def;
							}
							
							if ( _addAgi != null )
							{
								_addAgi.text = "+" + weapon.weapon_agi;
							}
						}
					}
				}
			} else
			{
				ResetInitiarizeData ();
			}
		}

		/// <summary>
		/// Lets other views force a full rebuild of the equipped markers, even when some are
		/// already shown.
		/// </summary>
		public void PublicAlreadyEquippedWithWeaponCheck ()
		{
			AlreadyEquippedWithWeaponCheck ( true );
		}

		/// <summary>
		/// Marks equipped weapons in both lists. Child 2 of each entry is its marker, and an
		/// entry's own name is taken as its weapon id.
		/// </summary>
		private void AlreadyEquippedWithWeaponCheck ( bool isReload = false )
		{
			if ( _weaponList_1 != null && _weaponList_2 != null )
			{
				List<string> equippedWeapons = new List<string>();
				for ( int i = 0; i < _weaponList_1.childCount; i ++ )
				{
					// Without reload, the first marker found already active ends the method. For
					// example, if entry 1 of list 1 is active, entry 0's marker has already been
					// hidden and nothing after it changes.
					if ( !isReload && _weaponList_1.GetChild ( i ).GetChild ( 2 ).gameObject.activeSelf ) { return; }
					_weaponList_1.GetChild ( i ).GetChild ( 2 ).gameObject.SetActive ( false );
				}
				for ( int i = 0; i < _weaponList_2.childCount; i ++ )
				{
					if ( !isReload && _weaponList_2.GetChild ( i ).GetChild ( 2 ).gameObject.activeSelf ) { return; }
					_weaponList_2.GetChild ( i ).GetChild ( 2 ).gameObject.SetActive ( false );
				}

				// Any scene other than these two leaves the id list empty, so all markers stay
				// hidden.
				if ( Application.loadedLevelName == "05_UserStatus" )
				{
					contentsList = UserStatusViewManager.UserStatusLocalData.contents_list;
					foreach ( Api.UnitInfoEntity.UnitInfo userStatusUnitList in UserStatusViewManager.UserStatusLocalData.unit_list )
					{
						// Every unit holding a weapon adds its id, so duplicates and empty ids can
						// appear. Only "0" means no weapon.
						if ( userStatusUnitList.weapon_id != "0" )
						{
							equippedWeapons.Add ( userStatusUnitList.weapon_id );
						}
					}
				} else if ( Application.loadedLevelName == "08_Strengthening" )
				{
					contentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;
					foreach ( Api.UnitInfoEntity.UnitInfo strenghteningUnitList in StrengtheningViewManager._strengtheningLocalUserData.unit_list )
					{
						if ( strenghteningUnitList.weapon_id != "0" )
						{
							equippedWeapons.Add ( strenghteningUnitList.weapon_id );
						}
					}
				}
				
				for ( int i = 0; i < _weaponList_1.childCount; i ++ )
				{
					// The marker image is loaded with the image id of the unit holding this weapon
					// and the fixed image type 371.
					if ( equippedWeapons.Contains ( _weaponList_1.GetChild ( i ).name ) )
					{
						GameObject weapon = _weaponList_1.GetChild ( i ).GetChild ( 2 ).gameObject;
						weapon.SetActive ( true );
						UITexture tex = weapon.GetComponent<UITexture> ();
						
						// イメージタイプ(固定で合射の371を参照)
						int top_2_image_type = 371;
						_contentDownloadEngine.TexureLoadSet ( GetImageIdByWeaponId ( _weaponList_1.GetChild ( i ).name ), top_2_image_type, contentsList, tex.gameObject, string.Empty );
					}
				}
				
				for ( int i = 0; i < _weaponList_2.childCount; i ++ )
				{
					if ( equippedWeapons.Contains ( _weaponList_2.GetChild ( i ).name ) )
					{
						GameObject weapon = _weaponList_2.GetChild ( i ).GetChild ( 2 ).gameObject;
						weapon.SetActive ( true );
						UITexture tex = weapon.GetComponent<UITexture> ();
						
						// イメージタイプ(固定で合射の371を参照)
						int top_2_image_type = 371;
						_contentDownloadEngine.TexureLoadSet ( GetImageIdByWeaponId ( _weaponList_2.GetChild ( i ).name ), top_2_image_type, contentsList, tex.gameObject, string.Empty );
					}
				}
			} else {
				Debug.LogError ( " コンポーネントが外れてまっせ。" );
			}
		}

		/// <summary>
		/// Returns the image_id of the first unit in the current scene's list that holds this
		/// weapon. It returns an empty string when no unit holds it or the scene is neither of the
		/// two. It also refreshes contentsList as it goes.
		/// </summary>
		private string GetImageIdByWeaponId ( string weaponId )
		{
			string imageId = string.Empty;
			if ( Application.loadedLevelName == "05_UserStatus" )
			{
				contentsList = UserStatusViewManager.UserStatusLocalData.contents_list;
				foreach ( Api.UnitInfoEntity.UnitInfo unitList in UserStatusViewManager.UserStatusLocalData.unit_list )
				{
					if ( unitList.weapon_id == weaponId )
					{
						imageId = unitList.image_id;
						break;
					}
				}
			} else if ( Application.loadedLevelName == "08_Strengthening" )
			{
				contentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;
				foreach ( Api.UnitInfoEntity.UnitInfo unitList in StrengtheningViewManager._strengtheningLocalUserData.unit_list )
				{
					if ( unitList.weapon_id == weaponId )
					{
						imageId = unitList.image_id;
						break;
					}
				}
			}
			return imageId;
		}

		/// <summary>
		/// Clears the weapon area. It hides child 1 of each list entry, which is not the equipped
		/// marker at child 2. It assumes that the weapon lists, the weapon texture, the weapon
		/// level label and every bonus label are assigned.
		/// </summary>
		private void ResetInitiarizeData ()
		{
			for ( int i = 0; i < _weaponList_1.childCount; i ++ )
			{
				_weaponList_1.GetChild ( i ).GetChild ( 1 ).gameObject.SetActive ( false );
			}
			
			for ( int i = 0; i < _weaponList_2.childCount; i ++ )
			{
				_weaponList_2.GetChild ( i ).GetChild ( 1 ).gameObject.SetActive ( false );
			}
			
			_weaponTexture.mainTexture = null;
			_weaponLv.text = string.Empty;

			_addHp.text = string.Empty;
			_addSp.text = string.Empty;
			_addAtk.text = string.Empty;
			_addDef.text = string.Empty;
			_addAgi.text = string.Empty;
		}

		/// <summary>
		/// テクスチャを変更する
		/// </summary>
		private IEnumerator SetEasyTexture ( string path, UITexture tex )
		{
			string filePath = string.Format ( "{0}{1}/{2}", "file://", StreamingAssetsHelper.GetStreamingPath ( false ), path );

			WWW www = new WWW ( filePath );
			// Waits for the local file read to finish before the texture is read.
			yield return www;
			
			tex.mainTexture = www.texture;
		}
	}
}
