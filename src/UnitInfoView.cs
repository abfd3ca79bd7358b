/*
 * Drives the unit detail panel of the strengthening screen. Init fills the labels, weapon rarity
 * marks, aura and sub-skill state for a newly selected unit and starts its looping character
 * movie. UpdateInfo later refreshes the same widgets from the shared local user data after the
 * unit changes, and CreateSoulPanel fills the aura and awakening section for the unit Init last
 * selected. The selected ids are kept in static strings, so the guards in Init and CreateSoulPanel
 * skip all work when the same unit is chosen again. Update polls the movie player every frame once
 * Init has run, and UnitSortOrder applies pending sort choices and rebuilds the unit list.
 */
using System.Collections.Generic;
using UnityEngine;
using Contents = Api.ContentsEntity.Contents;
using UnitInfo = Api.UnitInfoEntity.UnitInfo;
using WakeupInfo = Api.UnitInfoEntity.WakeupInfo;
using AuraInfo = Api.AuraEntity.AuraInfo;
using MaterialListEntity = Api.MaterialListEntity;

public class UnitInfoView : SingletonMonoBehaviourFast<UnitInfoView>
{
	[SerializeField]
	private GameObject _characterUsm;

	/// <summary>
	/// Set true by Init once a movie file is assigned. Update does nothing until then, and nothing
	/// in this class sets it back to false.
	/// </summary>
	private bool _characterUsmLoadComplete;

	[SerializeField]
	private GameObject _unitLv;

	[SerializeField]
	private GameObject _unitMaxLv;

	[SerializeField]
	private GameObject _weaponDefult;

	[SerializeField]
	private GameObject _weapon;

	[SerializeField]
	private GameObject _weaponLv;

	/// <summary>
	/// Init and UpdateInfo index entries 0 through 4, so the list needs at least five marks. Init
	/// resets their x positions on every selection before the rarity shifts are applied.
	/// </summary>
	[SerializeField]
	private List<GameObject> _weaponRarity;

	[SerializeField]
	private GameObject _aura;

	[SerializeField]
	private GameObject _auraDefult;

	[SerializeField]
	private GameObject _auraLv;

	[SerializeField]
	private GameObject _auraLvBg;

	[SerializeField]
	private GameObject _auraRank;

	[SerializeField]
	private GameObject _unitAwake;

	[SerializeField]
	private GameObject _unitMaxAwake;

	[SerializeField]
	private GameObject _unitName;

	[SerializeField]
	private GameObject _unitHp;

	[SerializeField]
	private GameObject _unitSp;

	[SerializeField]
	private GameObject _unitAtk;

	[SerializeField]
	private GameObject _unitDef;

	[SerializeField]
	private GameObject _unitAgi;

	[SerializeField]
	private GameObject _unitCost;

	[SerializeField]
	private GameObject _activeSkillLv;

	[SerializeField]
	private GameObject _activeSkillName;

	[SerializeField]
	private GameObject _activeSkillUp;

	[SerializeField]
	private GameObject _activeSubSkillEnable;

	[SerializeField]
	private GameObject _activeSubSkillDisable;

	[SerializeField]
	private GameObject _activeSubSkillLv;

	[SerializeField]
	private GameObject _activeSubSkillName;

	[SerializeField]
	private GameObject _activeSubSkillUp;

	[SerializeField]
	private GameObject _soulAura;

	[SerializeField]
	private GameObject _soulAuraDefult;

	[SerializeField]
	private GameObject _soulAuraName;

	[SerializeField]
	private GameObject _soulAuraGroup;

	[SerializeField]
	private GameObject _soulAuraLv;

	[SerializeField]
	private GameObject _soulMaxAuraLv;

	[SerializeField]
	private GameObject _soulAuraButton;

	[SerializeField]
	private GameObject _soulAuraRank;

	[SerializeField]
	private GameObject _soulUnitMaterialA;

	[SerializeField]
	private GameObject _soulUnitMaterialB;

	[SerializeField]
	private GameObject _soulUnitMaterialC;

	[SerializeField]
	private GameObject _soulUnitAwakeGold;

	[SerializeField]
	private GameObject _soulUnitAwake;

