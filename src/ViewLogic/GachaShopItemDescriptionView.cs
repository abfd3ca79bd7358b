/*
 * Fills the description view for a gacha shop item by looking up shopId in the loaded gacha data.
 * shopType 2 searches shop_list, 3 searches convert_list, and any other value leaves the view
 * unchanged.
 */
using UnityEngine;
using Helper;

namespace ViewLogic {
    /// <summary>
    /// ガチャショップの品の説明。ShopItemDescriptionButton が開く（2:アイテム 3:ソウル変換）。
    /// </summary>
    public class GachaShopItemDescriptionView : MonoBehaviour {

        [SerializeField]
        private UILabel _itemName;

        [SerializeField]
        private UILabel _description;

        [SerializeField]
        private UITexture _itemIcon;

        public void Init(string shopId, int shopType) {
            var gachaData = GachaViewManager.UserGachaLocalData;
            if (shopType == 2) {
                foreach (var shop in gachaData.shop_list) {
                    // Every match is applied in turn, so with duplicate IDs the last one wins;
                    // with no match the old text stays.
                    if (shop.shop_id == shopId) {
                        SetItem(shop.item_name, shop.description, shop.image_id, gachaData);
                    }
                }
            }
            else if (shopType == 3) {
                foreach (var convert in gachaData.convert_list) {
                    if (convert.shop_id == shopId) {
                        SetItem(convert.item_name, convert.description, convert.image_id, gachaData);
                    }
                }
            }
        }

        private void SetItem(string itemName, string description, string imageId, Api.GachaEntity.GachaLoad gachaData) {
            _itemName.text = itemName;
            _description.text = description;
            // The icon is loaded at 40x40 from the gacha data's contents list.
            _itemIcon.mainTexture = ContentsHandler.UnitTextueMaterial(imageId, 363.ToString(), gachaData.contents_list, 40, 40, 0, string.Empty);
        }
    }
}
