/*
 * Drives the strengthening weapon list page. It shows the weapons from the shared local user data
 * in two icon grids, sorted by rarity, in pages offset by _maxPageNum. Swipes and arrow buttons
 * move between pages, and every page change goes back through Init, which clears and refills both
 * grids. Each filled icon is renamed to its weapon_id, and the tap focus and equipped-marker code
 * read that name back. Update scrolls a marquee label for the current view type and moves the
 * background and scroll trees onto the layers the gesture code uses. Paging state is held in the
 * static _pagerNum and in _maxSlide.
 */
using UnityEngine;
using static Api.StrengtheningEntity;
using static Api.ContentsEntity;
using System.Linq;
using System;
using System.Collections.Generic;
using Helper;

namespace ViewLogic
{
    public class StrengtheningWeaponHomeView : MonoBehaviour
    {
        /// <summary>
        /// Visible size of the scroll panel, captured in OnEnable. Its x is added to the marquee
        /// reset distance.
        /// </summary>
        private Vector2 _scrollSize;
        /// <summary>
        /// Distance per second moved along the label's own x axis, scaled by Time.deltaTime each
        /// frame.
        /// </summary>
        private readonly float labelSpeed = 0.09f;
        /// <summary>
        /// Local position a marquee label jumps back to once it has scrolled far enough.
        /// </summary>
        private Vector3 _labelStartPosition;
        /// <summary>
        /// Current zero-based page index. It is static, so it is shared by every instance, and
        /// OnEnable resets it to 0.
        /// </summary>
        public static int _pagerNum = 0;
        /// <summary>
        /// Page count, set to ceil(weapon count / _maxPageNum) only when Init runs for a nonzero
        /// page. Until then it keeps the 0 set in OnEnable.
        /// </summary>
        private int _maxSlide;

        [SerializeField]
        private Transform _strengtheningWeaponDetail;

        [SerializeField]
        private Transform _footerCommonMenu;

        [SerializeField]
        private UIPanel _scrollViewPanel;

        [SerializeField]
        private UILabel _targetStrengLabel;

        [SerializeField]
        private UILabel _targetArousalLabel;

        [SerializeField]
        private Transform _weaponScroll;

        [SerializeField]
        private Transform _weaponArousalScroll;

        [SerializeField]
        private GameObject _weaponList_1;

        [SerializeField]
        private GameObject _weaponList_2;

        [SerializeField]
        private GameObject _headerLeft;

        [SerializeField]
        private GameObject _headerRigt;

        [SerializeField]
        private GameObject _headerInitLabel;

        [SerializeField]
        private GameObject _weaponHeaderView;

        [SerializeField]
        private GameObject _arrowRight;

        [SerializeField]
        private GameObject _arrowLeft;

        [SerializeField]
        private GameObject _mediumBg;

        [SerializeField]
        private ContentDownloadEngine _contentDownloadEngine;

        /// <summary>
        /// Page size used both for the arrow decisions and for the first weapon index of a page.
        /// </summary>
        private int _maxPageNum = 10;

        /// <summary>
        /// Resets paging every time the object is enabled. It does not refill the grids, which is
        /// left to Init.
        /// </summary>
        void OnEnable()
        {
            _pagerNum = 0;
            _maxSlide = 0;
            _scrollSize = _scrollViewPanel.GetViewSize();
            _labelStartPosition = new Vector3(145f, 0, 0);
            Debug.Log(_scrollSize + " 何回実行されているか確認。 ");
        }

