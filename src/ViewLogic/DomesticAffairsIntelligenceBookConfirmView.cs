/*
 * Fills the confirmation window for levelling up one grow item. It shows the title with current
 * and next level, the description, the build time, the parameter line, a row of material panels,
 * and the required and stocked gold. The gold comparison decides whether the level-up button is
 * covered by its hidden counterpart. CloseAnimationEnd then either just hides the window or, when
 * _WindowCloseCreateNewWindow is set, reopens the intelligence book through the button manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Api;

namespace ViewLogic
{
	public class DomesticAffairsIntelligenceBookConfirmView : SingletonMonoBehaviourFast<DomesticAffairsIntelligenceBookConfirmView>
	{
		[SerializeField]
		private UILabel _titleLabel;
		[SerializeField]
		private GameObject _FooterBackground;
		[SerializeField]
		private UILabel _descriptionLabel;
		[SerializeField]
		private UILabel _buildTimeLabel;
		[SerializeField]
		private UILabel _needGoldLabel;
		[SerializeField]
		private UILabel _StockGoldLabel;
		[SerializeField]
		public GameObject _itemLabelObject;
		[SerializeField]
		public UILabel _itemTitleLabel;
		[SerializeField]
		public UILabel _itemLabel;
		[SerializeField]
		public UILabel _itemAddLabel;
		[SerializeField]
		private GameObject _LevelUpButton;
		[SerializeField]
		private GameObject _LevelUpHiddenButton;

		[SerializeField]
		private	UILabel _LevelUpLabel;

		/// <summary>
		/// Holds the panels created by the last Init, so the next Init can destroy them before
		/// building a new row.
		/// </summary>
		private List<GameObject> _materialPanelList = new List<GameObject>();

		public bool _WindowCloseAnimation;
		public bool _WindowCloseCreateNewWindow;

		public DomesticAffairsIntelligenceBookConfirmView ()
		{
		}

		public void Init(Api.DomesticAffairsEntity.GrowList growList)
		{
			if (_titleLabel != null) {
				// A next_lv of "0" drops the arrow part. For example, level 3 with next level 4
				// gives "(Lv.3→Lv.4)", while next level "0" gives just "(Lv.3)".
				if(growList.next_lv == "0"){
					_titleLabel.text = growList.grow_name + "(Lv." + growList.grow_lv + ")";
				}else{
					_titleLabel.text = growList.grow_name + "(Lv." + growList.grow_lv + "→Lv." + growList.next_lv + ")";
				}
			}
			if (_descriptionLabel != null) {
				_descriptionLabel.text = string.Empty;
				_descriptionLabel.text = growList.description;
			}
			if (_buildTimeLabel != null) {
				_buildTimeLabel.text = growList.complete_time_name;
			}

			_itemLabelObject.SetActive (true);

			// The title always comes from the first parameter, and the value label is overwritten
			// for each entry, so with several parameters only the last max_param remains. The add
			// label shows the grow item's next_add_param, not a per-parameter value.
			foreach (Api.DomesticAffairsEntity.ParamList paramList in growList.param_list) {
				_itemTitleLabel.text = growList.param_list [0].param_type_name;
				_itemLabel.gameObject.SetActive (true);
				_itemLabel.text = paramList.max_param;

				_itemAddLabel.gameObject.SetActive (true);
				_itemAddLabel.text = growList.next_add_param;
				Vector3 temp = _itemLabelObject.transform.localPosition;
				temp.x = 0f;
				_itemLabelObject.transform.localPosition = temp;
			}


			int plus = 0;
			int count = 0;
			if (growList.material_list.Count == 1) {
				plus = 0;
			} else {
				// Panels sit 45 units apart, and the row shifts left by 22 for each panel after
				// the first. With 3 materials, plus is 44 and the panels sit at x -44, 1 and 46.
				plus = 22 * (growList.material_list.Count - 1);
			}
			foreach(GameObject g in _materialPanelList)
			{
				Destroy(g);
			}
			_materialPanelList = new List<GameObject> ();
			// The list was just emptied, so each material gets a newly loaded prefab parented to
			// the footer background.
			foreach(Api.MaterialListEntity.MaterialList materialList in growList.material_list){
				if (_materialPanelList.Count > count) {
					_materialPanelList [count].GetComponent<DomesticAffairsMaterialPanel> ().Init (materialList);
				} else {
					GameObject tempMaterialPanel = Instantiate (Resources.Load ("Prefab/ScrollView/35_MaterialPanel")) as GameObject;
					tempMaterialPanel.transform.parent = _FooterBackground.transform;
					tempMaterialPanel.transform.position = _FooterBackground.transform.position;
					tempMaterialPanel.transform.localPosition = new Vector3 (-plus + 45 * count, 10, 0);                                                                         
					tempMaterialPanel.transform.localScale = new Vector3 (1, 1, 1);
					tempMaterialPanel.GetComponent<DomesticAffairsMaterialPanel> ().Init (materialList);
					_materialPanelList.Add (tempMaterialPanel);
				}
				count++;
			}
			if (_needGoldLabel) {
				_needGoldLabel.text = growList.gold;
			}
			if(_StockGoldLabel)
			{
				_StockGoldLabel.text = DomesticAffairsViewManager.DomesticAffairsLocalData.user_info [0].gold;
			}
			if (_LevelUpButton) {
				_LevelUpButton.GetComponent<ButtonManager.DomesticAffairsIntelligenceBookLvSendAPIButton> ()._GrowID = growList.grow_id;
			}
			// Both gold strings go through Int32.Parse, so non-numeric text throws. Equal gold
			// counts as enough; only a larger requirement shows the hidden button and the shortage
			// text.
			if (Int32.Parse (growList.gold) > Int32.Parse (DomesticAffairsViewManager.DomesticAffairsLocalData.user_info [0].gold)) {
				_LevelUpHiddenButton.SetActive (true);
				_LevelUpLabel.text = "GOLD不足";
			} else {
				_LevelUpHiddenButton.SetActive (false);
				_LevelUpLabel.text = "Lvアップ";
			}
		}

		public void CloseAnimationEnd()
		{
			if(_WindowCloseCreateNewWindow)
			{
				// The flag is cleared before the book reopens, so the next close only hides this
				// window.
				_WindowCloseCreateNewWindow = false;
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetIntelligenceBook().gameObject.SetActive(true);
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetIntelligenceBook().GetComponent<Animator>().Play("IntelligenceBookOpen");
				this.gameObject.SetActive(false);
			}
			else{
				this.gameObject.SetActive(false);
			}
		}
	}
}
