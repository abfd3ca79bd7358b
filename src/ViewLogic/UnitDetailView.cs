/*
 * Drives the unit detail screen. Init finds the unit by id in the cached user status data, fills
 * the visual panel and the wait-motion movie, and passes the unit to the detail panel. It then
 * rebuilds the weapon icon grid. That grid is sorted by the sort manager's chosen parameter and
 * direction, filtered to the unit's style type, and laid out in two rows, and its top-row count
 * sets the paging and arrow limits. Each frame, Update moves a ticker label and shows or hides the
 * left and right arrows from the panel position; the arrow buttons move the panel a 220-unit page
 * at a time through its SpringPanel. Start records the panel size and the label's start position
 * that Update relies on.
 */
using UnityEngine;
using Api;
using System.Linq;
using System.Collections.Generic;
using Helper;
using System;

namespace ViewLogic
{
    public class UnitDetailView : SingletonMonoBehaviourFast<UnitDetailView>
    {
        // ------------------------ [ ユニット情報パネル ] ------------------------
        [SerializeField]
        private GameObject _unitInfoPanel;                            // ユニット情報パネル

        // ------------------------ [ ユニット情報パネル] ------------------------
        [SerializeField]
        private GameObject _scrollLabel;                            // スクロールラベル

        // ------------------------ [ ビジュアルパネル ] ------------------------
        [SerializeField]
        private GameObject _setImageTypeButton;                   // 画像変更ボタン
        /// <summary>
        /// Shown and given the unit's texture only when the image swap section is visible.
        /// </summary>
        [SerializeField]
        private GameObject _unitIcon;                             // アイコン画像
        /// <summary>
        /// Its sprite switches between two names depending on the unit's image type.
        /// </summary>
        [SerializeField]
        private GameObject _imageChange;                          // 変更ボタン
        // ------------------------ [ 武器リストパネル ] ------------------------
        [SerializeField]
        private GameObject _weaponScrollPanel;                    // スクロールパネルオブジェクト
        /// <summary>
        /// Parent of the generated weapon icons; every rebuild clears its children first.
        /// </summary>
        [SerializeField]
        private GameObject _weaponScrolList;                      // スクロールリストオブジェクト
        /// <summary>
        /// Switched on when the top row holds five or more icons, then kept in step with the panel
        /// position by Update.
        /// </summary>
        [SerializeField]
        private GameObject _weaponAllowRight;                     // スクロールの>
        [SerializeField]
        private GameObject _weaponAllowLeft;                      // スクロールの<
        [SerializeField]
        private GameObject _setWeaponButton;                      // 設定ボタンオブジェクト
        // ------------------------ [ Field ] ------------------------

        /// <summary>現在表示中のユニットID</summary>
        public string _unitId;
        /// <summary>スタイル</summary>
        public string _styleTypeId;
        /// <summary>スクロールパネルの大きさ</summary>
        private Vector2 _scrollSize;
        /// <summary>スクロールパネルの開始表示位置</summary>
        private Vector3 _labelStartPosition;
        /// <summary>１秒あたりのラベルスクロール量</summary>
        public float _labelSpeed = 0.075f;
        /// <summary>矢印スクロールのフラグ</summary>
        private bool _scrollArrow;
        /// <summary>上段アイコン数</summary>
        private int _topListCount;
        /// <summary>各ビュー間のスワイプ同期用</summary>
        public static float _xPosition;
        /// <summary>右送りの終端座標</summary>
        private float _rightFix = -25;

        #region MonobehaviorMethod
        /// <summary>
        /// 初期化メソッド
        /// </summary>
        void Start()
        {
            //userstatus画面遷移
            if(SingletonMonoBehaviourFast<TutorialUserStatusViewManager>.Instance != null){
                // Runs only when a tutorial status manager exists, handing it this screen's
                // tutorial flag key and the "detail" mode.
                SingletonMonoBehaviourFast<TutorialUserStatusViewManager>.Instance.Init("USERSTATUS_DETAIL_TUTORIAL_FLAG_KEY","detail");
            }

            // Update needs the panel's view width to tell when the ticker label has left the
            // visible area.
            _scrollSize                         = _weaponScrollPanel.GetComponent<UIPanel>().GetViewSize();     // パネルサイズ取得
            // The label is reset to this position each time it scrolls fully off screen.
            _labelStartPosition                 = _scrollLabel.transform.localPosition;                         // 初期位置記録

            //スクロールラベル情報セット
            _scrollLabel.GetComponent<UILabel>().text = UserStatusViewManager.UserStatusLocalData.scroll_unit_detail;
        }