	[SerializeField]
	private GameObject _soulUnitMaxAwake;

	[SerializeField]
	private GameObject _soulUnitAwakeButton;

	/// <summary>
	/// Icon panel of the selected unit, stored by Init. UpdateInfo writes the refreshed data back
	/// into its UnitIconPanelView, so UpdateInfo needs Init to have run first.
	/// </summary>
	private GameObject _selectObject;

	/// <summary>
	/// Highlight of the current selection. Init turns it off before turning on the new one, so only
	/// one highlight shows.
	/// </summary>
	private GameObject _focus;

	/// <summary>
	/// Unit currently shown. CreateSoulPanel reads it, so Init must run before the soul panel is
	/// built.
	/// </summary>
	public UnitInfo _unitInfo;

	/// <summary>
	/// Static, so the last selected id outlives this instance. Because it starts at "0", a unit
	/// whose id is not "0" passes Init's change check on its first selection.
	/// </summary>
	public static string _unitId = "0";

	/// <summary>
	/// Id the soul panel was last built for. CreateSoulPanel compares it with _unitId and rebuilds
	/// only when they differ.
	/// </summary>
	public static string _soulUnitId = "0";

	public static string _activeSkillId = "0";

	public static string _activeSubSkillId = "0";

	/// <summary>
	/// Shows a unit picked from the list; selectObject is its icon and focus its highlight. focus
	/// is activated without a null check, so it must be non-null. Picking the unit already shown
	/// (same id as _unitId) does nothing, not even the sound cue.
	/// </summary>
	public void Init(GameObject selectObject, UnitInfo unitInfo, GameObject focus)
	{
		List<Contents> contents_list = ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.contents_list;
		if (!(_unitId == unitInfo.unit_id))
		{
			CriSoundManager.sePlayCue(9105);
			SingletonMonoBehaviourFast<ViewLogic.StrengtheningView>.Instance.UnitMoveArrorwTween(true);
			if (_focus != null)
			{
				_focus.SetActive(value: false);
			}
			focus.SetActive(value: true);
			_unitInfo = unitInfo;
			_unitId = unitInfo.unit_id;
			_activeSkillId = unitInfo.active_skill_id;
			_activeSubSkillId = unitInfo.active_sub_skill_id;
			_selectObject = selectObject;
			_focus = focus;
			// Builds the local movie path from the unit id, a fixed content type number and the
			// Wait motion name.
			string fileName = Helper.ContentsHandler.CriLocalFilePath(_unitId, 373.ToString(), contents_list, UnitMotionType.Wait.ToString());
			_characterUsm.GetComponent<BoxCollider2D>().enabled = true;
			// The movie loops at half speed. Stop and the hidden renderer leave the new file idle;
			// Update then prepares and plays it, and the renderer stays hidden until the player
			// reports Playing.
			_characterUsm.GetComponent<CriManaMovieController>().player.Loop(true);
			_characterUsm.GetComponent<CriManaMovieController>().player.SetSpeed(0.5f);
			_characterUsm.GetComponent<CriManaMovieController>().player.SetFile(null, fileName);
			_characterUsm.GetComponent<CriManaMovieController>().Stop();
			_characterUsm.GetComponent<MeshRenderer>().enabled = false;
			_characterUsm.name = _unitId;
			_characterUsmLoadComplete = true;
			// Hides the five marks and places them at x = -16, -8, 0, 8, 16 (step 8), so the +4
			// shifts from an earlier selection do not pile up.
			float startX = -16f;
			for (int i = 0; i < 5; i++)
			{
				_weaponRarity[i].gameObject.SetActive(value: false);
				Vector3 localPosition = _weaponRarity[i].gameObject.transform.localPosition;
				_weaponRarity[i].gameObject.transform.localPosition = new Vector3(startX + (float)(i * 8), localPosition.y, localPosition.z);
			}
			_unitName.GetComponent<UILabel>().text = unitInfo.unit_name;
			_unitLv.GetComponent<UILabel>().text = unitInfo.unit_lv;
			_unitMaxLv.GetComponent<UILabel>().text = unitInfo.unit_max_lv;
			_unitAwake.GetComponent<UILabel>().text = unitInfo.unit_awake_rank;
			_unitMaxAwake.GetComponent<UILabel>().text = unitInfo.unit_max_awake_rank;
			_unitHp.GetComponent<UILabel>().text = unitInfo.unit_hp;
			_unitSp.GetComponent<UILabel>().text = unitInfo.unit_sp;
			_unitCost.GetComponent<UILabel>().text = unitInfo.cost;
			_unitAtk.GetComponent<UILabel>().text = unitInfo.unit_atk;
			_unitDef.GetComponent<UILabel>().text = unitInfo.unit_def;
			_unitAgi.GetComponent<UILabel>().text = unitInfo.unit_agi;
			_activeSkillLv.GetComponent<UILabel>().text = unitInfo.active_skill_lv;
			_activeSkillName.GetComponent<UILabel>().text = unitInfo.active_skill_name;
			_activeSkillUp.GetComponent<UISprite>().color = Color.white;
			_activeSkillUp.GetComponent<BoxCollider2D>().enabled = true;
			// The sub-skill is shown and its level-up button enabled only when the flag is the
			// string "1". Any other value, including null, greys the button and disables its
			// collider.
			if (unitInfo.active_sub_skill_open_flag == "1")
			{
				_activeSubSkillDisable.SetActive(value: false);
				_activeSubSkillLv.GetComponent<UILabel>().text = unitInfo.active_sub_skill_lv;
				_activeSubSkillName.GetComponent<UILabel>().text = unitInfo.active_sub_skill_name;
				_activeSubSkillEnable.SetActive(value: true);
				_activeSubSkillUp.GetComponent<UISprite>().color = Color.white;
				_activeSubSkillUp.GetComponent<BoxCollider2D>().enabled = true;
			}
			else
			{
				_activeSubSkillEnable.SetActive(value: false);
				_activeSubSkillLv.GetComponent<UILabel>().text = string.Empty;
				_activeSubSkillName.GetComponent<UILabel>().text = string.Empty;
				_activeSubSkillDisable.SetActive(value: true);
				_activeSubSkillUp.GetComponent<UISprite>().color = Color.grey;
				_activeSubSkillUp.GetComponent<BoxCollider2D>().enabled = false;
			}
			// A null weapon_id or "0" counts as no weapon and goes to the blank-slot branch.
			if (unitInfo.weapon_id != null && !(unitInfo.weapon_id == "0"))
			{
				// Hidden while the texture load is queued, then shown again at the end of this
				// branch.
				_weapon.SetActive(value: false);
				_weaponDefult.SetActive(value: false);
				_weaponLv.GetComponent<UILabel>().text = unitInfo.weapon_lv;
				// int.Parse throws on a null or non-numeric rarity.
				int rarityNum = int.Parse(unitInfo.weapon_rarity);
				// Centres the lit marks around x = 0. Rarity 1 lights index 2 at 0. Rarity 2
				// lights 1 and 2, shifted +4 to -4 and 4. Rarity 3 lights 1 to 3 at -8, 0, 8.
				// Rarity 4 lights 0 to 3, shifted to -12, -4, 4, 12. Rarity 5 lights all five, and
				// any other value lights none.
				for (int j = 0; j < 5; j++)
				{
					if (rarityNum == 1)
					{
						if (j == 2)
						{
							_weaponRarity[j].gameObject.SetActive(value: true);
						}
					}
					else if (rarityNum == 2)
					{
						if (j == 1 || j == 2)
						{
							Vector3 localPosition = _weaponRarity[j].gameObject.transform.localPosition;
							_weaponRarity[j].gameObject.transform.localPosition = new Vector3(localPosition.x + 4f, localPosition.y, localPosition.z);
							_weaponRarity[j].gameObject.SetActive(value: true);
						}
					}
					else if (rarityNum == 3)
					{
						if (j == 1 || j == 2 || j == 3)
						{
							_weaponRarity[j].gameObject.SetActive(value: true);
						}
					}
					else if (rarityNum == 4)
					{
						if (j == 0 || j == 1 || j == 2 || j == 3)
						{
							Vector3 localPosition = _weaponRarity[j].gameObject.transform.localPosition;
							_weaponRarity[j].gameObject.transform.localPosition = new Vector3(localPosition.x + 4f, localPosition.y, localPosition.z);
							_weaponRarity[j].gameObject.SetActive(value: true);
						}
					}
					else if (rarityNum == 5)
					{
						_weaponRarity[j].gameObject.SetActive(value: true);
					}
				}
				UITexture texture = _weapon.GetComponent<UITexture>();
				// Queues a texture load for the weapon id with a fixed content type number and
				// size "S" into the _weapon texture object.
				SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance.TexureLoadSet(unitInfo.weapon_id, 361, contents_list, texture.gameObject, "S");
				_weapon.SetActive(value: true);
			}
			else
			{
				_weapon.SetActive(value: false);
				_weaponDefult.SetActive(value: false);
				// Style type ids 1, 2 and 3 pick the sword, arrow or rod blank sprite. Any other
				// id keeps whatever sprite name was set before.
				if (unitInfo.unit_style_type_id == 1.ToString())
				{
					_weaponDefult.GetComponent<UISprite>().spriteName = "sword_blank";
				}
				else if (unitInfo.unit_style_type_id == 2.ToString())
				{
					_weaponDefult.GetComponent<UISprite>().spriteName = "arrow_blank";
				}
				else if (unitInfo.unit_style_type_id == 3.ToString())
				{
					_weaponDefult.GetComponent<UISprite>().spriteName = "rod_blank";
				}
				_weaponDefult.SetActive(value: true);
			}
			// Clears the aura visuals first, so a unit without an aura does not keep the previous
			// unit's texture.
			_auraDefult.SetActive(value: false);
			_aura.SetActive(value: false);
			_aura.GetComponent<UITexture>().mainTexture = null;
			if (unitInfo.aura_info != null)
			{
				// Every entry is applied in turn, so with several entries the last one's level,
				// rank and texture remain. An empty list leaves _aura hidden.
				using (List<AuraInfo>.Enumerator auraEnumerator = unitInfo.aura_info.GetEnumerator())
				{
					while (auraEnumerator.MoveNext())
					{
						AuraInfo auraInfo = auraEnumerator.Current;
						_auraLv.GetComponent<UILabel>().text = auraInfo.aura_lv;
						// Ranks 1 to 4 choose a sprite with width 20, 20, 22 or 29 and height 14.
						// Other ranks keep the earlier sprite, and a non-numeric rank makes
						// int.Parse throw.
						int rank = int.Parse(auraInfo.rank);
						if (rank == 1)
						{
							_auraRank.GetComponent<UISprite>().width = 20;
							_auraRank.GetComponent<UISprite>().height = 14;
							_auraRank.GetComponent<UISprite>().spriteName = "rank1";
						}
						else if (rank == 2)
						{
							_auraRank.GetComponent<UISprite>().width = 20;
							_auraRank.GetComponent<UISprite>().height = 14;
							_auraRank.GetComponent<UISprite>().spriteName = "rank2";
						}
						else if (rank == 3)
						{
							_auraRank.GetComponent<UISprite>().width = 22;
							_auraRank.GetComponent<UISprite>().height = 14;
							_auraRank.GetComponent<UISprite>().spriteName = "rank3";
						}
						else if (rank == 4)
						{
							_auraRank.GetComponent<UISprite>().width = 29;
							_auraRank.GetComponent<UISprite>().height = 14;
							_auraRank.GetComponent<UISprite>().spriteName = "rank4";
						}
						Texture2D auraTexture = Helper.ContentsHandler.UnitTextueMaterial(auraInfo.image_id, 364.ToString(), contents_list, 0, 0, 0, string.Empty);
						// A null texture keeps the cleared texture, but the aura object is still
						// shown.
						if (auraTexture != null)
						{
							_aura.GetComponent<UITexture>().mainTexture = auraTexture;
						}
						_aura.SetActive(value: true);
					}
				}
				// Reached only with a non-null list; if _aura is still inactive here, the list was
				// empty.
				if (!_aura.activeSelf)
				{
					_auraDefult.SetActive(value: true);
				}
			}
			else
			{
				_auraDefult.SetActive(value: true);
			}
			// Hides the no-selection label and shows the unit info panel of the strengthening
			// screen, each only when its state needs to change.
			if (SingletonMonoBehaviourFast<ViewLogic.StrengtheningView>.Instance.NoSelectLabel.activeSelf)
			{
				SingletonMonoBehaviourFast<ViewLogic.StrengtheningView>.Instance.NoSelectLabel.SetActive(value: false);
			}
			if (!SingletonMonoBehaviourFast<ViewLogic.StrengtheningView>.Instance.UnitInfo.activeSelf)
			{
				SingletonMonoBehaviourFast<ViewLogic.StrengtheningView>.Instance.UnitInfo.SetActive(value: true);
			}
		}
	}

