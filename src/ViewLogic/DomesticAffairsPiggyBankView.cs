/*
 * Fills the piggy bank window from grow group "1" of the cached domestic affairs data and switches
 * it between its level-up panel and its gold-collection panel. Init sets the labels, picks either
 * the level-up button or the orb quick-complete button, and passes grow ids to the action buttons.
 * It also rebuilds the required-material icons under the level-up background on every run.
 * ShowLvUpConfirm and ShowGetGold flip between the two backgrounds. CloseAnimationEnd hides the
 * window or keeps it while a new window is pending.
 */
using Api;
using UnityEngine;
using System.Collections.Generic;
using ButtonManager;
using Helper;
namespace ViewLogic
{
	public class DomesticAffairsPiggyBankView : SingletonMonoBehaviourFast<DomesticAffairsPiggyBankView>
	{
		[SerializeField]private UILabel _TitleLabel;
		[SerializeField]private UILabel _descriptionLabel;
		[SerializeField]private UILabel _RateGoldLabel;
		[SerializeField]private UILabel _BaseGoldLabel;
		[SerializeField]private UILabel _AddGoldLabel;

		[SerializeField]private UILabel _GetGoldLeftLabel;
		[SerializeField]private UILabel _GetGoldRightLabel;

		[SerializeField]private GameObject _lvUpConfirmButton;
		[SerializeField]private GameObject _UseOrbButton;
		[SerializeField]private GameObject _ReceiveGoldButton;
		[SerializeField]private GameObject _ReceiveHiddenGoldButton;
		[SerializeField]private GameObject _LvUpBG;
		[SerializeField]private GameObject _GetGoldBG;

		[SerializeField]private UILabel _needGoldLabel;
		[SerializeField]private UILabel _StockGoldLabel;
		[SerializeField]private GameObject _LevelUpSendAPIButton;

		[SerializeField] private GameObject _LevelUpHiddenButton = null;
		[SerializeField] private UILabel _LevelUpLabel;

		[SerializeField] private GameObject _upRateBg = null;
		[SerializeField] private GameObject _goldLabel = null;

		public bool _WindowCloseAnimation = false;
		public bool _WindowCloseCreateNewWindow = false;

