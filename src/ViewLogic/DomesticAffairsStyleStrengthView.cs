/*
 * Builds the status-upgrade list window from the static local data held by
 * DomesticAffairsViewManager. Init handles only grow group "4", finds which entry is being built,
 * and creates or reuses one DomesticAffairsStyleStrengthPanel per entry, stacked vertically under
 * the grid. The piggy-bank movie is hidden while the window is open and shown again by
 * CloseAnimationEnd.
 */
namespace ViewLogic
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// 家政婦は見たステータス強化ウィンドウの全体を制御するクラス
	/// </summary>
	public class DomesticAffairsStyleStrengthView : SingletonMonoBehaviourFast<DomesticAffairsStyleStrengthView> {

		//ヘッダー
		[SerializeField]
		private UILabel _titleLabel;

		//貯金箱アニメーション
		[SerializeField]
		private GameObject _piggyAnimationSplash;	

		//ui-Gridプレハブ
		[SerializeField]
		private GameObject _uiGrid;
				
		//--------------------------------------------------

		//ウィンドウを閉じているかどうかを持つフラグ
		//アニメーション終了処理通すために、使われてる
		public bool _WindowCloseAnimation;

		//新しいウインンドウを開くためで、今このウインドウを閉じるのを持つフラグ
		public bool _WindowCloseCreateNewWindow;

		//ステータス強化パネリストを持つリスト
		List<GameObject> _panelObjectList = new List<GameObject>();
				
		
		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			Helper.DomesticAffeirsManaRender.Instance.Hide(_piggyAnimationSplash);
			
			// Without loaded local data the window is left empty and only a warning is logged.
			if(DomesticAffairsViewManager.DomesticAffairsLocalData == null)
			{
				Debug.LogWarning("ローカルデータが取れていないみたいです・・・");
				return;
			}
			//どの属性
			foreach(Api.DomesticAffairsEntity.GrowGroupList growGroupList in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list)
			{
				//身なりステータスのみ
				if(growGroupList.grow_group_id != 4.ToString()) {
					// The group id is compared as a string, so only the group whose id text is "4"
					// is shown.
					continue;
				}				
				
				//メッセージ本文				
				_titleLabel.text = growGroupList.grow_group_name;
								
				//1グループレベルアップチェック
				int i = 0;
				// buildIndex ends as the index of the last entry with build_flag "1", or -1 when
				// none is building.
				int buildIndex = -1;
				foreach(Api.DomesticAffairsEntity.GrowList growList in growGroupList.grow_list)
				{
					if(growList.build_flag == "1")
					{
						buildIndex = i;
					}
					
					i++;
				}

				//家政婦LIST初期化
				i = 0;
				foreach(Api.DomesticAffairsEntity.GrowList growList in growGroupList.grow_list)
				{
					//家政婦パネリスト
					GameObject clone = null;
					// Rows are reused by index and only created when the list is shorter than the
					// data.
					if(_panelObjectList.Count <= i)
					{				
						//データに対して,足りないパネリスト作成
						clone = Instantiate(Resources.Load( "Prefab/ScrollView/34_StyleStrengthPanel" )) as GameObject;
					}
					else
					{
						clone = _panelObjectList[i];
					}
										
					clone.transform.parent = _uiGrid.transform;
					clone.transform.position = _uiGrid.transform.position;
					// Rows are 64 units apart, so the third row (i = 2) sits at y = -128.
					clone.transform.localPosition = new Vector3(0, (-64 * (i)) , 0);
					clone.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
					
					//LvUpボタンの見せるかどうかのフラグ
					bool lvUpButtonFlag = false;
					
					//未強化
					if(buildIndex == -1)
					{
						// With nothing building every row may level up; otherwise only the
						// building row gets true. For example, with buildIndex 2 only row 2 does.
						lvUpButtonFlag = true;
					}
					//強化対象
					else if(i == buildIndex)
					{
						lvUpButtonFlag = true;
					}
					

					//家政婦ユーザーデータを一件ずつ取り出す
					clone.GetComponent<DomesticAffairsStyleStrengthPanel>().Init(growList, lvUpButtonFlag);

					//データに対して,足りないパネリスト作成
					if(_panelObjectList.Count <= i)
					{	
						// A new row is stored after its Init so later calls reuse it.
						_panelObjectList.Add(clone);
					}
					
					++i;
				}					
			}
		}
		
		/// <summary>
		/// 閉じるアニメーションを終わった時のメソッド
		/// </summary>
		public void CloseAnimationEnd()
		{
			if(_WindowCloseCreateNewWindow)
			{
				_WindowCloseCreateNewWindow = false;
				_WindowCloseAnimation = true;
			}
			else
			{
				// The normal close hides the window and restarts the piggy-bank movie that Init
				// hid.
				this.gameObject.SetActive(false);
				
				//堅牢の貯金箱ハナちゃんを復帰
				Helper.DomesticAffeirsManaRender.Instance.Show(SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance._piggyBank);
			}
		}
	}
}
