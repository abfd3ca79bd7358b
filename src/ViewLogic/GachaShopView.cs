/*
 * Builds the gacha shop list for the active tab and animates the rows in. Tab state lives in the
 * static _shopType (1 orb purchases, 2 shop items, 3 soul conversion), so it is shared across
 * instances. Tab buttons change it and call Init. Init destroys existing rows, instantiates one
 * panel prefab per record from GachaViewManager.UserGachaLocalData, fills it through
 * GachaShopItemView and starts a staggered slide tween. CancelButton clears the rows and resets
 * the tab without rebuilding.
 */
using UnityEngine;
using static Api.GachaEntity;
using static Api.InAppPurchaseEntity;

/// <summary>
/// ガチャショップ画面の表示処理を担当します。
/// </summary>
namespace ViewLogic {
    public class GachaShopView : SingletonMonoBehaviourFast<GachaShopView> {
        #region Unity Inspector Configurables
        [SerializeField]
        UIScrollView _scrollViewPanel;

        [SerializeField]
        GameObject _parentObj;

        [SerializeField]
        GameObject _netLoadingObj;

        [SerializeField]
        GameObject _loadingColiderObj;

        [SerializeField]
        GameObject _paymentPopupObj;


        public GachaShopItemDescriptionView _itemDescriptopn;
        #endregion

        /// <summary>
        /// Row counter for the current build; it drives both the stagger delay and the row's target
        /// height.
        /// </summary>
        private float _i = 1;
        public static int _shopType = 0;
        /// <summary>
        /// Reset to 0 on every Init, so target heights are measured from the grid origin.
        /// </summary>
        private static float _gridHeight = 0;
        /// <summary>
        /// The stagger delay for row n is n divided by this, e.g. row 3 gives 3 / 8.5 ≈ 0.35
        /// seconds.
        /// </summary>
        public float _adustAnimationModal = 8.5f;


        public void Init() {
            // Old rows are destroyed first; Destroy takes effect at the end of the frame, so they
            // still exist while the new rows are created.
            TransformChildDestroy();
            _gridHeight = 0;
            _i = 0;
            if (_scrollViewPanel != null && _scrollViewPanel.GetComponent<SpringPanel>() != null) {
                _scrollViewPanel.GetComponent<SpringPanel>().enabled = true;
            }
            // A tab never set (0) defaults to the orb purchase tab; any value other than 1, 2 or 3
            // builds no rows.
            if (_shopType == 0) {
                _shopType = 1;
            }
            if (GachaViewManager.UserGachaLocalData != null) {
                if (_shopType == 2) {
                    if (GachaViewManager.UserGachaLocalData.shop_list.Count > 0) {
                        foreach (var shop in GachaViewManager.UserGachaLocalData.shop_list) {
                            // Each row is a fresh instance of the shared panel prefab loaded from
                            // Resources, named after its shop id, parented under the grid and
                            // filled by the shop item overload.
                            var panelObj = Instantiate(Resources.Load("Prefab/ScrollView/62_ShopPanel"), Vector3.zero, Quaternion.identity) as GameObject;
                            panelObj.name = shop.shop_id;
                            var trans = panelObj.transform;
                            trans.parent = _parentObj.transform;
                            trans.localScale = new Vector3(1f, 1f, 1f);
                            trans.position = new Vector3(1f, 1f, 1f);
                            panelObj.GetComponent<GachaShopItemView>().Init(shop, GachaViewManager.UserGachaLocalData.contents_list);

                            //アニメーションの実装
                            var newDelayTime = _i / _adustAnimationModal;
                            // Item rows are spaced by cellHeight + 10: with cellHeight 100, row 2
                            // targets 0 - 110 × 2 = -220. The other tabs use cellHeight alone.
                            var newHeight = _gridHeight - ((_parentObj.GetComponent<UIGrid>().cellHeight + 10) * _i);
                            if (_i == 0) {
                                newHeight = 0;
                            }
                            TweenPositionMove(panelObj, delayTime: newDelayTime, gridHeight: newHeight);
                            _i += 1;
                        }
                    }
                    else {
                        Debug.LogError("データがない！！");
                    }
                }
                else if (_shopType == 3) {
                    //ソウル変換
                    if (GachaViewManager.UserGachaLocalData.convert_list.Count > 0) {
                        foreach (var convert in GachaViewManager.UserGachaLocalData.convert_list) {
                            var panelObj = Instantiate(Resources.Load("Prefab/ScrollView/62_ShopPanel"), Vector3.zero, Quaternion.identity) as GameObject;
                            panelObj.name = convert.shop_id;
                            var trans = panelObj.transform;
                            trans.parent = _parentObj.transform;
                            trans.localScale = new Vector3(1f, 1f, 1f);
                            trans.position = new Vector3(1f, 1f, 1f);
                            panelObj.GetComponent<GachaShopItemView>().Init(convert, GachaViewManager.UserGachaLocalData.contents_list);

                            //アニメーションの実装
                            var newDelayTime = _i / _adustAnimationModal;
                            // Conversion rows use plain cellHeight spacing, e.g. row 2 targets
                            // -200 with cellHeight 100.
                            var newHeight = _gridHeight - (_parentObj.GetComponent<UIGrid>().cellHeight * _i);
                            if (_i == 0) {
                                newHeight = 0;
                            }
                            TweenPositionMove(panelObj, delayTime: newDelayTime, gridHeight: newHeight);
                            _i += 1;
                        }
                    }
                    else {
                        Debug.LogError("データがない！！");
                    }
                }
                else if (_shopType == 1) {
                    //オーブ
                    if (GachaViewManager.UserGachaLocalData.payment_list.Count > 0) {
                        // The orb tab also wires the network loading indicator. If the root
                        // /EnvLoading object exists, its second child goes to the shop button, and
                        // the collider goes to NetLoadingView.
                        var envLoading = GameObject.Find("/EnvLoading");

                        if (envLoading != null) {
                            _netLoadingObj = envLoading.transform.GetChild(1).gameObject;
                            NetLoadingView.coliderObj = _loadingColiderObj;
                            ButtonManager.ShopButton.netLoading = _netLoadingObj;
                        }

                        foreach (var payment in GachaViewManager.UserGachaLocalData.payment_list) {
                            var panelObj = Instantiate(Resources.Load("Prefab/ScrollView/62_ShopPanel"), Vector3.zero, Quaternion.identity) as GameObject;
                            // Orb rows are named by payment_id instead of shop_id.
                            panelObj.name = payment.payment_id;
                            var trans = panelObj.transform;
                            trans.parent = _parentObj.transform;
                            trans.localScale = new Vector3(1f, 1f, 1f);
                            trans.position = new Vector3(1f, 1f, 1f);
                            panelObj.GetComponent<GachaShopItemView>().Init(payment, GachaViewManager.UserGachaLocalData.contents_list);

                            //アニメーションの実装
                            var newDelayTime = _i / _adustAnimationModal;
                            var newHeight = _gridHeight - (_parentObj.GetComponent<UIGrid>().cellHeight * _i);
                            if (_i == 0) {
                                newHeight = 0;
                            }
                            TweenPositionMove(panelObj, delayTime: newDelayTime, gridHeight: newHeight);
                            _i += 1;
                        }
                    }
                    else {
                        Debug.LogError("データがない！！");
                    }
                }
            }
            else {
                Debug.LogError("データが取得できてないよー");
            }
        }