		/// <summary>
		/// Material icons made by the last Init. They are destroyed and replaced on each refresh.
		/// </summary>
		private List<GameObject> _materialPanelList = new List<GameObject>();
		public void ShowLvUpConfirm()
		{
			// Shows the level-up background and hides the button that opens it. ShowGetGold does
			// the reverse.
			_lvUpConfirmButton.SetActive(false);
			_LvUpBG.SetActive(true);
			_GetGoldBG.SetActive(false);
			
		}
		public void ShowGetGold()
		{
			_lvUpConfirmButton.SetActive(true);
			_LvUpBG.SetActive(false);
			_GetGoldBG.SetActive(true);
		
		}
		public void Init()
		{
			foreach(DomesticAffairsEntity.GrowGroupList groupList in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list)
			{
				if(groupList.grow_group_id != "1")//1=ぶた超ぽっかぽか
				{
					continue;
				}
				_TitleLabel.text = groupList.grow_group_name;
				
				foreach(DomesticAffairsEntity.GrowList growList in groupList.grow_list)
				{
					
					// For an entry that is not at max level and has a next level, the level range
					// is appended to the title. For example, grow_lv "3" and next_lv "4" add
					// "(Lv.3→Lv.4)". A max-level entry gets "Lv.MAX" further down.
					if(growList.max_lv_flag == "1")
					{
						_TitleLabel.text += "";
					}
					//最大レベルじゃない時
					else if(growList.next_lv != "0")
					{
						//読み込むのを最後にしているので上で処理を切ることができない・・・
						
						_TitleLabel.text += "(Lv." + growList.grow_lv + "→Lv." + growList.next_lv +")";
					}
					else
					{
						_TitleLabel.text += "";
						
					}
					if(growList.max_lv_flag == "1")
					{
						_TitleLabel.text += "";
					}
					
					
					_descriptionLabel.text = growList.description;
					
					// Both of these labels show add_param. The add label gets next_add_param only
					// when a next level exists, and at max level it keeps its earlier text.
					_RateGoldLabel.text = growList.param_list[0].add_param;
					_BaseGoldLabel.text = growList.param_list[0].add_param;
					if(growList.max_lv_flag == "1")
					{
						_TitleLabel.text += "Lv.MAX";
					}
					else if(growList.next_lv != "0")
					{
						_AddGoldLabel.text = growList.next_add_param;
					}
					else
					{
						_AddGoldLabel.text = "";

					}
					
					_GetGoldLeftLabel.text = growList.get_gold;
					_GetGoldRightLabel.text = growList.param_list[0].max_param;

					//建築中はボタンを建築
					if(growList.build_flag == "1")
					{
						// While building, the orb button takes the place of level-up and carries
						// the orb cost and the grow id. The gold-collection panel is shown.
						_lvUpConfirmButton.SetActive(false);
						_UseOrbButton.SetActive(true);
						_UseOrbButton.GetComponent<DomesticAffairsQuickCompleteShowButton>()._needOrb = growList.orb;
						_UseOrbButton.GetComponent<DomesticAffairsQuickCompleteShowButton>()._growID = growList.grow_id;
						
						_LvUpBG.SetActive(false);
						_GetGoldBG.SetActive(true);
					}
					else
					{
						_lvUpConfirmButton.SetActive(true);
						_UseOrbButton.SetActive(false);
					}

					// This check comes after the build check, so a last-level entry hides both
					// buttons whatever build_flag says.
					if(growList.next_lv == "0")
					{
						_lvUpConfirmButton.SetActive(false);
						_UseOrbButton.SetActive(false);
					}

					//ゴールドを取得する親ゲームオブジェクトが入ってなかったらエラーが出るので、いれてからやりましょう
					if(_ReceiveGoldButton != null && _ReceiveHiddenGoldButton != null)
					{

						//貯金箱から取得できるゴールドに変化があったらそれぞれボタンを表示非表示にする
						_ReceiveGoldButton.GetComponent<DomesticAffairsGetGoldButton>()._GrowID = growList.grow_id;
						// The hidden button covers the real one unless get_gold parses to a value
						// above 0.
						if(int.Parse(growList.get_gold) > 0)
						{
							_ReceiveHiddenGoldButton.SetActive(false);
						}
						else
						{
							_ReceiveHiddenGoldButton.SetActive(true);
						}
					}

					//必要素材
					int positionCount = 0;
					int sizeCount = 0;
					if(growList.material_list.Count == 1)
					{
						positionCount =  0;
					}
					else
					{
						// Shifts the icon row left so it spreads around 0, with icons 45 apart: x
						// = -22*(n-1) + 45*i. Three materials give an offset of 44 and x values of
						// -44, 1 and 46. A single material sits at 0.
						positionCount = 22 * (growList.material_list.Count - 1);
					}
						//開いてパネルを数を取得生成
					foreach(GameObject materialPanel in _materialPanelList)
					{
						// Old icons are destroyed before the new ones are made, so repeated Init
						// calls do not stack them.
						Destroy(materialPanel);
					}
					_materialPanelList = new List<GameObject>();
					foreach(MaterialListEntity.MaterialList materialList in growList.material_list)
					{
						GameObject _materialPanel =  Instantiate(Resources.Load("Prefab/ScrollView/35_MaterialPanel"))as GameObject;
						// The parent is the _LvUpBG of the piggy bank object returned by
						// DomesticAffairsButtonManager. It is set before the positions, so
						// localPosition is measured from that background.
						_materialPanel.transform.parent = SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.instance.GetPiggyBank().GetComponent<DomesticAffairsPiggyBankView>()._LvUpBG.transform;
						_materialPanel.transform.position = SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.instance.GetPiggyBank().GetComponent<DomesticAffairsPiggyBankView>()._LvUpBG.transform.position;
						_materialPanel.transform.localPosition = new Vector3(-positionCount + 45* sizeCount ,10,0);
						_materialPanel.transform.localScale = new Vector3(1,1,1);
						_materialPanel.GetComponent<DomesticAffairsMaterialPanel>().Init(materialList);
						_materialPanelList.Add(_materialPanel);
						sizeCount++;
					}

					//必要Gold
					if(_needGoldLabel)
					{
						
						_needGoldLabel.text = growList.gold;
					}
					//現在の所持Gold
					if(_StockGoldLabel)
					{
						_StockGoldLabel.text = DomesticAffairsViewManager.DomesticAffairsLocalData.user_info[0].gold;
					}



					if(_LevelUpSendAPIButton)
					{
						_LevelUpSendAPIButton.GetComponent<DomesticAffairsPiggyBankLvSendAPIButton>()._GrowID = growList.grow_id;
					}
					// When growList.gold is more than the gold of the first user_info entry, the
					// hidden button blocks level-up and the label shows the shortage text. Both
					// strings must parse as integers.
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

					// At max level, the confirm button is shown again after the hides above but
					// cannot be used: its collider is off, and its sprite and its first child
					// label's gradient are grayed. The gold label and the rate background are
					// hidden.
					if(growList.max_lv_flag == "1")
					{
						////Lv.MAX　にしたらボタンを押せないようにする。
						_goldLabel.SetActive(false);
						_lvUpConfirmButton.SetActive(true);

						_lvUpConfirmButton.GetComponent<BoxCollider2D>().enabled = false;
						_lvUpConfirmButton.GetComponent<UISprite>().color = Color.gray;
						_lvUpConfirmButton.transform.GetChild(0).GetComponent<UILabel>().gradientTop = Color.gray;
						_lvUpConfirmButton.transform.GetChild(0).GetComponent<UILabel>().gradientBottom = Color.gray;

						_upRateBg.SetActive(false);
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
				// Unlike the other two views, this one shows the piggy bank again only while
				// _renovationIcon is inactive.
				if(!SingletonMonoBehaviourFast<DomesticAffeirsManaRender>.Instance._renovationIcon.activeSelf)
				{
					SingletonMonoBehaviourFast<DomesticAffeirsManaRender>.Instance.Show(SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance._piggyBank);
				}
			}
		}
		#endregion
	}

}
