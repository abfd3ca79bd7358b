/*
 * Sorts a friend list held in shared static data by level or by login date, then writes it back
 * split into pages. QuickSort flattens every item of the chosen source (follow, follower or search
 * list) into a dictionary. Each item is a key, with its parsed number as the value. QuickSort
 * orders that dictionary with LINQ, appends the items in order to _friendList and passes
 * _friendList to one of the two UserLocalDataSet overloads. Those overloads cut the list into
 * PageList objects numbered from "0" and assign the result to the page_list of every UserList in
 * the source. The dictionaries and _friendList live on the instance, and QuickSort only adds to
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ViewLogic {

	public class FriendSortAlgorithm
	{
		/// <summary>
		/// Page size for both paging overloads. The overload that takes a target puts one item
		/// fewer on its first page.
		/// </summary>
		private readonly int _onePageMax = 20;

		/// <summary>
		/// Maps each item to its sort key: this one for the follow and follower paths,
		/// _tmpFriendSearchList for the search path. Dictionary.Add throws on a key already
		/// present, so each ItemList object may appear only once.
		/// </summary>
		private Dictionary<Api.UserFriendEntity.ItemList, float> _tmpFriendList = new Dictionary<Api.UserFriendEntity.ItemList, float>();
		private Dictionary<Api.UserFriendEntity.ItemList, float> _tmpFriendSearchList = new Dictionary<Api.UserFriendEntity.ItemList, float>();

		/// <summary>
		/// Holds the sorted items in output order. ShapingAfterSorting appends to it, and the
		/// paging overloads read it.
		/// </summary>
		private List<Api.UserFriendEntity.ItemList> _friendList = new List<Api.UserFriendEntity.ItemList>();

		/// <summary>
		/// The sortType argument is compared against these values. Any other int fills neither
		/// dictionary, so the target ends up with no pages.
		/// </summary>
		public enum _sortType : int {
			Lv = 1,
			LoginDate = 2,
		}

		/// <summary>
		/// The ascOrDesc argument is compared against these values. With any other int the
		/// dictionary is filled, but no item reaches _friendList.
		/// </summary>
		public enum _ascOrDesc : int {
			Asc = 0,
			Desc = 1,
		}

		public FriendSortAlgorithm()
		{
			this._tmpFriendList = new Dictionary<Api.UserFriendEntity.ItemList, float>();
			this._tmpFriendSearchList = new Dictionary<Api.UserFriendEntity.ItemList, float>();
			this._friendList = new List<Api.UserFriendEntity.ItemList>();
		}

		/// <summary>
		/// sortTarget 3 sorts the follow list, 4 the follower list and 6 the search results (the
		/// WindowState values); any other value sorts nothing and changes no list. sortType and
		/// ascOrDesc take the enum values as ints, and a value outside them leaves the target data
		/// with no pages.
		/// </summary>
		public void QuickSort(int sortType, int ascOrDesc, int sortTarget)
		{
			//ソート対象がフォローならばフォローリスト展開
			if (sortTarget == 3){
				Debug.Log("フォローの場合、チェック中…");

				// Every item on every page of every follow UserList is keyed by its lv or
				// login_date_id parsed with float.Parse, which throws on text that is not a
				// number. For example, lv "12" becomes 12f.
				foreach (Api.UserFriendEntity.UserList s in UserFriendViewManager.UserFriendLocalData.follow_list)
				{
					foreach (Api.UserFriendEntity.PageList tmpFriends in s.page_list)
					{
						foreach (Api.UserFriendEntity.ItemList tmpList in tmpFriends.item_list)
						{
							if ( sortType == (int)_sortType.Lv ) {
								this._tmpFriendList.Add(tmpList, float.Parse(tmpList.lv)); //char member.lv
							}
							else if ( sortType == (int)_sortType.LoginDate ) {
								this._tmpFriendList.Add(tmpList, float.Parse(tmpList.login_date_id)); //char member.login_date_id
							}
						}

					}
				}
			}
			else if (sortTarget == 4) { //ソート対象がフォローかつ、検索状態でなければフォロワーリスト展開
				// Same flattening for the follower list, also into _tmpFriendList.
				foreach (Api.UserFriendEntity.UserList s in UserFriendViewManager.UserFriendLocalData.follower_list)
				{
					foreach (Api.UserFriendEntity.PageList tmpFriends in s.page_list)
					{
						foreach (Api.UserFriendEntity.ItemList tmpList in tmpFriends.item_list)
						{
							if ( sortType == (int)_sortType.Lv ) {
								this._tmpFriendList.Add(tmpList, float.Parse(tmpList.lv));
							}
							else if ( sortType == (int)_sortType.LoginDate ) {
								this._tmpFriendList.Add(tmpList, float.Parse(tmpList.login_date_id)); //char member.login_date_id
							}
						}

					}
				}
			}

			else if (sortTarget == 6) {			//ソート対象がフォローかつ、検索しているならば

				// Search results go into the separate _tmpFriendSearchList, which only the
				// sortTarget 6 branch below reads.
				foreach (Api.UserFriendEntity.UserList s in ButtonManager.FriendButtonManager.UserSearchLocalData.search_list)
				{
					foreach (Api.UserFriendEntity.PageList tmpFriends in s.page_list)
					{
						foreach (Api.UserFriendEntity.ItemList tmpList in tmpFriends.item_list)
						{
							if ( sortType == (int)_sortType.Lv ) {
								this._tmpFriendSearchList.Add(tmpList, float.Parse(tmpList.lv)); //char member.lv
							}
							else if ( sortType == (int)_sortType.LoginDate ) {
								this._tmpFriendSearchList.Add(tmpList, float.Parse(tmpList.login_date_id)); //char member.login_date_id
							}
						}
					}
				}
			}

			// Follow and follower targets are both ordered from _tmpFriendList. LINQ orderby is a
			// stable sort, so equal values keep the order in which the dictionary enumerates them.
			if ( sortTarget == 3 ||sortTarget == 4 ) {

				if (sortType == (int)_sortType.Lv) {
					//昇順
					if (ascOrDesc == (int)_ascOrDesc.Asc) {
						// The query is deferred, so the dictionary is read when the foreach below
						// runs, and each item is appended to _friendList in sorted order.
						IOrderedEnumerable<KeyValuePair<Api.UserFriendEntity.ItemList, float>> sortedList = from a in this._tmpFriendList orderby a.Value ascending select a;
						Debug.Log("Lv: 昇順 昇順 昇順");
						foreach (KeyValuePair<Api.UserFriendEntity.ItemList, float> _possessList in sortedList)
						{
							Debug.Log(_possessList.Key.lv);
							this.ShapingAfterSorting(_possessList.Key);
						}
					}
					//降順
					else if ( ascOrDesc == (int)_ascOrDesc.Desc ) {
						IOrderedEnumerable<KeyValuePair<Api.UserFriendEntity.ItemList, float>> sortedList = from a in this._tmpFriendList orderby a.Value descending select a;
						Debug.Log("Lv: 降順 降順 降順");
						foreach (KeyValuePair<Api.UserFriendEntity.ItemList, float> _possessList in sortedList)
						{
							Debug.Log(_possessList.Key.lv);
							this.ShapingAfterSorting(_possessList.Key);
						}
					}
				}

				else if (sortType == (int)_sortType.LoginDate) {
					//昇順
					if (ascOrDesc == (int)_ascOrDesc.Asc) {
						// login_date_id is compared as a number, not as text. Values "20" and "3"
						// ascend as 3 then 20, where a string order would give "20" first.
						Debug.Log("Login Date: 昇順 昇順 昇順");
						IOrderedEnumerable<KeyValuePair<Api.UserFriendEntity.ItemList, float>> sortedList = from a in this._tmpFriendList orderby a.Value ascending select a;
						foreach (KeyValuePair<Api.UserFriendEntity.ItemList, float> _possessList in sortedList)
						{
							Debug.Log(_possessList.Key.login_date_id);
							this.ShapingAfterSorting(_possessList.Key);
						}
					}
					//降順
					else if ( ascOrDesc == (int)_ascOrDesc.Desc ) {
						Debug.Log("Login Date: 降順 降順 降順");
						IOrderedEnumerable<KeyValuePair<Api.UserFriendEntity.ItemList, float>> sortedList = from a in this._tmpFriendList orderby a.Value descending select a;
						foreach (KeyValuePair<Api.UserFriendEntity.ItemList, float> _possessList in sortedList)
						{
							Debug.Log(_possessList.Key.login_date_id);
							this.ShapingAfterSorting(_possessList.Key);
						}
					}
				}
			}
			else if ( sortTarget == 6 ) {
				// Mirrors the follow and follower branch above but reads _tmpFriendSearchList.
				if (sortType == (int)_sortType.Lv) {
					//昇順
					if (ascOrDesc == (int)_ascOrDesc.Asc) {
						Debug.Log("Lv検索、昇順 昇順 昇順 昇順");
						IOrderedEnumerable<KeyValuePair<Api.UserFriendEntity.ItemList, float>> sortedList = from a in this._tmpFriendSearchList orderby a.Value ascending select a;
						foreach (KeyValuePair<Api.UserFriendEntity.ItemList, float> _possessList in sortedList)
						{
							Debug.Log(_possessList.Key.lv);
							this.ShapingAfterSorting(_possessList.Key);
						}
					}
					//降順
					else if ( ascOrDesc == (int)_ascOrDesc.Desc ) {
						Debug.Log("Lv検索、降順 降順 降順 降順");
						IOrderedEnumerable<KeyValuePair<Api.UserFriendEntity.ItemList, float>> sortedList = from a in this._tmpFriendSearchList orderby a.Value descending select a;
						foreach (KeyValuePair<Api.UserFriendEntity.ItemList, float> _possessList in sortedList)
						{
							Debug.Log(_possessList.Key.lv);
							this.ShapingAfterSorting(_possessList.Key);
						}
					}
				}

				else if (sortType == (int)_sortType.LoginDate) {
					//昇順
					if (ascOrDesc == (int)_ascOrDesc.Asc) {
						Debug.Log("login date検索、昇順 昇順 昇順 昇順");
						IOrderedEnumerable<KeyValuePair<Api.UserFriendEntity.ItemList, float>> sortedList = from a in this._tmpFriendSearchList orderby a.Value ascending select a;
						foreach (KeyValuePair<Api.UserFriendEntity.ItemList, float> _possessList in sortedList)
						{
							Debug.Log(_possessList.Key.login_date_id);
							this.ShapingAfterSorting(_possessList.Key);
						}
					}
					//降順
					else if ( ascOrDesc == (int)_ascOrDesc.Desc ) {
						Debug.Log("login date検索、降順 降順 降順 降順");
						IOrderedEnumerable<KeyValuePair<Api.UserFriendEntity.ItemList, float>> sortedList = from a in this._tmpFriendSearchList orderby a.Value descending select a;
						foreach (KeyValuePair<Api.UserFriendEntity.ItemList, float> _possessList in sortedList)
						{
							Debug.Log(_possessList.Key.login_date_id);
							this.ShapingAfterSorting(_possessList.Key);
						}
					}
				}
			}

			// Search results use the overload without a target. Every other sortTarget goes to the
			// target overload, which rewrites only the follow (3) or follower (4) data.
			if ( sortTarget == 6 ) {
				this.UserLocalDataSet(_friendList);
			}else {
				this.UserLocalDataSet(_friendList, sortTarget);
			}

		}

		/// <summary>
		/// Appends one sorted item, so the order of calls in QuickSort fixes the final order.
		/// </summary>
		private void ShapingAfterSorting(Api.UserFriendEntity.ItemList _tmpItemList)
		{
			_friendList.Add(_tmpItemList);

		}

		/// <summary>
		/// ソートの本体はここを通してやり取りをします。
		/// </summary>
		private void UserLocalDataSet(List<Api.UserFriendEntity.ItemList> _sortedFriendList, int target)
		{
			Api.UserFriendEntity.PageList pageList = new Api.UserFriendEntity.PageList();
			List<Api.UserFriendEntity.PageList> pageListGroups = new List<Api.UserFriendEntity.PageList>();

			Debug.Log(_sortedFriendList.Count + " sorted Friend List Count ");
			Debug.Log(_onePageMax + " page max ");

			// tt is the remainder beyond full pages and witchMax is the number of full pages.
			// Integer division already floors, so FloorToInt changes nothing. For 45 items, tt is
			// 5 and witchMax is 2.
			int tt = _sortedFriendList.Count % _onePageMax;
			int witchMax = Mathf.FloorToInt(_sortedFriendList.Count / _onePageMax);

			Debug.Log(witchMax + " 余剰分の計算。 TT:" + tt);

			int maxMax = 0;
			int pageCount = 0;
			int runReturn = 0;

			//ソートしたリストを分割して１ページ毎に格納します。
			for (int i = 0; i < _sortedFriendList.Count; i++)
			{
				// A page closes when i+1 is a multiple of 20 (i = 19, 39, ...), before item i is
				// added. So the first page holds 19 items and later full pages hold 20. For 45
				// items, page "0" gets items 0-18 and page "1" gets items 19-38.
				if(i > 0 && (i+1) % _onePageMax == 0) {
					pageList.page_no = pageCount.ToString();
					pageListGroups.Add(pageList);

					pageList = new Api.UserFriendEntity.PageList();
					Debug.Log("ここにきている？ここにきている？ここにきている？ここにきている？ここにきている？");
					pageCount ++;

				}
				else {
					// On the last page, runReturn counts the indexes after the final split and
					// first equals tt at the last index, so the page is added once. Because
					// pageList is a reference, the item added after that still lands in it. For 45
					// items, page "2" is added at i = 44 and ends with items 39-44.
					if ( witchMax == pageCount) {
						runReturn++;
						Debug.Log(witchMax + " == " + runReturn + " >= " + tt);
						if ( runReturn >= tt ) {
							Debug.Log("ここは一回のみしか通らない。");
							pageList.page_no = pageCount.ToString();
							pageListGroups.Add(pageList);
						}
					}
				}

				//1ページ分を格納します。
				pageList.item_list.Add(_sortedFriendList[i]);
				maxMax++;

			}
			// When tt is 0, the loop never adds the last page opened by a split, so it is added
			// here. For 40 items that is page "2", holding only item 39.
			if ( tt == 0 && _sortedFriendList.Count > 0 ) {
				pageList.page_no = pageCount.ToString();
				pageListGroups.Add(pageList);
			}
			Debug.Log(pageListGroups.Count + " 生成されたソート配列カウント ");

			// Every UserList in the target list ends up referencing the same pageListGroups
			// object, so a page changed through one is seen through all. The empty lists set by
			// the first loop are replaced by the second.
			if ( target == 3 ) {
				foreach (Api.UserFriendEntity.UserList userList in UserFriendViewManager.UserFriendLocalData.follow_list)
				{
					//ローカルデーターのフォローリストを一度空にします
					userList.page_list = new List<Api.UserFriendEntity.PageList>();
				}
				foreach (Api.UserFriendEntity.UserList userList in UserFriendViewManager.UserFriendLocalData.follow_list)
				{
					//ソートされたページを適応します
					userList.page_list = pageListGroups;
				}
			}
			else if ( target == 4 ) {
				foreach (Api.UserFriendEntity.UserList userList in UserFriendViewManager.UserFriendLocalData.follower_list)
				{
					//ローカルデーターのフォロワーリストを一度空にします
					userList.page_list = new List<Api.UserFriendEntity.PageList>();
				}
				foreach (Api.UserFriendEntity.UserList userList in UserFriendViewManager.UserFriendLocalData.follower_list)
				{
					//ソートされたページを適応します
					userList.page_list = pageListGroups;
				}
			}

			// Logs the follower data whatever the target was.
			foreach (Api.UserFriendEntity.UserList Friend in UserFriendViewManager.UserFriendLocalData.follower_list)
			{
				foreach (Api.UserFriendEntity.PageList tmp in Friend.page_list)
				{
					foreach (Api.UserFriendEntity.ItemList s in tmp.item_list)
					{
						Debug.Log("フォロワー: ■ s.user_id " + s.user_id + " ■ s.lv " + s.lv + " ■ s.login_date_id => " + s.login_date_id);
					}
				}
			}
		}

		/// <summary>
		/// Pages the sorted search results into search_list. Unlike the target overload, pages
		/// split at i = 20, 40, ..., so every page except the last holds exactly 20 items.
		/// </summary>
		private void UserLocalDataSet(List<Api.UserFriendEntity.ItemList> _sortedFriendList)
		{
			Api.UserFriendEntity.PageList pageList = new Api.UserFriendEntity.PageList();
			List<Api.UserFriendEntity.PageList> pageListGroups = new List<Api.UserFriendEntity.PageList>();

			Debug.Log(_sortedFriendList.Count + " sorted Friend List Count ");
			Debug.Log(_onePageMax + " page max ");

			int tt = _sortedFriendList.Count % _onePageMax;
			int _witchMax = Mathf.FloorToInt(_sortedFriendList.Count / _onePageMax);

			Debug.Log(_witchMax + " 余剰分の計算。 TT:" + tt);

			int maxMax = 0;
			int pageCount = 0;
			int runReturn = 0;

			//ソートしたリストを分割して１ページ毎に格納します。
			for (int i = 0; i < _sortedFriendList.Count; i++)
			{
				if(i > 0 && i % _onePageMax == 0) {
					pageList.page_no = pageCount.ToString();
					pageListGroups.Add(pageList);

					pageList = new Api.UserFriendEntity.PageList();
					pageCount ++;
					Debug.Log(pageCount + " 加算されているか確認。 ");

				}
				else {
					Debug.Log(_witchMax + "==" + pageCount);
					// On the last page, runReturn plus pageCount is compared with tt, and the
					// Contains check stops a second add of the current page. For 45 items: tt is
					// 5, the splits at i = 20 and 40 set pageCount to 2, and the sum reaches 5 at
					// i = 43. Page "2" is added then and ends with items 40-44.
					if ( _witchMax == pageCount) {
						runReturn ++;
						Debug.Log(_witchMax + " == " + (runReturn+pageCount) + " >= " + tt);
						if ( runReturn+pageCount >= tt && !pageListGroups.Contains(pageList) ) {
							Debug.Log("ここは一回のみしか通らない。");
							pageList.page_no = pageCount.ToString();
							pageListGroups.Add(pageList);
						}
					}
				}
				//1ページ分を格納します。
				pageList.item_list.Add(_sortedFriendList[i]);
				maxMax++;

			}

			// For a multiple of 20, pageCount never reaches witchMax inside the loop, so the final
			// page is added here. 20 items give a single page "0".
			if ( tt == 0 && _sortedFriendList.Count > 0 ) {
				pageList.page_no = pageCount.ToString();
				pageListGroups.Add(pageList);
			}

			//ローカルデーターの検索リストを一度空にします
			foreach (Api.UserFriendEntity.UserList userList in ButtonManager.FriendButtonManager.UserSearchLocalData.search_list)
			{
				userList.page_list = new List<Api.UserFriendEntity.PageList>();
			}

			foreach (Api.UserFriendEntity.UserList userList in ButtonManager.FriendButtonManager.UserSearchLocalData.search_list)
			{
				//ソートされたページを適応します
				userList.page_list = pageListGroups;
			}

			foreach (Api.UserFriendEntity.UserList Friend in ButtonManager.FriendButtonManager.UserSearchLocalData.search_list)
			{
				foreach (Api.UserFriendEntity.PageList tmp in Friend.page_list)
				{
					foreach (Api.UserFriendEntity.ItemList s in tmp.item_list)
					{
						Debug.Log("フォロー: ■ s.user_id " + s.user_id + " ■ s.lv " + s.lv + " ■ s.login_date_id => " + s.login_date_id);
					}
				}
			}

		}
	}
}
