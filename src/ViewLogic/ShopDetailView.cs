/*
 * Fills the shop detail panel for the shopList row whose shop_id equals the static _shopId. It
 * shows the item, its purchase limit and the currency it is paid with. OnEnable builds the whole
 * panel, and UpdateDetail later re-reads the same row for the values that change. Both set
 * _maxBuyCount from either the remaining limited count or the holdings divided by the price,
 * capped at 999. They then hand the unit price to SetPayItem. UpdateCount moves the three-digit
 * quantity label within 0.._maxBuyCount and enables the buy button. FixedUpdate repeats
 * UpdateCount while the static press flag is set.
 */
using UnityEngine;
using static Api.ItemInfoEntity;
using static Api.ShopEntity;
using static Api.UserInfoEntity;
using Helper;

namespace ViewLogic
{
	public class ShopDetailView : SingletonMonoBehaviourFast<ShopDetailView>
	{
		#region property
		// コンテンツ
		[SerializeField]
		private GameObject _contents;
		// アイテム名
		[SerializeField]
		private GameObject _itemName;
		// アイテムイメージ
		[SerializeField]
		private GameObject _itemImage;
		// 説明文言
		[SerializeField]
		private GameObject _description;
		// 掲載終了日
		[SerializeField]
		private GameObject _endDate;
		// 制限文言
		[SerializeField]
		private GameObject _limitTitle;
		// 制限回数or制限時間
		[SerializeField]
		private GameObject _limitCount;
		// 支払うアイテムのイメージ
		[SerializeField]
		private GameObject _payItemImage;
		// 支払うアイテムの名称
		[SerializeField]
		private GameObject _payItemName;
		// 消費数
		[SerializeField]
		private GameObject _totalCount;
		// 所持数
		[SerializeField]
		private GameObject _haveCount;
		// 購入数文言
		[SerializeField]
		private GameObject _buyCountTitle;
		// 購入数
		[SerializeField]
		private GameObject _buyCount;
		// 購入数変更系
		[SerializeField]
		private GameObject _countGroup;
		// 購入ボタン
		[SerializeField]
		private GameObject _buyButton;
		/// <summary>
		/// Unit price stored by SetPayItem; UpdateCount multiplies it by the chosen quantity to
		/// show the total cost.
		/// </summary>
		int _needCount = 0;
		/// <summary>
		/// Must be assigned before the object is enabled or UpdateDetail is called; if no row
		/// matches, only the reset quantity and button state change.
		/// </summary>
		public static string _shopId;
		public static int _shopSortType;

		/// <summary>
		/// _longPressCount is the step added on each repeat and _pressFlag gates the repeat;
		/// _waitTime and _updateLoop grow every fixed step and are never cleared in this class.
		/// </summary>
		public static int _longPressCount;
		public static bool _pressFlag = false;
		public static float _waitTime;
		public static int _updateLoop;
		#endregion

		#region protected
		/// <summary>
		/// Upper bound used by UpdateCount; 999 is the largest value the "000" quantity format can
		/// show.
		/// </summary>
		public static int _maxBuyCount = 999;
		#endregion

		#region public
		/// <summary>カウント変更用のラベル取得</summary>
		public GameObject GetBuyCount()
		{
			return _buyCount;
		}

