/*
 * Builds one unit icon. Init loads the unit's texture, picks an attribute sprite from the style
 * and attribute ids, clears the selection frame, lights a row of stars from the rarity and can
 * grey the leader texture. SortAfterParamSetter later reuses the same icon to show one stat as
 * text, or the star row again when the sort state matches no stat. SetSelect and GetIsSelect share
 * the selection frame's active state, which is the only record of whether the icon is selected.
 */
using System.Collections.Generic;
using UnityEngine;
using Api;
using ViewLogic;

public class DomesticAffairsIcon : MonoBehaviour
{
	[SerializeField]
	private UITexture _leaderCaracter;

	[SerializeField]
	private List<GameObject> _rarityList;

	[SerializeField]
	private UITexture _iconTexture;

	[SerializeField]
	private UISprite _attributeStyle;

	[SerializeField]
	private	GameObject _SelectFrame;

	[SerializeField]
	private	UILabel	_showLabel;

	public DomesticAffairsIcon ()
	{
	}

	public bool GetIsSelect()
	{
		// Selection is not stored anywhere else, so anything that toggles the frame directly also
		// changes this result.
		return _SelectFrame.activeSelf;
	}

	/// <summary>
	/// Reads contents_list from the shared local data, so that data must be loaded before this is
	/// called. Every star is switched off before the ones for the unit's rarity are switched on.
	/// </summary>
	public void Init(UnitInfoEntity.UnitInfo unitList,bool GlayOutFlag)
	{
		List<ContentsEntity.Contents> lcontentsEntitys = DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list;
		int fileTypeId = 371;
		GameObject.FindGameObjectWithTag("ContentDownloadEngine").GetComponent<Helper.ContentDownloadEngine>().TexureLoadSet(unitList.image_id,fileTypeId,  lcontentsEntitys, this._iconTexture.gameObject, string.Empty);
		if (this._attributeStyle != null) {
			// For example, style 2 and attribute 3 give the sprite name Elements_2_3.
			string attributeImageName = "Elements_" + unitList.unit_style_type_id + "_" + unitList.attribute_id;
			this._attributeStyle.spriteName = attributeImageName;
		}

		if(_SelectFrame){
			this._SelectFrame.SetActive (false);
		}

		// Star slots light by rarity string: "1" shows only slot 2, "2" adds slot 1, "3" adds slot
		// 3, "4" adds slot 0, and "5" lights all five. Any other value lights slots 1 and 2, the
		// same as "2". Slots past index 4 are only switched off.
		for (int i = 0; i < _rarityList.Count; i++) {
			this._rarityList [i].gameObject.SetActive (false);
			// The level is compared as a string, so only the exact text "120" switches each star
			// to the Reality_r sprite.
			if (unitList.unit_lv == "120") {
				this._rarityList [i].gameObject.GetComponent<UISprite> ().spriteName = "Reality_r";
			}
			if(i == 0)
			{
				if (unitList.unit_rarity == "4" || unitList.unit_rarity == "5") {
					this._rarityList [i].gameObject.SetActive (true);
				}
			}
			else if(i == 1)
			{
				if (unitList.unit_rarity != "1") {
					this._rarityList [i].gameObject.SetActive (true);
				}
			}
			else if(i == 2)
			{
				this._rarityList [i].gameObject.SetActive (true);
			}
			else if(i == 3)
			{
				if(unitList.unit_rarity == "3" || unitList.unit_rarity == "4" || unitList.unit_rarity == "5")
				{
					this._rarityList [i].gameObject.SetActive (true);
				}
			}
			else if(i == 4)
			{
				if(unitList.unit_rarity == "5")
				{
					this._rarityList [i].gameObject.SetActive (true);
				}
			}
		}

		if (this._leaderCaracter) {
			this._leaderCaracter.GetComponent<UITexture> ().color = Color.white;
			if (unitList.display_flag == "0") {
				// The icon is greyed only when display_flag is "0" and the caller asks for it.
				// Otherwise the colour is left at white.
				if (GlayOutFlag) {
					this._leaderCaracter.GetComponent<UITexture> ().color = Color.gray;
				}
			}
		}
	}

	public void SortAfterParamSetter(UnitInfoEntity.UnitInfo uList,int sortState)
	{
		// The leader texture's transform needs at least five children, since GetChild throws for
		// an index out of range. Those five are hidden before any label or star is shown.
		for(int i = 0 ;i < 5 ; i++)
		{
			this._leaderCaracter.transform.GetChild(i).gameObject.SetActive(false);
		}
		this._showLabel.gameObject.SetActive (true);
		// sortState is compared with ParameterUnitSortType values cast to int. Each matching case
		// shows one stat string as it was received, and any other value falls through to the star
		// display.
		switch(sortState)
		{
		case (int)ParameterUnitSortType.LV:
			this._showLabel.GetComponent<UILabel>().text = uList.unit_lv;
			break;
		case (int)ParameterUnitSortType.ATTACK:
			this._showLabel.GetComponent<UILabel>().text = uList.unit_atk;
			break; 
		case (int)ParameterUnitSortType.AGIRITY:
			this._showLabel.GetComponent<UILabel>().text = uList.unit_agi;
			break; 
		case (int)ParameterUnitSortType.SP:
			this._showLabel.GetComponent<UILabel>().text = uList.unit_sp;
			break; 
		case (int)ParameterUnitSortType.HP:
			this._showLabel.GetComponent<UILabel>().text = uList.unit_hp;
			break;
		case (int)ParameterUnitSortType.DEFENCE:
			this._showLabel.GetComponent<UILabel>().text = uList.unit_def;
			break;
		default:
			// Unlike Init, stars are only switched on here and never switched off first, so stars
			// already active stay lit. The rarity rules are the same as in Init.
			for (int i = 0; i < _rarityList.Count; i++) {
				if (uList.unit_lv == "120") {
					this._rarityList [i].gameObject.GetComponent<UISprite> ().spriteName = "Reality_r";
				}
				if(i == 0)
				{
					if (uList.unit_rarity == "4" || uList.unit_rarity == "5") {
						this._rarityList [i].gameObject.SetActive (true);
					}
				}
				else if(i == 1)
				{
					if (uList.unit_rarity != "1") {
						this._rarityList [i].gameObject.SetActive (true);
					}
				}
				else if(i == 2)
				{
					this._rarityList [i].gameObject.SetActive (true);
				}
				else if(i == 3)
				{
					if(uList.unit_rarity == "3" || uList.unit_rarity == "4" || uList.unit_rarity == "5")
					{
						this._rarityList [i].gameObject.SetActive (true);
					}
				}
				else if(i == 4)
				{
					if(uList.unit_rarity == "5")
					{
						this._rarityList [i].gameObject.SetActive (true);
					}
				}
			}
			this._showLabel.gameObject.SetActive (false);
			break;
		}
	}

	public void SetSelect(bool activeFlag)
	{
		this._SelectFrame.SetActive (activeFlag);
	}
}
