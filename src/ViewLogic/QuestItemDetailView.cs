/*
 * Fills the item detail dialog for one selected id, in one of three layouts chosen by the
 * QuestMyItemListView singleton's _tabType: 2 for items, 1 for sellable materials, 3 for special
 * materials. Data comes from MainQuestViewManager.UserQuestLocalData.item_info through the three
 * lookup helpers. For materials, UpdateCount changes the sell quantity shown in _sellCount, clamps
 * it to _maxSellCount, and refreshes the total price and the sell button. While _pressFlag is set,
 * FixedUpdate repeats that call at increasing speed, using _longPressCount as the step.
 */
using UnityEngine;
using Helper;
using static Api.ItemInfoEntity;

namespace ViewLogic
{
    #region "UserItemView, UserItem, ItemDetail - アイテム系ダイアログ"
    //UserItemListView背景
	//ユーザ所有アイテム一覧ベースビューマネージャー
	
	//MainQuestViewManagerは全体制御クラスになる
	public class QuestItemDetailView : SingletonMonoBehaviourFast<QuestItemDetailView>
	{
		[SerializeField]
		private GameObject	_materialGroup;
        [SerializeField]
		private GameObject	_itemGroup;
        [SerializeField]
        private GameObject	_itemName;
        [SerializeField]
        private GameObject	_itemDescripton;
        [SerializeField]
        private GameObject	_itemTexture;
        [SerializeField]
		private GameObject	_itemCount;
        [SerializeField]
		private GameObject	_price;
        [SerializeField]
		private GameObject	_priceTotal;
        [SerializeField]
		private GameObject	_sellCount;
        [SerializeField]
		private GameObject	_itemUseButton;
        [SerializeField]
		private GameObject	_sellButton;
        [SerializeField]
		private GameObject	_sellButtonLabel;
		
		/// <summary>
		/// Id of the entry shown by the last Init; UpdateCount uses it to look up the unit price.
		/// </summary>
		public static string	_itemId;
		/// <summary>
		/// Signed step that FixedUpdate passes to UpdateCount on each repeat.
		/// </summary>
		public static int		_longPressCount;
		/// <summary>
		/// While true, FixedUpdate keeps applying _longPressCount, and Init clears it; being public
		/// static, any code can start or stop the repeat.
		/// </summary>
		public static bool		_pressFlag;
        public static float		_waitTime;
		/// <summary>
		/// Number of fixed steps held so far, used to thin out the repeats.
		/// </summary>
		public static int		_updateLoop;

		/// <summary>
		/// Upper limit for the sell quantity: Init restores 9999, and the material tab lowers it to
		/// the owned count, or to 0 when the price is 0.
		/// </summary>
		public static int		_maxSellCount = 9999;

        public GameObject GetSellCount()
        {
            return _sellCount;
        }

		/// <summary>
		/// The repeat rate grows with hold time because _waitTime gains 0.1 per fixed step. About
		/// the first ten steps do nothing, then the count changes every third step until 8, every
		/// second step until 15, and every step after that. Example: at _updateLoop 12 (_waitTime
		/// about 1.2) it fires, at 13 and 14 it does not.
		/// </summary>
		void FixedUpdate()
		{
		    if(_pressFlag)
            {
                _waitTime   += 0.1f;
			    _updateLoop	+= 1;
                
                if(1f <= _waitTime && _waitTime < 8f)
                {
                    if(_updateLoop % 3 == 0)
                    {
                        UpdateCount(_longPressCount);
                    }
                }
                else if(8f <= _waitTime && _waitTime < 15f)
                {
                    if(_updateLoop % 2 == 0)
                    {
                        UpdateCount(_longPressCount);
                    }
                }
                else if(15f <= _waitTime)
                {
                    UpdateCount(_longPressCount);
                }
			}
		}
		