        // Update is called once per frame
        void Update()
        {
            // The label text is reassigned every frame before it moves. Only the label for view
            // type 1 or 2 scrolls, and any other type scrolls neither.
            if(StrengtheningViewManager._strengtheningLocalUserData != null)
            {
                if(ButtonManager.StrengtheningButtonManager._weaponViewType == 1)
                {
                    _targetStrengLabel.text = StrengtheningViewManager._strengtheningLocalUserData.scroll_strength;
                    _targetStrengLabel.transform.Translate(-labelSpeed * Time.deltaTime, 0, 0);
                    var pos = _targetStrengLabel.transform.localPosition;
                    // With a 20-character text and a view width of 300, the label returns to the
                    // start once its x drops below -(20 * 7.5 + 300) = -450.
                    if (pos.x < -(_targetStrengLabel.text.Length * 7.5f + _scrollSize.x))
                    {
                        _targetStrengLabel.transform.localPosition = _labelStartPosition;
                    }
                }
                else if(ButtonManager.StrengtheningButtonManager._weaponViewType == 2)
                {
                    _targetArousalLabel.text = StrengtheningViewManager._strengtheningLocalUserData.scroll_wakeup_weapon;
                    _targetArousalLabel.transform.Translate(-labelSpeed * Time.deltaTime, 0, 0);
                    var pos = _targetArousalLabel.transform.localPosition;
                    if (pos.x < -(_targetArousalLabel.text.Length * 7.5f + _scrollSize.x))
                    {
                        _targetArousalLabel.transform.localPosition = _labelStartPosition;
                    }
                }
            }

            //for GestureRecognizer
            if(_mediumBg != null && _mediumBg.layer == LayerMask.NameToLayer("UI"))
            {
                // The layer check means this only runs while the background is on UI, so it reacts
                // each time something else puts it back on UI.
                LayerManager.SetAllLayerChange(_mediumBg.transform, LayerMask.NameToLayer("StrengtheningSwipe"));
            }
           
            if(_weaponScroll != null && _weaponArousalScroll != null)
            {
                // At most one scroll tree is moved per frame. The arousal scroll is examined only
                // when the weapon scroll is no longer on UI, so both reach WeaponOrUnitList within
                // two frames.
                if(LayerMask.LayerToName(_weaponScroll.gameObject.layer) == "UI")
                {
                    LayerManager.SetAllLayerChange(_weaponScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
                else if(LayerMask.LayerToName(_weaponArousalScroll.gameObject.layer) == "UI")
                {
                    LayerManager.SetAllLayerChange(_weaponArousalScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
            }
            else
            {
                Debug.LogError(" コンポーネントが外れていますぜ、へへっ笑 ");
            }            
        }

        /// <summary>
        /// Redraws the arrows and, when isListMove is true, the icons for page pageNo. The caller's
        /// pageNo becomes the shared _pagerNum.
        /// </summary>
        public void Init(StrengtheningUser strengtheningLocalData, int pageNo = 0, bool isListMove = true)
        {          
            _pagerNum = pageNo;
            //矢印ボタンの表示を決める
           if(pageNo == 0) // 初期時の矢印表示判定
           {
                if (_arrowLeft != null) 
                {
                    _arrowLeft.SetActive(false);
                }                
                // On the first page the right arrow appears only when there are more than
                // _maxPageNum weapons. With 10 weapons it stays hidden, and with 11 it shows.
                if(_maxPageNum >= strengtheningLocalData.weapon_list.Count) // 全アイテム10個以下の処理
                {
                    if (_arrowRight != null)
                    {
                        _arrowRight.SetActive(false);
                    }
                }
                else
                {
                    if (_arrowRight != null)
                    {
                        _arrowRight.SetActive(true);
                    }
                }
           }
           else //それ以外の矢印表示判定
            {
                // Both counts are converted to float so the division keeps its fraction before
                // rounding up. For example, 23 weapons gives 2.3, and _maxSlide becomes 3.
                float num = float.Parse(strengtheningLocalData.weapon_list.Count.ToString());
                float pageM = float.Parse(_maxPageNum.ToString());
                float max = num / pageM;
                _maxSlide = Mathf.CeilToInt(max); // float 切り上げ処理
                // A page at or past the last one returns here before the list is sorted or
                // refilled. With 23 weapons, any pageNo of 3 or more leaves the grids unchanged.
                if (_maxSlide <= pageNo) return;
                // Otherwise the last page hides the right arrow, and any earlier page shows both
                // arrows.
                if(_maxSlide == pageNo + 1)
                {
                    _arrowLeft.SetActive(true);
                    _arrowRight.SetActive(false);
                }
                else if(_maxSlide > pageNo + 1)
                {
                    _arrowLeft.SetActive(true);
                    _arrowRight.SetActive(true);
                }
            }

            // Listの最頭取得
            if (isListMove)
            {
                // Sorts the shared weapon list in place, so StrengtheningViewManager's data stays
                // in rarity order after this call.
                strengtheningLocalData.weapon_list.Sort(CompareByRarity);
                var contentsList = strengtheningLocalData.contents_list;
                // Nothing is cleared or filled unless both grids have at least one icon child.
                if (_weaponList_1.transform.childCount > 0 && _weaponList_2.transform.childCount > 0)
                {
                    // Each icon is reset before refilling: its texture is cleared, its rarity
                    // stars under child 0 are hidden, the texture of the equipped icon at child 2
                    // is cleared, and the icon itself is deactivated.
                    for (var i = 0; i < _weaponList_1.transform.childCount; i++)
                    {
                        _weaponList_1.transform.GetChild(i).GetComponent<UITexture>().mainTexture = null;
                        for (var k = 0; k < _weaponList_1.transform.GetChild(i).GetChild(0).childCount; k++)
                        {
                            _weaponList_1.transform.GetChild(i).GetChild(0).GetChild(k).gameObject.SetActive(false);

                            // すでに装備しているか判別するアイコン
                            _weaponList_1.transform.GetChild(i).GetChild(2).GetComponent<UITexture>().mainTexture = null;
                        }
                        _weaponList_1.transform.GetChild(i).gameObject.SetActive(false);
                    }
                    for (var i = 0; i < _weaponList_2.transform.childCount; i++)
                    {
                        _weaponList_2.transform.GetChild(i).GetComponent<UITexture>().mainTexture = null;
                        for (var k = 0; k < _weaponList_2.transform.GetChild(i).GetChild(0).childCount; k++)
                        {
                            _weaponList_2.transform.GetChild(i).GetChild(0).GetChild(k).gameObject.SetActive(false);

                            // すでに装備しているか判別するアイコン
                            _weaponList_2.transform.GetChild(i).GetChild(2).GetComponent<UITexture>().mainTexture = null;
                        }
                        _weaponList_2.transform.GetChild(i).gameObject.SetActive(false);
                    }

                    // targetNum is a one-based weapon position. On page 1 the first icon of grid 1
                    // gets targetNum 11, which reads weapon_list[10].
                    var targetNum = 0;
                    var num = 0;
                    var pageNum = _maxPageNum * pageNo;
                    for (var i = 0; _weaponList_1.transform.childCount > i; i++)
                    {
                        targetNum = (pageNum + 1) + i;
                        _weaponList_1.transform.GetChild(i).gameObject.SetActive(true);
                        UITexture texture = _weaponList_1.transform.GetChild(i).GetComponent<UITexture>();
                        var unitType = 361;
                        // Icons past the end of the list stay deactivated with no texture.
                        if (strengtheningLocalData.weapon_list.Count < targetNum)
                        {
                            texture.mainTexture = null;
                            texture.gameObject.SetActive(false);
                        }
                        else
                        {        
                            // The icon's GameObject name becomes the weapon_id. Taps, focus and
                            // the equipped check identify the weapon by this name.
                            _weaponList_1.transform.GetChild(i).name = strengtheningLocalData.weapon_list[targetNum - 1].weapon_id; // アイコンにIDを付与
                            _contentDownloadEngine.TexureLoadSet(strengtheningLocalData.weapon_list[targetNum - 1].weapon_id, unitType, contentsList, texture.gameObject, "S"); // 画像の挿入処理

                            // ランク付け
                            for (var j = 0; j < int.Parse(strengtheningLocalData.weapon_list[targetNum - 1].weapon_rarity); j++)
                            {
                                texture.transform.GetChild(0).GetChild(j).gameObject.SetActive(true);
                            }
                            // Records the last filled position so grid 2 continues right after it.
                            num = targetNum;
                        }
                    }
                    // 2ものに差し替える処理
                    if (strengtheningLocalData.weapon_list.Count > 5)
                    {
                        for (var i = 0; i < _weaponList_2.transform.childCount; i++)
                        {
                            // For example, with 23 weapons, page 1 and five icons in grid 1, grid
                            // 1 ends with num = 15, so grid 2 starts at position 16 and reads
                            // weapon_list[15].
                            num++;
                            _weaponList_2.transform.GetChild(i).gameObject.SetActive(true);
                            UITexture texture = _weaponList_2.transform.GetChild(i).GetComponent<UITexture>();
                            if (strengtheningLocalData.weapon_list.Count < num)
                            {
                                texture.mainTexture = null;
                                texture.gameObject.SetActive(false);
                            }
                            else
                            {                            
                                _weaponList_2.transform.GetChild(i).name = strengtheningLocalData.weapon_list[num - 1].weapon_id; // アイコンにIDを付与
                                var unitType = 361;
                                _contentDownloadEngine.TexureLoadSet(strengtheningLocalData.weapon_list[num - 1].weapon_id, unitType, contentsList, texture.gameObject, "S"); // 画像の挿入処理

                                // ランク付け
                                for (var j = 0; j < int.Parse(strengtheningLocalData.weapon_list[num - 1].weapon_rarity); j++)
                                {
                                    texture.transform.GetChild(0).GetChild(j).gameObject.SetActive(true);
                                }
                            }
                        }
                    }
                    // Must run after both grids are renamed, because it matches icon names against
                    // the equipped weapon ids.
                    AlreadyEquippedWithWeaponCheck();
                    // The grids are enabled only after their icons are filled and activated.
                    _weaponList_1.GetComponent<UIGrid>().enabled = true;
                    _weaponList_2.GetComponent<UIGrid>().enabled = true;
                   

                }
            }
        }

        // Grid上のアイコン全てのlayer管理
        public void LayerHandler(bool isIgnore)
        {
            if (isIgnore)
            {
                if(gameObject.transform != null)
                {
                    LayerManager.SetAllLayerChange(gameObject.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if(_weaponScroll != null)
                {
                    LayerManager.SetAllLayerChange(_weaponScroll.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if(_weaponArousalScroll != null)
                {
                    LayerManager.SetAllLayerChange(_weaponArousalScroll.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if(_footerCommonMenu != null)
                {
                    LayerManager.SetAllLayerChange(_footerCommonMenu.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
            }
            else
            {
                if (gameObject.transform != null)
                {
                    LayerManager.SetAllLayerChange(gameObject.transform, LayerMask.NameToLayer("UI"));
                }
                if (_strengtheningWeaponDetail != null)
                {
                    LayerManager.SetAllLayerChange(_strengtheningWeaponDetail.transform, LayerMask.NameToLayer("UI"));
                }
                // Runs after this object's own tree is set to UI, so if the scroll trees sit under
                // it, they end up on WeaponOrUnitList rather than UI.
                if(_weaponScroll != null)
                {
                    LayerManager.SetAllLayerChange(_weaponScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
                if(_weaponArousalScroll != null)
                {
                    LayerManager.SetAllLayerChange(_weaponArousalScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
                if(_footerCommonMenu != null)
                {
                    LayerManager.SetAllLayerChange(_footerCommonMenu.transform, LayerMask.NameToLayer("UI"));
                }
            }
        }

        /// <summary>
        /// The tapped icon's name is the weapon_id given in Init. View type 2 opens the arousal
        /// header, and every other value, including 1, opens the weapon header.
        /// </summary>
        void OnWeaponListTap(TapGesture gesture)
        {
            if (gesture.Selection)
            {
                var iconId = gesture.Selection.name;
                if(_headerInitLabel != null && _headerRigt != null && _headerLeft != null)
                {
                    _headerInitLabel.SetActive(false);
                    _headerRigt.SetActive(true);
                    _headerLeft.SetActive(true);
                    if (ButtonManager.StrengtheningButtonManager._weaponViewType == 1)
                    {
                        _weaponHeaderView.GetComponent<WeaponHeaderView>().Init(iconId);
                    }
                    else if(ButtonManager.StrengtheningButtonManager._weaponViewType == 2)
                    {
                        _weaponHeaderView.GetComponent<WeaponArousalHeaderView>().Init(iconId);
                    }
                    else
                    {
                        _weaponHeaderView.GetComponent<WeaponHeaderView>().Init(iconId);
                    }
                    CriSoundManager.sePlayCue(9105);
                    // Focus is applied after the header is set up and the sound cue is played.
                    FocusIcon(iconId);
                }
                else
                {
                    Debug.LogError(" コンポーネントが外れています。 ");
                }
            }
        }

        /// <summary>
        /// Long presses are received but do nothing.
        /// </summary>
        void OnWeaponListLongTap(LongPressGesture gesture)
        {

        }

        /// <summary>
        /// A left swipe moves to the next page and a right swipe to the previous one. Each accepted
        /// swipe plays cue 9107 and calls Init for the new page.
        /// </summary>
        void OnWeaponSwipe(SwipeGesture gesture)
        {
            if (gesture.Selection)
            {
                if (gesture.Direction == FingerGestures.SwipeDirection.Left)
                {
                    // _maxSlide is still 0 on page 0, so the first left swipe passes both checks.
                    // With 23 weapons it goes to page 1, where Init sets _maxSlide to 3, then to
                    // page 2, and from page 2 the check 3 == 3 stops it.
                    if (_pagerNum + 1 ==  _maxSlide) return;
                    if (_pagerNum + 1 > _maxSlide && _pagerNum != 0) return;     
                       
                    CriSoundManager.sePlayCue(9107);
                    _pagerNum +=1;
                    Init(StrengtheningViewManager._strengtheningLocalUserData, _pagerNum);
                    
                }
                else if (gesture.Direction == FingerGestures.SwipeDirection.Right )
                {
                    // Never goes below page 0.
                    if (_pagerNum <= 0) return;
                    CriSoundManager.sePlayCue(9107);
                    _pagerNum -= 1;
                    Init(StrengtheningViewManager._strengtheningLocalUserData, _pagerNum);                  
                }                         
            }
        }

        /// <summary>
        /// Same paging as a right swipe: it moves back one page unless already on page 0.
        /// </summary>
        public void LeftArrowButton()
        {
            if(_pagerNum > 0)
            {
                CriSoundManager.sePlayCue(9107);
                _pagerNum -= 1;
                Init(StrengtheningViewManager._strengtheningLocalUserData, _pagerNum);
            }
        }

        /// <summary>
        /// The page advances only while _pagerNum &lt;= _maxSlide, but Init runs either way. Init
        /// itself returns early when the page is at or past _maxSlide.
        /// </summary>
        public void RightArrowButton()
        {
            if (_pagerNum <= _maxSlide)
            {
                CriSoundManager.sePlayCue(9107);
                _pagerNum += 1;
            }
            Init(StrengtheningViewManager._strengtheningLocalUserData, _pagerNum);
        }

        /// <summary>
        /// Marks only the icon whose name equals iconId by activating its child 1. All markers are
        /// cleared first.
        /// </summary>
        void FocusIcon(string iconId)
        {
            InitFocusIcon();
            // In each grid the loop stops at the first match. Icons before it are hidden again,
            // and icons after it stay hidden from InitFocusIcon.
            for(var i = 0; i < _weaponList_1.transform.childCount; i++)
            {
                if (_weaponList_1.transform.GetChild(i).name == iconId)
                {
                    _weaponList_1.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    break;
                }
                else
                {
                    _weaponList_1.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
            for (var i = 0; i < _weaponList_2.transform.childCount; i++)
            {
                if (_weaponList_2.transform.GetChild(i).name == iconId)
                {
                    _weaponList_2.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    break;
                }
                else
                {
                    _weaponList_2.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Hides the focus marker, child 1, on every icon in both grids.
        /// </summary>
        void InitFocusIcon()
        {
            if(_weaponList_1.transform.childCount > 0)
            {
                for (var i = 0; i < _weaponList_1.transform.childCount; i++)
                {
                    _weaponList_1.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
            if (_weaponList_2.transform.childCount > 0)
            {
                for (var i = 0; i < _weaponList_2.transform.childCount; i++)
                {
                    _weaponList_2.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Shows child 2 on every icon whose weapon_id is held by some unit, and loads that unit's
        /// image into it with unit type 371.
        /// </summary>
        void AlreadyEquippedWithWeaponCheck(bool isReload = false)
        {
            if(_weaponList_1 != null && _weaponList_2 != null)
            {
                List<string> unitLists = new List<string>();
                var contentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;
                foreach (Api.UnitInfoEntity.UnitInfo unit in StrengtheningViewManager._strengtheningLocalUserData.unit_list)
                {
                    // Units whose weapon_id is "0" are skipped, so no icon is ever matched against
                    // "0".
                    if(unit.weapon_id != "0")
                    {
                        unitLists.Add(unit.weapon_id);
                    }
                }
                if (unitLists.Count < 0) return;
                for (var i = 0; i < _weaponList_1.transform.childCount; i++) {                    
                    // Icons are matched by their name, which Init sets to the weapon_id. Icons
                    // never filled keep their prefab name and so do not match.
                    if (unitLists.Contains(_weaponList_1.transform.GetChild(i).name))
                    {                       
                        GameObject equippedTexture = _weaponList_1.transform.GetChild(i).GetChild(2).gameObject;
                        equippedTexture.SetActive(true);                       
                        UITexture texture = equippedTexture.GetComponent<UITexture>();
                        var unitType = 371;
                        // The image comes from the unit holding the weapon, not from the weapon
                        // itself, looked up through GetImageIdByWeaponId.
                        _contentDownloadEngine.TexureLoadSet(GetImageIdByWeaponId(_weaponList_1.transform.GetChild(i).name), unitType, contentsList, texture.gameObject, string.Empty); 
                    }
                }
                for (var i = 0; i < _weaponList_2.transform.childCount; i++)
                {
                    if (unitLists.Contains(_weaponList_2.transform.GetChild(i).name))
                    {                      
                        GameObject equippedTexture = _weaponList_2.transform.GetChild(i).GetChild(2).gameObject;
                        equippedTexture.SetActive(true);
                        UITexture texture = equippedTexture.GetComponent<UITexture>();
                        var unitType = 371;
                        _contentDownloadEngine.TexureLoadSet(GetImageIdByWeaponId(_weaponList_2.transform.GetChild(i).name), unitType, contentsList, texture.gameObject, string.Empty); 
                    }
                }

            }
            else
            {
                Debug.LogError(" コンポーネントが外れてまっせ。");
            }
        }

        /// <summary>
        /// Returns the image_id of the first unit whose weapon_id matches. It returns an empty
        /// string when no unit holds the weapon.
        /// </summary>
        string GetImageIdByWeaponId(string weaponId)
        {
            string result = String.Empty;
            foreach (Api.UnitInfoEntity.UnitInfo unit in StrengtheningViewManager._strengtheningLocalUserData.unit_list)
            {
                if(unit.weapon_id == weaponId)
                {
                    result = unit.image_id;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Sorts by weapon_rarity, highest first, and weapons of the same rarity by weapon_id, lowest
        /// first. Both fields must parse as integers.
        /// </summary>
        private int CompareByRarity(Api.WeaponInfoEntity.WepontList a, Api.WeaponInfoEntity.WepontList b)
        {
            var rankB = int.Parse(b.weapon_rarity);
            var rankA = int.Parse(a.weapon_rarity);
            // For example, with rarities a = 5 and b = 3 the result is 3 - 5 = -2, so a sorts
            // first. With equal rarity and ids a = "12" and b = "7" the result is 12 - 7 = 5, so b
            // sorts first.
            return rankB != rankA ? rankB - rankA : int.Parse(a.weapon_id) - int.Parse(b.weapon_id);
        }
    }
}