        /// <summary>
        /// スクロールラベル
        /// </summary>
        void Update()
        {
            // スクロールラベルを移動
            _scrollLabel.transform.Translate(-_labelSpeed * Time.deltaTime, 0, 0);

            // スクロールラベルが画面からでたら最初に戻す
            if (_scrollLabel.transform.localPosition.x < -((_scrollLabel.GetComponent<UILabel>().text.Length * 7.5f) + _scrollSize.x))
            {
                // The reset bound grows with text length; a 20-character text on a 400-wide panel
                // resets once x drops below -(20*7.5+400) = -550.
                _scrollLabel.transform.localPosition                     = _labelStartPosition;
            }

            // スクロールパネルの位置取得
            if (_scrollArrow == true)
            {
                // Copied into a static field each frame while arrows are active, so code outside
                // this instance can read the current scroll offset.
                _xPosition = _weaponScrollPanel.transform.localPosition.x;
                // 左シフトで表示
                if (_weaponScrollPanel.transform.localPosition.x < -25)
                {
                    // The left arrow appears once the panel has moved left past -25, which means
                    // there is content to scroll back to.
                    if (!_weaponAllowLeft.activeSelf)
                    {
                        _weaponAllowLeft.SetActive(true);
                    }
                }
                else
                {
                    if (_weaponAllowLeft.activeSelf)
                    {
                        _weaponAllowLeft.SetActive(false);
                    }
                }
                // 右シフトのスクロール位置
                if (_weaponScrollPanel.transform.localPosition.x < _rightFix)
                {
                    // The right arrow hides once x passes the end coordinate from
                    // CreateWeaponList; with seven top-row icons _rightFix is -135. The activeSelf
                    // checks avoid calling SetActive again on an arrow already in the wanted
                    // state.
                    if (_weaponAllowRight.activeSelf)
                    {
                        _weaponAllowRight.SetActive(false);
                    }
                }
                else
                {
                    if (!_weaponAllowRight.activeSelf)
                    {
                        _weaponAllowRight.SetActive(true);
                    }
                }
            }
        }
        #endregion

        #region UserMethod
        #region 初期化
        /// <summary>
        /// 初期化
        /// </summary>
        public void Init(string unitId)
        {
            // Kept in a public field so other code can read which unit is shown.
            _unitId = unitId;
            string unitID = unitId;

            // Units come from the cached user status data, not from a fresh request.
            List<Api.UnitInfoEntity.UnitInfo> _unitInfoList = UserStatusViewManager.UserStatusLocalData.unit_list;

            // ユニット情報
            foreach (Api.UnitInfoEntity.UnitInfo unitInfo in _unitInfoList) {
                // Only the first unit with a matching id is used. If none matches, the visual
                // panel is left unchanged and _styleTypeId keeps its earlier value, which the
                // weapon list then filters by.
                if (unitID == unitInfo.unit_id) {
                    // This must run before CreateWeaponList because it sets _styleTypeId, which
                    // the weapon filter compares against.
                    CreateUnitDetail(unitInfo);
                    SingletonMonoBehaviourFast<UnitDetailPanelView>.Instance.Init(unitInfo, unitInfo.unit_id);
                    break;
                }
            }
            // リスト
            CreateWeaponList();
        }
        #endregion

        #region ScrollViewの右送りボタンが押された時の処理
        /// <summary>
        /// Pages right in 220-unit steps. The page count is the top-row count divided by 4, and
        /// page i covers the range (-(i+1)*220, -i*220].
        /// </summary>
        public void WeaponListRightButton()
        {
            int num = 0;                               // 現在のリセットを行うか

            if (_topListCount != 0)
            {
                // Integer division, so 9 top-row icons give 2 pages and fewer than 4 give 0, in
                // which case the target stays 0.
                num =_topListCount /4;
            }

            // The page that holds this position decides the target.
            float nowPos = _weaponScrollPanel.transform.localPosition.x;                                         // 現在の座標 
            float tarPos = 0;                                                        // クリックした時の目的地 
            float endPos;                                                            // 終端


            for (int i = 0; i < num; i++)
            {
                float startPos = 0 + (i * (0 - 220));                               // 現在の座標 
                endPos = 0 + ((i + 1) * (0 - 220));                                 // 終端

                // From x 0 the target is -220, and from -220 it is -440. A position past the last
                // page matches nothing, so the target stays 0 and the panel springs back to the
                // start.
                if ((endPos < nowPos) && (nowPos <= startPos))
                {
                    tarPos = endPos;

                    break;
                }
            }
            // No move starts when the panel already sits at the target.
            if (nowPos != tarPos)
            {
                // 指定された距離まで移動する間だけ
                if (!_weaponScrollPanel.GetComponent<SpringPanel>().enabled)
                {
                    // The move starts only when the SpringPanel is idle, so taps during a move are
                    // ignored and do not stack.
                    CriSoundManager.sePlayCue(9107);
                    // The target is set before the SpringPanel is enabled; the SpringPanel then
                    // moves the panel toward it.
                    _weaponScrollPanel.GetComponent<SpringPanel>().target = new Vector3(tarPos, 0, 0);
                    _weaponScrollPanel.GetComponent<SpringPanel>().enabled = true;
                }
            }
        }
        #endregion

