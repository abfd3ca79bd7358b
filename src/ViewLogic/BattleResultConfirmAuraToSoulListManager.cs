/*
 * Shows a popup that lists the auras to be converted to soul after a battle, and drives that
 * conversion request. Init clears earlier rows, resets the scroll panel, collects the equipped and
 * stocked auras other than the one selected in UserAuraEquipmentApplication, and in the
 * "04_Battle" scene spawns one sliding panel per aura. OK either sends the request, polling it in
 * a coroutine that blocks input behind a loading object, or goes straight to the aura show list.
 * Cancel returns to the get-aura list. Close slides the popup out, and Update hides it two seconds
 * later.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Api;
using Helper;

namespace ViewLogic
{
    /// <summary>
    /// バトルリザルトで表示されたオーラリストを削除するポップアップ管理スクリプト
    /// </summary>
    public class BattleResultConfirmAuraToSoulListManager : SingletonMonoBehaviourFast<BattleResultConfirmAuraToSoulListManager> {

        /// <summary>
        /// 表示されるリストの親オブジェクト
        /// </summary>
        [SerializeField]
        private GameObject _itemListParentObject = null;

        /// <summary>
        /// ポップアップのメインオブジェクト
        /// </summary>
        [SerializeField]
        private GameObject _MainObject = null;

        /// <summary>
        /// エクイップメントリスト
        /// </summary>
        [SerializeField]
        private GameObject _equipmentList = null;

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        [SerializeField]
        private GameObject _cancelButton = null;

        /// <summary>
        /// オーケイボタン
        /// </summary>
        [SerializeField]
        private GameObject _okButton = null;

        /// <summary>
        /// リストの中身
        /// </summary>
        private List<GameObject> _ItemList = new List<GameObject>();

        /// <summary>
        /// 表示オブジェクトを閉じるフラグ
        /// </summary>
        private bool _closeObjectFlag = false;

        /// <summary>
        /// 表示オブジェクトを閉じるまで時間
        /// </summary>
        private float _closeTime = 0.0f;

        /// <summary>
        /// キャンセルをするかフラグ
        /// </summary>
        private bool _cancelFlag = false;

        /// <summary>
        /// 初期化系
        /// </summary>
        private void Start() {
            // The grid stays off until Init has spawned the rows and started their tweens; Init
            // turns it back on at the end.
            _itemListParentObject.GetComponent<UIGrid>().enabled = false;
        }

        /// <summary>
        /// 定周期処理
        /// </summary>
        private void Update() {

            // 閉じるタイマー
            if (_closeObjectFlag == true && _MainObject.activeSelf == true) {
                // The timer runs only after Close has set the flag and only while the popup is
                // still active.
                _closeTime += Time.deltaTime;
                if (_closeTime > 2.0f) {
                    _closeObjectFlag = false;
                    _MainObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 初期化する
        /// </summary>
        /// <param name="cancelFlag">キャンセルボタンをアクティブにするか</param>
        public bool Init( bool cancelFlag = true) {

            // リストをクリアして初期化
            foreach (var item in _ItemList) {
                // Rows from an earlier Init are destroyed so that reopening the popup does not
                // stack duplicate panels.
                Destroy(item);
            }
            _ItemList.Clear();
            // These steps put the scroll view back at its starting position, so a reopened list
            // does not keep the previous scroll.
            _equipmentList.GetComponent<SpringPanel>().target = new Vector3(0.0f, 0.0f, 0.0f);
            _equipmentList.GetComponent<SpringPanel>().enabled = true;
            _equipmentList.GetComponent<UIScrollView>().SetDragAmount(0, 0, false);
            _equipmentList.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            _equipmentList.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, -30.9f);
           
            // 選択ボタンのスイッチ操作
            _cancelButton.SetActive(cancelFlag);
            _cancelFlag = cancelFlag;
            // With Cancel hidden, OK is moved to x = 0 so it sits alone in the middle.
            if (cancelFlag == false) {
                Vector3 pos = _okButton.transform.localPosition;
                pos.x = 0.0f;
                _okButton.transform.localPosition = pos;
            }
            _MainObject.SetActive(true);

            // Resetting the timer and flag stops a Close still pending from an earlier showing
            // from hiding this new popup.
            _closeTime = 0.0f;
            _closeObjectFlag = false;

            // 大本のオブジェクトの移動
            TweenPositionMove(_MainObject, 0.1f, 0.0f);

            // 変換するオーラが入った装備リストを取得
            List<AuraEntity.AuraInfo> auraList = new List<AuraEntity.AuraInfo>();
            // When no aura is selected, the list stays empty and no rows are created.
            if (UserAuraEquipmentApplication._selectEquipmentUserAura != null) {
                foreach (var item in QuestDungeonEndApplication._localData.user_aura_info.eq_info) {
                    // The equipped list is read only up to the first entry whose aura_id is "0";
                    // entries after it are never added.
                    if (item.aura_id == "0") {
                        break;
                    }
                    // The selected aura is left out of both lists.
                    if (UserAuraEquipmentApplication._selectEquipmentUserAura.user_aura_id != item.user_aura_id) {
                        auraList.Add(item);
                    }
                }

                // 変換するオーラが入ったストック済みオーラリストを取得
                foreach (var item in QuestDungeonEndApplication._localData.user_aura_info.aura_list) {
                    if (UserAuraEquipmentApplication._selectEquipmentUserAura.user_aura_id != item.user_aura_id) {
                        auraList.Add(item);
                    }
                }
            }

            // 表示されている可能性のあるプレファブを削除する
            _itemListParentObject.GetComponent<UIGrid>().enabled = false;

            // リザルトでの使用
            if (Application.loadedLevelName == "04_Battle") {

                // リストを作る
                float gridHeight = 130.0f;
                foreach (var item in auraList) {

                    // クリエイトする
                    GameObject resObj;
                    resObj	= Instantiate(Resources.Load("Prefab/UseBasePrefab/AuraChangeToSoulOneInformationPanel")) as GameObject;
                    resObj.GetComponent<BattleResultChangeAuraToSoulPanel>().Init(item);
                    resObj.transform.parent			= _itemListParentObject.transform;
                    resObj.transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
                    // Each row starts at y = 500 until its tween moves it into place.
                    resObj.transform.localPosition	= new Vector3(0.0f, 500.0f, 0.0f);

                    // 移動
                    gridHeight = gridHeight - (70.0f);
                    // Each row's delay and height come from how many rows already exist: the first
                    // gets delay 0 and y = 80, the second 0.2 s and y = 10, the third 0.4 s and y
                    // = -60.
                    TweenPositionMove(resObj, _ItemList.Count * 0.2f, -(_ItemList.Count * 70) + 80);

                    _ItemList.Add(resObj);
                }
                _itemListParentObject.GetComponent<UIGrid>().enabled = true;
            }
            return true;
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public void Close() {

            // 閉じる
            _closeObjectFlag = true;
            // Only the flag is set here; Update hides the main object two seconds later, after the
            // 0.3 s slide-out has finished.
            TweenPositionMoveOut(_MainObject, 0.0f, 0.0f);
        }

        /// <summary>
        /// 移動処理
        /// </summary>
        private void TweenPositionMove(GameObject targetG, float delayTime, float gridHeight) {

            TweenPosition target = targetG.GetComponent<TweenPosition>();
            if (target == null) {
                // An object without a TweenPosition is left where it is.
                return;
            }
           
            // The object slides in from x = -3000 to x = 0 at the given height, over 0.3 s and
            // after the given delay.
            target.from				= new Vector3(-3000.0f,	gridHeight, 0.0f);
            target.to				= new Vector3(0.0f,		gridHeight, 0.0f);
            target.value			= new Vector3(-1500.0f,	gridHeight, 0.0f);
            target.delay			= delayTime;
            TweenPosition.Begin(targetG, 0.3f, new Vector3(0.0f, gridHeight, 0.0f));
        }

        /// <summary>
        /// 退場時の移動処理
        /// </summary>
        private void TweenPositionMoveOut(GameObject targetG, float delayTime, float gridHeight) {

            TweenPosition target = targetG.GetComponent<TweenPosition>();
            if (target == null) {
                return;
            }
           
            // This is the slide-in reversed: from x = 0 out to x = 3000 at the given height.
            target.from				= new Vector3(0.0f,		gridHeight, 0.0f);
            target.to				= new Vector3(3000.0f,	gridHeight, 0.0f);
            target.value			= new Vector3(0.0f,		gridHeight, 0.0f);
            target.delay			= delayTime;
            TweenPosition.Begin(targetG, 0.3f, new Vector3(3000.0f, gridHeight, 0.0f));
        }

        /// <summary>
        /// オーケイボタンを押したとき
        /// </summary>
        public void OnConfirmOk() {
            
            // キャンセルボタンがアクティブの時とそうでない時で条件分岐
            if (_cancelFlag == true) {

                CriSoundManager.sePlayCue(9105);

                // 通信中
                Debug.Log("すべてソウルに変換するApi");
                // The response is read back through the static isHttpFin and _errorData, not
                // through this instance.
                new UserAuraEquipmentApplication();
                StartCoroutine(isHttpFin());
                
            }else{

                CriSoundManager.sePlayCue(9105);

                // 結果画面へ遷移する
                Debug.Log("ソウル変換後の変換確認");
                // This branch sends no request and moves straight on to the aura show list.
                SingletonMonoBehaviourFast<BattleResultConfirmAuraToSoulListManager>.Instance.Close();
                SingletonMonoBehaviourFast<BattleResultAuraShowListManager>.Instance.Init();
            }

        }

        /// <summary>
        /// キャンセルボタンを押したとき
        /// </summary>
        public void OnConfirmCancel() {

            CriSoundManager.sePlayCue(9106);

            // 一つ前に戻す
            SingletonMonoBehaviourFast<BattleResultConfirmAuraToSoulListManager>.Instance.Close();
            // Cancel goes back one step to the get-aura list.
            SingletonMonoBehaviourFast<BattleResultAuraOpenGetAuraListManager>.Instance.Init();
        }

        /// <summary>
        /// 通信の終了を待ち、結果に応じて画面を遷移する
        /// </summary>
        private IEnumerator isHttpFin() {

            // ここで操作禁止にする
            if (SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera() == null) {
                Debug.LogError("コンポーネントがないですよ");
            }
            // Turning off the UI camera blocks UI input until the response arrives.
            SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera().enabled = false;

            // ローディングオブジェクト
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
           loadObj.transform.localPosition = new Vector3(0.0f, -20.0f, 0.0f);

            // Yielding a bool makes Unity wait one frame, so the request's state is checked once
            // per frame.
            while (UserAuraEquipmentApplication.isHttpFin() == false) {
                yield return UserAuraEquipmentApplication.isHttpFin();
            }

            // 操作可能にする
            SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera().enabled = true;
            // Input is restored and the loading object removed on both success and error, before
            // the result is checked.
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

            // 通信中に起きたエラーを検出する
            if (UserAuraEquipmentApplication._errorData == null) {
               
                // 結果画面へ遷移する
                SingletonMonoBehaviourFast<BattleResultConfirmAuraToSoulListManager>.Instance.Close();
                SingletonMonoBehaviourFast<BattleResultAuraShowListManager>.Instance.Init();
            }else{
                
                // エラーが起きたので仕切り直しのポップアップを表示する
                NguiPopupHelper popupHelper = new NguiPopupHelper();
                // Pressing OK on the error popup sends "HttpErrorRetry" to this object.
                popupHelper.CommonPopUpHelper("オーラ",
                                              UserAuraEquipmentApplication._errorData.errorMsg,
                                              this.gameObject,
                                              this.gameObject,
                                              "HttpErrorRetry",
                                              string.Empty,
                                              "1_PopUp1Choice",
                                              "O K",
                                              "キャンセル",
                                              NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
            }

        }

        /// <summary>
        /// エラーが発生した場合のリトライ処理 
        /// </summary>
        public void HttpErrorRetry() {

            NguiPopupHelper popupHelper = new NguiPopupHelper();
            // The error popup is removed before the request is sent again.
            popupHelper.CommonPopUpDestroy();

            CriSoundManager.sePlayCue(9105);

            // 通信中
            new UserAuraEquipmentApplication();
            // The retry runs the same coroutine, so a failure again brings up the error popup with
            // the same retry option.
            StartCoroutine(isHttpFin());
        }
    }
}
