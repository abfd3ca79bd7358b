/*
 * Fills the status-upgrade confirm window for one grow entry. Init writes the title, description,
 * time, matching parameter, costs and a row of material panels built under the footer. It then
 * enables or covers the Lv-up button by comparing the gold cost with the gold held in
 * DomesticAffairsViewManager's static local data. CloseAnimationEnd is called when the close
 * animation finishes and either hides the window or, when a new window is about to open, raises
 * _WindowCloseAnimation instead.
 */
namespace ViewLogic
{
	using UnityEngine;
	using System.Collections.Generic;

	/// <summary>
	/// 家政婦は見たステータス強化ウィンドウの全体を制御するクラス
	/// </summary>
	public class DomesticAffairsStyleStrengthConfirmView : SingletonMonoBehaviourFast<DomesticAffairsStyleStrengthConfirmView> {

		//ヘッダー
		[SerializeField]
		private UILabel _titleLabel;

		//説明
		[SerializeField]
		private UILabel _descriptionLabel;

		//強化時間
		[SerializeField]
		private UILabel _buildTimeLabel;

		//必要ゴールド
		[SerializeField]
		private UILabel _needGoldLabel;

		//お手もちゴールド
		[SerializeField]
		private UILabel _StockGoldLabel;

		//ステータスパラメータのタイトル
		[SerializeField]
		public UILabel _paramTitleLabel;

		//ステータスパラメータの値
		[SerializeField]
		public UILabel _paramLabel;

		//ステータスパラメータの増加値
		[SerializeField]
		public UILabel _paramAddLabel;

		//Lvアップボタン
		[SerializeField]
		private GameObject _LevelUpButton;

		//Lvアップボタン隠れている時のボタン
		[SerializeField]
		private GameObject _LevelUpHiddenButton;

		//Lvアップラベル
		[SerializeField]
		private UILabel _LevelUpLabel;

		//貯金箱アニメーション
		[SerializeField]
		private GameObject _piggyAnimationSplash;
		
		//--------------------------------------------------

		//ウィンドウを閉じているかどうかを持つフラグ
		//アニメーション終了処理通すために、使われてる
		public bool _WindowCloseAnimation;

		//新しいウインンドウを開くためで、今このウインドウを閉じるのを持つフラグ
		public bool _WindowCloseCreateNewWindow;

		//素材を作るために配る袋
		private List<GameObject> _materialPanelList = new List<GameObject>();
		
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="growList">Grow list.</param>
		public void Init(Api.DomesticAffairsEntity.GrowList growList)
		{
			
			// The piggy-bank movie object is hidden while this window is open.
			Helper.DomesticAffeirsManaRender.Instance.Hide(_piggyAnimationSplash);
			
			if(_titleLabel)
			{
				//レベルアップかどうかを判断
				if(growList.next_lv != "0")
				{
					//レベルアップ情報表示
					_titleLabel.text = growList.grow_name + "(Lv." + growList.grow_lv + "→Lv." + growList.next_lv + ")";
				}
				else
				{
					//レベルアップ情報表示（MAXレベル）
					_titleLabel.text = growList.grow_name + "(Lv." + growList.grow_lv + ")";
				}
						
			}
			
			if(_descriptionLabel)
			{
				_descriptionLabel.text = growList.description;
			}
			
			if(_buildTimeLabel)
			{
				_buildTimeLabel.text = growList.complete_time_name;
			}
			
			//ステータスのパラメータを表示
			foreach(Api.DomesticAffairsEntity.ParamList param in growList.param_list)
			{
				// Only the parameter whose type equals next_param_type_id is written; if several
				// match the last one wins, and if none match the three labels keep their earlier
				// text.
				if(growList.next_param_type_id == param.param_type_id)
				{
					//ステータスパラメータのタイトル
					_paramTitleLabel.text = param.param_type_name;
					
					//ステータスパラメータの値
					_paramLabel.text = param.max_param + "%";
					
					//ステータスパラメータの増加値
					_paramAddLabel.text = growList.next_add_param + "%";
				}
			}
									
			//フッターへの素材袋を配置
			int i;
			// insertNum counts placed panels, and i is the x offset subtracted from every panel.
			int insertNum = 0;
			if(growList.material_list.Count == 1)
			{
				i = 0;
			}
			else
			{
				// Panel x is -i + 45 * insertNum; for three materials i is 44, giving x of -44, 1
				// and 46. With an empty list i becomes -22, but no panel is placed.
				i = 22 * (growList.material_list.Count - 1);
			}
						
			//初期化
			foreach(GameObject obj in _materialPanelList)
			{
				// Panels from the previous Init are destroyed first, so opening the window again
				// does not stack material rows.
				GameObject.Destroy(obj);
			}
			_materialPanelList = new List<GameObject>();	
			foreach (Api.MaterialListEntity.MaterialList materialData in growList.material_list){
				
				GameObject clone = Instantiate(Resources.Load( "Prefab/ScrollView/35_MaterialPanel" )) as GameObject;
				// The footer comes from the button manager; world position is copied first and
				// localPosition then sets the final spot inside it.
				clone.transform.parent = ButtonManager.DomesticAffairsButtonManager.instance.GetLvConfirmFooter().transform;
				clone.transform.position = ButtonManager.DomesticAffairsButtonManager.instance.GetLvConfirmFooter().transform.position;
				clone.transform.localPosition = new Vector3(-i + 45.0f * insertNum, 10.0f, 0);
				clone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				
				//素材の絵と、素材名をセット
				clone.GetComponent<DomesticAffairsMaterialPanel>().Init(materialData);
				
				//初期化用のリストに入れておく
				_materialPanelList.Add(clone);
				
				//カウンターインクリメント
				insertNum = insertNum + 1;
			}
			
			//必要ゴールドを表示
			if(_needGoldLabel)
			{
				_needGoldLabel.text = growList.gold;
			}
			
			//お手もちゴールドを表示
			if(_StockGoldLabel)
			{
				// Held gold is read from the first user_info entry of the static local data, which
				// must already be loaded.
				_StockGoldLabel.text = DomesticAffairsViewManager.DomesticAffairsLocalData.user_info[0].gold;
			}
			
			//実際Lvアップするボタンにデータを渡す
			if(_LevelUpButton)
			{
				// The grow id travels to the send button, so a later tap sends the entry shown
				// here.
				_LevelUpButton.GetComponent<ButtonManager.DomesticAffairsStyleStrengthLvSendAPIButton>()._GrowID = growList.grow_id;
			}
			
			//Lvアップできるかのチェック
			if(int.Parse(growList.gold) > int.Parse(DomesticAffairsViewManager.DomesticAffairsLocalData.user_info[0].gold))
			{
				// Both gold strings go through int.Parse, which throws on non-integer text; the
				// cost must strictly exceed held gold to block, so 500 needed with 500 held still
				// allows Lv-up.
				_LevelUpHiddenButton.SetActive(true);
				_LevelUpLabel.text = "GOLD不足";
			}
			else
			{
				// Both branches set the cover and label, so a reused window never keeps the
				// previous state.
				_LevelUpHiddenButton.SetActive(false);
				_LevelUpLabel.text = "Lvアップ";
			}
		}

		/// <summary>
		/// 閉じるアニメーションを終わった時のメソッド
		/// </summary>
		public void CloseAnimationEnd()
		{
			// When a new window is opening, this one stays active and the flag is cleared so the
			// next close hides it normally.
			if(_WindowCloseCreateNewWindow)
			{
				_WindowCloseCreateNewWindow = false;
				_WindowCloseAnimation = true;
			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}
	}
}