		//ビュー構築 
		public void Init(string itemId)
		{
			// Stops any long-press repeat left over from the previously shown entry.
			_pressFlag	= false;
			
			_itemId     = itemId;
			
			_maxSellCount	= 9999;

            if(SingletonMonoBehaviourFast<QuestMyItemListView>.Instance._tabType == 2)
            {
				_materialGroup.SetActive(false);

                // The count arrives as a string and is parsed here; "{0:#,0}" then groups
                // thousands, so 12345 shows as "12,345個".
                int _itemCountText  = int.Parse(GetItemData(itemId).item_count);
                
                _itemName.GetComponent<UILabel>().text              = GetItemData(itemId).name;
                _itemCount.GetComponent<UILabel>().text             = string.Format("{0:#,0}個", _itemCountText);
                
                _itemDescripton.GetComponent<UILabel>().text        = GetItemData(itemId).description;
                
                //アイテム表示
                int _textSmallSize	= 363;
				// If the texture lookup returns null, the texture of the previously shown entry
				// stays in place.
				var _itemTex		= ContentsHandler.UnitTextueMaterial(GetItemData(itemId).item_id, _textSmallSize.ToString(), MainQuestViewManager.UserQuestLocalData.contents_list, 90, 90, 0, string.Empty);
                //アイテム表示
                if(_itemTex != null)
                {
                	_itemTexture.GetComponent<UITexture>().mainTexture = _itemTex;
                }

                //開封ボタン制御
                if(GetItemData(itemId).display_flag == "1")
                {
                	_itemUseButton.SetActive(true);
                    
                    // The use button appears only when display_flag is "1", and it is disabled
                    // (collider off, gray) when none are owned.
                    if(_itemCountText <= 0)
                    {
                        _itemUseButton.GetComponent<BoxCollider2D>().enabled	= false;
                        _itemUseButton.GetComponent<UISprite>().color			= Color.gray;
                    }
                    else
                    {
                        _itemUseButton.GetComponent<BoxCollider2D>().enabled	= true;
                        _itemUseButton.GetComponent<UISprite>().color			= Color.white;
                    }
                }
                else
                {
                    _itemUseButton.SetActive(false);
                }

				_itemGroup.SetActive(true);
            }
            else if(SingletonMonoBehaviourFast<QuestMyItemListView>.Instance._tabType == 1)
            {
				_itemGroup.SetActive(false);

				//アイテム売却個数取得ロジック
                int _materialCount  = int.Parse(GetMaterialData(itemId).material_count);
                
                //売却最大数取得
                _maxSellCount   = _materialCount;
                
                //表示情報の演算
                _itemName.GetComponent<UILabel>().text      =  GetMaterialData(itemId).name;
                _itemCount.GetComponent<UILabel>().text     =  string.Format("{0:#,0}個", _materialCount);
                
                // Shows the unit price and an initial total of 0G; the sell count label starts at
                // "0000", which UpdateCount later parses back.
                _price.GetComponent<UILabel>().text         =  string.Format("{0:#,0}G", int.Parse(GetMaterialData(itemId).gold));    // 値段              
                _priceTotal.GetComponent<UILabel>().text    =  string.Format("{0:#,0}G", 0); // 合計金額
                _sellCount.GetComponent<UILabel>().text     = string.Format("{0:0000}", 0);
                
                //アイテム表示
                int _textSmallSize	= 363;
				var _itemTex		= ContentsHandler.UnitTextueMaterial(GetMaterialData(itemId).material_id, _textSmallSize.ToString(), MainQuestViewManager.UserQuestLocalData.contents_list, 90, 90, 0, string.Empty);
                //アイテム表示
                if(_itemTex != null)
                {
                	_itemTexture.GetComponent<UITexture>().mainTexture = _itemTex;
                }
                
				//-売却ボタンの情報更新（個数）-//
                //デフォルトは売却不可にしておく
                _sellButton.GetComponent<BoxCollider2D>().enabled	= false;
                // The sell button starts disabled; UpdateCount enables it once the quantity rises
                // above zero.
                _sellButton.GetComponent<UISprite>().color			= Color.gray;
                
                //値段が0のものは売却できない
                if(int.Parse(GetMaterialData(itemId).gold) == 0)
                {
                    // A zero price sets the cap to 0, so UpdateCount always clamps the quantity to
                    // 0 and the button never enables.
                    _maxSellCount	= 0;
                    
                    _sellButtonLabel.GetComponent<UILabel>().text	= "売却不可";
                }
                else
                {
                    _sellButtonLabel.GetComponent<UILabel>().text	= "売却";
                }

                _materialGroup.SetActive(true);
            }
            else if(SingletonMonoBehaviourFast<QuestMyItemListView>.Instance._tabType == 3)
            {
				_materialGroup.SetActive(false);

                // Special entries use the MaterialList shape from special_list and display like
                // items, but never offer the use button.
                int _itemCountText  = int.Parse(GetSpecialData(itemId).material_count);
                
                _itemName.GetComponent<UILabel>().text              = GetSpecialData(itemId).name;
                _itemCount.GetComponent<UILabel>().text             = string.Format("{0:#,0}個", _itemCountText);
                
                _itemDescripton.GetComponent<UILabel>().text        = GetSpecialData(itemId).description;
                
                //アイテム表示
                int _textSmallSize	= 363;
				var _itemTex		= ContentsHandler.UnitTextueMaterial(GetSpecialData(itemId).material_id, _textSmallSize.ToString(), MainQuestViewManager.UserQuestLocalData.contents_list, 90, 90, 0, string.Empty);
                //アイテム表示
                if(_itemTex != null)
                {
                	_itemTexture.GetComponent<UITexture>().mainTexture = _itemTex;
                }

                //開封ボタン制御
                    _itemUseButton.SetActive(false);

				_itemGroup.SetActive(true);
            }
		}
		