		/// <summary>有効時に更新処理を行う</summary>
		private void OnEnable()
		{
			// 初期化
			_buyCount.GetComponent<UILabel>().text = string.Format("{0:000}", 0);
			_buyCountTitle.GetComponent<UILabel>().text = string.Empty;
			// The buy button stays disabled until UpdateCount moves the quantity to a valid count.
			_buyButton.GetComponent<BoxCollider2D>().enabled = false;
			_buyButton.GetComponent<UISprite>().color = Color.gray;
			_maxBuyCount = 999;
			_shopSortType = 0;

			foreach (Api.ShopEntity.ShopList row in ShopViewManager.shopList)
			{
				if (_shopId == row.shop_id)
				{
					// アイテム名
					_itemName.GetComponent<UILabel>().text = row.item_name;

					// アイテムイメージ
					UnityEngine.Texture2D texture = ContentsHandler.UnitTextueMaterial(
						itemId: row.image_id + "_l", // _lは高解像画像
						type: ((int)Api.ContentsEntity.FILE_TYPE_ID.ShopIcon).ToString(),
						contentsList: ShopViewManager.contentsList
					);
					if (texture != null)
					{
						_itemImage.GetComponent<UITexture>().mainTexture = texture;
					}

					// 説明文言
					_description.GetComponent<UILabel>().text = row.description;

					// 掲載終了日
					_endDate.GetComponent<UILabel>().text = row.last_date;

					// 制限可能回数
					if (row.max_count == "無制限")
					{
						_limitCount.GetComponent<UILabel>().text = row.max_count;
					}
					else
					{
						_limitCount.GetComponent<UILabel>().text = row.last_count + "/" + row.max_count;
						// A limited row shows remaining/max, e.g. "2/5", and the cap becomes the
						// remaining 2 whatever the holdings; at "0" the cap is 0 and a reset time,
						// when present, replaces that text.
						if (row.last_count == "0")
						{
							_maxBuyCount = 0;

							// 時間の取得が取れた場合
							if (row.reset_time != null && row.reset_time != string.Empty)
							{
								// 制限時間の表示
								_limitTitle.GetComponent<UILabel>().text = "リセットまで";
								_limitCount.GetComponent<UILabel>().text = row.reset_time;
							}
						}
						else
						{
							_maxBuyCount = int.Parse(row.last_count);
						}
					}

					// 支払アイテム名
					_payItemName.GetComponent<UILabel>().text = row.buy_type_name;

					// sort_type_id picks the currency branch; a row outside both ranges reaches
					// the final break with no pay item, title or button sprite set.
					_shopSortType = int.Parse(row.sort_type_id);

					#region ソートタイプ、オーブ
					if ((int)ShopSortType.Orb <= _shopSortType && _shopSortType < (int)ShopSortType.Item)
					{
						// For unlimited rows the cap is holdings divided by price, e.g. orb "2500"
						// / price "100" = 25, while 150000 / 100 = 1500 is cut to 999; non-numeric
						// strings make int.Parse throw.
						string haveCount = ShopViewManager.userInfo[0].orb;

						if (row.max_count == "無制限")
						{
							_maxBuyCount = int.Parse(haveCount) / int.Parse(row.price);
							if (_maxBuyCount > 999)
							{
								_maxBuyCount = 999;
							}
						}

						// 購入数文言
						_buyCountTitle.GetComponent<UILabel>().text = "購入個数";

						_buyButton.GetComponent<UISprite>().spriteName = "btn_Bay";
						SetPayItem(
							imageId: row.buy_type_id,
							needCount: row.price,
							totalCount: row.price,
							haveCount: haveCount
						);
						// Leaves the shopList scan once the matching row has been handled.
						break;
					}
					#endregion

					#region ソートタイプ、アイテム
					if ((int)ShopSortType.Item <= int.Parse(row.sort_type_id) 
					    && int.Parse(row.sort_type_id) < (int)ShopSortType.ItemEx)
					{
						string haveCount = "0";

						// アイテム個数を取得
						foreach (Api.ItemInfoEntity.ItemInfo item in ShopViewManager.itemInfo)
						{
							foreach (Api.ItemInfoEntity.MaterialList list in item.material_list)
							{
								if (list.material_id == row.buy_type_id)
								{
									haveCount = list.material_count;
									// This break leaves only the inner loop, so a later ItemInfo
									// with the same material_id overwrites haveCount; with no
									// match it stays "0" and an unlimited cap becomes 0.
									break;
								}
							}
						}

						if (row.max_count == "無制限")
						{
							_maxBuyCount = int.Parse(haveCount) / int.Parse(row.price);
							if (_maxBuyCount > 999)
							{
								_maxBuyCount = 999;
							}
						}

						// 購入数文言
						_buyCountTitle.GetComponent<UILabel>().text = "交換個数";

						_buyButton.GetComponent<UISprite>().spriteName = "btn_Exc";

						SetPayItem(
							imageId: row.buy_type_id,
							needCount: row.price,
							totalCount: row.price,
							haveCount: haveCount
						);
						break;
					}
					#endregion

					break;
				}
			}

			_contents.SetActive(true);
		}

		private void FixedUpdate()
		{
			// Each fixed step adds 0.1 to _waitTime; once it reaches 1, UpdateCount runs on every
			// step where _updateLoop is a multiple of 3.
			if (_pressFlag)
			{
				_waitTime += 0.1f;
				_updateLoop++;

				if (_waitTime >= 1 && _updateLoop % 3 == 0)
				{
					UpdateCount(_longPressCount);
				}
			}
		}
		#endregion

