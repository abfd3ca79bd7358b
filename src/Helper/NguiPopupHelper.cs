/*
 * Shows a shared NGUI popup: CommonPopUpHelper reuses the object tagged NGUI_COMMON_POPUP or
 * creates it from a Resources prefab, then activates the named popup variant under its Camera
 * child. It plays an opening animation and fills the title, message and button labels. Each
 * button's UIButtonMessage is pointed at a target object and method name, so a click sends that
 * message. UseOrbPopupGeneralPurpose builds an orb-spending confirmation text and passes it to
 * CommonPopUpHelper with a two-choice variant. CommonPopUpDestroy removes the whole popup, so the
 * next call creates it again.
 */
using System.Collections.Generic;
using System;

namespace Helper
{
    using UnityEngine;
    using Object = UnityEngine.Object;

    public class NguiPopupHelper : MonoBehaviour
    {
        // ポップアップアニメーションの種類
        public enum COMMON_POPUP_ANIMATION_ID
        {
            NONE = 0,
            RANDOM = 1,
            SCALING = 2,
            ROTATE_IN = 3,
        };

        /// <summary>
        /// Reassigned on each CommonPopUpHelper call, either from the tag lookup or from the new
        /// instance.
        /// </summary>
        private GameObject _instance = null;
        private GameObject _popUpButtonManager = null;

        public List<EventDelegate> onChange = new List<EventDelegate>();

