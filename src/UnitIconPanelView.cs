/*
 * Sets up one unit icon. Init stores the unit and passes its image id and the contents list to
 * ContentDownloadEngine for the texture. It then lays out the rarity marks, picks the element
 * sprite, and calls SortAfterParamSetter last. That step reads the sort state of
 * StrengtheningSortManager and decides whether the rarity group or a single stat label stays
 * visible. OnClick hands the stored unit, this icon and its focus object to UnitInfoView, so Init
 * has to run before the icon is clicked.
 */
using UnityEngine;
using System.Collections.Generic;
using static Api.UnitInfoEntity;
using static Api.ContentsEntity;
using static Api.AuraEntity;
using Helper;
using ViewLogic;

public class UnitIconPanelView : MonoBehaviour
{
	#region SerializeField
	/// <summary>
	/// レアリティグループ
	/// </summary>
	[SerializeField]
	private GameObject _rarityGroup;
	/// <summary>
	/// アイコンのレアリティ
	/// </summary>
	[SerializeField]
	private List<GameObject> _rarity;
	/// <summary>
	/// ソートによって参照するパラメータ
	/// </summary>
	[SerializeField]
	private GameObject _paramLabel;
	/// <summary>
	/// 属性
	/// </summary>
	[SerializeField]
	private GameObject _attribute;
	/// <summary>
	/// フォーカス
	/// </summary>
	[SerializeField]
	private GameObject _focus;
	#endregion

	/// <summary>
	/// ユニットテクスチャがセットされているか。
	/// </summary>
	private bool _iconSet;
	/// <summary>
	/// Unit shown by this icon: Init sets it, the UnitInfo property can replace it, and OnClick
	/// passes it on.
	/// </summary>
	private UnitInfo _unitInfo;
	public UnitInfo UnitInfo
	{
		get { return _unitInfo; }
		set{ _unitInfo = value; }
	}

	/// <summary>
	/// ユニットデータを基にアイコン関連の設定をする。
	/// </summary>
	public void Init(UnitInfo unitInfo)
	{
		// The contents list is read from a static field of StrengtheningViewManager, so that user
		// data must be present before Init runs.
		List<Contents> contentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

		_unitInfo = unitInfo;
		UITexture icon = gameObject.GetComponent<UITexture>();
		SingletonMonoBehaviourFast<ContentDownloadEngine>.Instance.TexureLoadSet(
			_unitInfo.image_id,
			371,
			contentsList,
			icon.gameObject);

		//レアリティ表示
		int rarity = int.Parse(unitInfo.unit_rarity);
		// Needs at least five entries in _rarity. Each pass hides the mark first, then the rarity
		// case re-shows some marks and nudges them left: 1 shows index 2 (−4), 2 shows 1–2 (−3), 3
		// shows 1–3 (−4), 4 shows 0–3 with no shift, and 5 shows all five (−2). Any other rarity,
		// such as 0 or 6, leaves every mark hidden.
		for(int i = 0;i < 5;i++)
		{
			// Exact string match, so only a level text of "120" switches the mark sprite.
			if(unitInfo.unit_lv == "120")
				_rarity[i].gameObject.GetComponent<UISprite>().spriteName = "Reality_r";
			_rarity[i].gameObject.SetActive(false);

			if(rarity == 1)
			{
				if(i == 2)
				{
					Vector3 size = _rarity[i].gameObject.transform.localPosition;
					_rarity[i].gameObject.transform.localPosition = new Vector3(size.x - 4, size.y, size.z);
					_rarity[i].gameObject.SetActive(true);
				}
			}
			else if(rarity == 2)
			{
				if(i == 1 || i == 2)
				{
					Vector3 size = _rarity[i].gameObject.transform.localPosition;
					_rarity[i].gameObject.transform.localPosition = new Vector3(size.x - 3, size.y, size.z);
					_rarity[i].gameObject.SetActive(true);
				}
			}
			else if(rarity == 3)
			{
				if(i == 1 || i == 2 || i == 3)
				{
					Vector3 size = _rarity[i].gameObject.transform.localPosition;
					_rarity[i].gameObject.transform.localPosition = new Vector3(size.x - 4, size.y, size.z);
					_rarity[i].gameObject.SetActive(true);
				}
			}
			else if(rarity == 4)
			{
				if(i == 0 || i == 1 || i == 2 || i == 3)
				{
					_rarity[i].gameObject.SetActive(true);
				}
			}
			else if(rarity == 5)
			{
				Vector3 size = _rarity[i].gameObject.transform.localPosition;
				_rarity[i].gameObject.transform.localPosition = new Vector3(size.x - 2, size.y, size.z);
				_rarity[i].gameObject.SetActive(true);
			}
		}

		//属性表示
		string attribute = "Elements_" + unitInfo.unit_style_type_id + "_" + unitInfo.attribute_id;
		// For example, style type 2 with attribute 3 gives the sprite name "Elements_2_3".
		_attribute.GetComponent<UISprite>().spriteName = attribute;

		// Runs after the rarity setup because it may hide the whole rarity group again.
		SortAfterParamSetter(unitInfo);
	}

	/// <summary>
	/// ソートごとのデータ設定
	/// </summary>
	private void SortAfterParamSetter(UnitInfo unitInfo)
	{
		// True means a stat label replaces the rarity marks. The default case clears it and shows
		// the rarity group instead.
		bool rarityFlag = true;
		switch (SingletonMonoBehaviourFast<StrengtheningSortManager>.Instance._unitSortState)
		{
			case ParameterUnitSortType.LV:
				_paramLabel.GetComponent<UILabel>().text = unitInfo.unit_lv;
				break;
			case ParameterUnitSortType.ATTACK:
				_paramLabel.GetComponent<UILabel>().text = unitInfo.unit_atk;
				break;
			case ParameterUnitSortType.AGIRITY:
				_paramLabel.GetComponent<UILabel>().text = unitInfo.unit_agi;
				break;
			case ParameterUnitSortType.SP:
				_paramLabel.GetComponent<UILabel>().text = unitInfo.unit_sp;
				break;
            case ParameterUnitSortType.HP:
                _paramLabel.GetComponent<UILabel>().text = unitInfo.unit_hp;
                break;
			case ParameterUnitSortType.DEFENCE:
				_paramLabel.GetComponent<UILabel>().text = unitInfo.unit_def;
				break;
			default:
				rarityFlag = false;
				_rarityGroup.SetActive(true);
				_paramLabel.SetActive(false);
				break;
		}
		if (rarityFlag == true)
		{
			_rarityGroup.SetActive(false);
			_paramLabel.SetActive(true);
		}
	}

	/// <summary>
	/// アイコンがクリックされた時処理
	/// </summary>
	private void OnClick()
	{
		SingletonMonoBehaviourFast<UnitInfoView>.Instance.Init(gameObject, _unitInfo, _focus);
	}
}