		#region private
		/// <summary>詳細情報更新</summary>
		public void UpdateDetail()
		{
			// 購入数初期化
			_buyButton.GetComponent<BoxCollider2D>().enabled = false;
			_buyButton.GetComponent<UISprite>().color = Color.gray;
			_buyCount.GetComponent<UILabel>().text = string.Format("{0:000}", 0);

			// Repeats OnEnable's row handling, leaving the name, image, description and button
			// sprite unchanged and keeping _maxBuyCount from before when neither currency range
			// matches.
			foreach (Api.ShopEntity.ShopList row in ShopViewManager.shopList)
			{
				if (_shopId == row.shop_id)
				{
					// 掲載終了日
					_endDate.GetComponent<UILabel>().text = row.last_date;

					// 制限可能回数
					if (row.max_count == "無制限")
					{
						_limitCount.GetComponent<UILabel>().text = row.max_count;
					}
					else
					{
						_limitCount.GetComponent<UILabel>().text = row.last_count + "/" + row.max_count;
						if (row.last_count == "0")
						{
							_maxBuyCount = 0;

							// 時間の取得が取れた場合
							if (row.reset_time != null && row.reset_time != string.Empty)
							{
								// 制限時間の表示
								_limitTitle.GetComponent<UILabel>().text = "リセットまで";
								_limitCount.GetComponent<UILabel>().text = row.reset_time;
							}
						}
						else
						{
							_maxBuyCount = int.Parse(row.last_count);
						}
					}

					#region ソートタイプ、オーブ
					if ((int)ShopSortType.Orb <= int.Parse(row.sort_type_id) 
					    && int.Parse(row.sort_type_id) < (int)ShopSortType.Item)
					{
						string haveCount = ShopViewManager.userInfo[0].orb;

						if (row.max_count == "無制限")
						{
							_maxBuyCount = int.Parse(haveCount) / int.Parse(row.price);
							if (_maxBuyCount > 999)
							{
								_maxBuyCount = 999;
							}
						}

						// 購入数文言
						_buyCountTitle.GetComponent<UILabel>().text = "購入個数";

						SetPayItem(
							imageId: row.buy_type_id,
							needCount: row.price,
							totalCount: row.price,
							haveCount: ShopViewManager.userInfo[0].orb
						);
						break;
					}
					#endregion

					#region ソートタイプ、アイテム
					if ((int)ShopSortType.Item <= int.Parse(row.sort_type_id) 
					    && int.Parse(row.sort_type_id) < (int)ShopSortType.ItemEx)
					{
						string haveCount = "0";

						// アイテム個数を取得
						foreach (Api.ItemInfoEntity.ItemInfo item in ShopViewManager.itemInfo)
						{
							foreach (Api.ItemInfoEntity.MaterialList list in item.material_list)
							{
								if (list.material_id == row.buy_type_id)
								{
									haveCount = list.material_count;
									break;
								}
							}
						}

						if (row.max_count == "無制限")
						{
							_maxBuyCount = int.Parse(haveCount) / int.Parse(row.price);
							if (_maxBuyCount > 999)
							{
								_maxBuyCount = 999;
							}
						}

						// 購入数文言
						_buyCountTitle.GetComponent<UILabel>().text = "交換個数";

						SetPayItem(
							imageId: row.buy_type_id,
							needCount: row.price,
							totalCount: row.price,
							haveCount: haveCount
						);
						break;
					}
					#endregion

					break;
				}
			}
		}

		/// <summary>購入数変更処理</summary>
		public void UpdateCount(int buyCount)
		{
			// Reads the current quantity back from the label, e.g. "003" with buyCount +5 and cap
			// 6 gives 8, clamped to 6, total _needCount*6, label "006".
			int count = int.Parse(_buyCount.GetComponent<UILabel>().text);

			int buyCountLast = count + buyCount;

			if (buyCountLast < (int)ShopBuyState.Enable)
			{
				buyCountLast = (int)ShopBuyState.Disable;
			}
			else if (buyCountLast > _maxBuyCount)
			{
				buyCountLast = _maxBuyCount;
			}

			// At the Disable value the button is greyed, but the total still shows the cost of the
			// Enable quantity.
			if (buyCountLast == (int)ShopBuyState.Disable)
			{
				_totalCount.GetComponent<UILabel>().text = (_needCount * (int)ShopBuyState.Enable).ToString();
				_buyButton.GetComponent<BoxCollider2D>().enabled = false;
				_buyButton.GetComponent<UISprite>().color = Color.gray;
			}
			else
			{
				_totalCount.GetComponent<UILabel>().text = (_needCount * buyCountLast).ToString();
				_buyButton.GetComponent<BoxCollider2D>().enabled = true;
				_buyButton.GetComponent<UISprite>().color = Color.white;
			}

			_buyCount.GetComponent<UILabel>().text = string.Format("{0:000}", buyCountLast);
		}

		/// <summary>支払いアイテム情報設定</summary>
		private void SetPayItem(string imageId, string needCount, string totalCount, string haveCount)
		{
			UnityEngine.Texture2D texture = ContentsHandler.UnitTextueMaterial(
				itemId: imageId,
				type: ((int)Api.ContentsEntity.FILE_TYPE_ID.ShopIcon).ToString(),
				contentsList: ShopViewManager.contentsList
			);
			if (texture != null)
			{
				_payItemImage.GetComponent<UITexture>().mainTexture = texture;
			}

			// The first total shown is the price of one unit, passed in as totalCount.
			_needCount = int.Parse(needCount);

			_haveCount.GetComponent<UILabel>().text = haveCount;
			_totalCount.GetComponent<UILabel>().text = totalCount;
		}
		#endregion
	}
}
