/*
 * Fills the jewelry box window from grow group "3" of the locally cached domestic affairs data. It
 * shows the level range, the description, the current and next gold values, the orb cost and the
 * state of the level-up button. Init walks every entry of that group, so later entries overwrite
 * the labels set by earlier ones. The level-up send button receives the grow id to send.
 * CloseAnimationEnd either hides the window or keeps it for a new one.
 */
using Api;
using UnityEngine;
using System.Collections.Generic;
using ButtonManager;
using Helper;

namespace ViewLogic
{
	public class DomesticAffairsJewelryBoxView : SingletonMonoBehaviourFast<DomesticAffairsJewelryBoxView>
	{
		[SerializeField]private UILabel _TitleLabel = null;
		[SerializeField]private UILabel _LvUpLabel = null;
		[SerializeField]private UILabel _descriptionLabel = null;
		[SerializeField]private UILabel _RateGoldLabel = null;
		[SerializeField]private UILabel _BaseGoldLabel = null;
		[SerializeField]private UILabel _AddGoldLabel = null;

		[SerializeField]private UILabel _GetGoldLeftLabel = null;
		[SerializeField]private UILabel _GetGoldRightLabel = null;

		[SerializeField]private GameObject _lvUpConfirmButton= null;
		[SerializeField]private GameObject _UseOrbButton= null;
		[SerializeField]private GameObject _ReceiveGoldButton= null;

		[SerializeField]private GameObject _LvUpBG= null;
		[SerializeField]private GameObject _GetGoldBG= null;

		[SerializeField]private UILabel _needGoldLabel= null;
		[SerializeField]private UILabel _StockGoldLabel= null;
		[SerializeField]private GameObject _LevelUpSendAPIButton= null;

		[SerializeField] private GameObject _LevelUpHiddenButton= null;
		[SerializeField] private UILabel _LevelUpLabel = null;

		[SerializeField] private	UILabel _needOrbLabel= null;
		public bool _WindowCloseAnimation = false;
		public bool _WindowCloseCreateNewWindow = false;

		private List<GameObject> _materialPanelList = new List<GameObject>();
		public void ShowLvUpConfirm()
		{


		}
		public void ShowGetGold()
		{



		}
		public void Init()
		{
			foreach(DomesticAffairsEntity.GrowGroupList groupList in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list)
			{
				if(groupList.grow_group_id != "3")//3=きんごを愛でる
				{
					continue;
				}
				_TitleLabel.text = groupList.grow_group_name;
					
				foreach(DomesticAffairsEntity.GrowList growList in groupList.grow_list)
				{
					
					if(growList.max_lv_flag == "1")
					{
						_TitleLabel.text += "";
					}
					//最大レベルじゃない時
					else if(growList.next_lv != "0")
					{
						//読み込むのを最後にしているので上で処理を切ることができない・・・

						_LvUpLabel.text = "(Lv." + growList.grow_lv + "→Lv." + growList.next_lv +")";
					}
					else
					{
						_LvUpLabel.text = "";

					}

					if(growList.max_lv_flag == "1")
					{
						_TitleLabel.text += "";
					}

					
					
					_descriptionLabel.text = growList.description;
					
					
					// param_list must have at least one element. Its max_param is shown unchanged
					// as the base value.
					_BaseGoldLabel.text = growList.param_list[0].max_param;
					if(growList.max_lv_flag == "1")
					{
						_TitleLabel.text += "Lv.MAX";
					}
					//最大レベルじゃない時
					else if(growList.next_lv != "0")
					{
						// The next-level value is max_param plus add_param truncated to an int.
						// For example, "100" and "12.7" give 112. Both strings must parse, or
						// Parse throws.
						int basegold = int.Parse(growList.param_list[0].max_param);
						float addgold = (float.Parse(growList.param_list[0].add_param) );
						basegold += (int)addgold;
						_AddGoldLabel.text = "" + basegold;
					}
					else
					{
						_AddGoldLabel.text = "";
						
					}

					// At the last level there is no upgrade to buy, so both the confirm button and
					// the orb button are hidden.
					if(growList.next_lv == "0")
					{
						_lvUpConfirmButton.SetActive(false);
						_UseOrbButton.SetActive(false);
					}
					
					_needOrbLabel.text = growList.orb;
					
					if(_LevelUpSendAPIButton)
					{
						_LevelUpSendAPIButton.GetComponent<DomesticAffairsJewelryBoxLvSendAPIButton>()._GrowID = growList.grow_id;
					}
					// Compares the level-up cost with the gold of the first user_info entry. When
					// the cost is higher, the hidden button is shown and the label switches to the
					// shortage text. For example, a cost of 500 against 300 gold shows the
					// shortage state.
					if(int.Parse(growList.gold) > int.Parse(DomesticAffairsViewManager.DomesticAffairsLocalData.user_info[0].gold))
					{
						_LevelUpHiddenButton.SetActive(true);
						_LevelUpLabel.text = "GOLD不足";
					}
					else
					{
						_LevelUpHiddenButton.SetActive(false);
						_LevelUpLabel.text = "Lvアップ";
					}
					
					// These lines run last, so their placeholders replace the level text, orb cost
					// and next value set above.
					if(growList.max_lv_flag == "1")
					{
						////Lv.MAX　にしたらボタンを押せないようにする。
						_LvUpLabel.gameObject.SetActive(false);
						_needOrbLabel.GetComponent<UILabel>().text = "--";
						_AddGoldLabel.GetComponent<UILabel>().text = "--";
						_LevelUpSendAPIButton.gameObject.SetActive(false);
					}
				}
				
				
			}

		}
		#region PLAY_ANIMATION
		public void CloseAnimationEnd()
		{
			if(_WindowCloseCreateNewWindow)
			{
				_WindowCloseCreateNewWindow = false;
				_WindowCloseAnimation = true;
			}
			else
			{
				this.gameObject.SetActive(false);
				SingletonMonoBehaviourFast<DomesticAffeirsManaRender>.Instance.Show(SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance._piggyBank);
			}
		}
		#endregion
	}
}
