/*
 * Fills one entry of the shop list panel. It loads the item texture, falling back to a second name
 * for payment items. It then writes the price as a yen amount, a points amount on the TORVATRA
 * sub-platform, or a piece count. The layout is arranged by whether a materialId and a
 * materialName are given. price must parse as an integer in every branch. In the payment branch
 * with no materialId, materialName must parse as well.
 */
using UnityEngine;
using Helper;
using static Api.ShopEntity;

namespace ViewLogic
{
	/// <summary>
	/// ショップ購入型リストのパネル処理クラス
	/// </summary>
	public class ShopPanelView : SingletonMonoBehaviourFast<ShopPanelView>
	{
		#region property
		/// <summary>ショップリストのパネル</summary>
		[SerializeField]
		private GameObject _shopPanel;
		/// <summary>アイテムイメージ</summary>
		[SerializeField]
		private GameObject _itemImage;
		/// <summary>価格</summary>
		[SerializeField]
		private GameObject _price;
		/// <summary>オーブアイコン</summary>
		[SerializeField]
		private GameObject _orb;
		/// <summary>マテリアルアイコン</summary>
		[SerializeField]
		private GameObject _materialImage;
		/// <summary>マテリアル名</summary>
		[SerializeField]
		private GameObject _materialName;
		/// <summary>ゲット済み表記</summary>
		[SerializeField]
		private GameObject _NameLine;
		#endregion

		#region private
		#endregion

