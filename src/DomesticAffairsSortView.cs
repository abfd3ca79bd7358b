/*
 * Draws the sort and filter cursors for a unit list screen. SetCursorSortType lights the marker
 * for the chosen sort key and SetCursorOrderType lights the marker for the direction. Start sets
 * the six filter buttons once, from the static icon filter bitmask held by
 * DomesticAffairsDissExpeditionView. All markers are scene objects assigned in the inspector. The
 * methods only toggle their active state and never create or destroy them.
 */
using System;
using Api;
using ButtonManager;
using UnityEngine;
using Object = System.Object;
using Helper;
using ViewLogic;



public class DomesticAffairsSortView :  SingletonMonoBehaviourFast<DomesticAffairsSortView>
{

	/// <summary>
	/// One cursor marker per sort key. SetCursorSortType keeps at most one of these ten active.
	/// </summary>
	[SerializeField] private GameObject _rarerity = null;
	[SerializeField] private GameObject _level = null;
	[SerializeField] private GameObject _agility = null;
	[SerializeField] private GameObject _defence = null;
	[SerializeField] private GameObject _attack = null;
	[SerializeField] private GameObject _sp = null;
	[SerializeField] private GameObject _hp = null;
	[SerializeField] private GameObject _attribute = null;
	[SerializeField] private GameObject _style = null;
	[SerializeField] private GameObject _getDate = null;

	/// <summary>
	/// A pair of direction markers. SetCursorOrderType keeps exactly one of the two active.
	/// </summary>
	[SerializeField] private GameObject _ascendingOrder = null;
	[SerializeField] private GameObject _descendingOrder = null;

	/// <summary>
	/// Parent of the six filter buttons. Each button is a child named after its filter, with On and
	/// Off children. If this is left unassigned, Start does nothing.
	/// </summary>
	[SerializeField] private Transform _filterButtons = null;

	/// <summary>
	/// Any value other than ASCENDING, including any further enum members, shows the descending
	/// marker.
	/// </summary>
	public void SetCursorOrderType(ParameterSortOrder sortorder)
	{
		if(sortorder == ParameterSortOrder.ASCENDING)
		{
			_ascendingOrder.SetActive(true);
			_descendingOrder.SetActive(false);
		}
		else
		{
			_ascendingOrder.SetActive(false);
			_descendingOrder.SetActive(true);
		}
	}


	/// <summary>
	/// Runs once when the component starts, so the buttons match the filter mask as it stands at
	/// that moment. Later changes to the mask are not picked up here.
	/// </summary>
	void Start(){
		if(_filterButtons != null)
		{
			// Each filter is one bit in this mask, and a button shows On when its bit is set. For
			// example, a mask with only the FIRE and ARCHER bits set shows Fire and Archer as On
			// and the other four as Off.
			var filterValue = DomesticAffairsDissExpeditionView._iconFilter;
			//fire
			if((filterValue & (uint)FilterButton.FILTER_BIT.FIRE) > 0)
			{
				// The state being left is switched off before the new one is switched on.
				// FindChild returns null for a missing name, so every button needs both its On and
				// Off children.
				_filterButtons.FindChild("Fire").FindChild("Off").gameObject.SetActive(false);
				_filterButtons.FindChild("Fire").FindChild("On").gameObject.SetActive(true);
			}else{
				_filterButtons.FindChild("Fire").FindChild("On").gameObject.SetActive(false);
				_filterButtons.FindChild("Fire").FindChild("Off").gameObject.SetActive(true);
			}

			//water
			if((filterValue & (uint)FilterButton.FILTER_BIT.WATER) > 0)
			{
				_filterButtons.FindChild("Water").FindChild("Off").gameObject.SetActive(false);
				_filterButtons.FindChild("Water").FindChild("On").gameObject.SetActive(true);
			}else{
				_filterButtons.FindChild("Water").FindChild("On").gameObject.SetActive(false);
				_filterButtons.FindChild("Water").FindChild("Off").gameObject.SetActive(true);
			}

			//wind
			if((filterValue & (uint)FilterButton.FILTER_BIT.WIND) > 0)
			{
				_filterButtons.FindChild("Wind").FindChild("Off").gameObject.SetActive(false);
				_filterButtons.FindChild("Wind").FindChild("On").gameObject.SetActive(true);
			}else{
				_filterButtons.FindChild("Wind").FindChild("On").gameObject.SetActive(false);
				_filterButtons.FindChild("Wind").FindChild("Off").gameObject.SetActive(true);
			}

			//fighter
			if((filterValue & (uint)FilterButton.FILTER_BIT.FIGHTER) > 0)
			{
				_filterButtons.FindChild("Fighter").FindChild("Off").gameObject.SetActive(false);
				_filterButtons.FindChild("Fighter").FindChild("On").gameObject.SetActive(true);
			}else{
				_filterButtons.FindChild("Fighter").FindChild("On").gameObject.SetActive(false);
				_filterButtons.FindChild("Fighter").FindChild("Off").gameObject.SetActive(true);
			}

			//archer
			if((filterValue & (uint)FilterButton.FILTER_BIT.ARCHER) > 0)
			{
				_filterButtons.FindChild("Archer").FindChild("Off").gameObject.SetActive(false);
				_filterButtons.FindChild("Archer").FindChild("On").gameObject.SetActive(true);
			}else{
				_filterButtons.FindChild("Archer").FindChild("On").gameObject.SetActive(false);
				_filterButtons.FindChild("Archer").FindChild("Off").gameObject.SetActive(true);
			}

			//magician
			if((filterValue & (uint)FilterButton.FILTER_BIT.MAGICIAN) > 0)
			{
				_filterButtons.FindChild("Magician").FindChild("Off").gameObject.SetActive(false);
				_filterButtons.FindChild("Magician").FindChild("On").gameObject.SetActive(true);
			}else{
				_filterButtons.FindChild("Magician").FindChild("On").gameObject.SetActive(false);
				_filterButtons.FindChild("Magician").FindChild("Off").gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Every marker is hidden first, so an earlier selection never stays lit. A sort type with no
	/// case below leaves all ten hidden.
	/// </summary>
	public void SetCursorSortType(ParameterUnitSortType sortType)
	{
		_rarerity.SetActive(false);
		_level.SetActive(false);
		_agility.SetActive(false);
		_defence.SetActive(false);
		_attack.SetActive(false);
		_sp.SetActive(false);
		_hp.SetActive(false);
		_attribute.SetActive(false);
		_style.SetActive(false);
		_getDate.SetActive(false);

		switch(sortType)
		{
		case ParameterUnitSortType.RARITY:
			_rarerity.SetActive(true);
			break;
			
		case ParameterUnitSortType.LV:
			_level.SetActive(true);
			break;
			
		case ParameterUnitSortType.AGIRITY:
			_agility.SetActive(true);
			break;
			
		case ParameterUnitSortType.DEFENCE:
			_defence.SetActive(true);
			break;
			
		case ParameterUnitSortType.ATTACK:
			_attack.SetActive(true);
			break;
			
		case ParameterUnitSortType.SP:
			_sp.SetActive(true);
			break;
			
		case ParameterUnitSortType.HP:
			_hp.SetActive(true);
			break;
			
		case ParameterUnitSortType.ATTRIBUTE:
			_attribute.SetActive(true);
			break;
			
		case ParameterUnitSortType.STYLE:
			_style.SetActive(true);
			break;
			
		case ParameterUnitSortType.GET_DATE:
			_getDate.SetActive(true);
			break;
			
		}
	}
}