        #region スクロールリストの左送りボタンが押された時の処理
        /// <summary>
        /// Pages left in 220-unit steps and uses the same page ranges as the right button.
        /// </summary>
        public void WeaponListLeftButton()
        {
            int num = 0;                               // 現在のリセットを行うか

            if ( _topListCount != 0)
            {
                // For example, 9 top-row icons give 2, and the loop below checks pages 0 through
                // 2.
                num = _topListCount/ 4;
            }

            float nowPos = _weaponScrollPanel.transform.localPosition.x;                                      // 現在の座標 
            float tarPos = 0;                                                        // クリックした時の目的地 
            float endPos;                                                            // 終端

            // The bound is inclusive, so the page beyond the last full one is checked too. With 2
            // pages, x -500 matches i=2 (-660 < -500 <= -440) and targets -220.
            for (int i = 0; i <= num; i++)
            {
                float startPos = 0 + (i * (0 - 220));                               // 開始点

                endPos = 0 + ((i + 1) * (0 - 220));                                 // 終端

                if ((endPos < nowPos) && (nowPos <= startPos))
                {
                    // The target is one page to the right of the matched page's start, so x -220
                    // goes to 0.
                    tarPos = startPos + 220;

                    break;
                }
            }
            

            // At x 0, page 0 matches and gives 220. That differs from 0, so the sound plays, and
            // the clamp below brings the target back to 0.
            if (nowPos != tarPos)
            {
                // 指定された距離まで移動する間だけ
                if (!_weaponScrollPanel.GetComponent<SpringPanel>().enabled)
                {
                    // Plays the page-move sound cue before the move starts.
                    CriSoundManager.sePlayCue(9107);
                    // ０位置超えたら戻す
                    if (0<= tarPos)
                    {
                        // The target never goes right of 0, the first page.
                        tarPos = 0;
                    }

                    _weaponScrollPanel.GetComponent<SpringPanel>().target = new Vector3(tarPos, 0, 0);
                    _weaponScrollPanel.GetComponent<SpringPanel>().enabled = true;
                }
            }
        }
        #endregion
        #region ユニット詳細画面　並び替え用メソッド
        /// <summary>
        /// Rebuilds the list with the unit's stored style type, so a newly chosen sort order takes
        /// effect.
        /// </summary>
        public void SortOrder()
        {
            CreateWeaponList();
        }
        #endregion
        #endregion
        #region CreateMethod
        #region ユニット情報パネル　生成
        /// <summary>
        /// ユニット表示部に必要なデータを生成
        /// </summary>
        private void CreateUnitDetail(Api.UnitInfoEntity.UnitInfo unitInfo)
        {            
            // The contents list is used to find the unit's icon texture.
            List<Api.ContentsEntity.Contents> _contentList          = UserStatusViewManager.UserStatusLocalData.contents_list;         //コンテンツ

            // ボタン状態のためのユニット情報取得
            ButtonManager.UserStatusButtonManager._imageTypeId = unitInfo.image_type_id;

            // 画像差し替え部の表示
            if (_setImageTypeButton != null)
            {
                // Units at level 60 or higher get the image swap section; unit_lv must parse as an
                // integer.
                if (60 <= int.Parse(unitInfo.unit_lv)) 
                {
                    if (!_setImageTypeButton.activeSelf)
                    {
                        _setImageTypeButton.SetActive(true);
                    }
                    if (!_unitIcon.activeSelf)
                    {
                        _unitIcon.SetActive(true);
                    }
                    if (!_imageChange.activeSelf)
                    {
                        _imageChange.SetActive(true);
                    }

                    //アイコン画像ロード
                    SingletonMonoBehaviourFast<ContentDownloadEngine>.Instance.TexureLoadSet(unitInfo.image_id, 371, _contentList, _unitIcon, string.Empty);

                    // 変更ボタンロード
                    if (unitInfo.image_type_id == 1.ToString())
                    {
                        // Image type "1" shows "avatar_change_b", and any other value shows
                        // "avatar_change_a".
                        _imageChange.GetComponent<UISprite>().spriteName = "avatar_change_b";
                    }
                    else
                    {
                        _imageChange.GetComponent<UISprite>().spriteName = "avatar_change_a";
                    }
                }
                else
                {
                    // The three objects are hidden only when the button is currently active, so an
                    // already hidden section is not touched again.
                    if (_setImageTypeButton.activeSelf)
                    {
                        _unitIcon.SetActive(false);
                        _imageChange.SetActive(false);
                        _setImageTypeButton.SetActive(false);
                    }
                }
            }

            // user状態のためのユニット情報取得			
            _styleTypeId = unitInfo.unit_style_type_id;

            // The content type is passed as a string together with the Wait motion name to resolve
            // the local movie file for this unit.
            int _usmContentsType = 373;
            // The path is stored in a static field of UserStatusView, so other code there can load
            // the same wait movie.
            UserStatusView._waitFilepath = ContentsHandler.CriLocalFilePath(unitInfo.unit_id, _usmContentsType.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, UnitMotionType.Wait.ToString());

            GameObject _userStatus_UsmMovie;

            // Nothing is done when no character movie object exists.
            if (SingletonMonoBehaviourFast<UserStatusView>.Instance.CharacterUsm != null)
            {
                _userStatus_UsmMovie = SingletonMonoBehaviourFast<UserStatusView>.Instance.CharacterUsm;

                // The movie object's name records which unit it holds. For a different unit it is
                // renamed and hidden, loaded with the new wait file and stopped. For the same unit
                // its renderer is only shown again.
                if (_userStatus_UsmMovie.name != unitInfo.unit_id)
                {
					_userStatus_UsmMovie.name = unitInfo.unit_id;

					_userStatus_UsmMovie.GetComponent<MeshRenderer>().enabled = false;
					_userStatus_UsmMovie.GetComponent<CriManaMovieController>().player.SetFile(null, UserStatusView._waitFilepath);
                    _userStatus_UsmMovie.GetComponent<CriManaMovieController>().Stop();
                }
                else
                {
                    _userStatus_UsmMovie.GetComponent<MeshRenderer>().enabled = true;
                }
            }
        }
		#endregion

