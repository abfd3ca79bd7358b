/*
 * Holds a shop sort type, set in the Inspector or through SetShopSortType. On click it
 * reinitialises ShopView with that type.
 */
using UnityEngine;
using ViewLogic;

namespace ButtonManager
{
	public class ShopSortButton : MonoBehaviour
	{
		[SerializeField]
		int _shopSortType;

		public void SetShopSortType(int shopSortType)
		{
			_shopSortType = shopSortType;
		}

		public void OnClick()
		{
			CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
			ShopView.Instance.GetComponent<ShopView>().Init(_shopSortType);
		}
	}
}
