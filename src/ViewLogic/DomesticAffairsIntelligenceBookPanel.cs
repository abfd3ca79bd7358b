/*
 * Fills one row of the intelligence book list from a grow item and decides which of its buttons is
 * usable. The build state picks between the orb quick-complete button and the level-up button. The
 * max-level flag, and then the player's level against open_chara_lv, are checked afterwards and
 * override what the earlier steps set.
 */
using System;
using UnityEngine;
using Api;
using ButtonManager;

namespace ViewLogic
{
	public class DomesticAffairsIntelligenceBookPanel : MonoBehaviour
	{
		[SerializeField]
		public UILabel _itemLabel;
		[SerializeField]
		public UILabel _itemAddLabel;
		[SerializeField]
		public UILabel _orbValueLabel;

		[SerializeField]
		public GameObject _useOrbButton;
		[SerializeField]
		public GameObject _LvUpButton;
		[SerializeField]
		public GameObject _LvUpButtonHidden;
		[SerializeField]
		private GameObject _rank;
		[SerializeField]
		private GameObject _charaLV;
		[SerializeField]
		private GameObject _Description;
		[SerializeField]
		private GameObject _WaitTime;
		[SerializeField]
		private UILabel _BuildTime;
		[SerializeField]
		private GameObject _Parameters;

		[SerializeField]
		private	UILabel		_LvUpLabel;

		public DomesticAffairsIntelligenceBookPanel ()
		{
		}

		public void Init(Api.DomesticAffairsEntity.GrowList growList,bool lvUpButtonFlag){
			// The GameObject is renamed to the grow id, so each row carries its item's id as its
			// name.
			this.gameObject.name = growList.grow_id;
			if (_rank != null) {
				string replacement = string.Empty;
				_rank.GetComponent<UILabel>().text = growList.grow_name.Replace("スタイル",replacement);
			}
			if(_charaLV != null)
			{
				_charaLV.GetComponent<UILabel>().text = "Lv." + growList.grow_lv;
			}
			if (growList.next_lv != "0") {
				_Description.SetActive (true);
				if (_Description != null) {
					_Description.GetComponent<UILabel> ().text = growList.description;
				}
			} else {
				_Description.SetActive (false);
			}
			if (_orbValueLabel != null) {
				_orbValueLabel.text = growList.orb;
			}

			// Reset on every call, so only the later checks can show the hidden button or change
			// the label text.
			_LvUpButtonHidden.SetActive (false);
			_LvUpLabel.text = "Lvアップ";
			if(growList.build_flag == "1")
			{
				if(_LvUpButton)
				{
					_LvUpButton.SetActive(false);
				}
				if(_useOrbButton){
					_useOrbButton.SetActive(true);
					_useOrbButton.GetComponent<DomesticAffairsQuickCompleteShowButton>()._needOrb = growList.orb;
					_useOrbButton.GetComponent<DomesticAffairsQuickCompleteShowButton>()._growID = growList.grow_id;
				}
				_WaitTime.SetActive(true);
				_Parameters.SetActive(false);
				
			}else{
				if(_LvUpButton)
				{
					// A false lvUpButtonFlag still activates the level-up button, and also shows
					// the hidden button.
					if(!lvUpButtonFlag)
					{
						_LvUpButtonHidden.SetActive(true);						
					}
					_LvUpButton.SetActive(true);
				}

				if(_useOrbButton){
					_useOrbButton.SetActive(false);
				}
				_WaitTime.SetActive(false);
				_Parameters.SetActive(true);
				_LvUpButton.GetComponent<DomesticAffairsIntelligenceBookLevelUpConfirmButton>()._growList = growList;

				
			}
			if (growList.max_lv_flag == "1") {
				_LvUpLabel.text = "LvMax";
				_LvUpButtonHidden.SetActive (true);
				_useOrbButton.SetActive (false);
			}
			_BuildTime.text = growList.build_time_name;			
			if (growList.next_lv != "0") {
				// As in the confirm view, the item label takes the first parameter's type name,
				// and the add label ends up with the last entry's max_param.
				foreach (Api.DomesticAffairsEntity.ParamList paramList in growList.param_list) {
						_itemLabel.gameObject.SetActive(true);
						_itemLabel.text = growList.param_list[0].param_type_name;
						_itemAddLabel.gameObject.SetActive(true);
						_itemAddLabel.text = paramList.max_param;
                }
			}

			string tempLv = DomesticAffairsViewManager.DomesticAffairsLocalData.user_info [0].lv;
			// This check runs last, so a locked item shows "解放Lv" plus its open level even at max
			// level. For example, player level 10 and open_chara_lv 15 give "解放Lv15".
			if (Int32.Parse (tempLv) < Int32.Parse (growList.open_chara_lv)) {
				_LvUpLabel.text = "解放Lv" + growList.open_chara_lv;
				_LvUpButtonHidden.SetActive(true);
				_useOrbButton.SetActive(false);
			}
		}
	}
}