        /// <summary>
        /// NGUI COMMON POPUP 用.
        /// </summary>
        /// <param name="messageTitle">Title.</param>
        /// <param name="message">Message.</param>
        /// <param name="okObj">OkObj.</param>
        /// <param name="ngObj">NgObj.</param>
        /// <param name="okObjMethodName">Ok obj method name.</param>
        /// <param name="ngObjMethodName">Ng obj method name.</param>
        /// <param name="targetObjName">Target obj name.</param>
        /// <param name="okLabel">テキストを変更させたいとき</param>
        /// <param name="ngLabel">テキストを変更させたいとき</param>
        /// <param name="popupAnimationID">Pop animation.</param>
        public void CommonPopUpHelper(string messageTitle, string message, GameObject okObj, GameObject ngObj, string okObjMethodName = "", string ngObjMethodName = "", string targetObjName = "1_PopUp1Choice", string okLabel = "O K", string ngLabel = "キャンセル", COMMON_POPUP_ANIMATION_ID popupAnimationID = COMMON_POPUP_ANIMATION_ID.SCALING)
        {
            // An existing popup with the tag is reused, so repeated calls update the same object
            // instead of stacking new popups.
            _instance = GameObject.FindWithTag("NGUI_COMMON_POPUP");

            // インスタンス化が上手く行ってない場合nullが帰ってくる為、その対策
            if (_instance == null)
            {
                _instance = Instantiate(Resources.Load("Prefab/PopUp/NGUI_COMMON_POPUP", typeof(GameObject))) as GameObject;
                // Only the name is set here; later FindWithTag lookups and CommonPopUpDestroy find
                // this object only if the prefab carries the tag.
                _instance.name = "NGUI_COMMON_POPUP";
            }

            // 困ったときのならぬとら的な処理
            if (_instance == null)
            {
                // Reached when neither the tag lookup nor the prefab load produced an object, so
                // the popup is not shown.
                Debug.LogError(" Not Ngui Common Popup Exist ");

                return;
            }


            // Children are visited in hierarchy order, so the null-target fallback below reaches
            // the buttons only when PopUpButtonManager comes before Camera.
            foreach (Transform n in _instance.transform)
            {
                if (n.gameObject.name == "PopUpButtonManager")
                {
                    // A null okObj or ngObj falls back to the PopUpButtonManager child, so the
                    // buttons still get a message target.
                    if (okObj == null)
                    {
                        okObj = n.gameObject;
                    }
                    if (ngObj == null)
                    {
                        ngObj = n.gameObject;
                    }
                }

                if (n.gameObject.name == "Camera")
                {
                    foreach (Transform a in n)
                    {
                        // Only the child matching targetObjName is activated; the other variants
                        // keep their current active state.
                        if (a.gameObject.name == targetObjName)
                        {
                            a.gameObject.SetActive(true);
                            int resultPopAnimation = (int)popupAnimationID;
                            if (popupAnimationID == COMMON_POPUP_ANIMATION_ID.RANDOM)
                            {
                                // Random.Range with int bounds excludes the upper one; with four
                                // enum names this is Range(2, 4), which gives 2 (SCALING) or 3
                                // (ROTATE_IN).
                                resultPopAnimation = UnityEngine.Random.Range(2, Enum.GetNames(typeof(COMMON_POPUP_ANIMATION_ID)).Length);
                            }
                            // Plays the matching Animator state on the chosen variant; any other
                            // value, such as NONE, plays nothing.
                            switch (resultPopAnimation)
                            {
                                case (int)COMMON_POPUP_ANIMATION_ID.SCALING:
                                    a.gameObject.GetComponent<Animator>().Play("ScalingAnimation");
                                    break;

                                case (int)COMMON_POPUP_ANIMATION_ID.ROTATE_IN:
                                    a.gameObject.GetComponent<Animator>().Play("RotationIn");
                                    break;
                            }

                            // Parts are matched by the exact child names Background, OKButton and
                            // NGButton; a one-choice variant without an NGButton child simply
                            // skips that branch.
                            foreach (Transform b in a)
                            {
                                if (b.gameObject.name == "Background")
                                {
                                    var titleLabel = b.gameObject.transform.FindChild("TitleLabel");

                                    // TitleLabel is optional, so variants without a title keep
                                    // their layout.
                                    if (titleLabel != null)
                                    {
                                        titleLabel.GetComponent<UILabel>().text = messageTitle;
                                    }

                                    var label = b.gameObject.transform.FindChild("Label");
                                    label.GetComponent<UILabel>().text = message;
                                }


                                if (b.gameObject.name == "OKButton")
                                {
                                    // NGUI's UIButtonMessage sends functionName to target on
                                    // click, so this wires the OK button to okObjMethodName on
                                    // okObj.
                                    b.gameObject.GetComponent<UIButtonMessage>().target = okObj;
                                    b.gameObject.GetComponent<UIButtonMessage>().functionName = okObjMethodName;

                                    // Only a direct child named Label receives the button text.
                                    foreach (Transform okButtonChild in b)
                                    {
                                        if (okButtonChild.gameObject.name == "Label")
                                        {
                                            okButtonChild.gameObject.GetComponent<UILabel>().text = okLabel;
                                        }
                                    }
                                }
                                // The same wiring for the cancel button, using ngObj,
                                // ngObjMethodName and ngLabel.
                                if (b.gameObject.name == "NGButton")
                                {
                                    b.gameObject.GetComponent<UIButtonMessage>().target = ngObj;
                                    b.gameObject.GetComponent<UIButtonMessage>().functionName = ngObjMethodName;

                                    foreach (Transform okButtonChild in b)
                                    {
                                        if (okButtonChild.gameObject.name == "Label")
                                        {
                                            okButtonChild.gameObject.GetComponent<UILabel>().text = ngLabel;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Commons the NGU popup destroy.
        /// </summary>
        public void CommonPopUpDestroy()
        {
            // Destroys the whole tagged popup root, every variant included, so the next
            // CommonPopUpHelper call loads the prefab again.
            Destroy(GameObject.FindWithTag("NGUI_COMMON_POPUP"));
        }

        /// <summary>
        /// ガチャオーブ利用　汎用的な使い方
        /// 
        /// ※ NGUI_COMMON_POPUP　のStarterをstartにしておかなければ
        /// 期待通りの動きをしない
        /// 
        /// </summary>
        /// <param name="nextMethodName">次への遷移</param>
        /// <param name="cancelMethodName">キャンセル</param>
        /// <param name="useOrbType">Use orb type.</param>
        /// <param name="useOrb">オーブ</param>
        /// <param name="needOrb">利用に必要なオーブ</param>
        /// <param name="okLabel">テキストを変更させたいとき</param>
        /// <param name="ngLabel">テキストを変更させたいとき</param>
        public void UseOrbPopupGeneralPurpose(string nextMethodName, string cancelMethodName, UseOrbType useOrbType, string useOrb, string needOrb, GameObject okObj, GameObject ngObj, string okLabel = "O K", string ngLabel = "キャンセル")
        {
            string title = string.Empty;
            string msg = string.Empty;
            string target = string.Empty;

            // Each handled type sets a title and a format in which {0} is needOrb and {1} is
            // useOrb; for example, Item with needOrb "5" and useOrb "12" states that 5 orbs buy
            // the item and that 12 are held.
            if (useOrbType == UseOrbType.Item)
            {
                title = "アイテム確認";

                string item = "オーブ{0}個でアイテムを購入します\n\n(所持オーブ:{1}個)";
                msg = string.Format(item, needOrb, useOrb);
            }
            else if (useOrbType == UseOrbType.QuestContinue)
            {
                title = "コンテニュー確認";

                string queseConti = "オーブ{0}個でコンテニューしますか?\n\n(所持オーブ：{1}個)";
                msg = string.Format(queseConti, needOrb, useOrb);
            }
            else if (useOrbType == UseOrbType.SkillLvUp)
            {
                title = "レベルアップ確認";

                string skillLvup = "オーブ{0}個でレベルアップを行いますか?\n\n(所持オーブ:{1}個)";
                msg = string.Format(skillLvup, needOrb, useOrb);
            }
            else if (useOrbType == UseOrbType.Expedition)
            {
                title = "遠征完了確認";

                string expedition = "オーブ{0}個ですぐに遠征から帰還させますか?\n\n(所持オーブ：{1}個)";
                msg = string.Format(expedition, needOrb, useOrb);
            }

            // The 07_DomesticAffairs scene uses its own two-choice variant, and every other scene
            // uses 2_PopUp2Choice.
            if (Application.loadedLevelName == "07_DomesticAffairs")
            {
                target = "2_PopUp2ChoiceLili";
            }
            else
            {
                target = "2_PopUp2Choice";
            }

            // The OK button will call nextMethodName on okObj and the NG button cancelMethodName
            // on ngObj, with the scaling animation fixed.
            CommonPopUpHelper(title, msg, okObj, ngObj, nextMethodName, cancelMethodName, target, okLabel, ngLabel,
                              COMMON_POPUP_ANIMATION_ID.SCALING);
        }
    }
}
