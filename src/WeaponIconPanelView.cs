/*
 * Draws one weapon icon in a list. Init stores the weapon data, requests the weapon and
 * equipped-unit textures, and lays out the rarity stars. It then shows either the stars or a stat
 * label, depending on the weapon sort state held by StrengtheningSortManager. A click passes this
 * object, the stored data and the focus object to the WeaponInfoView singleton, so Init must run
 * before the first click.
 */
using System.Collections.Generic;

using UnityEngine;
using Api;
using ViewLogic;
using Helper;

public class WeaponIconPanelView : MonoBehaviour {

	#region インスペクタで設定
	[SerializeField]
	private GameObject _weapon;
	[SerializeField]
	private GameObject _rarityGroup;
	[SerializeField]
	private List<GameObject> _rarity;
	[SerializeField]
	private GameObject _paramLabel;
	[SerializeField]
	private GameObject _unitIcon;
	[SerializeField]
	private GameObject _focus;
	#endregion
	
	#region プロパティ
	private bool iconSet;
	private WeaponInfoEntity.WepontList _weaponInfo;
	#endregion

	#region データ入力関連
    /// <summary>
    /// 武器情報
    /// </summary>
    /// <value>The weapon info.</value>
    public WeaponInfoEntity.WepontList WeaponInfo
    {
        get
        {
            return this._weaponInfo;
        }
        // Setting the data here redraws nothing; only Init updates the visuals.
        set
        {
            this._weaponInfo = value;
        }
    }
	#endregion
	
	#region 
	public void Init (WeaponInfoEntity.WepontList weaponInfo) {
		List<ContentsEntity.Contents> contentList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;
		_weaponInfo = weaponInfo;
		
		//Weapon
		UITexture weaponTex = _weapon.GetComponent<UITexture>();
		SingletonMonoBehaviourFast<ContentDownloadEngine>.Instance.TexureLoadSet(weaponInfo.weapon_id, 361, contentList, weaponTex.gameObject, "S");

		// A unit_id of "0" means no equipped unit; the icon is then hidden.
		if(weaponInfo.unit_id != "0"){
			UITexture unitTex = _unitIcon.GetComponent<UITexture>();
			SingletonMonoBehaviourFast<ContentDownloadEngine>.Instance.TexureLoadSet(weaponInfo.unit_id, 371, contentList, unitTex.gameObject, string.Empty);
			_unitIcon.SetActive(true);
		} else {
			_unitIcon.SetActive(false);
		}
		
		//レアリティ
        float startX = -12.0f;
		// Places the five stars at x = -12 + 6i (-12, -6, 0, 6, 12) before each layout, so the +3
		// shifts below do not add up over repeated Init calls; _rarity needs at least five
		// entries.
		for (int i = 0; i < 5; i++)
        {
            this._rarity[i].gameObject.SetActive(false);
			Vector3 pos = _rarity[i].gameObject.transform.localPosition;
			_rarity[i].gameObject.transform.localPosition = new Vector3(startX + (i*6), pos.y, pos.z);
        }
		
		// Odd counts use the centred slots, while even counts shift their stars right by 3 to
		// centre them, e.g. rarity 2 gives x -3 and 3, and rarity 4 gives -9, -3, 3 and 9. Values
		// outside 1 to 5 show no stars, and a non-numeric string makes int.Parse throw.
		int rarityNum = int.Parse(weaponInfo.weapon_rarity);
        for (int i = 0; i < 5; i++)
        {
            this._rarity[i].gameObject.SetActive(false);
			if(rarityNum == 1)
			{
				if(i == 2)
				{
					this._rarity[i].gameObject.SetActive(true);	
				}
			}
			else if(rarityNum == 2)
			{
				if(i == 1 || i == 2)
				{
					Vector3 pos = _rarity[i].gameObject.transform.localPosition;
					_rarity[i].gameObject.transform.localPosition = new Vector3(pos.x+3.0f, pos.y, pos.z);
					this._rarity[i].gameObject.SetActive(true);	
				}
			}
			else if(rarityNum == 3)
			{
				if(i == 1 || i == 2 || i == 3)
				{
					this._rarity[i].gameObject.SetActive(true);	
				}
			}
			else if(rarityNum == 4)
			{
				if(i == 0 || i == 1 || i == 2 || i == 3)
				{
					Vector3 pos = _rarity[i].gameObject.transform.localPosition;
					_rarity[i].gameObject.transform.localPosition = new Vector3(pos.x+3.0f, pos.y, pos.z);
					this._rarity[i].gameObject.SetActive(true);	
				}
			}
			else if(rarityNum == 5)
			{
				this._rarity[i].gameObject.SetActive(true);	
			}
        }
		SortAfterParamSetter(weaponInfo);
	}
	
	void SortAfterParamSetter(WeaponInfoEntity.WepontList weaponInfo)
	{
		bool setFlag = true;
		// A stat sort shows that stat in place of the stars; any other sort state shows the rarity
		// stars and hides the label.
		switch(StrengtheningSortManager.Instance._weaponState){
			case ParameterWeaponSortType.Lv:
				_paramLabel.GetComponent<UILabel>().text = weaponInfo.weapon_lv;
				break;
			case ParameterWeaponSortType.Atk:
				_paramLabel.GetComponent<UILabel>().text = weaponInfo.weapon_atk;
				break;
			case ParameterWeaponSortType.Agi:
				_paramLabel.GetComponent<UILabel>().text = weaponInfo.weapon_agi;
				break;
			case ParameterWeaponSortType.Sp:
				_paramLabel.GetComponent<UILabel>().text = weaponInfo.weapon_sp;
				break;
			case ParameterWeaponSortType.Hp:
				_paramLabel.GetComponent<UILabel>().text = weaponInfo.weapon_hp;
				break;
			case ParameterWeaponSortType.Def:
				_paramLabel.GetComponent<UILabel>().text = weaponInfo.weapon_def;
				break;
			default:
				setFlag = false;
				_rarityGroup.SetActive(true);
				_paramLabel.SetActive(false);
				break;
		}
		
		// Applied after the switch so every stat case shares the same change in visibility.
		if(setFlag){
			_rarityGroup.SetActive(false);
			_paramLabel.SetActive(true);
		}
	}
	#endregion
	
	#region 
	/// <summary>
	/// Called by NGUI when the icon's collider is clicked.
	/// </summary>
	void OnClick()
	{
		SingletonMonoBehaviourFast<WeaponInfoView>.Instance.Init(this.gameObject, _weaponInfo, _focus);
	}
	#endregion
}
