/*
 * Tapping an entry in the quest item list hides the list's contents group and shows the item
 * detail panel. The detail view is then initialised with this object's name as the item ID.
 */
using UnityEngine;
using ViewLogic;

namespace ButtonManager {
	public class QuestItemListItemTap : MonoBehaviour  {
		public static string _itemId = string.Empty;
		
		void OnClick () {
			CriSoundManager.sePlayCue(9105);
			//選ばれたアイテムのParam達をここで受け取り、 i番目のスクリプトで使えるようにする
			
			var _contentsGroupObj = SingletonMonoBehaviourFast<ViewLogic.QuestMyItemListView>.Instance.GetContentsGroup();
			_contentsGroupObj.SetActive(false);
	
			// The item ID comes from the object's name, so every list entry must be named after
			// its item.
			var ItemID = this.gameObject.name;
			
			//アイテムディテールの表示、データの初期化
			var _itemDetailObj = SingletonMonoBehaviourFast<ViewLogic.QuestMyItemListView>.Instance.GetItemDetail();
			_itemDetailObj.SetActive(true);
			SingletonMonoBehaviourFast<ViewLogic.QuestItemDetailView>.Instance.Init(ItemID);
		}
	}
}
