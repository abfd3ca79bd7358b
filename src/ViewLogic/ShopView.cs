/*
 * Builds the shop's horizontal list of purchase panels for one sort type and keeps the scroll
 * arrows in step with where the list sits. Init clears the old panels, sets the footer background,
 * the title sprite, the category tabs (SetSortCategory, which calls SetCategoryButton) and the
 * three group buttons (SetShopButton). It then creates one panel per matching entry from
 * ShopViewManager's payment or shop list, 85 units apart. It stores how far the list may scroll in
 * _rightFix and turns on _scrollArrow when more than three panels exist. From then on Update reads
 * the list's local x each frame to show or hide the left and right arrows.
 */
using UnityEngine;
namespace ViewLogic
{
	public class ShopView : SingletonMonoBehaviourFast<ShopView> 
	{
		[SerializeField]
		private GameObject _shopDetail;
		[SerializeField]
		private GameObject _shopFrontColider;
		[SerializeField]
		private GameObject _shopTitile;
		[SerializeField]
		private GameObject _fotterBg;
		[SerializeField]
		private GameObject _categoryList;
		[SerializeField]
		private GameObject _shopListView;
		[SerializeField]
		private GameObject _scrollList;
		[SerializeField]
		private GameObject _leftButton;
		[SerializeField]
		private GameObject _rightButton;
		[SerializeField]
		private GameObject _orbButton;
		[SerializeField]
		private GameObject _itemButton;
		[SerializeField]
		private GameObject _exchangeButton;

		/// <summary>
		/// Set true by Init only when more than three panels were built; while false, Update leaves
		/// both arrows alone.
		/// </summary>
		private bool _scrollArrow; 
		/// <summary>
		/// X threshold below which the right arrow is hidden. Init resets it to -40 and then shifts
		/// it by -85 for each panel beyond the fourth, so it must be reset before each rebuild or
		/// the shift would pile up.
		/// </summary>
		private float _rightFix = -40;

		public GameObject GetShopDetail()
		{
			return _shopDetail;
		}

		/// <summary>
		/// Exposes the serialized collider object for reading and writing; the setter replaces the
		/// reference held by this view.
		/// </summary>
		public GameObject ShopFrontColider 
		{
			get { return this._shopFrontColider; }
			set { this._shopFrontColider = value; }
		}

