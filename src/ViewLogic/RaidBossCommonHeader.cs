/*
 * Fills the raid boss screen's header from a RaidBossMain object. Init writes level, name, gold,
 * orb and exp from the first user_info entry into whichever label objects are assigned, sets the
 * exp slider to exp divided by exp_sum, and shows a banner for the first active item when it has a
 * last date. A null argument only logs an error and leaves the header unchanged.
 */
namespace ViewLogic
{
	using UnityEngine;

	/// <summary>
	/// ヘッダーコントロールクラス
	/// </summary>
	public class RaidBossCommonHeader : SingletonMonoBehaviourFast<RaidBossCommonHeader> {

		//ユーザーレベル
		[SerializeField]
		private GameObject _userLv;

		//ユーザー名
		[SerializeField]
		private GameObject _nickName;
		
		//所持金
		[SerializeField]
		private GameObject _gold;
		
		//所持オーブ
		[SerializeField]
		private GameObject _orb;
		
		//当前経験値
		[SerializeField]
		private GameObject _currentExp;
		
		//経験値ゲージ
		[SerializeField]
		private UISlider _expProgress;
		
		//使用アイテム
		[SerializeField]
		private GameObject _useItem;
		
		//使用アイテム
		[SerializeField]
		private GameObject _itemSprite;
		
		//アイテム最終日時
		[SerializeField]
		private GameObject _lastDate;
		
		
		/// <summary>
		/// ヘッダー作成
		/// </summary>
		/// <param name="RaidBossData">レドベース初期化情報Data</param>
		public void Init(Api.RaidBossEntity.RaidBossMain RaidBossData)
		{
			// Each field below is written only when its object is assigned, and all values come
			// from user_info[0].
			if (RaidBossData != null) {
				if( _userLv != null) {
					//ユーザーのレベル
					_userLv.GetComponent<UILabel>().text = RaidBossData.user_info[0].lv;
				}
				if( _nickName != null ) {
					//ニックネーム
					_nickName.GetComponent<UILabel>().text = RaidBossData.user_info[0].user_name;
				}
				if( _gold != null) {
					//ユーザーの金
					_gold.GetComponent<UILabel>().text = RaidBossData.user_info[0].gold;
				}
				if( _orb != null) {
					//ユーザーのオーブ
					_orb.GetComponent<UILabel>().text = RaidBossData.user_info[0].orb;
				}
				if( _currentExp != null) {
					//ユーザーの経験値数字
					_currentExp.GetComponent<UILabel>().text = RaidBossData.user_info[0].exp;
				}
				//ユーザーの経験値
				if( _expProgress != null) {
					#region 経験値数字からスライドで現在使用量を算出する
					// The slider value is exp / exp_sum; exp 30 with exp_sum 120 gives 0.25.
					// float.Parse throws on non-numeric text.
					float numerator = float.Parse(RaidBossData.user_info[0].exp);
					
					//家政婦は見ないで全員を見てLvがMAXの時を除外する
					if(RaidBossData.user_info[0].exp_sum != null)
					{
						// A null exp_sum empties the gauge.
						float denominator = float.Parse(RaidBossData.user_info[0].exp_sum);
						float totalValue = numerator / denominator;
						_expProgress.value = totalValue;
					}
					else
					{
						_expProgress.value = 0f;
					}
					#endregion 経験値数字からスライドで現在使用量を算出する
				}
				
				#region 使用アイテムを読み込む
				// The banner is shown only for a non-empty item list whose first entry has a
				// last_date; otherwise _useItem keeps its previous active state.
				if(_useItem != null && RaidBossData.use_item != null && RaidBossData.use_item.Count > 0 && RaidBossData.use_item[0] != null && RaidBossData.use_item[0].last_date != null)
				{
					//親指の表示
	  				_useItem.SetActive(true);
					
					//通常アイテムを取る
					// 1001:経験値
					// 1002:ゴールド
					// 1003:素材
					if(RaidBossData.use_item[0].item_type_id == "1001") {
						// The item type id is checked first; the param values "2" and "3" apply
						// only to other types, and when nothing matches the sprite keeps its
						// earlier name.
						_itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_exp";
					}
					else if(RaidBossData.use_item[0].item_type_id == "1002") {
						_itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_gold";
					}
					else if(RaidBossData.use_item[0].item_type_id == "1003") {
						_itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_material";
					}
					else if(RaidBossData.use_item[0].param == "2") {
						_itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_double";
					}
					else if(RaidBossData.use_item[0].param == "3") {
						_itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_triple";
					}
					// The last date text is shown as given, without parsing.
					_lastDate.GetComponent<UILabel>().text = RaidBossData.use_item[0].last_date;
				}
				#endregion 使用アイテムを読み込む
			}
			else {
				Debug.LogError (this.GetType().FullName + "データ[domesticAffairsData]がない！場合の異常系");
			}
		}
	}
}
