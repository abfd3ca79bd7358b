/*
 * Shows the accessories picked for sale as a row of icon slots, with their prices and a total,
 * inside a common popup. Init copies the selected ids held by AccessarySell into an index-keyed
 * dictionary, then shows one child slot of the list object per entry and hides the rest. The OK
 * and NG buttons both turn the base UICamera back on and destroy the common popup.
 */
namespace ViewLogic
{
    using UnityEngine;
    using System.Collections.Generic;

    public class AccsesarySellConfirm : SingletonMonoBehaviourFast<AccsesarySellConfirm>
    {
        [SerializeField]
        private GameObject _accesarySellList;
        [SerializeField]
        private GameObject _nguiBaseUICamera;
        [SerializeField]
        private GameObject _totalSellLabel;

        /// <summary>
        /// Maps a 0-based position, in the enumeration order of
        /// AccessarySell.Instance._userAccessoryIds, to that accessory's info. ListToDictionary
        /// rebuilds it on every Init.
        /// </summary>
        private Dictionary<int, Api.UserStatusEntity.AccessoryInfo> _sellCtlAccessoryInfo = new Dictionary<int, Api.UserStatusEntity.AccessoryInfo>();
        void Update()
        {
            //レイヤー管理
            Helper.LayerManager.SetAllLayerChange(transform, LayerMask.NameToLayer("UI"));
        }

        /// <summary>
        /// 売却用データを書き換える
        /// </summary>
        public void Init()
        {
            ListToDictionary();

            // Every slot is hidden first, so slots left over from an earlier, longer selection do
            // not stay visible.
            for (int j = 0; j < _accesarySellList.transform.childCount; j++)
            {
                @_accesarySellList.transform.GetChild(j).gameObject.SetActive(false);
            }

            //売却候補になっているアクセサリー
            int i = 0;
            // i and n advance together, so slot n shows dictionary entry n. For example, three
            // selected accessories and five slots show slots 0 to 2 and hide 3 and 4. Selections
            // beyond the slot count are not shown.
            for (int n = 0; n < _accesarySellList.transform.childCount; n++)
            {
                int spriteId = 362;
                if (_sellCtlAccessoryInfo.ContainsKey(i))
                {
                    @_accesarySellList.transform.GetChild(n).gameObject.SetActive(true);
                    UITexture uitex = _accesarySellList.transform.GetChild(n).GetComponent<UITexture>();
                    Texture2D acTex = Helper.ContentsHandler.UnitTextueMaterial(_sellCtlAccessoryInfo[i].accessory_id, spriteId.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, 55, 55, 0, _sellCtlAccessoryInfo[i].image_id);
                    uitex.mainTexture = acTex;
                    _accesarySellList.transform.GetChild(n).name = _sellCtlAccessoryInfo[i].user_accessory_id;
                    // Each slot must have a UILabel two levels down, under its first child, to
                    // receive the price.
                    _accesarySellList.transform.GetChild(n).GetChild(0).GetChild(0).GetComponent<UILabel>().text = _sellCtlAccessoryInfo[i].gold;
                }
                else
                {
                    _accesarySellList.transform.GetChild(n).gameObject.SetActive(false);
                }
                i++;
            }

            if (_totalSellLabel != null)
            {
                // The total comes from AccessarySell rather than being summed from the shown
                // slots.
                _totalSellLabel.GetComponent<UILabel>().text = AccessarySell.Instance.GetTotalSellValue();
            }
        }


        public void ConfirmDataReset()
        {
        }

        /// <summary>
        /// OKボタン（売却）
        /// </summary>
        public void AccsesaryOkButton()
        {

            // OK only runs the NG close path; this method does nothing else.
            AccsesaryNgButton();

        }

        /// <summary>
        /// NGボタン（閉じる）
        /// </summary>
        public void AccsesaryNgButton()
        {

            // If the camera reference is unset, an error is logged, but the popup is still
            // destroyed below.
            if (_nguiBaseUICamera != null)
            {
                _nguiBaseUICamera.GetComponent<UICamera>().enabled = true;
            }
            else
            {
                Debug.LogError("コンポーネントが外れています。");
            }

            //共通ポップアップ消去
            Helper.NguiPopupHelper npPh = new Helper.NguiPopupHelper();
            npPh.CommonPopUpDestroy();

        }

        private void ListToDictionary()
        {
            // Clearing first matters because Dictionary.Add throws on a key that already exists,
            // which would happen on a second Init.
            _sellCtlAccessoryInfo.Clear();

            int counter = 0;
            
            foreach (var item in AccessarySell.Instance._userAccessoryIds)
            {
                _sellCtlAccessoryInfo.Add(counter, AccessaryModel.Instance.GetAccssoryInfoByUserAccessoryId(item.Key));
                counter++;
            }
        }
    }

}
