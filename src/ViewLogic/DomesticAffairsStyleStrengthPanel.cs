/*
 * Fills one row of the status-upgrade list from a grow entry; DomesticAffairsStyleStrengthView
 * creates or reuses these rows and calls Init with a flag saying whether the row may level up.
 * Init chooses between the build-in-progress layout (orb quick-complete button and wait time) and
 * the idle layout (Lv-up button and parameters). Later checks for max level and for the unlock
 * level override the label and button state set earlier, so their order decides what is finally
 * shown. Up to three parameter slots are filled from param_list.
 */
namespace ViewLogic
{
	using UnityEngine;

	/// <summary>
	/// 家政婦は見たステータス強化ウィンドウのパネリスト制御するクラス
	/// </summary>
	public class DomesticAffairsStyleStrengthPanel : MonoBehaviour {

		
		//ステータスパラメータのタイトル(左)
		[SerializeField]
		public UILabel _paramTitleLeft;
		
		//ステータスパラメータの増加値(左)
		[SerializeField]
		public UILabel _paramAddLeft;
				
	    //ステータスパラメータのタイトル(中央)
		[SerializeField]
		public UILabel _paramTitleCenter;
		
		//ステータスパラメータの増加値(中央)
		[SerializeField]
		public UILabel _paramAddCenter;
		
	    //ステータスパラメータのタイトル(右)
		[SerializeField]
		public UILabel _paramTitleRight;
		
		//ステータスパラメータの増加値(右)
		[SerializeField]
		public UILabel _paramAddRight;
		
		//使うオーブの値
		[SerializeField]
		public UILabel _orbValueLabel;
		
		//オーブ使って完成ボタン
		[SerializeField]
		public GameObject _useOrbButton;
		
		//Lvアップボタン
		[SerializeField]
		public GameObject _LvUpButton;

		//Lvアップボタン隠れている時のボタン
		[SerializeField]
		public GameObject _LvUpButtonHidden;

		//ランク情報
		[SerializeField]
		private GameObject _rank;
		
		//レベル
		[SerializeField]
		private GameObject _charaLV;
		
		//説明
		[SerializeField]
		private GameObject _Description;
		
		//待ち時間
		[SerializeField]
		private GameObject _WaitTime;

		//建設時間
		[SerializeField]
		private UILabel _BuildTime;

		//パラメータ
		[SerializeField]
		private GameObject _Parameters;
		