        /// <summary>
        /// アイテムタブボタンを押した場合
        /// </summary>
        public void ItemButton() {
            Debug.Log(" アイテムボタンを押した場合の処理 ");
            // Tab buttons play the switch sound and rebuild only when the tab actually changes;
            // pressing the active tab does nothing.
            if (_shopType != 2) {
                CriSoundManager.sePlayCue(9105);
                _shopType = 2;
                Init();
            }
        }

        /// <summary>
        /// ソウル変換タブボタンを押した場合
        /// </summary>
        public void SoulChangeButton() {
            Debug.Log("ソウル変換ボタンを押した場合の処理");
            if (_shopType != 3) {
                CriSoundManager.sePlayCue(9105);
                _shopType = 3;
                Init();
            }
        }
        /// <summary>
        /// オーブ課金タブボタンを押した場合
        /// </summary>
        public void OrbButton() {
            Debug.Log(" オーブボタンを押した場合の処理 ");
            if (_shopType != 1) {
                CriSoundManager.sePlayCue(9105);
                _shopType = 1;
                Init();
            }
        }

        /// <summary>
        /// キャンセルボタンを押した場合
        /// </summary>
        public void CancelButton() {
            // Clears the list without rebuilding and leaves the item tab selected for the next
            // Init.
            CriSoundManager.sePlayCue(9104);
            TransformChildDestroy();
            _shopType = 2;
        }

        #region PrivateMethods
        private void TransformChildDestroy() {
            // Because Destroy is deferred to the end of the frame, childCount stays constant and
            // the index loop reaches every child.
            if (_parentObj.transform.childCount > 0) {
                for (int i = 0; i < _parentObj.transform.childCount; i++) {
                    GameObject.Destroy(_parentObj.transform.GetChild(index: i).gameObject);
                }
            }
        }

        //プログラムでアニメーション挙動追加。
        private void TweenPositionMove(GameObject targetG, float delayTime, float gridHeight) {
            // A row whose prefab lacks a TweenPosition stays where it was placed.
            var tw = targetG.GetComponent<TweenPosition>();
            if (tw == null) {
                return;
            }
            // The starting x is a tenth of the current local x, so the row slides horizontally to
            // x 0 at its fixed target height.
            tw.from = new Vector3(targetG.transform.localPosition.x / 10, gridHeight, 0);
            tw.to = new Vector3(0, gridHeight, 0);
            tw.value = new Vector3(targetG.transform.localPosition.x / 10, gridHeight, 0);
            tw.delay = delayTime;
            // Begin starts a 0.5-second tween on the row towards (0, gridHeight, 0).
            TweenPosition.Begin(targetG, 0.5f, position: new Vector3(0, gridHeight, 0));
        }
        #endregion
    }
}
