/*
 * Fills the pay-item widget with the currency texture and three count labels, and exposes those
 * labels so callers can change them after Init.
 */
using UnityEngine;
using Helper;

namespace ViewLogic
{
	/// <summary>
	/// ショップ購入型リストのパネル処理クラス
	/// </summary>
	public class ShopPayItemPanelView : SingletonMonoBehaviourFast<ShopPayItemPanelView>
	{
		#region property
		/// <summary>支払いアイテムのイメージ</summary>
		[SerializeField]
		private GameObject _payItemImage;
		/// <summary>アイテム消費数</summary>
		[SerializeField]
		private GameObject _needCount;
		/// <summary>消費数</summary>
		[SerializeField]
		private GameObject _totalCount;
		/// <summary>所持数</summary>
		[SerializeField]
		private GameObject _haveCount;
		#endregion

		#region private
		#endregion

		#region public
		public UILabel GetNeedCountLabel()
		{
			return _needCount.GetComponent<UILabel>();
		}

		public UILabel GetTotalCountLabel()
		{
			return _totalCount.GetComponent<UILabel>();
		}

		public UILabel GetHaveCountLabel()
		{
			return _haveCount.GetComponent<UILabel>();
		}

		/// <summary>初期化処理</summary>
		public void Init(string imageId, string needCount, string totalCount, string haveCount)
		{
			Texture2D texture = ContentsHandler.UnitTextueMaterial(
				itemId: imageId, 
				type: ((int)Api.ContentsEntity.FILE_TYPE_ID.ShopIcon).ToString(), 
				contentsList: ShopViewManager.contentsList
			);
			// 描画するものがあれば
			if (texture != null)
			{
				_payItemImage.GetComponent<UITexture>().mainTexture = texture;
			}

			// Counts are shown as given with prefixes, e.g. needCount "3" and haveCount "10"
			// become "x3" and "/10"; totalCount is shown unchanged.
			_needCount.GetComponent<UILabel>().text = "x" + needCount;
			_haveCount.GetComponent<UILabel>().text = "/" + haveCount;
			_totalCount.GetComponent<UILabel>().text = totalCount;
		}
		#endregion
	}
}