		//Lvアップラベル
		[SerializeField]
		private UILabel _LvUpLabel;
				
		
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="growList">強化データ</param>
		/// <param name="lvUpButtonFlag">Lvアップボタンを使えるかどうか</param>
		public void Init(Api.DomesticAffairsEntity.GrowList growList, bool lvUpButtonFlag)
		{
			// The row's GameObject is named after its grow id.
			this.gameObject.name = growList.grow_id;
			
			if(_rank != null) _rank.GetComponent<UILabel>().text = growList.grow_name;
			if(_charaLV != null) _charaLV.GetComponent<UILabel>().text = "Lv." + growList.grow_lv;
						
			// A next_lv of "0" means max level, and the description is hidden then.
			if (growList.next_lv != "0")
			{
				_Description.SetActive(true);
				if(_Description != null) _Description.GetComponent<UILabel>().text = growList.description;
			}
			else
			{
				_Description.SetActive(false);
			}
			
			if(_orbValueLabel != null) _orbValueLabel.text = growList.orb;
			
			// The cover and label are reset first because rows are reused across calls and may
			// still hold an earlier state.
			_LvUpButtonHidden.SetActive(false);
			_LvUpLabel.text = "Lvアップ";
			
			// A build_flag of "1" marks an upgrade in progress, so the row offers orb completion
			// instead of Lv-up.
			if(growList.build_flag == "1")
			{
				if(_LvUpButton)
				{
					_LvUpButton.SetActive(false);
				}

				if(_useOrbButton)
				{
					 _useOrbButton.SetActive(true);
					// The orb count and id are handed to the show button, which passes them to
					// DomesticAffairsUseOrbView.Init when tapped.
					_useOrbButton.GetComponent<ButtonManager.DomesticAffairsQuickCompleteShowButton>()._needOrb = growList.orb;			
					_useOrbButton.GetComponent<ButtonManager.DomesticAffairsQuickCompleteShowButton>()._growID = growList.grow_id;			
				}
				
				_WaitTime.SetActive(true);
				_Parameters.SetActive(false);
			}
			else
			{
				if(_LvUpButton)
				{
					if(!lvUpButtonFlag)
					{
						// The Lv-up button stays active but is covered by the hidden-state button
						// when this row may not level up.
						_LvUpButtonHidden.SetActive(true);
					}
					_LvUpButton.SetActive(true);
				}
				
				if(_useOrbButton)
				{
					 _useOrbButton.SetActive(false);
				}
				
				_WaitTime.SetActive(false);
				_Parameters.SetActive(true);
				// The Lv-up confirm button keeps the whole grow entry for the confirm window.
				_LvUpButton.GetComponent<ButtonManager.DomesticAffairsLvUpConfirmButton>()._growList = growList;
			}

			//MAXレベルの判定
			if(growList.max_lv_flag == "1")
			{
				// This check runs after the build branch, so max level overrides both the Lv-up
				// label and the orb button.
				_LvUpLabel.text = "LvMax";

				//Lvアップボタンを隠す
				_LvUpButtonHidden.SetActive(true);

				//オーブ使って完成も隠す
				_useOrbButton.SetActive(false);
			}

			// build_time_name is always shown here, while the confirm window shows
			// complete_time_name.
			_BuildTime.text = growList.build_time_name;
				
			// All slots are deactivated first so a reused panel starts empty.
			_paramTitleLeft.gameObject.SetActive(false);
			_paramAddLeft.gameObject.SetActive(false);
			_paramTitleCenter.gameObject.SetActive(false);
			_paramAddCenter.gameObject.SetActive(false);
			_paramTitleRight.gameObject.SetActive(false);
			_paramAddRight.gameObject.SetActive(false);
			// 3つまでステータスパラメータを表示する
			if (growList.next_lv != "0"){
				// Slots fill left, centre, right by checking which title is still inactive, so the
				// order follows param_list.
				foreach(Api.DomesticAffairsEntity.ParamList param in growList.param_list)
				{
					// Slot choice depends on the list size: one parameter uses the left slot, two
					// use left then centre, three use left, centre and right; with four or more no
					// branch matches and all slots stay hidden. Each slot shows max_param with a
					// percent sign.
					if(growList.param_list.Count == 1)
					{
						_paramTitleLeft.gameObject.SetActive(true);
						_paramAddLeft.gameObject.SetActive(true);
						_paramTitleLeft.text = param.param_type_name;
						_paramAddLeft.text = param.max_param + "%";
					}
					else if(growList.param_list.Count == 2)
					{
						if(!_paramTitleLeft.gameObject.activeSelf)
						{
							_paramTitleLeft.gameObject.SetActive(true);
							_paramAddLeft.gameObject.SetActive(true);
							_paramTitleLeft.text = param.param_type_name;
							_paramAddLeft.text = param.max_param + "%";
						}
						else
						{
							_paramTitleCenter.gameObject.SetActive(true);
							_paramAddCenter.gameObject.SetActive(true);
							_paramTitleCenter.text = param.param_type_name;
							_paramAddCenter.text = param.max_param + "%";							
						}
					}
					else if(growList.param_list.Count == 3)
					{
						if(!_paramTitleLeft.gameObject.activeSelf)
						{
							_paramTitleLeft.gameObject.SetActive(true);
							_paramAddLeft.gameObject.SetActive(true);
							_paramTitleLeft.text = param.param_type_name;
							_paramAddLeft.text = param.max_param + "%";		
						}
						else if(!_paramTitleCenter.gameObject.activeSelf)
						{
							_paramTitleCenter.gameObject.SetActive(true);
							_paramAddCenter.gameObject.SetActive(true);
							_paramTitleCenter.text = param.param_type_name;
							_paramAddCenter.text = param.max_param + "%";							
						}
						else
						{
							_paramTitleRight.gameObject.SetActive(true);
							_paramAddRight.gameObject.SetActive(true);
							_paramTitleRight.text = param.param_type_name;
							_paramAddRight.text = param.max_param + "%";							
						}
					}
				}
			}
			
			//解放レベルに足りているかの判断
			string userLv = DomesticAffairsViewManager.DomesticAffairsLocalData.user_info[0].lv;
			// This runs last, so an unmet unlock level overrides any earlier label; for user lv 10
			// and open_chara_lv 15 the label reads "解放Lv15" and both actions are blocked, while
			// equal levels pass. Both values go through int.Parse.
			if(int.Parse(userLv) < int.Parse(growList.open_chara_lv))
			{
				_LvUpLabel.text = "解放Lv" + growList.open_chara_lv;
				_LvUpButtonHidden.SetActive(true);
				_useOrbButton.SetActive(false);
			}
		}
	}
}