	/// <summary>
	/// Refreshes the shown unit after its data changed by finding the entry whose id is unitId in
	/// the shared unit_list. Only the first match is used; if nothing matches, nothing changes.
	/// Unlike Init, it also rebuilds the awakening part of the soul panel and the soul aura level
	/// label, and it pushes the new data into the selected icon panel.
	/// </summary>
	public void UpdateInfo(string unitId)
	{
		List<Contents> contents_list = ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.contents_list;
		using (List<UnitInfo>.Enumerator unitEnumerator = ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.unit_list.GetEnumerator())
		{
			while (unitEnumerator.MoveNext())
			{
				UnitInfo unitInfo = unitEnumerator.Current;
				if (!(unitId == unitInfo.unit_id))
				{
					continue;
				}
				_unitInfo = unitInfo;
				// Needs _selectObject from an earlier Init. Before that it is null, and this line
				// throws.
				_selectObject.GetComponent<UnitIconPanelView>().UnitInfo = unitInfo;
				_unitLv.GetComponent<UILabel>().text = unitInfo.unit_lv;
				_unitMaxLv.GetComponent<UILabel>().text = unitInfo.unit_max_lv;
				_unitAwake.GetComponent<UILabel>().text = unitInfo.unit_awake_rank;
				_unitMaxAwake.GetComponent<UILabel>().text = unitInfo.unit_max_awake_rank;
				// Starts from the locked state (materials hidden, gold blank, awake button grey
				// without a collider) and unlocks below when awakening is possible.
				_soulUnitMaterialA.SetActive(value: false);
				_soulUnitMaterialB.SetActive(value: false);
				_soulUnitMaterialC.SetActive(value: false);
				_soulUnitAwakeGold.GetComponent<UILabel>().text = string.Empty;
				_soulUnitAwakeButton.GetComponent<BoxCollider2D>().enabled = false;
				_soulUnitAwakeButton.GetComponent<UISprite>().color = Color.gray;
				_soulUnitAwake.GetComponent<UILabel>().text = unitInfo.unit_awake_rank;
				_soulUnitMaxAwake.GetComponent<UILabel>().text = unitInfo.unit_max_awake_rank;
				// This is a plain string comparison. For example, "3" against "5" unlocks the
				// button, while "5" against "5" keeps it locked.
				if (unitInfo.unit_awake_rank != unitInfo.unit_max_awake_rank)
				{
					// wakeup_info must be non-null here. Each entry rewrites the gold label and
					// the material slots, so the last entry's values are shown, and the button is
					// unlocked even when the list is empty.
					using (List<WakeupInfo>.Enumerator wakeupEnumerator = unitInfo.wakeup_info.GetEnumerator())
					{
						while (wakeupEnumerator.MoveNext())
						{
							WakeupInfo wakeupInfo = wakeupEnumerator.Current;
							_soulUnitAwakeGold.GetComponent<UILabel>().text = wakeupInfo.gold;
							// Materials fill slots A, B and C in order. The slot counter keeps
							// rising past 3, so a fourth material and any after it are not shown.
							int slot = 1;
							using (List<MaterialListEntity.MaterialList>.Enumerator materialEnumerator = wakeupInfo.material_list.GetEnumerator())
							{
								while (materialEnumerator.MoveNext())
								{
									MaterialListEntity.MaterialList material = materialEnumerator.Current;
									if (slot == 1)
									{
										_soulUnitMaterialA.SetActive(value: true);
										_soulUnitMaterialA.GetComponent<ViewLogic.MaterialPanelView>().Init(material, contents_list, false);
									}
									else if (slot == 2)
									{
										_soulUnitMaterialB.SetActive(value: true);
										_soulUnitMaterialB.GetComponent<ViewLogic.MaterialPanelView>().Init(material, contents_list, false);
									}
									else if (slot == 3)
									{
										_soulUnitMaterialC.SetActive(value: true);
										_soulUnitMaterialC.GetComponent<ViewLogic.MaterialPanelView>().Init(material, contents_list, false);
									}
									slot++;
								}
							}
						}
					}
					_soulUnitAwakeButton.GetComponent<BoxCollider2D>().enabled = true;
					_soulUnitAwakeButton.GetComponent<UISprite>().color = Color.white;
				}
				_activeSkillLv.GetComponent<UILabel>().text = unitInfo.active_skill_lv;
				_activeSkillName.GetComponent<UILabel>().text = unitInfo.active_skill_name;
				_activeSkillUp.GetComponent<UISprite>().color = Color.white;
				_activeSkillUp.GetComponent<BoxCollider2D>().enabled = true;
				if (unitInfo.active_sub_skill_open_flag == "1")
				{
					_activeSubSkillDisable.SetActive(value: false);
					_activeSubSkillLv.GetComponent<UILabel>().text = unitInfo.active_sub_skill_lv;
					_activeSubSkillName.GetComponent<UILabel>().text = unitInfo.active_sub_skill_name;
					_activeSubSkillEnable.SetActive(value: true);
					_activeSubSkillUp.GetComponent<UISprite>().color = Color.white;
					_activeSubSkillUp.GetComponent<BoxCollider2D>().enabled = true;
				}
				else
				{
					_activeSubSkillEnable.SetActive(value: false);
					_activeSubSkillLv.GetComponent<UILabel>().text = string.Empty;
					_activeSubSkillName.GetComponent<UILabel>().text = string.Empty;
					_activeSubSkillDisable.SetActive(value: true);
					_activeSubSkillUp.GetComponent<UISprite>().color = Color.grey;
					_activeSubSkillUp.GetComponent<BoxCollider2D>().enabled = false;
				}
				// Only the first aura entry is read here, whereas Init's loop keeps the last one.
				// Rank, name and texture are not refreshed. The soul aura button locks when level
				// equals max level as strings.
				if (unitInfo.aura_info != null)
				{
					using (List<AuraInfo>.Enumerator auraEnumerator = unitInfo.aura_info.GetEnumerator())
					{
						if (auraEnumerator.MoveNext())
						{
							AuraInfo auraInfo = auraEnumerator.Current;
							_auraLv.GetComponent<UILabel>().text = auraInfo.aura_lv;
							_soulAuraLv.GetComponent<UILabel>().text = auraInfo.aura_lv;
							if (auraInfo.aura_lv == auraInfo.aura_max_lv)
							{
								_soulAuraButton.GetComponent<BoxCollider2D>().enabled = false;
								_soulAuraButton.GetComponent<UISprite>().color = Color.gray;
							}
							else
							{
								_soulAuraButton.GetComponent<BoxCollider2D>().enabled = true;
								_soulAuraButton.GetComponent<UISprite>().color = Color.white;
							}
						}
					}
				}
				// Stops after the matching unit, so any later entry with the same id is ignored.
				return;
			}
		}
	}