		/// <summary>
		/// Runs every frame but does nothing until Init has enabled _scrollArrow. Each arrow is
		/// toggled only when its state differs, so SetActive is not called again every frame.
		/// </summary>
		void Update()
		{
			if (_scrollArrow) {
				Vector3 pullLeft = _shopListView.transform.localPosition;
				//左
				if (pullLeft.x < -40) {
					if (_leftButton.activeSelf == false) {
						_leftButton.SetActive (true);
					}
				} else {
					if (_leftButton.activeSelf) {
						_leftButton.SetActive (false);
					}
				}
				//右
				if (_shopListView.transform.localPosition.x < _rightFix) {
					if (_rightButton.activeSelf) {
						_rightButton.SetActive (false);
					}
				} else {
					if (_rightButton.activeSelf == false) {
						_rightButton.SetActive (true);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the whole list for shopSortType, reading ShopViewManager.paymentList or
		/// shopList, which must already be filled. Handled values are 1, 10 to 13 and 20 to 24. Any
		/// other value creates no panels and skips the tab and button setup, but still shows the
		/// title with its previous sprite.
		/// </summary>
		public void Init(int shopSortType)
		{
			// Arrow state is cleared first so a threshold or arrow left over from the previous
			// category cannot carry into this one.
			_scrollArrow = false;
			_rightFix = -40;
			_leftButton.SetActive (false);
			_rightButton.SetActive (false);
			_shopTitile.SetActive (false);

			//背景の設定
			if (_fotterBg.GetComponent<UITexture> ().mainTexture == null) {
				Texture2D shopBg = Helper.ContentsHandler.UnitTextueMaterial ("shop_bg", 363.ToString (), ShopViewManager.contentsList, 0, 0, 0, string.Empty);
				if (shopBg != null) {
					_fotterBg.GetComponent<UITexture> ().mainTexture = shopBg;
				} else {
					Texture2D shopEventBg = Helper.ContentsHandler.UnitTextueMaterial ("shop_event_bg", 363.ToString (), ShopViewManager.contentsList, 0, 0, 0, string.Empty);
					if (shopEventBg != null) {
						_fotterBg.GetComponent<UITexture> ().mainTexture = shopEventBg;
					}
				}
			}

			// Unity's Destroy is deferred to the end of the frame, so childCount does not shrink
			// inside this loop and every old child is removed. The panels added below are appended
			// after them in the meantime.
			if (_scrollList != null) {
				if (_scrollList.transform.childCount > 0) {
					for (int i = 0; i < _scrollList.transform.childCount; i++) {
						Destroy (_scrollList.transform.GetChild (i).gameObject);
					}
				}
			}

			//スライド位置を元に戻す
			_shopListView.GetComponent<SpringPanel> ().target = new Vector3 (0, 0, 0);
			_shopListView.GetComponent<SpringPanel> ().enabled = true;

			GameObject shopObject;
			// Panel x is defaultX + j * spanX: the first at -85, the second at 0, the third at 85.
			// j counts the panels created, and the arrow logic at the end uses that count.
			float defaultX = -85;
			float spanX = 85;
			int j = 0;
			switch (shopSortType) {
				// Paid currency group. One panel per payment entry, marked as a payment and tagged
				// with its store_id. The image id passed is the last two characters of payment_id.
				case 1:
					_shopTitile.GetComponent<UISprite>().spriteName = "Shop_List_title_orb";
					_shopTitile.GetComponent<UISprite>().width = 70;
					_shopTitile.GetComponent<UISprite>().height = 22;
					SetSortCategory (shopSortType, 0);
					SetShopButton (shopSortType);
					foreach (Api.InAppPurchaseEntity.PaymentList paymentList in ShopViewManager.paymentList) {
						// Assigning transform.parent keeps the world scale and position, so the
						// local scale and position are set explicitly right after reparenting.
						shopObject = Instantiate (Resources.Load ("Prefab/ScrollView/111_ShopPanel"), Vector3.zero, Quaternion.identity) as GameObject;
						shopObject.transform.parent = _scrollList.transform;
						shopObject.transform.localScale = new Vector3 (1, 1, 1);
						shopObject.transform.localPosition = new Vector3 (defaultX + j * spanX, 0, 0);
						// price_cp is passed only when it is non-empty; both null and "" go
						// through as null.
						if (paymentList.price_cp != null && paymentList.price_cp != string.Empty) {
							shopObject.GetComponent<ShopPanelView> ().Init (true, paymentList.price, SubstringRight (paymentList.payment_id, 2), null, paymentList.price_cp);
						} else {
							shopObject.GetComponent<ShopPanelView> ().Init (true, paymentList.price, SubstringRight (paymentList.payment_id, 2), null, null);
						}
						shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetIsPayment (true);
						shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetStoreId (paymentList.store_id);
						j++;
					}
					break;
				// The "all items" view takes every entry whose sort_type_id lies in 10..19 and
				// highlights tab 0. int.Parse throws FormatException if a sort_type_id is not an
				// integer.
				case 10:
					_shopTitile.GetComponent<UISprite>().spriteName = "Shop_List_title_item";
					_shopTitile.GetComponent<UISprite>().width = 85;
					_shopTitile.GetComponent<UISprite>().height = 22;
					SetSortCategory (shopSortType, 0);
					SetShopButton (shopSortType);
					foreach (Api.ShopEntity.ShopList shopList in ShopViewManager.shopList) {
						if (int.Parse (shopList.sort_type_id) >= 10 && int.Parse (shopList.sort_type_id) < 20) {
							shopObject = Instantiate (Resources.Load ("Prefab/ScrollView/111_ShopPanel"), Vector3.zero, Quaternion.identity) as GameObject;
							shopObject.transform.parent = _scrollList.transform;
							shopObject.transform.localScale = new Vector3 (1, 1, 1);
							shopObject.transform.localPosition = new Vector3 (defaultX + j * spanX, 0, 0);
							// Item panels always pass "1" as the fourth argument and null as the
							// fifth, unlike exchange panels, which pass the entry's buy type id
							// and name.
							shopObject.GetComponent<ShopPanelView> ().Init (false, shopList.price, shopList.image_id, "1", null);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetIsPayment (false);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetShopId (shopList.shop_id);
							j++;
						}
					}
					break;
				// Cases 11 to 13 show only entries whose sort_type_id equals shopSortType exactly
				// and highlight tabs 1 to 3 respectively.
				case 11:
					_shopTitile.GetComponent<UISprite>().spriteName = "Shop_List_title_item";
					_shopTitile.GetComponent<UISprite>().width = 85;
					_shopTitile.GetComponent<UISprite>().height = 22;
					SetSortCategory (shopSortType, 1);
					SetShopButton (shopSortType);
					foreach (Api.ShopEntity.ShopList shopList in ShopViewManager.shopList) {
						if (int.Parse (shopList.sort_type_id) == shopSortType) {
							shopObject = Instantiate (Resources.Load ("Prefab/ScrollView/111_ShopPanel"), Vector3.zero, Quaternion.identity) as GameObject;
							shopObject.transform.parent = _scrollList.transform;
							shopObject.transform.localScale = new Vector3 (1, 1, 1);
							shopObject.transform.localPosition = new Vector3 (defaultX + j * spanX, 0, 0);
							shopObject.GetComponent<ShopPanelView> ().Init (false, shopList.price, shopList.image_id, "1", null);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetIsPayment (false);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetShopId (shopList.shop_id);
							j++;
						}
					}
					break;
				case 12:
					_shopTitile.GetComponent<UISprite>().spriteName = "Shop_List_title_item";
					_shopTitile.GetComponent<UISprite>().width = 85;
					_shopTitile.GetComponent<UISprite>().height = 22;
					SetSortCategory (shopSortType, 2);
					SetShopButton (shopSortType);
					foreach (Api.ShopEntity.ShopList shopList in ShopViewManager.shopList) {
						if (int.Parse (shopList.sort_type_id) == shopSortType) {
							shopObject = Instantiate (Resources.Load ("Prefab/ScrollView/111_ShopPanel"), Vector3.zero, Quaternion.identity) as GameObject;
							shopObject.transform.parent = _scrollList.transform;
							shopObject.transform.localScale = new Vector3 (1, 1, 1);
							shopObject.transform.localPosition = new Vector3 (defaultX + j * spanX, 0, 0);
							shopObject.GetComponent<ShopPanelView> ().Init (false, shopList.price, shopList.image_id, "1", null);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetIsPayment (false);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetShopId (shopList.shop_id);
							j++;
						}
					}
					break;
				case 13:
					_shopTitile.GetComponent<UISprite>().spriteName = "Shop_List_title_item";
					_shopTitile.GetComponent<UISprite>().width = 85;
					_shopTitile.GetComponent<UISprite>().height = 22;
					SetSortCategory (shopSortType, 3);
					SetShopButton (shopSortType);
					foreach (Api.ShopEntity.ShopList shopList in ShopViewManager.shopList) {
						if (int.Parse (shopList.sort_type_id) == shopSortType) {
							shopObject = Instantiate (Resources.Load ("Prefab/ScrollView/111_ShopPanel"), Vector3.zero, Quaternion.identity) as GameObject;
							shopObject.transform.parent = _scrollList.transform;
							shopObject.transform.localScale = new Vector3 (1, 1, 1);
							shopObject.transform.localPosition = new Vector3 (defaultX + j * spanX, 0, 0);
							shopObject.GetComponent<ShopPanelView> ().Init (false, shopList.price, shopList.image_id, "1", null);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetIsPayment (false);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetShopId (shopList.shop_id);
							j++;
						}
					}
					break;
				// The "all exchange" view takes every entry whose sort_type_id lies in 20..29.
				case 20:
					_shopTitile.GetComponent<UISprite>().spriteName = "Shop_List_title_change";
					_shopTitile.GetComponent<UISprite>().width = 66;
					_shopTitile.GetComponent<UISprite>().height = 22;
					SetSortCategory (shopSortType, 0);
					SetShopButton (shopSortType);
					foreach (Api.ShopEntity.ShopList shopList in ShopViewManager.shopList) {
						if (int.Parse (shopList.sort_type_id) >= 20 && int.Parse (shopList.sort_type_id) < 30) {
							shopObject = Instantiate (Resources.Load ("Prefab/ScrollView/111_ShopPanel"), Vector3.zero, Quaternion.identity) as GameObject;
							shopObject.transform.parent = _scrollList.transform;
							shopObject.transform.localScale = new Vector3 (1, 1, 1);
							shopObject.transform.localPosition = new Vector3 (defaultX + j * spanX, 0, 0);
							shopObject.GetComponent<ShopPanelView> ().Init (false, shopList.price, shopList.image_id, shopList.buy_type_id, shopList.buy_type_name);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetIsPayment (false);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetShopId (shopList.shop_id);
							j++;
						}
					}
					break;
				// Type 21 highlights tab 0 like type 20, but lists only its own entries. This
				// matches SetCategoryButton, where CategoryA maps to 21 in the exchange group.
				case 21:
					_shopTitile.GetComponent<UISprite>().spriteName = "Shop_List_title_change";
					_shopTitile.GetComponent<UISprite>().width = 66;
					_shopTitile.GetComponent<UISprite>().height = 22;
					SetSortCategory (shopSortType, 0);
					SetShopButton (shopSortType);
					foreach (Api.ShopEntity.ShopList shopList in ShopViewManager.shopList) {
						if (int.Parse (shopList.sort_type_id) == shopSortType) {
							shopObject = Instantiate (Resources.Load ("Prefab/ScrollView/111_ShopPanel"), Vector3.zero, Quaternion.identity) as GameObject;
							shopObject.transform.parent = _scrollList.transform;
							shopObject.transform.localScale = new Vector3 (1, 1, 1);
							shopObject.transform.localPosition = new Vector3 (defaultX + j * spanX, 0, 0);
							shopObject.GetComponent<ShopPanelView> ().Init (false, shopList.price, shopList.image_id, shopList.buy_type_id, shopList.buy_type_name);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetIsPayment (false);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetShopId (shopList.shop_id);
							j++;
						}
					}
					break;
				case 22:
					_shopTitile.GetComponent<UISprite>().spriteName = "Shop_List_title_change";
					_shopTitile.GetComponent<UISprite>().width = 66;
					_shopTitile.GetComponent<UISprite>().height = 22;
					SetSortCategory (shopSortType, 1);
					SetShopButton (shopSortType);
					foreach (Api.ShopEntity.ShopList shopList in ShopViewManager.shopList) {
						if (int.Parse (shopList.sort_type_id) == shopSortType) {
							shopObject = Instantiate (Resources.Load ("Prefab/ScrollView/111_ShopPanel"), Vector3.zero, Quaternion.identity) as GameObject;
							shopObject.transform.parent = _scrollList.transform;
							shopObject.transform.localScale = new Vector3 (1, 1, 1);
							shopObject.transform.localPosition = new Vector3 (defaultX + j * spanX, 0, 0);
							shopObject.GetComponent<ShopPanelView> ().Init (false, shopList.price, shopList.image_id, shopList.buy_type_id, shopList.buy_type_name);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetIsPayment (false);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetShopId (shopList.shop_id);
							j++;
						}
					}
					break;
				// Cases 24 and 23 select tabs 2 and 3. In SetCategoryButton CategoryC maps to 24
				// and CategoryD to 23, so this order depends on the tabs being child 0 to 3 in A
				// to D order.
				case 24:
					_shopTitile.GetComponent<UISprite>().spriteName = "Shop_List_title_change";
					_shopTitile.GetComponent<UISprite>().width = 66;
					_shopTitile.GetComponent<UISprite>().height = 22;
					SetSortCategory (shopSortType, 2);
					SetShopButton (shopSortType);
					foreach (Api.ShopEntity.ShopList shopList in ShopViewManager.shopList) {
						if (int.Parse (shopList.sort_type_id) == shopSortType) {
							shopObject = Instantiate (Resources.Load ("Prefab/ScrollView/111_ShopPanel"), Vector3.zero, Quaternion.identity) as GameObject;
							shopObject.transform.parent = _scrollList.transform;
							shopObject.transform.localScale = new Vector3 (1, 1, 1);
							shopObject.transform.localPosition = new Vector3 (defaultX + j * spanX, 0, 0);
							shopObject.GetComponent<ShopPanelView> ().Init (false, shopList.price, shopList.image_id, shopList.buy_type_id, shopList.buy_type_name);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetIsPayment (false);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetShopId (shopList.shop_id);
							j++;
						}
					}
					break;
				case 23:
					_shopTitile.GetComponent<UISprite>().spriteName = "Shop_List_title_change";
					_shopTitile.GetComponent<UISprite>().width = 66;
					_shopTitile.GetComponent<UISprite>().height = 22;
					SetSortCategory (shopSortType, 3);
					SetShopButton (shopSortType);
					foreach (Api.ShopEntity.ShopList shopList in ShopViewManager.shopList) {
						if (int.Parse (shopList.sort_type_id) == shopSortType) {
							shopObject = Instantiate (Resources.Load ("Prefab/ScrollView/111_ShopPanel"), Vector3.zero, Quaternion.identity) as GameObject;
							shopObject.transform.parent = _scrollList.transform;
							shopObject.transform.localScale = new Vector3 (1, 1, 1);
							shopObject.transform.localPosition = new Vector3 (defaultX + j * spanX, 0, 0);
							shopObject.GetComponent<ShopPanelView> ().Init (false, shopList.price, shopList.image_id, shopList.buy_type_id, shopList.buy_type_name);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetIsPayment (false);
							shopObject.GetComponent<ButtonManager.ShopItemButton> ().SetShopId (shopList.shop_id);
							j++;
						}
					}
					break;

			}
			// The title is shown only after its sprite and size are set for this type.
			_shopTitile.SetActive (true);
			// Drag amount, local position and clipOffset are reset together so the panel's clip
			// window lines up with the zeroed list. Resetting only the position would leave the
			// visible area offset.
			_shopListView.GetComponent<UIScrollView> ().SetDragAmount (0, 0, false);
			_shopListView.transform.localPosition = new Vector3 (0, 0, 0);
			_shopListView.GetComponent<UIPanel> ().clipOffset = new Vector2 (0, 67.5f);

			// More than three panels can scroll, so the right arrow starts on and Update takes
			// over. Example: j = 5 gives _rightFix = 1 * -85 - 40 = -125. With three or fewer,
			// both arrows stay off.
			if (3 < j) {
				_rightButton.SetActive (true);
				_rightFix = (j - 4) * (-85) + _rightFix;
				_scrollArrow = true;
			} else {
				_rightButton.SetActive (false);
			}
		}

		/// <summary>
		/// The button for the current group (orb for 1, item for 10 to 19, exchange for 20 to 29)
		/// is enlarged and has its collider turned off so it cannot be pressed again. The other two
		/// are made smaller and clickable. Types outside these ranges leave all three buttons as
		/// they were.
		/// </summary>
		private void SetShopButton(int shopSortType)
		{
			if (shopSortType == 1) {
				_orbButton.transform.localPosition = new Vector3 (15, -70, 0);
				_orbButton.GetComponent<BoxCollider2D> ().enabled = false;
				_orbButton.GetComponent<UISprite> ().width = 160;
				_orbButton.GetComponent<UISprite> ().height = 67;

				_itemButton.transform.localPosition = new Vector3 (50, -115, 0);
				_itemButton.GetComponent<BoxCollider2D> ().enabled = true;
				_itemButton.GetComponent<UISprite> ().width = 105;
				_itemButton.GetComponent<UISprite> ().height = 38;

				_exchangeButton.transform.localPosition = new Vector3 (70, -160, 0);
				_exchangeButton.GetComponent<BoxCollider2D> ().enabled = true;
				_exchangeButton.GetComponent<UISprite>().width = 105;
				_exchangeButton.GetComponent<UISprite>().height = 33;
			} else if (10 <= shopSortType && shopSortType < 20) {
				_orbButton.transform.localPosition = new Vector3 (30, -70, 0);
				_orbButton.GetComponent<BoxCollider2D> ().enabled = true;
				_orbButton.GetComponent<UISprite> ().width = 105;
				_orbButton.GetComponent<UISprite> ().height = 44;
				_itemButton.transform.localPosition = new Vector3 (35, -115, 0);
				_itemButton.GetComponent<BoxCollider2D> ().enabled = false;
				_itemButton.GetComponent<UISprite> ().width = 160;
				_itemButton.GetComponent<UISprite> ().height = 57;
				_exchangeButton.transform.localPosition = new Vector3 (70, -160, 0);
				_exchangeButton.GetComponent<BoxCollider2D> ().enabled = true;
				_exchangeButton.GetComponent<UISprite> ().width = 105;
				_exchangeButton.GetComponent<UISprite> ().height = 33;
			} else if (20 <= shopSortType && shopSortType < 30) {
				_orbButton.transform.localPosition = new Vector3 (30, -70, 0);
				_orbButton.GetComponent<BoxCollider2D> ().enabled = true;
				_orbButton.GetComponent<UISprite> ().width = 105;
				_orbButton.GetComponent<UISprite> ().height = 44;
				_itemButton.transform.localPosition = new Vector3 (50, -115, 0);
				_itemButton.GetComponent<BoxCollider2D> ().enabled = true;
				_itemButton.GetComponent<UISprite> ().width = 105;
				_itemButton.GetComponent<UISprite> ().height = 38;
				_exchangeButton.transform.localPosition = new Vector3 (55, -160, 0);
				_exchangeButton.GetComponent<BoxCollider2D> ().enabled = false;
				_exchangeButton.GetComponent<UISprite> ().width = 160;
				_exchangeButton.GetComponent<UISprite> ().height = 50;
			}
		}

		/// <summary>
		/// Lays out the tab children at x = -25 + i * 47. The tab at index selectObject is raised
		/// to y 160, gets its first child shown and its collider disabled; the others sit at y 155
		/// and stay clickable. Example: index 2 goes to x = 69.
		/// </summary>
		private void SetSortCategory(int shopSortType, int selectObject)
		{
			//スライドバー位置設定
			float origineX = -25;
			float spanX = 47;
			float inNormalY = 155;
			float inActiveY = 160;

			// selectObject is a child index, so it only picks the intended tab if the children are
			// ordered CategoryA to CategoryD.
			for (int i = 0; i < _categoryList.transform.childCount; i++) {
				GameObject sortObj = _categoryList.transform.GetChild (i).gameObject;
				if (i == selectObject) {
					// Child 0 of each tab is shown only on the selected tab and hidden on all
					// others.
					sortObj.transform.GetChild(0).gameObject.SetActive (true);
					sortObj.transform.localPosition = new Vector3 (origineX + i * spanX, inActiveY, 0);
					sortObj.GetComponent<BoxCollider2D> ().enabled = false;
					//ボタンの切り替え
					SetCategoryButton (shopSortType, sortObj);
					sortObj.SetActive (true);
				} else {
					sortObj.transform.localPosition = new Vector3 (origineX + i * spanX, inNormalY, 0);
					sortObj.transform.GetChild(0).gameObject.SetActive (false);
					sortObj.GetComponent<BoxCollider2D> ().enabled = true;
					// For type 1 every unselected tab is hidden, so only the tab at index 0
					// remains, and SetCategoryButton gives it the "all" sprite.
					if (shopSortType == 1) {
						sortObj.SetActive (false);
					} else {
						//ボタンの切り替え
						SetCategoryButton (shopSortType, sortObj);
						sortObj.SetActive (true);
					}
				}
			}
		}

		/// <summary>
		/// Picks each tab's sprite and the sort type it will request, matched by the tab object's
		/// name. The sprite is cleared first, so a name other than CategoryA to D, or a type
		/// outside the three groups, leaves the tab blank.
		/// </summary>
		private void SetCategoryButton(int shopSortType, GameObject sortObj)
		{
			sortObj.GetComponent<UISprite> ().spriteName = string.Empty;
			// For type 1 only the sprite is set; the tab's stored sort type is not changed.
			if (shopSortType == 1) {
				sortObj.GetComponent<UISprite> ().spriteName = "Shop_List_btn_all";
			} else if (10 <= shopSortType && shopSortType < 20) {
				if (sortObj.name == "CategoryA") {
					sortObj.GetComponent<UISprite> ().spriteName = "Shop_List_btn_all";
					sortObj.GetComponent<ButtonManager.ShopSortButton> ().SetShopSortType (10);
				} else if (sortObj.name == "CategoryB") {
					sortObj.GetComponent<UISprite> ().spriteName = "Shop_List_btn_Ticket";
					sortObj.GetComponent<ButtonManager.ShopSortButton> ().SetShopSortType (11);
				} else if (sortObj.name == "CategoryC") {
					sortObj.GetComponent<UISprite> ().spriteName = "Shop_List_btn_Material";
					sortObj.GetComponent<ButtonManager.ShopSortButton> ().SetShopSortType (12);
				} else if (sortObj.name == "CategoryD") {
					sortObj.GetComponent<UISprite> ().spriteName = "Shop_List_btn_Limited";
					sortObj.GetComponent<ButtonManager.ShopSortButton> ().SetShopSortType (13);
				}
			} else if (20 <= shopSortType && shopSortType < 30) {
				if (sortObj.name == "CategoryA") {
					sortObj.GetComponent<UISprite> ().spriteName = "Shop_List_btn_Material";
					sortObj.GetComponent<ButtonManager.ShopSortButton> ().SetShopSortType (21);
				} else if (sortObj.name == "CategoryB") {
					sortObj.GetComponent<UISprite> ().spriteName = "Shop_List_btn_Abyss";
					sortObj.GetComponent<ButtonManager.ShopSortButton> ().SetShopSortType (22);
				} else if (sortObj.name == "CategoryC") {
					sortObj.GetComponent<UISprite> ().spriteName = "Shop_List_btn_Arena";
					sortObj.GetComponent<ButtonManager.ShopSortButton> ().SetShopSortType (24);
				} else if (sortObj.name == "CategoryD") {
					// In the exchange group CategoryC requests 24 and CategoryD requests 23, the
					// reverse of their numeric order; Init highlights the matching tab index for
					// each.
					sortObj.GetComponent<UISprite> ().spriteName = "Shop_List_btn_Event";
					sortObj.GetComponent<ButtonManager.ShopSortButton> ().SetShopSortType (23);
				}
			}
		}

		/// <summary>
		/// Returns the last length characters of target, e.g. "abc07" with 2 gives "07". Throws
		/// ArgumentOutOfRangeException when target is shorter than length, and
		/// NullReferenceException when target is null.
		/// </summary>
		private string SubstringRight(string target, int length)
		{
			return target.Substring (target.Length - length, length);
		}
	}
}
