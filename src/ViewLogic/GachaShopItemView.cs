/*
 * Fills one gacha shop panel from one of three server records: a shop item, an orb purchase, or a
 * soul conversion entry. Each Init overload checks its serialized references and writes the name,
 * price and icon. It then stores identifiers in public fields that stay readable on the component
 * after the call. The caller picks the overload by record type and passes the shared contents list
 * used to resolve icon textures.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using static Api.GachaEntity;
using static Api.ShopEntity;
using static Api.ContentsEntity;
using static Api.InAppPurchaseEntity;

/// <summary>
/// ガチャショップのアイテムの表示処理をします。
/// </summary>
namespace ViewLogic {
    public class GachaShopItemView : MonoBehaviour {

        #region Unity Inspector Configureables
        [SerializeField]
        private GameObject _itemSpriteObj;

        [SerializeField]
        private UISprite _itemSprite;

        [SerializeField]
        private GameObject _itemIcon;

        [SerializeField]
        private UILabel _itemName;

        [SerializeField]
        private UILabel _priceLabel;

        [SerializeField]
        private GameObject _orbIconObj;

        [SerializeField]
        private UISprite _orbIcon;

        [SerializeField]
        private GameObject _materialIcon;

        [SerializeField]
        private GameObject _lastCount;

        [SerializeField]
        private GameObject _lastDate;

        [SerializeField]
        private UILabel _buyButtonLabel;
        #endregion Unity Inspector Configureables

        #region Class members
        static int _shopType = 0;
        /// <summary>
        /// Store product identifier, set only by the orb purchase overload.
        /// </summary>
        public string _itemStoreID;
        /// <summary>
        /// Set by the item and conversion overloads; the purchase overload leaves it unchanged.
        /// </summary>
        public string _shopID;
        /// <summary>
        /// Price text of the item, set only by the shop item overload.
        /// </summary>
        public string _orbCount;
        #endregion Class members


        /// <summary>
        /// ショップリストの表示　アイテム
        /// </summary>
        /// <param name="shopList">Shop list.</param>
        public void Init(ShopList shopList, List<Contents> contents_list) {

            // A null record or a missing reference only logs an error and leaves the panel as it
            // was.
            if (shopList != null) {
                if (_itemSprite != null &&
                    _itemName != null &&
                    _priceLabel != null &&
                    _orbIcon != null &&
                    _lastCount != null &&
                    _lastDate != null
                    ) {

                    // The icon texture is resolved from image_id through the contents list; if the
                    // icon object has no UITexture, the resolved texture is not applied.
                    _itemIcon.SetActive(true);
                    var itemIconTex = _itemIcon.GetComponent<UITexture>();
                    var sizeX = 363;
                    var iconTexture = ContentsHandler.UnitTextueMaterial(shopList.image_id, sizeX.ToString(), contents_list, 40, 40, 0, string.Empty);
                    if (itemIconTex != null) {
                        itemIconTex.mainTexture = iconTexture;
                    }
                    _itemName.text = shopList.item_name;
                    // buy_type_id must be numeric text, since int.Parse throws otherwise. A value
                    // of 1 shows an orb price and 2 a GOLD price, both with the Orb sprite; any
                    // other value leaves the price label empty and the orb icon untouched.
                    var buyType = int.Parse(shopList.buy_type_id);
                    _priceLabel.text = string.Empty;
                    if (buyType == 1) {
                        _priceLabel.text = "オーブ:" + shopList.price + "個";
                        _orbIconObj.SetActive(true);
                        _orbIcon.spriteName = "Orb";
                    }
                    else if (buyType == 2) {
                        _priceLabel.text = "GOLD:" + shopList.price + "個";
                        _orbIconObj.SetActive(true);
                        _orbIcon.spriteName = "Orb";
                    }
                    // The remaining-count and end-date badges are only switched on here, never
                    // off, and the first child of each badge must carry the UILabel that receives
                    // the text.
                    if (shopList.last_count != string.Empty) {
                        _lastCount.SetActive(true);
                        _lastCount.transform.GetChild(0).GetComponent<UILabel>().text = shopList.last_count;
                    }
                    if (shopList.last_date != string.Empty) {
                        _lastDate.SetActive(true);
                        _lastDate.transform.GetChild(0).GetComponent<UILabel>().text = shopList.last_date;
                    }

                    // Shop id and price stay on the component after display.
                    _shopID = shopList.shop_id;
                    _orbCount = shopList.price;
                }
                else {
                    Debug.LogError("コンポーネントアタッチされてないで。");
                }
            }
            else {
                Debug.LogError("データが無いよ！");
            }
        }

        /// <summary>
        /// ショップリスト表示　オーブ課金系
        /// </summary>
        /// <param name="paymentList">Payment list.</param>
        public void Init(PaymentList paymentList, List<Contents> contents_list) {
            // A null record logs an error, but missing references only write a plain log message.
            if (paymentList != null) {
                if (_itemSprite != null &&
                    _itemName != null &&
                    _priceLabel != null
                    ) {

                    // Orb purchases always show the Orb sprite instead of a texture from the
                    // contents list.
                    _itemSpriteObj.SetActive(true);
                    _itemSprite.spriteName = "Orb";
                    _itemName.text = paymentList.payment_name;
                    _itemStoreID = paymentList.store_id;
                    // Price must be integer text; the "#,0" format adds group separators, so
                    // "12000" is shown as "￥12,000".
                    var price = int.Parse(paymentList.price);
                    var printNum = price.ToString("#,0");
                    _priceLabel.text = "￥" + printNum;
                }
                else {
                    Debug.Log("コンポーネントがアタッチされてないで。");
                }
            }
            else {
                Debug.LogError("データが無いよ！");
            }
        }

        /// <summary>
        /// 変換系の表示
        /// </summary>
        public void Init(ConvertList convertList, List<Contents> contents_list) {
            // A null conversion record does nothing and logs nothing.
            if (convertList != null) {
                if (_itemSprite != null &&
                    _itemName != null &&
                    _priceLabel != null &&
                    _orbIcon != null
                    ) {
                    _itemIcon.SetActive(true);
                    var itemIconTex = _itemIcon.GetComponent<UITexture>();
                    var sizeX = 363;
                    var iconTexture = ContentsHandler.UnitTextueMaterial(convertList.image_id, sizeX.ToString(), contents_list, 40, 40, 0, string.Empty);
                    if (itemIconTex != null) {
                        itemIconTex.mainTexture = iconTexture;
                    }
                    _itemName.text = convertList.item_name;
                    _priceLabel.text = "ソウル:" + convertList.price + "個";
                    // The material icon beside the price is resolved by passing buy_type_id as the
                    // content id, through the same texture lookup as the item icon.
                    _materialIcon.SetActive(true);
                    // The buy button label is optional and only gets the conversion caption when
                    // it is assigned.
                    if (_buyButtonLabel != null) {
                        _buyButtonLabel.text = "変換";
                    }
                    var materialIconTex = _materialIcon.GetComponent<UITexture>();
                    var materialIconTexture = ContentsHandler.UnitTextueMaterial(convertList.buy_type_id, sizeX.ToString(), contents_list, 40, 40, 0, string.Empty);
                    if (materialIconTex != null) {
                        materialIconTex.mainTexture = materialIconTexture;
                    }

                    _shopID = convertList.shop_id;

                }
                else {
                    Debug.LogError("コンポーネントがアタッチされていないで");
                }
            }
        }
    }
}