	/// <summary>
	/// Builds the aura and awakening section from _unitInfo for the unit Init selected. The body
	/// runs only when the panel was last built for a different unit, so reopening it for the same
	/// unit keeps the existing state; UpdateInfo applies later changes.
	/// </summary>
	public void CreateSoulPanel()
	{
		List<Contents> contents_list = ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.contents_list;
		if (!(_soulUnitId == _unitId))
		{
			_soulUnitId = _unitId;
			// Resets every aura widget to empty and the aura button to grey without a collider,
			// then fills them from the first aura entry.
			_soulAura.SetActive(value: false);
			_soulAuraGroup.SetActive(value: false);
			_soulAuraName.GetComponent<UILabel>().text = string.Empty;
			_soulAuraLv.GetComponent<UILabel>().text = string.Empty;
			_soulMaxAuraLv.GetComponent<UILabel>().text = string.Empty;
			_soulAuraButton.GetComponent<BoxCollider2D>().enabled = false;
			_soulAuraButton.GetComponent<UISprite>().color = Color.gray;
			_soulAuraDefult.SetActive(value: false);
			_soulAura.SetActive(value: false);
			_soulAura.GetComponent<UITexture>().mainTexture = null;
			if (_unitInfo.aura_info != null)
			{
				using (List<AuraInfo>.Enumerator auraEnumerator = _unitInfo.aura_info.GetEnumerator())
				{
					// Only the first entry is used. An empty list leaves _soulAura hidden, and the
					// check after this block then shows _soulAuraDefult instead.
					if (auraEnumerator.MoveNext())
					{
						AuraInfo auraInfo = auraEnumerator.Current;
						_soulAuraName.GetComponent<UILabel>().text = auraInfo.aura_name;
						_soulAuraLv.GetComponent<UILabel>().text = auraInfo.aura_lv;
						_soulMaxAuraLv.GetComponent<UILabel>().text = auraInfo.aura_max_lv;
						// Uses the same rank table as Init: ranks 1 and 2 are 20 by 14, 3 is 22
						// wide and 4 is 29 wide. Other ranks keep the earlier sprite, and a
						// non-numeric rank throws.
						int rank = int.Parse(auraInfo.rank);
						if (rank == 1)
						{
							_soulAuraRank.GetComponent<UISprite>().width = 20;
							_soulAuraRank.GetComponent<UISprite>().height = 14;
							_soulAuraRank.GetComponent<UISprite>().spriteName = "rank1";
						}
						else if (rank == 2)
						{
							_soulAuraRank.GetComponent<UISprite>().width = 20;
							_soulAuraRank.GetComponent<UISprite>().height = 14;
							_soulAuraRank.GetComponent<UISprite>().spriteName = "rank2";
						}
						else if (rank == 3)
						{
							_soulAuraRank.GetComponent<UISprite>().width = 22;
							_soulAuraRank.GetComponent<UISprite>().height = 14;
							_soulAuraRank.GetComponent<UISprite>().spriteName = "rank3";
						}
						else if (rank == 4)
						{
							_soulAuraRank.GetComponent<UISprite>().width = 29;
							_soulAuraRank.GetComponent<UISprite>().height = 14;
							_soulAuraRank.GetComponent<UISprite>().spriteName = "rank4";
						}
						Texture2D auraTexture = Helper.ContentsHandler.UnitTextueMaterial(auraInfo.image_id, 364.ToString(), contents_list, 0, 0, 0, string.Empty);
						if (auraTexture != null)
						{
							_soulAura.GetComponent<UITexture>().mainTexture = auraTexture;
						}
						_soulAura.SetActive(value: true);
						_soulAuraGroup.SetActive(value: true);
						// The button unlocks only while level and max level differ as strings, for
						// example "7" against "10".
						if (auraInfo.aura_lv != auraInfo.aura_max_lv)
						{
							_soulAuraButton.GetComponent<BoxCollider2D>().enabled = true;
							_soulAuraButton.GetComponent<UISprite>().color = Color.white;
						}
					}
				}
				if (!_soulAura.activeSelf)
				{
					_soulAuraDefult.SetActive(value: true);
				}
			}
			else
			{
				_soulAuraDefult.SetActive(value: true);
			}
			// Uses the same awakening logic as UpdateInfo: locked by default, unlocked when the
			// awake rank differs from the max rank, with up to three material slots and the last
			// wakeup entry's gold.
			_soulUnitMaterialA.SetActive(value: false);
			_soulUnitMaterialB.SetActive(value: false);
			_soulUnitMaterialC.SetActive(value: false);
			_soulUnitAwakeGold.GetComponent<UILabel>().text = string.Empty;
			_soulUnitAwakeButton.GetComponent<BoxCollider2D>().enabled = false;
			_soulUnitAwakeButton.GetComponent<UISprite>().color = Color.gray;
			_soulUnitAwake.GetComponent<UILabel>().text = _unitInfo.unit_awake_rank;
			_soulUnitMaxAwake.GetComponent<UILabel>().text = _unitInfo.unit_max_awake_rank;
			if (_unitInfo.unit_awake_rank != _unitInfo.unit_max_awake_rank)
			{
				using (List<WakeupInfo>.Enumerator wakeupEnumerator = _unitInfo.wakeup_info.GetEnumerator())
				{
					while (wakeupEnumerator.MoveNext())
					{
						WakeupInfo wakeupInfo = wakeupEnumerator.Current;
						_soulUnitAwakeGold.GetComponent<UILabel>().text = wakeupInfo.gold;
						int slot = 1;
						using (List<MaterialListEntity.MaterialList>.Enumerator materialEnumerator = wakeupInfo.material_list.GetEnumerator())
						{
							while (materialEnumerator.MoveNext())
							{
								MaterialListEntity.MaterialList material = materialEnumerator.Current;
								if (slot == 1)
								{
									_soulUnitMaterialA.SetActive(value: true);
									_soulUnitMaterialA.GetComponent<ViewLogic.MaterialPanelView>().Init(material, contents_list, false);
								}
								else if (slot == 2)
								{
									_soulUnitMaterialB.SetActive(value: true);
									_soulUnitMaterialB.GetComponent<ViewLogic.MaterialPanelView>().Init(material, contents_list, false);
								}
								else if (slot == 3)
								{
									_soulUnitMaterialC.SetActive(value: true);
									_soulUnitMaterialC.GetComponent<ViewLogic.MaterialPanelView>().Init(material, contents_list, false);
								}
								slot++;
							}
						}
					}
				}
				_soulUnitAwakeButton.GetComponent<BoxCollider2D>().enabled = true;
				_soulUnitAwakeButton.GetComponent<UISprite>().color = Color.white;
			}
		}
	}