		#region 弓リストパネル　生成
		/// <summary>
		/// 武器リスト表示部に必要なデータを生成
		/// </summary>
		private void CreateWeaponList()
        {
            // コンテンツリストがnullでない,かつ、コンテンツに子要素が居るならコンテンツを削除する
            if (_weaponScrolList != null)
            {
                // Unity's Destroy takes effect at the end of the frame, so childCount does not
                // shrink during this loop and every old icon is visited.
                if (0 < _weaponScrolList.transform.childCount)
                {
                    // スクロールリスト削除
                    for (int j = 0; j < _weaponScrolList.transform.childCount; j++)
                    {
                        Destroy(_weaponScrolList.transform.GetChild(j).gameObject);
                    }
                }
            }
            // ------------------------ [ ローカル変数定義 ] ------------------------

            // 武器リスト情報取得
            List<Api.WeaponInfoEntity.WepontList>	_weaponInfoList = UserStatusViewManager.UserStatusLocalData.weapon_list;

            // コンテンツ情報取得
            List<Api.ContentsEntity.Contents>		_contentList    = UserStatusViewManager.UserStatusLocalData.contents_list;

            // Picks the ordering from the sort manager's parameter and direction. Any other state
            // leaves the cached order as is. Every branch breaks ties by style type ascending and
            // weapon id ascending; except for rarity sorting, rarity descending comes before id.
            // The string fields must parse as integers or dates.
            switch (( int)SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._weaponState)
            {

                case (int)UserStatusSortManager.ParameterState.Level:
                    switch ((int)SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._weaponSortOrder)
                    {
                        case (int)UserStatusSortManager.SortOrder.Forward:
                            Debug.Log("Lv ASC");
                            // For example, levels 3, 1, 3 come out as 1, 3, 3, and the two level-3
                            // weapons are ordered by style type.
                            _weaponInfoList = _weaponInfoList.OrderBy(a => int.Parse(a.weapon_lv))                  // Lv順
                                                       .ThenBy(a => int.Parse(a.weapon_style_type_id))              // 型順2021/4/8変更
                                                       .ThenByDescending(a => int.Parse(a.weapon_rarity))           // いらない可能性大だけど一応レア度順
                                                       .ThenBy(a => int.Parse(a.weapon_id))                         // IDは順
                                                       .ToList();
                            break;
                        case (int)UserStatusSortManager.SortOrder.Backward:
                            Debug.Log("Lv DESC");
                            _weaponInfoList = _weaponInfoList.OrderByDescending(a => int.Parse(a.weapon_lv))       // Lv順
                                                       .ThenBy(a => int.Parse(a.weapon_style_type_id))              // 型順2021/4/8変更
                                                       .ThenByDescending(a => int.Parse(a.weapon_rarity))           // いらない可能性大だけど一応レア度順
                                                       .ThenBy(a => int.Parse(a.weapon_id))                         // IDは順
                                                       .ToList();
                            break;
                    }//asc.desc
                    break;
                case (int)UserStatusSortManager.ParameterState.Rarity:
                    switch ((int)SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._weaponSortOrder)
                    {
                        case (int)UserStatusSortManager.SortOrder.Forward:
                            Debug.Log("Rarity ASC");
                            // For rarity sorting no rarity tiebreak is needed, so ties go straight
                            // to style type and then id.
                            _weaponInfoList = _weaponInfoList.OrderBy(a => int.Parse(a.weapon_rarity))              // レア順
                                                        .ThenBy(a => int.Parse(a.weapon_style_type_id))             // 型順2021/4/8変更
                                                       .ThenBy(b => int.Parse(b.weapon_id))                         // いらない可能性大だけど一応ID順
                                                       .ToList();
                            break;
                        case (int)UserStatusSortManager.SortOrder.Backward:
                            Debug.Log("Rarity DESC");
                            _weaponInfoList = _weaponInfoList.OrderByDescending(a => int.Parse(a.weapon_rarity))    // レア順
                                                      .ThenBy(a => int.Parse(a.weapon_style_type_id))              // 型順2021/4/8変更
                                                      .ThenBy(b => int.Parse(b.weapon_id))                          // いらない可能性大だけど一応ID順
                                                      .ToList();
                            break;
                    }//asc.desc
                    break;
                case (int)UserStatusSortManager.ParameterState.Attack:
                    switch ((int)SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._weaponSortOrder)
                    {
                        case (int)UserStatusSortManager.SortOrder.Forward:
                            Debug.Log("ATK ASC");
                            _weaponInfoList = _weaponInfoList.OrderBy(a => int.Parse(a.weapon_atk))                 // 攻撃力順
                                                       .ThenBy(a => int.Parse(a.weapon_style_type_id))              // 型順2021/4/8変更
                                                       .ThenByDescending(a => int.Parse(a.weapon_rarity))           // いらない可能性大だけど一応レア度順
                                                       .ThenBy(a => int.Parse(a.weapon_id))                         // IDは順
                                                       .ToList();
                            break;
                        case (int)UserStatusSortManager.SortOrder.Backward:
                            Debug.Log("ATK DESC");
                            _weaponInfoList = _weaponInfoList.OrderByDescending(a => int.Parse(a.weapon_atk))       // 攻撃力順
                                                       .ThenBy(a => int.Parse(a.weapon_style_type_id))              // 型順2021/4/8変更
                                                       .ThenByDescending(a => int.Parse(a.weapon_rarity))           // いらない可能性大だけど一応レア度順
                                                       .ThenBy(a => int.Parse(a.weapon_id))                         // IDは順
                                                       .ToList();
                            break;
                    }//asc.desc
                    break;
                case (int)UserStatusSortManager.ParameterState.GetDate:
                    switch ((int)SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._weaponSortOrder)
                    {
                        case (int)UserStatusSortManager.SortOrder.Forward:
                            Debug.Log("Date ASC");
                            // Dates are turned into fixed-width "yyyyMMddHHmmss" strings, so
                            // ordering the strings gives chronological order.
                            _weaponInfoList = _weaponInfoList.OrderBy(a => DateTime.Parse(a.regist_date).ToString("yyyyMMddHHmmss"))// 日時順
                                                       .ThenBy(a => int.Parse(a.weapon_style_type_id))              // 型順2021/4/8変更
                                                       .ThenByDescending(a => int.Parse(a.weapon_rarity))           // いらない可能性大だけど一応レア度順
                                                       .ThenBy(a => int.Parse(a.weapon_id))                         // IDは順
                                                       .ToList();
                            break;
                        case (int)UserStatusSortManager.SortOrder.Backward:
                            Debug.Log("Date DESC");
                            _weaponInfoList = _weaponInfoList.OrderByDescending(a => DateTime.Parse(a.regist_date).ToString("yyyyMMddHHmmss"))// 日時順
                                                       .ThenBy(a => int.Parse(a.weapon_style_type_id))              // 型順2021/4/8変更
                                                       .ThenByDescending(a => int.Parse(a.weapon_rarity))           // いらない可能性大だけど一応レア度順
                                                       .ThenBy(a => int.Parse(a.weapon_id))                         // IDは順
                                                       .ToList();
                            break;
                    }//asc.desc
                    break;
            }

            #region　ユニット詳細で保持するスプライトのフィルター
            // Only weapons whose style type string equals the unit's style type are kept, so
            // sorting happens before the filter and the filter keeps that order.
            List<Api.WeaponInfoEntity.WepontList> _filterdWeaponList = new List<WeaponInfoEntity.WepontList>();
            foreach (Api.WeaponInfoEntity.WepontList weaponInfo in _weaponInfoList)
            {
                if (weaponInfo.weapon_style_type_id == _styleTypeId)
                {
                    _filterdWeaponList.Add(weaponInfo);
                }
            }
            #endregion


            // 弓アイコン表示
            int pcnum = 1;
            // i counts bottom-row icons and o counts top-row icons; o also sets the scroll limits
            // below.
            int i=0;
            int o=0;

            // Reset on each rebuild, so the end coordinate always reflects only the current list.
            _rightFix = -25;                    // 7列目以降で戻す

            // Odd icon numbers go to the top row at y 0 and even ones to the bottom row at y -55.
            // The 1st and 2nd share x 0, and the 3rd and 4th share x 55.
            float _posX = 55;
            float _posY = -55;
            float pcPos = 0;
            float opPos = 0;
            //一個ずつプレハブを生成
            foreach (Api.WeaponInfoEntity.WepontList weaponInfo in _filterdWeaponList) {

                if(pcnum%2==0){
                    pcPos=i*_posX;
                    opPos = _posY;
                    i++;
                }else{
                    pcPos = o*_posX;
                    opPos = 0;
                    o++;
                }

                // The object is named after the weapon id, which marks which weapon each icon
                // shows.
                GameObject prefabObj = Instantiate(Resources.Load("Prefab/ScrollView/41_WeaponIconPanel"), Vector3.zero, Quaternion.identity) as GameObject;
                prefabObj.name = weaponInfo.weapon_id;
                Transform _objTrans = prefabObj.transform;
                // Scale and local position are set after parenting, so they are relative to the
                // list object.
                _objTrans.parent = _weaponScrolList.transform;
                _objTrans.localScale = new Vector3(1f, 1f, 1f);

                _objTrans.localPosition = new Vector3(pcPos, opPos, 0);

                // UI引数、イベントメッセージを格納など
                prefabObj.GetComponent<UnitWeaponIconPanelView>().Init(weaponInfo);


                // Moving to the next icon number flips the row for the next weapon.
                pcnum += 1;
            }
            // 上段が5個以上なら右矢印を表示し、終端座標を求める
            if (5 <= o) 
            {
                // With five or more top-row icons the end coordinate moves 55 per extra column, so
                // 7 icons give (7-5)*-55-25 = -135.
                _weaponAllowRight.SetActive(true);
                _scrollArrow = true;
                _rightFix = ((o-5) * -55) + _rightFix ;

                Debug.Log("上段アイコン数 " + o);

                Debug.Log("終了座標 " + _rightFix);
            }

            // The paging buttons divide this count by 4 to get their page count.
            _topListCount = o;

            // 初期位置にリセット
            _weaponScrollPanel.GetComponent<UIScrollView>().SetDragAmount(0, 0, false);
            // The drag amount, position, spring target and clip offset are all zeroed, so the
            // rebuilt list opens at its left edge.
            _weaponScrollPanel.transform.localPosition      = new Vector3(0, 0, 0);
            _weaponScrollPanel.GetComponent<SpringPanel>().target = new Vector3(0, 0, 0);
            _weaponScrollPanel.GetComponent<SpringPanel>().enabled = true;
            _weaponScrollPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        }
        #endregion
        #endregion
    }
}
