/*
 * Opens the gacha shop's item description panel for the shop id taken from the button's parent
 * object name, first calling GachaButtonManager.GachaLayerHandler(true) so the purchase buttons
 * cannot be pressed.
 */
using UnityEngine;

namespace ButtonManager
{
	public class ShopItemDescriptionButton : MonoBehaviour
	{
		void OnClick ()
		{
			//インスタンス取得
			if (ViewLogic.GachaShopView.Instance._itemDescriptopn != null) {
				CriSoundManager.sePlayCue ((int)CriSoundManager.SE.SE9105);
				
				//購入ボタンが押せないように
				GachaButtonManager.Instance.GachaLayerHandler (true);

				string shopId = transform.parent.name;

				//表示
				ViewLogic.GachaShopView.Instance._itemDescriptopn.gameObject.SetActive (true);
				ViewLogic.GachaShopView.Instance._itemDescriptopn.Init (shopId, ViewLogic.GachaShopView._shopType);
			} else {
				Debug.LogError ("インスタンスが取得出来ていない。");
			}
		}
	}
}