	/// <summary>
	/// Polls the movie player each frame once Init has run. A stopped player is prepared, a Ready
	/// player is started, and the renderer is shown once it is Playing. Together these steps move
	/// the file Init left stopped into playback over several frames.
	/// </summary>
	private void Update()
	{
		if (_characterUsmLoadComplete)
		{
			if (_characterUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Stop)
			{
				_characterUsm.GetComponent<CriManaMovieController>().player.Prepare();
			}
			if (_characterUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Playing)
			{
				_characterUsm.GetComponent<MeshRenderer>().enabled = true;
			}
			if (_characterUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Ready)
			{
				_characterUsm.GetComponent<CriManaMovieController>().Play();
			}
			// Runs after the Playing check, so when the singleton's first child is inactive the
			// renderer is hidden in the same frame it would have been shown.
			if (!SingletonMonoBehaviourFast<UnitInfoView>.Instance.transform.GetChild(0).gameObject.activeSelf)
			{
				_characterUsm.GetComponent<MeshRenderer>().enabled = false;
			}
		}
	}

	/// <summary>
	/// Applies the choices made in the sort dialog: the static selections become the manager's sort
	/// type and order, and the temporary filter becomes the active one. The unit list is then
	/// rebuilt and the dialog closed.
	/// </summary>
	public void UnitSortOrder()
	{
		CriSoundManager.sePlayCue(9105);
		// Casts the stored selection indexes to the sort enums. C# performs such casts without
		// error even when an index has no matching enum member.
		SingletonMonoBehaviourFast<ViewLogic.StrengtheningSortManager>.Instance._unitSortState = (ViewLogic.ParameterUnitSortType)ViewLogic.StrengtheningSortManager._unitSortSelected;
		SingletonMonoBehaviourFast<ViewLogic.StrengtheningSortManager>.Instance._unitSortOrder = (ViewLogic.ParameterSortOrder)ViewLogic.StrengtheningSortManager._unitAscDescSelected;
		// Assigned before CreateUnitList runs, so the new filter is already in place when the list
		// is rebuilt.
		ViewLogic.StrengtheningSortManager._unitIconFilter = ViewLogic.StrengtheningSortManager._unitTmpIconFilter;
		SingletonMonoBehaviourFast<ViewLogic.StrengtheningView>.Instance.CreateUnitList();
		SingletonMonoBehaviourFast<ButtonManager.StrengtheningButtonManager>.Instance.UnitSortOrderClose(true);
	}
}