		/// <summary>
		/// Adds sellCount (possibly negative) to the quantity parsed from the label and clamps the
		/// result to 0.._maxSellCount. It then updates the button state and writes total = unit
		/// price × quantity. Example: price 50, 3 owned, label "0002", step +5 gives 7, clamped to
		/// 3, so the labels become "150G" and "0003".
		/// </summary>
		public void UpdateCount(int sellCount)
		{
			//売却個数はint型／としても多分問題はない／未使用エリアに当たっても値が0で帰ってくるので安全
			int _sellCountText      = int.Parse(_sellCount.GetComponent<UILabel>().text);
			
			int _targetNumber       = _sellCountText + sellCount;
            
            //０個以下売却対象は選択できない
            if(_targetNumber < 0)
            {
                _targetNumber	= 0;
            }
            else if(_maxSellCount < _targetNumber)	//所有個数よりも多い場合はカウントを増やさない
            {
                _targetNumber	= _maxSellCount;
            }
            
            ///--売却ボタンの情報更新（個数）
            
            //売却対象が０個
            if(_targetNumber == 0)
            {
                //売却ボタンを受付不可にする
                if(	_sellButton.GetComponent<BoxCollider2D>().enabled)
                {
                    _sellButton.GetComponent<BoxCollider2D>().enabled	= false;
                    _sellButton.GetComponent<UISprite>().color			= Color.gray;
                }
            }
            else
            {
                //売却ボタンを受付可能にする
                if(	_sellButton.GetComponent<BoxCollider2D>().enabled == false)
                {
                    _sellButton.GetComponent<BoxCollider2D>().enabled	= true;
                    _sellButton.GetComponent<UISprite>().color			= Color.white;
                }
            }
			// The price always comes from material data, whichever tab is open.
			int _calcGold   = int.Parse(GetMaterialData(_itemId).gold);
			_priceTotal.GetComponent<UILabel>().text    = string.Format("{0:#,0}G", _calcGold * _targetNumber);
			_sellCount.GetComponent<UILabel>().text     = string.Format("{0:0000}", _targetNumber);
		}

		//以下はロジック
		
		Api.ItemInfoEntity.ItemList GetItemData(string itemId)
		{
			// When no entry matches, a freshly constructed ItemList is returned instead of null.
			Api.ItemInfoEntity.ItemList _parameterItemInfoEntityItemDetailItemList		= new Api.ItemInfoEntity.ItemList();
			
			foreach(var _item in MainQuestViewManager.UserQuestLocalData.item_info)
			{
				foreach(var _itemList in _item.item_list)
				{
					if(_itemList.item_id == itemId)
					{
						_parameterItemInfoEntityItemDetailItemList	= _itemList;
						// break exits only the inner loop, so the last match across all item_info
						// groups wins; the same holds for the two lookups below.
						break;
					}
				}
			}
			
			return _parameterItemInfoEntityItemDetailItemList;
		}
		
		Api.ItemInfoEntity.MaterialList GetMaterialData(string itemId)
		{
			// Searches material_list and falls back to a new empty MaterialList when nothing
			// matches.
			Api.ItemInfoEntity.MaterialList _parameterItemInfoEntityItemDetailMaterialList	= new Api.ItemInfoEntity.MaterialList();
			
			foreach(var _item in MainQuestViewManager.UserQuestLocalData.item_info)
			{
				foreach(var _itemList in _item.material_list)
				{
					if(_itemList.material_id == itemId)
					{
						_parameterItemInfoEntityItemDetailMaterialList	= _itemList;
						break;
					}
				}
			}
			
			return _parameterItemInfoEntityItemDetailMaterialList;
		}

		Api.ItemInfoEntity.MaterialList GetSpecialData(string itemId)
		{
			// Same lookup as GetMaterialData, but over special_list.
			Api.ItemInfoEntity.MaterialList _parameterItemInfoEntityItemDetailMaterialList	= new Api.ItemInfoEntity.MaterialList();
			
			foreach(var _item in MainQuestViewManager.UserQuestLocalData.item_info)
			{
				foreach(var _itemList in _item.special_list)
				{
					if(_itemList.material_id == itemId)
					{
						_parameterItemInfoEntityItemDetailMaterialList	= _itemList;
						break;
					}
				}
			}
			
			return _parameterItemInfoEntityItemDetailMaterialList;
		}
	}
	#endregion "ユーザアイテム一覧 ビュ 表示・非表示系"
}