		#region public
		/// <summary>初期化処理</summary>
		public void Init(bool isPayment, string price, string imageId, string materialId, string materialName)
		{
			// 描画するアイコンのチェック
			Texture2D texture = ContentsHandler.UnitTextueMaterial(
				itemId: (isPayment == true ? "payment_" + imageId : imageId + "_l"), 
				type: ((int)Api.ContentsEntity.FILE_TYPE_ID.ShopIcon).ToString(),
				contentsList: ShopViewManager.contentsList
			);

			// 大きい画像の設定ができなかった・存在しなかった場合は小さいものを採用する
			if (texture != null)
			{
				// Payment entries look up "payment_"+imageId and others imageId+"_l"; a
				// non-payment entry with no texture keeps whatever the widget already shows.
				_itemImage.GetComponent<UITexture>().mainTexture = texture;
			}
			else
			{
				// 支払い画像なら
				if (isPayment == true)
				{
					// Only payment entries get the second lookup, "payment_cp_"+imageId.
					texture = ContentsHandler.UnitTextueMaterial(
						itemId: "payment_cp_" + imageId, 
						type: ((int)Api.ContentsEntity.FILE_TYPE_ID.ShopIcon).ToString(),
						contentsList: ShopViewManager.contentsList
					);

					if (texture != null)
					{	// 小さい画像
						_itemImage.GetComponent<UITexture>().mainTexture = texture;
					}
				}
			}

			if (isPayment == true)
			{
				// dモバ用のポイント対応の文言追加
				if (ApiData._subPlatformId == (int)BasicSetting.SubPlatform.TORVATRA)
				{
					_price.GetComponent<UILabel>().height = (int)ShopProperty.Height_Width.ShopDetailPriceRab;
					// Payment prices show with thousands separators. For example "12000" becomes
					// "12,000", followed by the points suffix on TORVATRA or preceded by ¥ elsewhere.
					_price.GetComponent<UILabel>().text = string.Format("{0:#,0}", int.Parse(price)) + " DMMポイント";
				}
				else
				{	// 桁数追加
					_price.GetComponent<UILabel>().height = (int)ShopProperty.Height_Width.ShopDetailPrice;
					_price.GetComponent<UILabel>().text = "¥" + string.Format("{0:#,0}", int.Parse(price));
				}
			}
			else
			{	// 個数
				// Non-payment prices are counts, e.g. "1500" becomes "1,500個".
				_price.GetComponent<UILabel>().text = string.Format("{0:#,0}", int.Parse(price)) + "個";
			}

			if (materialId != null)
			{
				// A materialId equal to the number of ShopType.OrbFree shows the orb icon instead
				// of loading a material texture.
				if (materialId == ((int)ShopType.OrbFree).ToString())
				{
					_orb.SetActive(true);
				}
				else
				{
					// マテリアルアイコンの取得
					texture = ContentsHandler.UnitTextueMaterial(
						itemId: materialId, 
						type: ((int)Api.ContentsEntity.FILE_TYPE_ID.ShopIcon).ToString(), 
						contentsList: ShopViewManager.contentsList
					);
					if (texture != null)
					{
						_materialImage.GetComponent<UITexture>().mainTexture = texture;
						_materialImage.SetActive(true);
					}
				}

				if (materialName != null && materialName != string.Empty)
				{
					// Names shorter than ShopProperty.MaxLetter.ShopMaterialName get a fixed line
					// count and short width; longer names keep the prefab's label layout.
					if (materialName.Length < (int)ShopProperty.MaxLetter.ShopMaterialName)
					{
						_materialName.GetComponent<UILabel>().maxLineCount = (int)ShopProperty.MaxLineCount.ShopMaterialName;
						_materialName.GetComponent<UILabel>().height = (int)ShopProperty.Height_Width.ShopMaterialName;
						_materialName.GetComponent<UILabel>().width = (int)ShopProperty.Height_Width.ShopMaterialNameShort;
					}

					_materialName.GetComponent<UILabel>().text = materialName;
					_materialName.SetActive(true);
				}
				else
				{
					// With no material name the panel moves to the MaterialName height, keeping
					// its x and z.
					_shopPanel.transform.localPosition = new Vector3(
						_shopPanel.transform.localPosition.x,
						(int)ShopProperty.LocalPos.MaterialName,
						_shopPanel.transform.localPosition.z
					);
				}

				// With a material present the price is right-aligned at x = 33.
				_price.GetComponent<UILabel>().pivot = UIWidget.Pivot.Right;
				_price.transform.localPosition = new Vector3(
					33f,
					(int)ShopProperty.LocalPos.ShopPricePosYMaterialExists,
					(int)ShopProperty.LocalPos.ShopPricePosZ
				);
			}
			else
			{
				if (materialName != null && materialName != string.Empty)
				{
					// In the payment case the two labels swap roles: price "1200" and materialName
					// "980" give "¥1,200" on the name label and "¥980" on the price label outside
					// TORVATRA, and _NameLine is shown.
					if (isPayment == true)
					{
						_materialName.GetComponent<UILabel>().maxLineCount = (int)ShopProperty.MaxLineCount.ShopMaterialName;
						_materialName.GetComponent<UILabel>().height = (int)ShopProperty.Height_Width.ShopMaterialNamePay;
						_materialName.GetComponent<UILabel>().width = (int)ShopProperty.Height_Width.ShopMaterialNameLong;

						_materialName.transform.localPosition = new Vector3(
							(int)ShopProperty.LocalPos.ShopPricePosX,
							(int)ShopProperty.LocalPos.ShopMaterialNamePosYPayExists,
							(int)ShopProperty.LocalPos.ShopPricePosZ
						);

						if (ApiData._subPlatformId == (int)BasicSetting.SubPlatform.TORVATRA)
						{
							// DMM対応
							_materialName.GetComponent<UILabel>().text = string.Format("{0:#,0}", int.Parse(price)) + " DMMポイント";
						}
						else
						{
							// 桁数追加
							_materialName.GetComponent<UILabel>().text = "¥" + string.Format("{0:#,0}", int.Parse(price));
						}

						// 購入時の表示調整用
						_price.transform.parent.localPosition = new Vector3(
							(int)ShopProperty.LocalPos.ShopPricePosX,
							(int)ShopProperty.LocalPos.ShopPricePosYPayExists,
							(int)ShopProperty.LocalPos.ShopPricePosZ
						);

						// dモバ用のポイント対応の文言追加
						if (ApiData._subPlatformId == (int)BasicSetting.SubPlatform.TORVATRA)
						{
							_price.GetComponent<UILabel>().height = (int)ShopProperty.Height_Width.ShopDetailPriceRab;
							_price.GetComponent<UILabel>().text = string.Format(
								"{0:#,0}", 
								int.Parse(materialName)
							) + " DMMポイント";
						}
						else
						{
							// 桁数追加
							_price.GetComponent<UILabel>().height = (int)ShopProperty.Height_Width.ShopDetailPrice;
							_price.GetComponent<UILabel>().text = "¥" + string.Format("{0:#,0}", int.Parse(materialName));
						}

						_NameLine.SetActive(true);
					}
					else
					{
						if (materialName.Length < (int)ShopProperty.MaxLetter.ShopMaterialName)
						{
							_materialName.GetComponent<UILabel>().maxLineCount = (int)ShopProperty.MaxLineCount.ShopMaterialName;
							_materialName.GetComponent<UILabel>().height = (int)ShopProperty.Height_Width.ShopMaterialName;
							_materialName.GetComponent<UILabel>().width = (int)ShopProperty.Height_Width.ShopMaterialNameShort;
						}

						_materialName.GetComponent<UILabel>().text = materialName;
					}
					_materialName.SetActive(true);
				}
				else
				{
					_shopPanel.transform.localPosition = new Vector3(
						_shopPanel.transform.localPosition.x,
						(int)ShopProperty.LocalPos.MaterialName,
						_shopPanel.transform.localPosition.z
					);
				}

				// Both branches without a materialId end with the default price width and
				// position.
				_price.GetComponent<UILabel>().width = (int)ShopProperty.Height_Width.ShopPriceDefault;
				_price.transform.localPosition = new Vector3(
					(int)ShopProperty.LocalPos.ShopPricePosX,
					(int)ShopProperty.LocalPos.ShopPricePosY,
					(int)ShopProperty.LocalPos.ShopPricePosZ
				);
			}
		}
		#endregion
	}
}
