/*
 * Runs the buttons of the strengthening screen for units and weapons. Most public handlers play a
 * sound cue and then open or close a dialog object, or send an upgrade request and start a
 * coroutine that waits for its result. The request coroutines follow one pattern. They lock input
 * by disabling _uiCamera and hiding the footer, prepare a movie on _strengtheinigUsm, and poll the
 * request class's static _success flag once per frame. They then either show an error popup or
 * play the movie and refresh the header and info views. Popup buttons call back into this class by
 * method name, and those callbacks unlock input or resend the request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Helper;

namespace ButtonManager
{
    /// <summary>
    /// Derives from SingletonMonoBehaviourFast. The serialized fields are scene objects; each
    /// dialog is shown with SetActive(true) and then set up through Init on its view component.
    /// </summary>
    public class StrengtheningButtonManager : SingletonMonoBehaviourFast<StrengtheningButtonManager>
    {
        /// <summary>
        /// Its layer is switched together with the weapon-change view in
        /// UnitOfWeaponChangeLayerHandler.
        /// </summary>
        [SerializeField] private GameObject _footerCommonMenu;
        /// <summary>
        /// Disabled at the start of each request coroutine. Only the success tail of a coroutine or
        /// a popup callback turns it back on.
        /// </summary>
        [SerializeField] private UICamera _uiCamera;
        
        /// <summary>
        /// Each unit dialog's Open method disables the character movie's BoxCollider2D, and its
        /// matching close method enables it again.
        /// </summary>
        [SerializeField] private GameObject _unitSortOrder;
        [SerializeField] private GameObject _unitAuraDetail;
        [SerializeField] private GameObject _unitAuraConfirm;
        [SerializeField] private GameObject _unitArousalConfirm;
        [SerializeField] private GameObject _unitSkillLvUpConfirm;

        /// <summary>
        /// The weapon dialogs are shown and hidden with SetActive alone and leave the character
        /// collider untouched.
        /// </summary>
        [SerializeField] private GameObject _weaponSortOrder;
        [SerializeField] private GameObject _weaponStrengthConfirm;
        [SerializeField] private GameObject _weaponArousalConfirm;

        /// <summary>
        /// Its renderer and collider are turned off when switching to a list, and its collider is
        /// toggled around every unit dialog.
        /// </summary>
        [SerializeField] private GameObject _charactorUsm;
        /// <summary>
        /// A single movie object shared by all five request coroutines; each one sets a new file on
        /// its player and prepares it.
        /// </summary>
        [SerializeField] private GameObject _strengtheinigUsm;
        /// <summary>
        /// Set true after the first setup, so Loop(false) and SetSpeed(1.0f) run once while the
        /// file is still set and prepared on every call. The skill coroutine neither reads nor sets
        /// this flag.
        /// </summary>
        private bool _alreadySetStringtheinigUsm = false;
        [SerializeField] private GameObject _fingerGestureObject;

        /// <summary> 武器一覧の種類（1 強化, 2 覚醒, 4 武器変更） </summary>
        public static int _weaponViewType;

        /// <summary> キャラを選択する </summary>
        public void UnitListButton()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            //キャラクターUSM表示OFF
            if (ViewLogic.StrengtheningView.Instance != null)
            {
                // This block runs only when StrengtheningView.Instance exists; the sound above
                // plays either way. Both static unit ids are cleared before Init(1), and the unit
                // dialogs and requests read that same pair later.
                _charactorUsm.GetComponent<MeshRenderer>().enabled = false;
                _charactorUsm.GetComponent<BoxCollider2D>().enabled = false;
                UnitInfoView._unitId = null;
                UnitInfoView._soulUnitId = null;
                // The argument selects the list: 1 here for units, 2 in WeaponListButton for
                // weapons.
                ViewLogic.StrengtheningView.Instance.Init(1);
            }
        }

        /// <summary> 武器を選択する </summary>
        public void WeaponListButton()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            //キャラクターUSM表示OFF
            if (ViewLogic.StrengtheningView.Instance != null)
            {
                _charactorUsm.GetComponent<MeshRenderer>().enabled = false;
                _charactorUsm.GetComponent<BoxCollider2D>().enabled = false;
                // _weaponId feeds the strength request and _soulWeaponId feeds the arousal
                // request, so both are cleared before the weapon list opens.
                WeaponInfoView._weaponId = null;
                WeaponInfoView._soulWeaponId = null;
                ViewLogic.StrengtheningView.Instance.Init(2);
            }
        }

        /// <summary> キャラ並び順表示処理 </summary>
        public void UnitSortOrderOpen()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            // The collider stays off while the sort dialog is open so taps don't reach the
            // character object; UnitSortOrderClose turns it back on.
            _charactorUsm.GetComponent<BoxCollider2D>().enabled = false;
            _unitSortOrder.gameObject.SetActive(true);
            // The dialog is seeded with the current unit sort state and order that
            // StrengtheningSortManager holds.
            _unitSortOrder.GetComponent<ViewLogic.SortOrderView>()
                          .Init(ViewLogic.StrengtheningSortManager.Instance._unitSortState, ViewLogic.StrengtheningSortManager.Instance._unitSortOrder);
        }

        /// <summary> 武器変更ビューのレイヤー切替（trueでタップを受けない） </summary>
        public void UnitOfWeaponChangeLayerHandler(bool isIgnore)
        {
            // With isIgnore true, both objects move to the "Ignore Raycast" layer and stop taking
            // taps; with false they return to "UI".
            var layer = LayerMask.NameToLayer(isIgnore ? "Ignore Raycast" : "UI");
            // SetAllLayerChange is given each root transform, and the footer receives the same
            // layer as the weapon-change view.
            LayerManager.SetAllLayerChange(ViewLogic.StrengtheningUnitOfWeaponChangeView.Instance.transform, layer);
            LayerManager.SetAllLayerChange(_footerCommonMenu.transform, layer);
        }

        /// <summary> キャラ並び順非表示処理 </summary>
        public void UnitSortOrderClose(bool isSound)
        {
			// The close cue plays only when isSound is false; callers pass true to close without
			// the sound.
			if(!isSound){
                // 閉じる音
                CriSoundManager.sePlayCue(9104);
            }
            // Gives the character collider back its taps now that the sort dialog is gone.
            _charactorUsm.GetComponent<BoxCollider2D>().enabled = true;
            _unitSortOrder.gameObject.SetActive(false);
        }

        /// <summary> キャラオーラの能力増加量のViewを表示する </summary>
        public void UnitAuraDetailOpen()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            _charactorUsm.GetComponent<BoxCollider2D>().enabled = false;
            _unitAuraDetail.SetActive(true);
            // The detail view gets the current unit info together with the contents list and aura
            // level master data held in StrengtheningViewManager's static fields.
            _unitAuraDetail.GetComponent<ViewLogic.UnitAuraDetailView>()
                           .Init(UnitInfoView.Instance._unitInfo, ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.contents_list,
                                  ViewLogic.StrengtheningViewManager._localAuraLvMasterData);
        }

        /// <summary> キャラオーラの能力増加量のViewを非表示する </summary>
        public void UnitAuraDetailClose()
        {
            // キャンセル音
            CriSoundManager.sePlayCue(9104);
            _charactorUsm.GetComponent<BoxCollider2D>().enabled = true;
            _unitAuraDetail.SetActive(false);
        }

        /// <summary> キャラオーラの強化確認Viewを表示する </summary>
        public void UnitAuraConfirmOpen()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            _charactorUsm.GetComponent<BoxCollider2D>().enabled = false;
            _unitAuraConfirm.SetActive(true);
            // The confirm view is keyed by _soulUnitId, the same id that UnitAuraStrengthFix sends
            // later.
            _unitAuraConfirm.GetComponent<ViewLogic.UnitAuraConfirmView>()
                            .Init(UnitInfoView._soulUnitId);
        }

        /// <summary> キャラオーラ強化処理 </summary>
        public void UnitAuraStrengthConfirm()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9101);
            var content = "選択した素材を消費して\n強化してよろしいですか？";
            var titleString = "オーラ強化";
            NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
            // OK calls UnitAuraStrengthFix and cancel calls UnitAuraStrengthConfirmCancel, both by
            // method name on this object. Renaming either method breaks the popup buttons.
            nguiPopupHelper.CommonPopUpHelper(titleString, content, this.gameObject, this.gameObject,
                                              "UnitAuraStrengthFix", "UnitAuraStrengthConfirmCancel",
                                              "2_PopUp2ChoiceMesh", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
        }

        /// <summary> キャラオーラ決定処理 </summary>
        public void UnitAuraStrengthFix()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9101);
            // Builds the id list by putting a comma before each material's GameObject name. For
            // example, materials named "12" and "34" give ",12,34". With no materials the string
            // stays empty, and no request is sent.
            string materialIdList = string.Empty;
            foreach (GameObject obj in ViewLogic.UnitAuraConfirmView.Instance.SetMaterialList)
            {
                materialIdList += "," + obj.name;
            }
            if ( materialIdList != string.Empty )
            {
                // The constructed object is not kept. The coroutine learns the outcome only
                // through UnitAuraStrengthApplication's static _success and _errorData.
                new Api.UnitAuraStrengthApplication(UnitInfoView._soulUnitId, materialIdList);
                this.StartCoroutine(IsUnitAuraStrengthHttp(UnitInfoView._soulUnitId));
            }
            else
            {
                // 強化素材を選んでいなかった場合は注意文言を表示する
                this.StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.2f, () =>
                {
                    // The warning popup has a single button wired to UnitAuraStrengthConfirmCancel
                    // and no cancel target. It is queued through deferredInvoke with 0.2f rather
                    // than shown at once.
                    var content = "素材が選択されていません";
                    var titleString = "オーラ強化";
                    NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                    nguiPopupHelper.CommonPopUpHelper(titleString, content, this.gameObject, null,
                                                      "UnitAuraStrengthConfirmCancel", string.Empty,
                                                      "1_PopUp1ChoiceMesh", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }));
            }
        }

        /// <summary> キャラオーラ強化確認キャンセル処理 </summary>
        public void UnitAuraStrengthConfirmCancel()
        {
            // キャンセル音
            CriSoundManager.sePlayCue(9106);
        }

        /// <summary> キャラオーラ確認Viewを非表示する </summary>
        public void UnitAuraStrengthCancel()
        {
            // キャンセル音
            CriSoundManager.sePlayCue(9106);
            // Closes the aura confirm dialog and gives the character collider back its taps.
            _charactorUsm.GetComponent<BoxCollider2D>().enabled = true;
            _unitAuraConfirm.SetActive(false);
        }

        /// <summary> ディズ覚醒画面へ行く </summary>
        public void UnitArousalConfirmOpen()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            _charactorUsm.GetComponent<BoxCollider2D>().enabled = false;
            _unitArousalConfirm.SetActive(true);
            _unitArousalConfirm.GetComponent<ViewLogic.UnitArousalConfirmView>()
                               .Init(UnitInfoView._soulUnitId);
        }

        /// <summary> ディズ覚醒強化処理 </summary>
        public void UnitArousalFix()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9101);
            // Sends _soulUnitId together with the material id the arousal confirm view stored in
            // its static _materialId.
            new Api.UnitArousalApplication(UnitInfoView._soulUnitId, ViewLogic.UnitArousalConfirmView._materialId);
            this.StartCoroutine(IsUnitArousalHttp(UnitInfoView._soulUnitId));
        }

        /// <summary> ディズ覚醒画面Viewを非表示する </summary>
        public void UnitArousalCancel()
        {
            // キャンセル音
            CriSoundManager.sePlayCue(9106);
            _charactorUsm.GetComponent<BoxCollider2D>().enabled = true;
            _unitArousalConfirm.SetActive(false);
        }

        /// <summary> キャラスキル強化画面に行く(アクティブ) </summary>
        public void UnitSkillLvUpConfirmOpen()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            _charactorUsm.GetComponent<BoxCollider2D>().enabled = false;
            _unitSkillLvUpConfirm.SetActive(true);
            // The third argument is 0 for the active skill. UnitSubSkillLvUpConfirmOpen passes 1
            // with _activeSubSkillId.
            _unitSkillLvUpConfirm.GetComponent<ViewLogic.UnitActiveSkillConfirmView>()
                                 .Init(UnitInfoView._unitId, UnitInfoView._activeSkillId, 0);
        }

        /// <summary> キャラスキル強化画面に行く(サブアクティブ) </summary>
        public void UnitSubSkillLvUpConfirmOpen()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            _charactorUsm.GetComponent<BoxCollider2D>().enabled = false;
            _unitSkillLvUpConfirm.SetActive(true);
            _unitSkillLvUpConfirm.GetComponent<ViewLogic.UnitActiveSkillConfirmView>()
                                 .Init(UnitInfoView._unitId, UnitInfoView._activeSubSkillId, 1);
        }

        /// <summary> キャラスキル強化を行う(アイテム) </summary>
        public void UnitSkillLvUpFixMaterial()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9101);
            // "1" means an item level-up and "2" an orb level-up. The same string goes to the
            // coroutine, which uses it to pick the retry callback on a "9999" error.
            var lvUpType = "1"; // 1＝アイテム
            new Api.UnitSkillLvUpApplication(UnitInfoView._unitId,
                                             ViewLogic.UnitActiveSkillConfirmView._skillId,
                                             lvUpType,
                                             "08_Strengthening");
            this.StartCoroutine(IsUnitToActiveSkillLvUpHttp(UnitInfoView._unitId, lvUpType));
        }

        /// <summary> キャラスキル強化を行う(オーブ)表示 </summary>
        public void UnitSkillLvUpFixOrb()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9101);
            // Reads the orb count from the first user_info entry, so user_info must be non-empty
            // here; the needed amount comes from the confirm view's static _useOrb.
            var myOrb = ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.user_info[0].orb;
            var needOrb = ViewLogic.UnitActiveSkillConfirmView._useOrb;
            var callBackObj = this.gameObject;
            // The orb popup's OK goes to UnitSkillLvUpFixOrbOk, which sends the request. Its
            // cancel goes to UnitSkillLvUpCancel, which also closes the skill dialog.
            new NguiPopupHelper().UseOrbPopupGeneralPurpose("UnitSkillLvUpFixOrbOk", "UnitSkillLvUpCancel", UseOrbType.SkillLvUp, myOrb, needOrb, callBackObj, callBackObj, "O K", "キャンセル");
        }

        /// <summary> キャラスキル強化を行う(オーブ) </summary>
        public void UnitSkillLvUpFixOrbOk()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9101);
            var lvUpType = "2"; // 2＝オーブ
            new Api.UnitSkillLvUpApplication(UnitInfoView._unitId,
                                             ViewLogic.UnitActiveSkillConfirmView._skillId,
                                             lvUpType,
                                             "08_Strengthening");
            // Same request and coroutine as the item path, differing only in lvUpType "2".
            this.StartCoroutine(IsUnitToActiveSkillLvUpHttp(UnitInfoView._unitId, lvUpType));
        }

        /// <summary> キャラスキル強化画面を非表示する </summary>
        public void UnitSkillLvUpCancel()
        {
            // キャンセル音
            CriSoundManager.sePlayCue(9106);
            _charactorUsm.GetComponent<BoxCollider2D>().enabled = true;
            _unitSkillLvUpConfirm.SetActive(false);
        }

        /// <summary> 並び順表示処理(武器) </summary>
        public void WeaponSortOrderOpen()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            // The weapon sort dialog is seeded from StrengtheningSortManager's weapon state and
            // order, and the character collider is left alone.
            _weaponSortOrder.gameObject.SetActive(true);
            _weaponSortOrder.GetComponent<ViewLogic.SortOrderView>()
                            .Init(ViewLogic.StrengtheningSortManager.Instance._weaponState, ViewLogic.StrengtheningSortManager.Instance._weaponSortOrder);
        }

        /// <summary> 並び順非表示処理(武器) </summary>
        public void WeaponSortOrderClose(bool isSound)
        {
			// As with the unit sort dialog, the cue plays only when isSound is false.
			if(!isSound){
                // 閉じる音
                CriSoundManager.sePlayCue(9104);
            }
            _weaponSortOrder.gameObject.SetActive(false);
        }

        /// <summary> 武器強化画面に行く </summary>
        public void WeaponStrengthConfirmOpen()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            _weaponStrengthConfirm.SetActive(true);
            _weaponStrengthConfirm.GetComponent<ViewLogic.WeaponStrengthConfirmView>()
                                  .Init(WeaponInfoView._weaponId);
        }

        /// <summary> 武器強化を行う </summary>
        public void WeaponStrengthFix()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9101);
            // The target level comes from the strength confirm view's static _upLevel.
            new Api.WeaponStrengthApplication(WeaponInfoView._weaponId, ViewLogic.WeaponStrengthConfirmView._upLevel);
            this.StartCoroutine(IsWeaponLvUpHttp(WeaponInfoView._weaponId));
        }

        /// <summary> 武器強化画面を非表示する </summary>
        public void WeaponStrengthCancel()
        {
            // キャンセル音
            CriSoundManager.sePlayCue(9106);
            _weaponStrengthConfirm.SetActive(false);
        }

        /// <summary> 武器覚醒画面に行く </summary>
        public void WeaponArousalConfirmOpen()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            _weaponArousalConfirm.SetActive(true);
            _weaponArousalConfirm.GetComponent<ViewLogic.WeaponArousalConfirmView>()
                                 .Init(WeaponInfoView._soulWeaponId);
        }

        /// <summary> 武器覚醒強化処理 </summary>
        public void WeaponArousalFix()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9101);
            // Sends _soulWeaponId and the material id stored by the weapon arousal confirm view.
            new Api.WeaponArousalApplication(WeaponInfoView._soulWeaponId, ViewLogic.WeaponArousalConfirmView._materialId);
            this.StartCoroutine(IsWeaponArousalHttp(WeaponInfoView._soulWeaponId));
        }

        /// <summary> 武器覚醒画面Viewを非表示する </summary>
        public void WeaponArousalCancel()
        {
            // キャンセル音
            CriSoundManager.sePlayCue(9106);
            _weaponArousalConfirm.SetActive(false);
        }

        /// <summary>
        /// Waits for the unit arousal request, then plays the arousal movie. The order is: lock
        /// input and show the loading overlay, and set and prepare the movie while the request is
        /// in flight. Then poll _success once per frame and check _errorData. Only on success does
        /// it play the movie to PlayEnd and then refresh the header, unit info and arousal dialog
        /// before unlocking input.
        /// </summary>
        IEnumerator IsUnitArousalHttp( string unitId )
        {
            // debugFlg only shapes the yielded value. Yielding a bool from a Unity coroutine just
            // resumes it on the next frame, so the value has no effect.
            bool debugFlg = true;
            _uiCamera.enabled = false;
            FooterLightRender.Instance.Hide();
            // Loading overlay for the request. It is told to destroy itself once the response
            // arrives, on both the success and error paths.
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero,
                                       Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0, -20, 0);
            int cType = 351;
            // The movie path is resolved by ContentsHandler from the contents list, keyed by
            // "arousal.usm" and content type 351. IsWeaponArousalHttp uses the same pair.
            string strengtheingFilepath = ContentsHandler.CriLocalFilePath("arousal.usm", cType.ToString(), ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.contents_list, string.Empty);
            // One-time player setup guarded by _alreadySetStringtheinigUsm.
            if (_strengtheinigUsm != null &&
                   !_alreadySetStringtheinigUsm)
            {
                // ストーリー再生用
                CriManaMovieController strengtheingCriManaMovieController = _strengtheinigUsm.GetComponent<CriManaMovieController>();
                strengtheingCriManaMovieController.player.Loop(false);
                //再生速度に関するメモ（7倍で1分8秒）
                strengtheingCriManaMovieController.player.SetSpeed(1.0f);
            }
            // The file is set and prepared on every call, even when the flag skips the setup
            // above. The renderer stays off until playback reaches Playing, so the quad shows
            // nothing while the request is pending.
            _strengtheinigUsm.GetComponent<CriManaMovieController>()
                .player.SetFile(null, strengtheingFilepath);
            _strengtheinigUsm.GetComponent<CriManaMovieController>()
                .player.Prepare();
            _strengtheinigUsm.GetComponent<MeshRenderer>().enabled = false;
            _alreadySetStringtheinigUsm = true;

            // _errorData is only examined after this loop ends, so a failed request is seen here
            // only once _success is true.
            while (!Api.UnitArousalApplication._success)
            {
                yield return (Api.UnitArousalApplication._success == debugFlg);
            }

            //強化が失敗した場合（id省略）はポップアップを出す
            if ( Api.UnitArousalApplication._errorData != null )
            {
                // The overlay is removed on the error path as well, before the popup appears.
                loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
                // On "9999" the popup's OK goes to UnitArousalHttpErrorOk, which resends the
                // request. Any other error goes to IsUnitArousalHttpPopupOk, which only unlocks
                // input. Both paths end the coroutine with the movie prepared but hidden.
                if ( Api.UnitArousalApplication._errorData.errorCode == "9999" )
                {
                    var content = Api.UnitArousalApplication._errorData.errorMsg;
                    var titleString = "ディズ覚醒";
                    NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                    nguiPopupHelper.CommonPopUpHelper(titleString, content, this.gameObject, this.gameObject,
												      "UnitArousalHttpErrorOk", string.Empty,
                                                      "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    yield break;
                }
                else
                {
                    var content = Api.UnitArousalApplication._errorData.errorMsg;
                    var titleString = "ディズ覚醒";
                    NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                    nguiPopupHelper.CommonPopUpHelper(titleString, content, this.gameObject, this.gameObject,
													  "IsUnitArousalHttpPopupOk", string.Empty,
                                                      "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
                yield break;
            }

            // Success path: the overlay goes away before the movie starts.
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            var _instance = this.gameObject;

            //改めて false にしておく
            Api.UnitArousalApplication._success = false;
            
            // USM再生設定
            if (_strengtheinigUsm != null)
            {
                // 再生準備が完了するのを待つ
                while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.Ready)
                {
                    // Waits for Ready before calling Play, then waits for Playing before showing
                    // the renderer and firing the voice and sound cues, so the quad appears only
                    // once frames are playing.
                    yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Ready);
                }
                // USM再生開始
                _strengtheinigUsm.GetComponent<CriManaMovieController>().Play();
                // 再生が始まるまで待機
                while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.Playing)
                {
                    yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Playing);
                }
                _strengtheinigUsm.GetComponent<MeshRenderer>().enabled = true;
                CriSoundManager.sePlayCue("cv_av_1100010_808");
                CriSoundManager.sePlayCue(9203);
            }

            //アニメーションを見せる
            while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.PlayEnd)
            {
                // Input stays locked until the movie reports PlayEnd; everything below runs after
                // playback.
                yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.PlayEnd);
            }
            // The header is rebuilt from the local user data, then the unit info and the arousal
            // dialog are re-initialised for the same unitId.
            ViewLogic.CommonHeader.Instance.CreateHeader(ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.user_info, ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.use_item);
            UnitInfoView.Instance.UpdateInfo(unitId);
            ViewLogic.UnitArousalConfirmView.Instance.Init(unitId);
            // Unlocks input after the refresh.
            _uiCamera.enabled = true;
            FooterLightRender.Instance.Show();
        }

        /// <summary>
        /// Retry for a "9999" error. UnitArousalFix resends with the current static ids and starts
        /// a new IsUnitArousalHttp, which locks input again; then the popup is destroyed.
        /// </summary>
        public void UnitArousalHttpErrorOk()
        {
            UnitArousalFix();
            var nguiPopupHelper = new NguiPopupHelper();
            nguiPopupHelper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Ends a non-retry error: unlocks input and removes the popup.
        /// </summary>
        public void IsUnitArousalHttpPopupOk()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            _uiCamera.enabled = true;
            FooterLightRender.Instance.Show();
            var nguiPopupHelper = new NguiPopupHelper();
            nguiPopupHelper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Waits for the aura strength request. Unlike the arousal flow, the views are refreshed
        /// before any movie plays. The level-up movie plays only when IsLevelUp reports a level
        /// gain; otherwise the prepared player is stopped and a success popup is shown.
        /// </summary>
        IEnumerator IsUnitAuraStrengthHttp( string unitId )
        {
            // As in the arousal coroutine, the yielded comparison only makes the loop wait one
            // frame.
            var debugFlg = true;
            _uiCamera.enabled = false;
            FooterLightRender.Instance.Hide();
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero,
                                       Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0, -20, 0);
            int cType = 370;
            // Uses "CommonLevelUp" with content type 370, the same movie the skill and weapon
            // strength coroutines load.
            string strengtheingFilepath = ContentsHandler.CriLocalFilePath("CommonLevelUp", cType.ToString(), ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.contents_list, string.Empty);
            if (_strengtheinigUsm != null && !_alreadySetStringtheinigUsm)
            {
                // ストーリー再生用
                CriManaMovieController strengtheingCriManaMovieController = _strengtheinigUsm.GetComponent<CriManaMovieController>();
                strengtheingCriManaMovieController.player.Loop(false);
                //再生速度に関するメモ（7倍で1分8秒）
                strengtheingCriManaMovieController.player.SetSpeed(1.0f);
            }

            _strengtheinigUsm.GetComponent<CriManaMovieController>().
                player.SetFile(null, strengtheingFilepath);
            _strengtheinigUsm.GetComponent<CriManaMovieController>().
                player.Prepare();
            _strengtheinigUsm.GetComponent<MeshRenderer>().enabled = false;

            _alreadySetStringtheinigUsm = true;

            // Polls the request's static flag once per frame until it turns true.
            while (!Api.UnitAuraStrengthApplication._success)
            {
                yield return (Api.UnitAuraStrengthApplication._success == debugFlg);
            }

            //強化が失敗した場合（id省略）はポップアップを出す
            if ( Api.UnitAuraStrengthApplication._errorData != null )
            {
                loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
                // "9999" retries through AuraStrengthHttpErrorOk; any other error unlocks through
                // IsAuraStrengthHttpPopupOk.
                if ( Api.UnitAuraStrengthApplication._errorData.errorCode == "9999" )
                {
                    var content = Api.UnitAuraStrengthApplication._errorData.errorMsg;
                    var titleString = "オーラ強化";
                    NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                    nguiPopupHelper.CommonPopUpHelper(titleString, content, this.gameObject, this.gameObject,
                                                       "AuraStrengthHttpErrorOk", string.Empty,
                                                      "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    yield break;
                }
                else
                {
                    var content = Api.UnitAuraStrengthApplication._errorData.errorMsg;
                    var titleString = "オーラ強化";
                    NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                    nguiPopupHelper.CommonPopUpHelper(titleString, content, this.gameObject, this.gameObject,
                                                      "IsAuraStrengthHttpPopupOk", string.Empty,
                                                      "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
                yield break;
            }

            // Success path: removes the overlay before the level check and refresh.
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            var _instance = this.gameObject;

            //改めて false にしておく
            Api.UnitAuraStrengthApplication._success = false;

            //レベルが上昇したかどうかを判定
            var isLevelUp = ViewLogic.UnitAuraConfirmView.Instance.IsLevelUp(unitId);

            // IsLevelUp has already been read for unitId. Keep it ahead of this refresh, because
            // the Init call re-initialises the same UnitAuraConfirmView.
            UnitInfoView.Instance.UpdateInfo(unitId);
            ViewLogic.UnitAuraConfirmView.Instance.Init(unitId);
            // The header is rebuilt before the movie here, while the other coroutines do it after
            // playback.
            ViewLogic.CommonHeader.Instance.CreateHeader(ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.user_info, ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.use_item);

            //強化した際にレベルアップした場合だけ演出を再生する
            if (isLevelUp)
            {
                // USM再生設定
                if (_strengtheinigUsm != null)
                {
                    // 再生準備が完了するのを待つ
                    while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.Ready)
                    {
                        // Same Ready, Play, Playing sequence as the other coroutines.
                        yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Ready);
                    }
                    // USM再生開始
                    _strengtheinigUsm.GetComponent<CriManaMovieController>().Play();
                    // 再生が始まるまで待機
                    while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.Playing)
                    {
                        yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Playing);
                    }
                    _strengtheinigUsm.GetComponent<MeshRenderer>().enabled = true;
                    CriSoundManager.sePlayCue("cv_av_1100010_808");
                    CriSoundManager.sePlayCue(9203);
                }

                //アニメーションを見せる
                while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.PlayEnd)
                {
                    yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.PlayEnd);
                }
                // After PlayEnd, input is unlocked and the renderer is hidden again; this flow is
                // the only one that hides it at the end.
                _uiCamera.enabled = true;
                FooterLightRender.Instance.Show();
                _strengtheinigUsm.GetComponent<MeshRenderer>().enabled = false;
            }
            else
            {
                // No level gain: the prepared movie is stopped without ever being shown, input is
                // unlocked, a voice cue plays, and a one-button popup confirms the upgrade.
                _uiCamera.enabled = true;
                _strengtheinigUsm.GetComponent<CriManaMovieController>().player.Stop();
                FooterLightRender.Instance.Show();
                CriSoundManager.sePlayCue("cv_av_1100010_805"); // 強化しました
                //ポップアップで強化しました
                var content = "オーラを強化しました";
                var titleString = "オーラ強化";
                NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                // Its OK goes to IsAuraStrengthHttpPopupOk, which plays a cue and removes the
                // popup; the camera is already on by then.
                nguiPopupHelper.CommonPopUpHelper(titleString, content, this.gameObject, this.gameObject,
                                                  "IsAuraStrengthHttpPopupOk", string.Empty, 
                                                  "1_PopUp1ChoiceMesh","O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
            }
        }

        /// <summary>
        /// Retry for a "9999" error. UnitAuraStrengthFix rebuilds the id list from SetMaterialList
        /// as it is now, and shows the "no material" warning instead if that list is empty.
        /// </summary>
        public void AuraStrengthHttpErrorOk()
        {
            UnitAuraStrengthFix();
            var nguiPopupHelper = new NguiPopupHelper();
            nguiPopupHelper.CommonPopUpDestroy();
        }

        //ポップアップが終了後に呼び出されるメソッド
        public void IsAuraStrengthHttpPopupOk()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            // Serves as OK for both the success popup and the non-retry error popup.
            _uiCamera.enabled = true;
            FooterLightRender.Instance.Show();
            var nguiPopupHelper = new NguiPopupHelper();
            nguiPopupHelper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Waits for the skill level-up request. It differs from the other coroutines in four ways.
        /// The movie is configured only inside the null check, on every call, without the setup
        /// flag. The overlay is removed before the error check. The "9999" popup has two buttons.
        /// The retry callback depends on lvUpTypeId.
        /// </summary>
        IEnumerator IsUnitToActiveSkillLvUpHttp( string unitId, string lvUpTypeId )
        {
            _uiCamera.enabled = false;
            FooterLightRender.Instance.Hide();
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero,
                                       Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0, -20, 0);
            Debug.Log("レベルアップ前");

            // Loop, SetSpeed, SetFile and Prepare all run on each call, since this coroutine
            // ignores _alreadySetStringtheinigUsm.
            if (_strengtheinigUsm != null)
            {
                // 音文字が欲しい時はここ触る
                int cType = 370;
                string strengtheingFilepath = ContentsHandler.CriLocalFilePath("CommonLevelUp", cType.ToString(), ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.contents_list, string.Empty);

                // ストーリー再生用
                CriManaMovieController strengtheingCriManaMovieController = _strengtheinigUsm.GetComponent<CriManaMovieController>();
                strengtheingCriManaMovieController.player.Loop(false);
                //再生速度に関するメモ（7倍で1分8秒）
                strengtheingCriManaMovieController.player.SetSpeed(1.0f);
                strengtheingCriManaMovieController.player.SetFile(null, strengtheingFilepath);
                strengtheingCriManaMovieController.player.Prepare();
                _strengtheinigUsm.GetComponent<MeshRenderer>().enabled = false;
            }
            Debug.Log("レベルアップ準備");

            // Exits once _success is true; the yielded bool just waits one frame.
            while (!Api.UnitSkillLvUpApplication._success)
            {
                yield return (Api.UnitSkillLvUpApplication._success);
            }
            // Removed here, so the overlay is gone on both the error and success paths.
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

            //強化が失敗した場合（id省略）はポップアップを出す
            if ( Api.UnitSkillLvUpApplication._errorData != null )
            {
                // Only "9999" offers a retry. The popup gives OK and cancel buttons, and cancel
                // unlocks through IsUnitSkillLvUpHttpPopupCancel.
                if ( Api.UnitSkillLvUpApplication._errorData.errorCode == "9999" )
                {
                    var content = Api.UnitSkillLvUpApplication._errorData.errorMsg;
                    var titleString = "ディズスキル強化";
                    var callBackMetod = "UnitSkillLvUpHttpErrorOk";
                    // The default is the item retry. "2" switches to UnitSkillLvUpOrbHttpErrorOk,
                    // and any value other than "1" or "2" keeps the default.
                    if ( lvUpTypeId == "1" )
                    {
                        callBackMetod = "UnitSkillLvUpHttpErrorOk";
                    }
                    else if ( lvUpTypeId == "2" )
                    {
                        callBackMetod = "UnitSkillLvUpOrbHttpErrorOk";
                    }
                    NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                    nguiPopupHelper.CommonPopUpHelper(titleString, content, this.gameObject, this.gameObject,
                                                      callBackMetod, "IsUnitSkillLvUpHttpPopupCancel",
                                                      "2_PopUp2Choice","O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    yield break;
                }
                else
                {
                    var content = Api.UnitSkillLvUpApplication._errorData.errorMsg;
                    var titleString = "武器強化";
                    NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                    // Any other error shows one button, which unlocks input through
                    // IsUnitSkillLvUpHttpPopupOk.
                    nguiPopupHelper.CommonPopUpHelper(titleString, content, this.gameObject, this.gameObject,
                                                      "IsUnitSkillLvUpHttpPopupOk", string.Empty,
                                                      "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
                yield break;
            }
            //改めて false にしておく
            Api.UnitSkillLvUpApplication._success = false;

            // USM再生設定
            if (_strengtheinigUsm != null)
            {
                // 再生準備が完了するのを待つ
                while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.Ready)
                {
                    // Wait for Ready, start playback, wait for Playing, then show the renderer and
                    // play the cues.
                    yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Ready);
                }
                // USM再生開始
                _strengtheinigUsm.GetComponent<CriManaMovieController>().Play();
                // 再生が始まるまで待機
                while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.Playing)
                {
                    yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Playing);
                }
                _strengtheinigUsm.GetComponent<MeshRenderer>().enabled = true;
                CriSoundManager.sePlayCue("cv_av_1100010_808");
                CriSoundManager.sePlayCue(9203);
            }

            Debug.Log("再生した");

            //アニメーションを見せる
            while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.PlayEnd)
            {
                yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.PlayEnd);
            }
            // After PlayEnd the header is rebuilt, and the skill dialog is re-initialised from its
            // stored _skillId and _activeType before the unit info updates.
            ViewLogic.CommonHeader.Instance.CreateHeader(ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.user_info, ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.use_item);
            ViewLogic.UnitActiveSkillConfirmView.Instance.Init(unitId, ViewLogic.UnitActiveSkillConfirmView._skillId,
                                                               ViewLogic.UnitActiveSkillConfirmView._activeType);
            UnitInfoView.Instance.UpdateInfo(unitId);
            _uiCamera.enabled = true;
            FooterLightRender.Instance.Show();
            Debug.Log("終わり");
        }

        //ポップアップが終了後に呼び出されるメソッド
        public void IsUnitSkillLvUpHttpPopupOk()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            // Unlocks input and removes the non-retry error popup.
            _uiCamera.enabled = true;
            FooterLightRender.Instance.Show();
            var nguiPopupHelper = new NguiPopupHelper();
            nguiPopupHelper.CommonPopUpDestroy();
        }

        //ポップアップが終了後に呼び出されるメソッド
        public void IsUnitSkillLvUpHttpPopupCancel()
        {
            // キャンセル音
            CriSoundManager.sePlayCue(9106);
            // Cancel on the "9999" popup: unlocks input and removes the popup without resending.
            _uiCamera.enabled = true;
            FooterLightRender.Instance.Show();
            var nguiPopupHelper = new NguiPopupHelper();
            nguiPopupHelper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Item retry: UnitSkillLvUpFixMaterial resends with lvUpType "1" and starts a new
        /// coroutine.
        /// </summary>
        public void UnitSkillLvUpHttpErrorOk()
        {
            UnitSkillLvUpFixMaterial();
            var nguiPopupHelper = new NguiPopupHelper();
            nguiPopupHelper.CommonPopUpDestroy();
        }

        /// <summary>
        /// The orb retry does not resend directly. It unlocks input and reopens the orb
        /// confirmation through UnitSkillLvUpFixOrb, so the request goes out again only when the
        /// player confirms in that popup.
        /// </summary>
        public void UnitSkillLvUpOrbHttpErrorOk()
        {
            _uiCamera.enabled = true;
            FooterLightRender.Instance.Show();
            UnitSkillLvUpFixOrb();
            var nguiPopupHelper = new NguiPopupHelper();
            nguiPopupHelper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Waits for the weapon strength request. Here the movie is set up before the loading
        /// overlay is created, and _success is reset only after the movie has started. After
        /// playback, the weapon list entry in StrengtheningView is also refreshed.
        /// </summary>
        IEnumerator IsWeaponLvUpHttp( string weaponId )
        {
            _uiCamera.enabled = false;
            FooterLightRender.Instance.Hide();

            // 音文字が欲しい時はここ触る
            int cType = 370;
            // Same "CommonLevelUp" movie and content type 370 as the unit strength paths.
            string strengtheingFilepath = ContentsHandler.CriLocalFilePath("CommonLevelUp", cType.ToString(), ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.contents_list, string.Empty);
            if (_strengtheinigUsm != null && !_alreadySetStringtheinigUsm)
            {
                // ストーリー再生用
                CriManaMovieController strengtheingCriManaMovieController = _strengtheinigUsm.GetComponent<CriManaMovieController>();
                strengtheingCriManaMovieController.player.Loop(false);
                //再生速度に関するメモ（7倍で1分8秒）
                strengtheingCriManaMovieController.player.SetSpeed(1.0f);
            }
            _strengtheinigUsm.GetComponent<CriManaMovieController>()
                .player.SetFile(null, strengtheingFilepath);
            _strengtheinigUsm.GetComponent<CriManaMovieController>()
                .player.Prepare();
            _strengtheinigUsm.GetComponent<MeshRenderer>().enabled = false;
            _alreadySetStringtheinigUsm = true;
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero,
                                       Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0, -20, 0);
            // Polls the request's static flag; the yielded value only makes the loop wait a frame.
            while (!Api.WeaponStrengthApplication._success)
            {
                yield return Api.WeaponStrengthApplication._success;
            }

            //強化が失敗した場合（id省略）はポップアップを出す
            if ( Api.WeaponStrengthApplication._errorData != null )
            {
                loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
                // "9999" retries through WeaponStrengtheningHttpErrorOk; any other error unlocks
                // through IsWeaponLvUpHttpPopupOk.
                if ( Api.WeaponStrengthApplication._errorData.errorCode == "9999" )
                {
                    var content = Api.WeaponStrengthApplication._errorData.errorMsg;
                    var titleString = "武器強化";
                    NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                    nguiPopupHelper.CommonPopUpHelper(titleString, content, this.gameObject, this.gameObject,
                                                      "WeaponStrengtheningHttpErrorOk", string.Empty,
                                                      "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    yield break;
                }
                else
                {
                    var content = Api.WeaponStrengthApplication._errorData.errorMsg;
                    var titleString = "武器強化";
                    NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                    nguiPopupHelper.CommonPopUpHelper(titleString, content, this.gameObject, this.gameObject,
                                                      "IsWeaponLvUpHttpPopupOk", string.Empty,
                                                      "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
                yield break;
            }

            //アニメーションを見せる
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            var _instance = this.gameObject;
            // USM再生設定
            if (_strengtheinigUsm != null)
            {
                // 再生準備が完了するのを待つ
                while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.Ready)
                {
                    // Same Ready, Play, Playing sequence before the renderer is shown.
                    yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Ready);
                }
                // USM再生開始
                _strengtheinigUsm.GetComponent<CriManaMovieController>().Play();
                // 再生が始まるまで待機
                while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.Playing)
                {
                    yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Playing);
                }
                _strengtheinigUsm.GetComponent<MeshRenderer>().enabled = true;
                CriSoundManager.sePlayCue("cv_av_1100010_808");
                CriSoundManager.sePlayCue(9203);
            }

            //改めて false にしておく
            Api.WeaponStrengthApplication._success = false;

            // Holds input until the movie reports PlayEnd.
            while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.PlayEnd)
            {
                yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.PlayEnd);
            }
            
            // Header, weapon info and strength dialog are refreshed for weaponId after playback.
            ViewLogic.CommonHeader.Instance.CreateHeader(ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.user_info, ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.use_item);
            WeaponInfoView.Instance.UpdateInfo(weaponId);
            ViewLogic.WeaponStrengthConfirmView.Instance.Init(weaponId);
            // Only the weapon strength flow updates the list in StrengtheningView after an
            // upgrade.
            ViewLogic.StrengtheningView.Instance.UpdateListTarget(weaponId);
            _uiCamera.enabled = true;
            FooterLightRender.Instance.Show();
        }

        /// <summary>
        /// Retry: WeaponStrengthFix resends with the current _weaponId and _upLevel, starts a new
        /// coroutine, then the popup is destroyed.
        /// </summary>
        public void WeaponStrengtheningHttpErrorOk()
        {
            WeaponStrengthFix();
            var nguiPopupHelper = new NguiPopupHelper();
            nguiPopupHelper.CommonPopUpDestroy();
        }

        //ポップアップが終了後に呼び出されるメソッド
        public void IsWeaponLvUpHttpPopupOk()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            // Unlocks input and removes the non-retry error popup.
            _uiCamera.enabled = true;
            FooterLightRender.Instance.Show();
            var nguiPopupHelper = new NguiPopupHelper();
            nguiPopupHelper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Weapon version of the arousal flow: the same movie, polling and error handling, ending
        /// with a re-initialised WeaponArousalConfirmView.
        /// </summary>
        IEnumerator IsWeaponArousalHttp( string weaponId )
        {
            _uiCamera.enabled = false;
            FooterLightRender.Instance.Hide();
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero,
                                             Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0, -20, 0);
            int cType = 351;
            // Same "arousal.usm" and content type 351 as IsUnitArousalHttp.
            string strengtheingFilepath = ContentsHandler.CriLocalFilePath("arousal.usm", cType.ToString(), ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.contents_list, string.Empty);
            if (_strengtheinigUsm != null && !_alreadySetStringtheinigUsm)
            {
                // ストーリー再生用
                CriManaMovieController strengtheingCriManaMovieController = _strengtheinigUsm.GetComponent<CriManaMovieController>();
                strengtheingCriManaMovieController.player.Loop(false);
                //再生速度に関するメモ（7倍で1分8秒）
                strengtheingCriManaMovieController.player.SetSpeed(1.0f);
            }

            _strengtheinigUsm.GetComponent<CriManaMovieController>()
                .player.SetFile(null, strengtheingFilepath);
            _strengtheinigUsm.GetComponent<CriManaMovieController>()
                .player.Prepare();
            _strengtheinigUsm.GetComponent<MeshRenderer>().enabled = false;

            _alreadySetStringtheinigUsm = true;
            
            // Waits one frame per pass until the arousal request's _success is true.
            while (!Api.WeaponArousalApplication._success)
            {
                yield return Api.WeaponArousalApplication._success;
            }

            //強化が失敗した場合（id省略）はポップアップを出す
            if ( Api.WeaponArousalApplication._errorData != null )
            {
                loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
                // "9999" retries through WeaponArousalHttpErrorOk; any other error unlocks through
                // IsWeaponArousalHttpPopupOk.
                if ( Api.WeaponArousalApplication._errorData.errorCode == "9999" )
                {
                    var content = Api.WeaponArousalApplication._errorData.errorMsg;
                    var titleString = "武器覚醒";
                    NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                    nguiPopupHelper.CommonPopUpHelper(titleString, content, this.gameObject, this.gameObject,
                                                      "WeaponArousalHttpErrorOk", string.Empty,
                                                      "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    yield break;
                }
                else
                {
                    var content = Api.WeaponArousalApplication._errorData.errorMsg;
                    var titleString = "武器覚醒";
                    NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                    nguiPopupHelper.CommonPopUpHelper(titleString, content, this.gameObject, this.gameObject,
                                                      "IsWeaponArousalHttpPopupOk", string.Empty,
                                                      "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
                yield break;
            }

            //アニメーションを見せる
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            var _instance = this.gameObject;
            //改めて false にしておく
            Api.WeaponArousalApplication._success = false;

            // USM再生設定
            if (_strengtheinigUsm != null)
            {
                // 再生準備が完了するのを待つ
                while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.Ready)
                {
                    // Wait for Ready, play, wait for Playing, then reveal the movie and play the
                    // cues.
                    yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Ready);
                }
                // USM再生開始
                _strengtheinigUsm.GetComponent<CriManaMovieController>().Play();
                // 再生が始まるまで待機
                while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.Playing)
                {
                    yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Playing);
                }
                _strengtheinigUsm.GetComponent<MeshRenderer>().enabled = true;
                CriSoundManager.sePlayCue("cv_av_1100010_808");
                CriSoundManager.sePlayCue(9203);
            }

            // Input stays locked until the movie reports PlayEnd.
            while (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status != CriMana.Player.Status.PlayEnd)
            {
                yield return (_strengtheinigUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.PlayEnd);
            }
            // Header, weapon info and arousal dialog are refreshed for weaponId before input is
            // unlocked.
            ViewLogic.CommonHeader.Instance.CreateHeader(ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.user_info, ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.use_item);
            WeaponInfoView.Instance.UpdateInfo(weaponId);
            ViewLogic.WeaponArousalConfirmView.Instance.Init(weaponId);
            _uiCamera.enabled = true;
            FooterLightRender.Instance.Show();
        }

        /// <summary>
        /// Retry: WeaponArousalFix resends with _soulWeaponId and the stored material id.
        /// </summary>
        public void WeaponArousalHttpErrorOk()
        {
            WeaponArousalFix();
            var nguiPopupHelper = new NguiPopupHelper();
            nguiPopupHelper.CommonPopUpDestroy();
        }

        //ポップアップが終了後に呼び出されるメソッド
        public void IsWeaponArousalHttpPopupOk()
        {
            // 決定する音
            CriSoundManager.sePlayCue(9105);
            // Unlocks input and removes the non-retry error popup.
            _uiCamera.enabled = true;
            FooterLightRender.Instance.Show();
            var nguiPopupHelper = new NguiPopupHelper();
            nguiPopupHelper.CommonPopUpDestroy();
        }
    }
}
