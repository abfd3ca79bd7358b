/*
 * Builds and drives a two-tab screen that lists either unit or weapon entries as icons in a
 * two-row grid that scrolls sideways. Init picks the tab, restyles the tab buttons and calls
 * CreateUnitList or CreateWeaponList. Those builders read the shared local user data, sort it by
 * the sort manager's state and order, drop entries whose filter bits are set, and lay out prefab
 * icons. Update shows or hides the scroll-end arrows by comparing the panel's x position with
 * _rightFix, which the builders compute. TapMoveBorder starts a tween that moves the list between
 * a Top and a Bottom state; only FinishToMoveBorderTop or FinishToMoveBorderBottom record the new
 * state and release the tap lock, so one of them must run after each tween.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Api.UnitInfoEntity;
using static Api.ContentsEntity;
using static Api.WeaponInfoEntity;

namespace ViewLogic
{
	/// <summary>
	/// The serialized references below are assigned in the Unity inspector and are read directly,
	/// so a missing assignment throws when the method that uses it runs.
	/// </summary>
	public class StrengtheningView : SingletonMonoBehaviourFast<StrengtheningView>
	{
		#region Script Property
		/// <summary>
		/// Exposes the label object that Init activates; while it is active, TapMoveBorder ignores
		/// taps, so other code must hide it before the list can move.
		/// </summary>
		public GameObject NoSelectLabel {
			get{ return _noSelectLabel; }
		}
		/// <summary>
		/// Read-only access to the info panels, which every Init call hides.
		/// </summary>
		public GameObject UnitInfo {
			get{ return _unitInfo; }
		}
		public GameObject WeaponInfo {
			get{ return _weaponInfo; }
		}

		#endregion


		#region Script Const

		/// <summary>
		/// Values passed to Init and stored in _soulType; every branch compares them as ints, so a
		/// value other than 1 or 2 makes Init hide both views and show no list.
		/// </summary>
		public enum SoulType{
			UNIT		= 1,
			WEAPON		= 2,
		}

		/// <summary>
		/// Tracks where the list sits: Top after Init or after the return tween, Bottom after the
		/// downward tween finishes; stored as an int in _moveBorderState.
		/// </summary>
		public enum BorderState{
			Top			= 1,
			Bottom		= 2,
		}


		#endregion

		#region Script Field

		/// <summary>
		/// Title label whose text Init sets to the selected tab's caption.
		/// </summary>
		[SerializeField]
		private GameObject _title;
		[SerializeField]
		private GameObject _noSelectLabel;

		/// <summary>
		/// Tab button for the unit list; when that tab is selected, Init disables its collider and
		/// enlarges it, so the active tab can't be tapped again.
		/// </summary>
		[SerializeField]
		private GameObject _unitButton;
		/// <summary>
		/// The roller objects carry TweenRotation components, and Init enables them only on the
		/// selected tab's side.
		/// </summary>
		[SerializeField]
		private GameObject _unitRollerGroup;
		[SerializeField]
		private GameObject _unitRollerRight;
		[SerializeField]
		private GameObject _unitRollerLeft;
		[SerializeField]
		private GameObject _weaponButton;
		[SerializeField]
		private GameObject _weaponRollerGroup;
		[SerializeField]
		private GameObject _weaponRollerRight;
		[SerializeField]
		private GameObject _weaponRollerLeft;

		/// <summary>
		/// _unitView is the whole unit tab, _unitSoul is the panel FinishToMoveBorderBottom
		/// activates, _unitScrolList is the parent of the generated icons, and the two Allow
		/// objects are the scroll-end arrows Update toggles.
		/// </summary>
		[SerializeField]
		private GameObject _unitView;
		[SerializeField]
		private GameObject _unitInfo;
		[SerializeField]
		private GameObject _unitSoul;
		[SerializeField]
		private GameObject _unitList;
		[SerializeField]
		private GameObject _unitListGroup;
		/// <summary>
		/// Rotated to 90 degrees in the Top state and -90 in the Bottom state; its TweenAlpha is
		/// switched by UnitMoveArrorwTween.
		/// </summary>
		[SerializeField]
		private GameObject _unitMoveArrow;
		/// <summary>
		/// Must carry UIScrollView, SpringPanel and UIPanel, which the list builder and page
		/// buttons drive; its local x is the scroll offset Update reads.
		/// </summary>
		[SerializeField]
		private GameObject _unitScrollPanel;
		[SerializeField]
		private GameObject _unitScrolList;
		[SerializeField]
		private GameObject _unitAllowRight;
		[SerializeField]
		private GameObject _unitAllowLeft;

		/// <summary>
		/// Weapon-tab counterparts of the unit fields above, used the same way by the weapon
		/// branches.
		/// </summary>
		[SerializeField]
		private GameObject _weaponView;
		[SerializeField]
		private GameObject _weaponInfo;
		[SerializeField]
		private GameObject _weaponSoul;
		[SerializeField]
		private GameObject _weaponList;
		[SerializeField]
		private GameObject _weaponListGroup;
		[SerializeField]
		private GameObject _weaponMoveArrow;
		[SerializeField]
		private GameObject _weaponScrollPanel;
		[SerializeField]
		private GameObject _weaponScrolList;
		[SerializeField]
		private GameObject _weaponAllowRight;
		[SerializeField]
		private GameObject _weaponAllowLeft;



		#endregion

		#region Private Field

		/// <summary>
		/// Static, so the selected tab, the border state and the tap lock are shared by every
		/// instance and persist until the next Init resets them.
		/// </summary>
		private static int _soulType = (int)SoulType.UNIT;
		private static int _moveBorderState = (int)BorderState.Top;
		/// <summary>
		/// Set when a border move starts and cleared only by the two Finish methods; while it is
		/// true, TapMoveBorder does nothing.
		/// </summary>
		private static bool _isTapMoveBorder = false;
		/// <summary>
		/// Scroll x below which the right arrow hides. It defaults to -25, and the builders move it
		/// 55 further left for each top-row icon beyond five. Example: 8 top-row icons give (8 - 5)
		/// * -55 + -25 = -190.
		/// </summary>
		private float _rightFix = -25.0f;
		/// <summary>
		/// Turned on by a list builder only when the top row holds five or more icons; Update skips
		/// all arrow work while it is false.
		/// </summary>
		private bool _scrollArrow = false;
		/// <summary>
		/// Top-row icon count from the last list build; the page buttons divide it by 4 to get the
		/// number of 220-unit pages.
		/// </summary>
		private int _topListCount = 0;
		#endregion

		#region Script Methods

		/// <summary>
		/// Runs every frame but acts only when _scrollArrow is set. It then checks whichever tab
		/// view is active and calls SetActive only when an arrow's state would change. The left
		/// arrow shows once the panel has moved left of -25, and the right arrow hides once the
		/// panel passes _rightFix. Example: with _rightFix at -190, x = -100 shows both arrows and
		/// x = -200 shows only the left one.
		/// </summary>
		void Update()
		{
			// スクロールの終端、始端に行ったら矢印消したりしたい
			if(_scrollArrow){
				// ディズ選択画面
				if(_unitView.activeSelf){
					// 終端かの判定
					if(_unitScrollPanel.transform.localPosition.x < -25.0f){
						// 始端矢印表示
						if(!_unitAllowLeft.activeSelf){
							_unitAllowLeft.SetActive (true);
						}
					}else{
						// 始端矢印非表示
						if(_unitAllowLeft.activeSelf){
							_unitAllowLeft.SetActive (false);
						}
					}
					// 終端かの判定
					if(_unitScrollPanel.transform.localPosition.x < _rightFix){
						// 終端矢印非表示
						if(_unitAllowRight.activeSelf){
							_unitAllowRight.SetActive (false);
						}
					}else{
						// 終端矢印表示
						if(!_unitAllowRight.activeSelf){
							_unitAllowRight.SetActive (true);
						}
					}
				}

				// 武器選択画面
				if(_weaponView.activeSelf){
					// 終端かの判定
					if(_weaponScrollPanel.transform.localPosition.x < -25.0f){
						// 始端矢印表示
						if(!_weaponAllowLeft.activeSelf){
							_weaponAllowLeft.SetActive (true);
						}
					}else{
						// 始端矢印非表示
						if(_weaponAllowLeft.activeSelf){
							_weaponAllowLeft.SetActive (false);
						}
					}
					// 終端かの判定
					if(_weaponScrollPanel.transform.localPosition.x < _rightFix){
						// 終端矢印非表示
						if(_weaponAllowRight.activeSelf){
							_weaponAllowRight.SetActive (false);
						}
					}else{
						// 終端矢印表示
						if(!_weaponAllowRight.activeSelf){
							_weaponAllowRight.SetActive (true);
						}
					}
				}
			}

		}

		/// <summary>
		/// Resets the screen for the given tab. It hides both views, the info and soul panels and
		/// the arrows, shows the no-selection label, returns the border state to Top and clears the
		/// tap lock and arrow flag. It then restyles the two tab buttons and builds only the
		/// selected tab's list. The default argument selects the unit tab.
		/// </summary>
		public void Init(int soulType = (int)SoulType.UNIT){

			_soulType = soulType;

			_unitView.SetActive(false);
			_unitSoul.SetActive (false);
			_unitInfo.SetActive (false);
			_unitAllowLeft.SetActive (false);
			_unitAllowRight.SetActive (false);

			_weaponView.SetActive (false);
			_weaponSoul.SetActive (false);
			_weaponInfo.SetActive (false);
			_weaponAllowLeft.SetActive (false);
			_weaponAllowRight.SetActive (false);
			_noSelectLabel.SetActive (true);

			// These resets matter because the fields are static and would otherwise keep a
			// previous screen's Bottom state or a stuck tap lock.
			_moveBorderState 	= (int)BorderState.Top;
			_isTapMoveBorder 	= false;
			// Cleared before the list build, which sets it again only if the new list has five or
			// more top-row icons.
			_scrollArrow		= false;

			// ディズ一覧選択状態
			if(soulType == (int)SoulType.UNIT){
				_title.GetComponent<UILabel>().text	= "ディズ一覧";

				// The selected tab gets a larger texture and no collider; the other tab is shrunk,
				// its roller group is lowered by 15, and it stays tappable.
				_unitButton.GetComponent<BoxCollider2D>().enabled = false;
				_unitButton.GetComponent<UITexture>().width = 155;
				_unitButton.GetComponent<UITexture>().height = 90;
				_unitRollerGroup.transform.localPosition = new Vector3(0,0,0);
				_unitRollerRight.GetComponent<TweenRotation>().enabled = true;
				_unitRollerLeft.GetComponent<TweenRotation>().enabled = true;

				_weaponButton.GetComponent<BoxCollider2D>().enabled = true;
				_weaponButton.GetComponent<UITexture>().width = 130;
				_weaponButton.GetComponent<UITexture>().height = 65;
				_weaponRollerGroup.transform.localPosition = new Vector3(0,-15,0);
				_weaponRollerRight.GetComponent<TweenRotation>().enabled = false;
				_weaponRollerLeft.GetComponent<TweenRotation>().enabled = false;

				// ディズ一覧
				_unitListGroup.transform.localPosition		= new Vector3 (0, 0, 0);
				_unitMoveArrow.GetComponent<TweenAlpha>().enabled = false;
				_unitMoveArrow.GetComponent<UISprite>().color = Color.white;
				_unitMoveArrow.transform.localRotation		= Quaternion.Euler(0, 0, 90);
				_unitButton.GetComponent<UIButton>().tweenTarget = null;

				// ディズ一覧作成
				CreateUnitList ();
				_unitList.SetActive (true);

				// 表示
				_unitView.SetActive (true);

			}else if(soulType == (int)SoulType.WEAPON){
				// Mirrors the unit branch with the two tab buttons' roles swapped; the selected
				// weapon button is 150 by 75, against 155 by 90 for the unit button.
				_title.GetComponent<UILabel>().text	= "武器一覧";

				_unitButton.GetComponent<BoxCollider2D>().enabled = true;
				_unitButton.GetComponent<UITexture>().width = 130;
				_unitButton.GetComponent<UITexture>().height = 76;
				_unitRollerGroup.transform.localPosition = new Vector3(0,-15,0);
				_unitRollerRight.GetComponent<TweenRotation>().enabled = false;
				_unitRollerLeft.GetComponent<TweenRotation>().enabled = false;

				_weaponButton.GetComponent<BoxCollider2D>().enabled = false;
				_weaponButton.GetComponent<UITexture>().width = 150;
				_weaponButton.GetComponent<UITexture>().height = 75;
				_weaponRollerGroup.transform.localPosition = new Vector3(0,0,0);
				_weaponRollerRight.GetComponent<TweenRotation>().enabled = true;
				_weaponRollerLeft.GetComponent<TweenRotation>().enabled = true;

				// 武器一覧
				_weaponListGroup.transform.localPosition	= new Vector3 (0, 0, 0);
				_weaponMoveArrow.GetComponent<TweenAlpha>().enabled = false;
				_weaponMoveArrow.GetComponent<UISprite>().color 	= Color.white;
				_weaponMoveArrow.transform.localRotation	= Quaternion.Euler(0, 0, 90);
				_weaponButton.GetComponent<UIButton>().tweenTarget = null;

				// 武器一覧作成
				CreateWeaponList ();
				_weaponList.SetActive (true);

				// 表示
				_weaponView.SetActive (true);
			}

		}

		/// <summary>
		/// スキル一覧上下ボタンタップ時
		/// </summary>
		public void TapMoveBorder(){

			// A tap acts only when no move is in progress and the no-selection label is hidden. It
			// then locks further taps, plays cue 9107 and starts the tween for the current
			// direction. The state itself changes only in the Finish methods, so a second tap
			// during the tween is ignored.
			if(!_isTapMoveBorder){

				// 入力可能
				if(!_noSelectLabel.activeSelf){

					_isTapMoveBorder = true;

					CriSoundManager.sePlayCue( 9107 );

					// 上部表示
					if(_moveBorderState == (int)BorderState.Top){

						// 下段のSoulView作成
						if(_soulType == (int)SoulType.UNIT){
							// Moving from Top to Bottom, the info view builds its lower panel
							// first. Then the first TweenPosition on the list group is rewound and
							// played, which relies on the components being in that order on the
							// object.
							SingletonMonoBehaviourFast<UnitInfoView>.Instance.CreateSoulPanel();

							// ディズ一覧
							_unitListGroup.GetComponents<TweenPosition>()[0].ResetToBeginning();
							_unitListGroup.GetComponents<TweenPosition>()[0].enabled = true;

						}else if(_soulType == (int)SoulType.WEAPON){
							SingletonMonoBehaviourFast<WeaponInfoView>.Instance.CreateSoulPanel();

							// 武器一覧
							_weaponListGroup.GetComponents<TweenPosition>()[0].ResetToBeginning();
							_weaponListGroup.GetComponents<TweenPosition>()[0].enabled = true;
						}



					// 下部表示
					}else if(_moveBorderState == (int)BorderState.Bottom){

						// 下段のSoulView破棄
						if(_soulType == (int)SoulType.UNIT){
							// Moving from Bottom to Top, the soul panel and, for units, the scroll
							// panel are hidden at once, and the second TweenPosition plays;
							// FinishToMoveBorderTop turns the unit scroll panel back on.
							_unitSoul.SetActive (false);

							// ディズ一覧
							_unitScrollPanel.SetActive(false);
							_unitListGroup.GetComponents<TweenPosition>()[1].ResetToBeginning();
							_unitListGroup.GetComponents<TweenPosition>()[1].enabled = true;

						}else if(_soulType == (int)SoulType.WEAPON){
							_weaponSoul.SetActive (false);

							// 武器一覧
							_weaponListGroup.GetComponents<TweenPosition>()[1].ResetToBeginning();
							_weaponListGroup.GetComponents<TweenPosition>()[1].enabled = true;
						}

					}


				}

			}

		}

		// 上部へのリスト移動完了
		public void FinishToMoveBorderTop(){

			// ディズ一覧
			if(_soulType == (int)SoulType.UNIT){
				// Re-enables the unit scroll panel that TapMoveBorder hid; the weapon branch only
				// turns its arrow, because its scroll panel was not hidden.
				_unitScrollPanel.SetActive(true);
				_unitMoveArrow.transform.localRotation	= Quaternion.Euler(0, 0, 90);

			}else if(_soulType == (int)SoulType.WEAPON){
				// 武器一覧
				_weaponMoveArrow.transform.localRotation	= Quaternion.Euler(0, 0, 90);
			}

			// The state is recorded and the lock released here, not in TapMoveBorder, so taps stay
			// blocked for the whole tween.
			_moveBorderState = (int)BorderState.Top;
			_isTapMoveBorder = false;

		}

		// 下部へのリスト移動完了
		public void FinishToMoveBorderBottom(){

			// ディズ一覧
			if(_soulType == (int)SoulType.UNIT){
				
				// 本体
				_unitSoul.SetActive (true);

				// 矢印
				_unitMoveArrow.transform.localRotation = Quaternion.Euler(0, 0, -90);
				
			}else if(_soulType == (int)SoulType.WEAPON){
				
				// 本体
				_weaponSoul.SetActive (true);

				// 矢印
				_weaponMoveArrow.transform.localRotation = Quaternion.Euler(0, 0, -90);
			}

					
			// The next tap now runs the Bottom branch and moves the list back up.
			_moveBorderState = (int)BorderState.Bottom;
			_isTapMoveBorder = false;

		}



		// 矢印アニメーション
		public void UnitMoveArrorwTween(bool isActive){
			// Switches the arrow's TweenAlpha. Disabling it leaves the alpha the tween last
			// applied, and only Init resets the colour to white.
			_unitMoveArrow.GetComponent<TweenAlpha>().enabled = isActive;

		}
		// 矢印アニメーション
		public void WeaponMoveArrorwTween(bool isActive){
			// Weapon-tab counterpart of UnitMoveArrorwTween.
			_weaponMoveArrow.GetComponent<TweenAlpha>().enabled = isActive;

		}
		#region リスト横移動

		// ディズスキル一覧、右移動
		public void UnitListRightButton(){

			// A page is 220 units wide, four 55-unit columns, so lineMax is the number of full
			// four-column groups in the top row; it stays 0 when there are no icons.
			int lineMax = 0;

			if(_topListCount != 0){
				lineMax = _topListCount / 4;
			}

			float panCurX	= _unitScrollPanel.transform.localPosition.x;
			float moveToX	= 0.0f;
			// Finds the band (maxX, minX] holding the current x and targets that band's left edge,
			// one page further on. Example: _topListCount 10 gives lineMax 2, so x = 0 moves to
			// -220 and x = -220 moves to -440. At x = -440 no band matches, moveToX stays 0, and
			// the spring returns to the start.
			for(int  i = 0; i < lineMax; i++){
				// 超える時の値？
				float minX	= i * -220;
				float maxX	= (i+1) * -220;
				if(maxX < panCurX && panCurX <= minX){
					moveToX	= maxX;
					break;
				}
			}

			// Skips the move when the panel is already at the target or while a SpringPanel move
			// is running, so repeated taps don't restart the spring; the cue plays only when a
			// move starts.
			if(panCurX != moveToX && !_unitScrollPanel.GetComponent<SpringPanel>().enabled){
				// 音
				CriSoundManager.sePlayCue(9107);

				_unitScrollPanel.GetComponent<SpringPanel>().target = new Vector3 (moveToX, 0, 0);
				_unitScrollPanel.GetComponent<SpringPanel>().enabled = true;
			}
		}
		// ディズスキル一覧、左移動
		public void UnitListLeftButton(){

			int lineMax = 0;

			if(_topListCount != 0){
				lineMax = _topListCount / 4;
			}

			float panCurX	= _unitScrollPanel.transform.localPosition.x;
			float moveToX	= 0.0f;
			// Loops one band further than the right button so the last partial page is matched,
			// then targets one page back at minX + 220. Example: x = -300 lies in (-440, -220] and
			// goes to 0; with lineMax 2, x = -500 lies in (-660, -440] and goes to -220.
			for(int  i = 0; i <= lineMax; i++){
				// 超える時の値？
				float minX	= i * -220;
				float maxX	= (i+1) * -220;
				if(maxX < panCurX && panCurX <= minX){
					moveToX	= minX + 220;
					break;
				}
			}

			// The equality test uses the unclamped target; at x = 0 the target is 220, so the cue
			// still plays and the spring is aimed at 0 after clamping.
			if(panCurX != moveToX && !_unitScrollPanel.GetComponent<SpringPanel>().enabled){
				// 音
				CriSoundManager.sePlayCue(9107);

				// Keeps the target from passing the start of the list.
				if(0 < moveToX){
					moveToX = 0;
				}

				_unitScrollPanel.GetComponent<SpringPanel>().target = new Vector3 (moveToX, 0, 0);
				_unitScrollPanel.GetComponent<SpringPanel>().enabled = true;
			}
		}

		// 武器スキル一覧、右移動
		public void WeaponListRightButton(){

			// Same paging as UnitListRightButton, applied to the weapon scroll panel with the
			// shared _topListCount.
			int lineMax = 0;

			if(_topListCount != 0){
				lineMax = _topListCount / 4;
			}

			float panCurX	= _weaponScrollPanel.transform.localPosition.x;
			float moveToX	= 0.0f;
			for(int  i = 0; i < lineMax; i++){
				// 超える時の値？
				float minX	= i * -220;
				float maxX	= (i+1) * -220;
				if(maxX < panCurX && panCurX <= minX){
					moveToX	= maxX;
					break;
				}
			}

			if(panCurX != moveToX && !_weaponScrollPanel.GetComponent<SpringPanel>().enabled){
				// 音
				CriSoundManager.sePlayCue(9107);

				_weaponScrollPanel.GetComponent<SpringPanel>().target = new Vector3 (moveToX, 0, 0);
				_weaponScrollPanel.GetComponent<SpringPanel>().enabled = true;
			}
		}
		// 武器スキル一覧、左移動
		public void WeaponListLeftButton(){

			// Same paging as UnitListLeftButton, applied to the weapon scroll panel.
			int lineMax = 0;

			if(_topListCount != 0){
				lineMax = _topListCount / 4;
			}

			float panCurX	= _weaponScrollPanel.transform.localPosition.x;
			float moveToX	= 0.0f;
			for(int  i = 0; i <= lineMax; i++){
				// 超える時の値？
				float minX	= i * -220;
				float maxX	= (i+1) * -220;
				if(maxX < panCurX && panCurX <= minX){
					moveToX	= minX + 220;
					break;
				}
			}

			if(panCurX != moveToX && !_weaponScrollPanel.GetComponent<SpringPanel>().enabled){
				// 音
				CriSoundManager.sePlayCue(9107);

				if(0 < moveToX){
					moveToX = 0;
				}

				_weaponScrollPanel.GetComponent<SpringPanel>().target = new Vector3 (moveToX, 0, 0);
				_weaponScrollPanel.GetComponent<SpringPanel>().enabled = true;
			}
		}

		#endregion リスト横移動




		/// <summary>
		/// Rebuilds the unit icon grid from StrengtheningViewManager's local user data. It clears
		/// both icon containers, sorts by the sort manager's unit state and order, and filters by
		/// _unitIconFilter. It then creates one prefab per remaining unit and resets the scroll
		/// panel and arrow bounds.
		/// </summary>
		public void CreateUnitList(){

			// 生成していたら削除
			if(_unitScrolList != null && 0 < _unitScrolList.transform.childCount){
				// Destroy takes effect at the end of the frame, so childCount stays constant
				// during this loop and every child is visited.
				for(int i = 0; i < _unitScrolList.transform.childCount; i++){
					Destroy(_unitScrolList.transform.GetChild(i).gameObject);
				}
			}

			// 武器一覧が生成済みなら削除
			if(_weaponScrolList != null && 0 < _weaponScrolList.transform.childCount){
				for(int i = 0; i < _weaponScrolList.transform.childCount; i++){
					Destroy(_weaponScrolList.transform.GetChild(i).gameObject);
				}
			}

			var unitList 	= StrengtheningViewManager._strengtheningLocalUserData.unit_list;
			var contentList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

			#region ListのSort

			IOrderedEnumerable<UnitInfo> _listOrder = null;

			// 0 selects ascending order; any other value gives descending.
			int _sortOrderID = (int)SingletonMonoBehaviourFast<StrengtheningSortManager>.Instance._unitSortOrder;

			// Each case orders by one primary key and breaks ties mainly with style type,
			// attribute, rarity (highest first) and level, ending with unit id. All fields are
			// strings parsed inside the key selectors, so int.Parse throws on a non-numeric value.
			switch ((int)SingletonMonoBehaviourFast<StrengtheningSortManager>.Instance._unitSortState) {
			
			//レベル
			case 0:
				if (_sortOrderID == 0)
				{
					Debug.Log ("Lv ASC");
					// 昇順
					_listOrder = unitList.OrderBy	(a => int.Parse(a.unit_lv))
												 .ThenBy (a => int.Parse(a.unit_style_type_id))
												 .ThenBy (a => int.Parse(a.attribute_id))
												 .ThenByDescending (a => int.Parse(a.unit_rarity))
												 .ThenBy (a => int.Parse(a.unit_id));

				}
				else
				{
					Debug.Log ("Lv DESC");
					// 降順
					_listOrder = unitList.OrderByDescending (a => int.Parse(a.unit_lv))
										 .ThenBy (a => int.Parse(a.unit_style_type_id))
										 .ThenBy (a => int.Parse(a.attribute_id))
										 .ThenByDescending (a => int.Parse(a.unit_rarity))
										 .ThenBy (a => int.Parse(a.unit_id));

				}
				break;

			//レア度
			case 1:
				// Rarity descending also lists higher levels first among equal rarity, while
				// ascending lists lower levels first.
				if (_sortOrderID == 0)
				{
					Debug.Log ("Rarity ASC");
					// 昇順
					_listOrder = unitList.OrderBy	(a => int.Parse(a.unit_rarity))
												 .ThenBy (a => int.Parse(a.unit_lv))
												 .ThenBy (a => int.Parse(a.unit_style_type_id))
												 .ThenBy (a => int.Parse(a.attribute_id))
												 .ThenBy (a => int.Parse(a.unit_id));
				}
				else
				{
					Debug.Log ("Rarity DESC");
					// 降順
					_listOrder = unitList.OrderByDescending (a => int.Parse(a.unit_rarity))
										 .ThenByDescending (a => int.Parse(a.unit_lv))
										 .ThenBy (a => int.Parse(a.unit_style_type_id))
										 .ThenBy (a => int.Parse(a.attribute_id))
										 .ThenBy (a => int.Parse(a.unit_id));
				}

				break;

			//ATK
			case 2:
				if (_sortOrderID == 0)
				{
					Debug.Log ("ATK ASC");
					// 昇順
					_listOrder = unitList.OrderBy 	(a => int.Parse(a.unit_atk))
												 .ThenBy (a => int.Parse(a.unit_style_type_id))
												 .ThenBy (a => int.Parse(a.attribute_id))
												 .ThenByDescending (a => int.Parse(a.unit_rarity))
												 .ThenByDescending (a => int.Parse(a.unit_lv))
												 .ThenBy (a => int.Parse(a.unit_id));
				}
				else
				{
					Debug.Log ("ATK DESC");
					// 降順
					_listOrder = unitList.OrderByDescending (a => int.Parse(a.unit_atk))
										 .ThenBy (a => int.Parse(a.unit_style_type_id))
										 .ThenBy (a => int.Parse(a.attribute_id))
										 .ThenByDescending (a => int.Parse(a.unit_rarity))
										 .ThenByDescending (a => int.Parse(a.unit_lv))
										 .ThenBy (a => int.Parse(a.unit_id));
				}

				break;

			//入手日時
			case 3:
				// Dates are rewritten as fixed-width yyyyMMddHHmmss strings, whose string order
				// matches time order; DateTime.Parse throws if regist_date can't be parsed.
				if (_sortOrderID == 0)
				{
					Debug.Log ("Date ASC");
					// 昇順
					_listOrder = unitList.OrderBy	(a => DateTime.Parse(a.regist_date).ToString("yyyyMMddHHmmss"))
												 .ThenBy (a => int.Parse(a.unit_style_type_id))
												 .ThenBy (a => int.Parse(a.attribute_id))
												 .ThenByDescending (a => int.Parse(a.unit_rarity))
												 .ThenByDescending (a => int.Parse(a.unit_lv))
												 .ThenBy (a => int.Parse(a.unit_id));
				}
				else
				{
					Debug.Log ("Date DESC");
					// 降順
					_listOrder = unitList.OrderByDescending (a => DateTime.Parse(a.regist_date).ToString("yyyyMMddHHmmss"))
										 .ThenBy (a => int.Parse(a.unit_style_type_id))
										 .ThenBy (a => int.Parse(a.attribute_id))
										 .ThenByDescending (a => int.Parse(a.unit_rarity))
										 .ThenByDescending (a => int.Parse(a.unit_lv))
										 .ThenBy (a => int.Parse(a.unit_id));
				}

				break;

			// DEF
			case 5:
				// Case 5 is DEF and case 4 is AGI; the numbers come from the sort manager's state,
				// not from the order the cases appear here.
				if (_sortOrderID == 0)
				{
					Debug.Log ("DEF ASC");
					// 昇順
					_listOrder = unitList.OrderBy 	(a => int.Parse(a.unit_def))
												 .ThenBy (a => int.Parse(a.unit_style_type_id))
												 .ThenBy (a => int.Parse(a.attribute_id))
												 .ThenByDescending (a => int.Parse(a.unit_rarity))
												 .ThenByDescending (a => int.Parse(a.unit_lv))
												 .ThenBy (a => int.Parse(a.unit_id));
				}
				else
				{
					Debug.Log ("DEF DESC");
					// 降順
					_listOrder = unitList.OrderByDescending (a => int.Parse(a.unit_def))
										 .ThenBy (a => int.Parse(a.unit_style_type_id))
										 .ThenBy (a => int.Parse(a.attribute_id))
										 .ThenByDescending (a => int.Parse(a.unit_rarity))
										 .ThenByDescending (a => int.Parse(a.unit_lv))
										 .ThenBy (a => int.Parse(a.unit_id));
				}


				break;

			// AGI
			case 4:
				if (_sortOrderID == 0)
				{
					Debug.Log ("AGI ASC");
					// 昇順
					_listOrder = unitList.OrderBy 	(a => int.Parse(a.unit_agi))
												 .ThenBy (a => int.Parse(a.unit_style_type_id))
												 .ThenBy (a => int.Parse(a.attribute_id))
												 .ThenByDescending (a => int.Parse(a.unit_rarity))
												 .ThenByDescending (a => int.Parse(a.unit_lv))
												 .ThenBy (a => int.Parse(a.unit_id));
				}
				else
				{
					Debug.Log ("AGI DESC");
					// 降順
					_listOrder = unitList.OrderByDescending (a => int.Parse(a.unit_agi))
										 .ThenBy (a => int.Parse(a.unit_style_type_id))
										 .ThenBy (a => int.Parse(a.attribute_id))
										 .ThenByDescending (a => int.Parse(a.unit_rarity))
										 .ThenByDescending (a => int.Parse(a.unit_lv))
										 .ThenBy (a => int.Parse(a.unit_id));
				}


				break;

			//SP
			case 6:
				if (_sortOrderID == 0)
				{
					Debug.Log ("SP ASC");
					// 昇順
					_listOrder = unitList.OrderBy 	(a => int.Parse(a.unit_sp))
												 .ThenBy (a => int.Parse(a.unit_style_type_id))
												 .ThenBy (a => int.Parse(a.attribute_id))
												 .ThenByDescending (a => int.Parse(a.unit_rarity))
												 .ThenByDescending (a => int.Parse(a.unit_lv))
												 .ThenBy (a => int.Parse(a.unit_id));
				}
				else
				{
					Debug.Log ("SP DESC");
					// 降順
					_listOrder = unitList.OrderByDescending (a => int.Parse(a.unit_sp))
										 .ThenBy (a => int.Parse(a.unit_style_type_id))
										 .ThenBy (a => int.Parse(a.attribute_id))
										 .ThenByDescending (a => int.Parse(a.unit_rarity))
										 .ThenByDescending (a => int.Parse(a.unit_lv))
										 .ThenBy (a => int.Parse(a.unit_id));
				}

				break;

			// HP
			case 7:
				if (_sortOrderID == 0)
				{
					Debug.Log ("HP ASC");
					// 昇順
					_listOrder = unitList.OrderBy 	(a => int.Parse(a.unit_hp))
												 .ThenBy (a => int.Parse(a.unit_style_type_id))
												 .ThenBy (a => int.Parse(a.attribute_id))
												 .ThenByDescending (a => int.Parse(a.unit_rarity))
												 .ThenByDescending (a => int.Parse(a.unit_lv))
												 .ThenBy (a => int.Parse(a.unit_id));
				}
				else
				{
					Debug.Log ("HP DESC");
					// 降順
					_listOrder = unitList.OrderByDescending (a => int.Parse(a.unit_hp))
										 .ThenBy (a => int.Parse(a.unit_style_type_id))
										 .ThenBy (a => int.Parse(a.attribute_id))
										 .ThenByDescending (a => int.Parse(a.unit_rarity))
										 .ThenByDescending (a => int.Parse(a.unit_lv))
										 .ThenBy (a => int.Parse(a.unit_id));
				}

				break;

			// 属性
			case 8:
				// The attribute and style sorts drop their own key from the tie-breakers.
				if (_sortOrderID == 0)
				{
					Debug.Log ("ATTRIBUTE ASC");
					// 昇順
					_listOrder = unitList.OrderBy 	(a => int.Parse(a.attribute_id))
												 .ThenBy (a => int.Parse(a.unit_style_type_id))
												 .ThenByDescending (a => int.Parse(a.unit_rarity))
												 .ThenByDescending (a => int.Parse(a.unit_lv))
												 .ThenBy (a => int.Parse(a.unit_id));
				}
				else
				{
					Debug.Log ("ATTRIBUTE DESC");
					// 降順
					_listOrder = unitList.OrderByDescending (a => int.Parse(a.attribute_id))
										 .ThenBy (a => int.Parse(a.unit_style_type_id))
										 .ThenByDescending (a => int.Parse(a.unit_rarity))
										 .ThenByDescending (a => int.Parse(a.unit_lv))
										 .ThenBy (a => int.Parse(a.unit_id));
				}

				break;
			// 種族
			case 9:
				if (_sortOrderID == 0)
				{
					Debug.Log ("STYLE ASC");
					// 昇順
					_listOrder = unitList.OrderBy 	(a => int.Parse(a.unit_style_type_id))
												 .ThenBy (a => int.Parse(a.attribute_id))
												 .ThenByDescending (a => int.Parse(a.unit_rarity))
												 .ThenByDescending (a => int.Parse(a.unit_lv))
												 .ThenBy (a => int.Parse(a.unit_id));
				}
				else
				{
					Debug.Log ("STYLE DESC");
					// 降順
					_listOrder = unitList.OrderByDescending (a => int.Parse(a.unit_style_type_id))
										 .ThenBy (a => int.Parse(a.attribute_id))
										 .ThenByDescending (a => int.Parse(a.unit_rarity))
										 .ThenByDescending (a => int.Parse(a.unit_lv))
										 .ThenBy (a => int.Parse(a.unit_id));
				}
				break;




			}

			#endregion
			#region Listの絞込

			// Each set bit in the filter hides matching entries. 0x01, 0x02 and 0x04 hide the
			// fire, water and wind attributes, and 0x08, 0x10 and 0x20 hide style types 1, 2 and
			// 3. Example: a filter of 0x09 removes fire units and style-1 units.
			var _unList = new List<UnitInfo>();

			uint _attElemInt = StrengtheningSortManager._unitIconFilter;


			foreach (UnitInfo un in _listOrder)
			{

				// チェックボックスがFこのIDの属性がFならContinue
				if (((_attElemInt & 0x01) == 0x01) && (int.Parse(un.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_FIRE))
				{
					continue;
				}

				// チェックボックスがWこのIDの属性が水ならContinue
				if (((_attElemInt & 0x02) == 0x02) && (int.Parse(un.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WATER))
				{
					continue;
				}

				// チェックボックスがEこのIDの属性が風ならContinue
				if (((_attElemInt & 0x04) == 0x04) && (int.Parse(un.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WIND))
				{
					continue;
				}

				// チェックボックスがM && ディズの種族がFighter(1)ならContinue
				if (((_attElemInt & 0x08) == 0x08) && (int.Parse(un.unit_style_type_id) == 1))
				{
					continue;
				}

				// チェックボックスがK && ディズの種族がガーディアン(2)ならContinue
				if (((_attElemInt & 0x10) == 0x10) && (int.Parse(un.unit_style_type_id) == 2))
				{
					continue;
				}

				// チェックボックスがG && ディズの種族がマジシャン(3)ならContinue
				if (((_attElemInt & 0x20) == 0x20) && (int.Parse(un.unit_style_type_id) == 3))
				{
					continue;
				}

				_unList.Add (un);
			}

			#endregion

			// Icons alternate rows: odd counter values go to the top row at y = 0 and even ones to
			// the bottom row at y = -55, each row stepping 55 in x. Example: five units put the
			// top row at x 0, 55, 110 and the bottom row at 0, 55, so _lineOneNum ends at 3.
			int _iconCha = 1;
			int _lineOneNum = 0;
			int _lineTwoNum = 0;

			// Restores the default end bound before this build recomputes it.
			_rightFix = -25;

			float _pX = 55f;
			float _pY = -55f;
			float _posX = 0f;
			float _posY = 0f;

			for (int i = 0; i < _unList.Count; i++)
			{
				var _unInfo = _unList [i];

				// 残り枠をどちらの枠として使用するか
				if ( _iconCha % 2 == 0 )
				{
					_posX = _lineTwoNum * _pX;

					_posY = _pY;

					_lineTwoNum++;

				}
				else
				{
					_posX = _lineOneNum * _pX;

					_posY = 0f;

					_lineOneNum++;

				}

				// Loads the prefab from Resources on each pass and names the instance after
				// unit_id.
				var iconParentObj 						= (GameObject)GameObject.Instantiate(Resources.Load("Prefab/ScrollView/50_UnitIconPanel"), Vector3.zero, Quaternion.identity);
				iconParentObj.name 						= _unInfo.unit_id;
				Transform _transformChart 				= iconParentObj.transform;
				// Parenting comes before setting local scale and position, so the icon is placed
				// in the container's own space.
				_transformChart.parent 					= _unitScrolList.transform;
				_transformChart.localScale 				= new Vector3( 1, 1, 1 );
				_transformChart.localPosition 			= new Vector3( _posX, _posY, 0 );

				iconParentObj.GetComponent<UnitIconPanelView> ().Init(
						_unInfo
				);

				_iconCha++;

			}

			// 1段目で停止しているパネルを動かす
			if (5 <= _lineOneNum) 
			{
				_unitAllowRight.SetActive (true);
				_scrollArrow = true;
				_rightFix = (_lineOneNum - 5) * -55 + _rightFix;
				Debug.Log("上段アイコン数 "+_lineOneNum);
				Debug.Log("終了座標 "+_rightFix);
			}

			// Saved for the page buttons, which derive their page count from it.
			_topListCount = _lineOneNum;

			// Resets the scroll state so a rebuilt list starts at x = 0: drag amount, local
			// position, spring target and clip offset all go to zero.
			_unitScrollPanel.GetComponent<UIScrollView> ().SetDragAmount (0f, 0f, false);
			_unitScrollPanel.transform.localPosition = new Vector3 (0, 0, 0); // ドラッグ終端クランプ用
			_unitScrollPanel.GetComponent<SpringPanel>().target = new Vector3 (0, 0, 0);
			_unitScrollPanel.GetComponent<SpringPanel> ().enabled = true;
			_unitScrollPanel.GetComponent<UIPanel> ().clipOffset = new Vector2 (0f, 0f);
		}

		/// <summary>
		/// Same pipeline as CreateUnitList for weapons, using the weapon prefab, _weaponIconFilter
		/// and a sort switch that handles only states 0 to 3.
		/// </summary>
		public void CreateWeaponList(){

			// 生成していたら削除
			if(_unitScrolList != null && 0 < _unitScrolList.transform.childCount){
				for(int i = 0; i < _unitScrolList.transform.childCount; i++){
					Destroy(_unitScrolList.transform.GetChild(i).gameObject);
				}
			}

			// 武器一覧が生成済みなら削除
			if(_weaponScrolList != null && 0 < _weaponScrolList.transform.childCount){
				for(int i = 0; i < _weaponScrolList.transform.childCount; i++){
					Destroy(_weaponScrolList.transform.GetChild(i).gameObject);
				}
			}

			var weaponList  = StrengtheningViewManager._strengtheningLocalUserData.weapon_list;
			var contentList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

			#region ListのSort

			IOrderedEnumerable<WepontList> _listOrder = null;

			int _sortOrderID = (int)SingletonMonoBehaviourFast<StrengtheningSortManager>.Instance._weaponSortOrder;

			// Weapon ties break on style type, then rarity (highest first, except in the rarity
			// sort), then weapon id.
			switch ((int)SingletonMonoBehaviourFast<StrengtheningSortManager>.Instance._weaponState) {

			//レベル
			case 0:
				if (_sortOrderID == 0)
				{
					Debug.Log ("Lv ASC");
					// 昇順
					_listOrder = weaponList.OrderBy	(a => int.Parse(a.weapon_lv))
						.ThenBy (a => int.Parse(a.weapon_style_type_id))
						.ThenByDescending (a => int.Parse(a.weapon_rarity))
						.ThenBy (a => int.Parse(a.weapon_id));
				}
				else
				{
					Debug.Log ("Lv DESC");
					// 降順
					_listOrder = weaponList.OrderByDescending (a => int.Parse(a.weapon_lv))
						.ThenBy (a => int.Parse(a.weapon_style_type_id))
						.ThenByDescending (a => int.Parse(a.weapon_rarity))
						.ThenBy (a => int.Parse(a.weapon_id));
				}
				break;

			//レア度
			case 1:
				if (_sortOrderID == 0)
				{
					Debug.Log ("Rarity ASC");
					// 昇順
					_listOrder = weaponList.OrderBy	(a => int.Parse(a.weapon_rarity))
						.ThenBy (a => int.Parse(a.weapon_style_type_id))
						.ThenBy (b => int.Parse(b.weapon_id));
				}
				else
				{
					Debug.Log ("Rarity DESC");
					// 降順
					_listOrder = weaponList.OrderByDescending (a => int.Parse(a.weapon_rarity))
						.ThenBy (a => int.Parse(a.weapon_style_type_id))
						.ThenBy (b => int.Parse(b.weapon_id));
				}

				break;

			//ATK
			case 2:
				if (_sortOrderID == 0)
				{
					Debug.Log ("ATK ASC");
					// 昇順
					_listOrder = weaponList.OrderBy 	(a => int.Parse(a.weapon_atk))
						.ThenBy (a => int.Parse(a.weapon_style_type_id))
						.ThenByDescending (a => int.Parse(a.weapon_rarity))
						.ThenBy (a => int.Parse(a.weapon_id));
				}
				else
				{
					Debug.Log ("ATK DESC");
					// 降順
					_listOrder = weaponList.OrderByDescending (a => int.Parse(a.weapon_atk))
						.ThenBy (a => int.Parse(a.weapon_style_type_id))
						.ThenByDescending (a => int.Parse(a.weapon_rarity))
						.ThenBy (a => int.Parse(a.weapon_id));
				}

				break;

			//入手日時
			case 3:
				if (_sortOrderID == 0)
				{
					Debug.Log ("Date ASC");
					// 昇順
					_listOrder = weaponList.OrderBy	(a => DateTime.Parse(a.regist_date).ToString("yyyyMMddHHmmss"))
						.ThenBy (a => int.Parse(a.weapon_style_type_id))
						.ThenByDescending (a => int.Parse(a.weapon_rarity))
						.ThenBy (a => int.Parse(a.weapon_id));
				}
				else
				{
					Debug.Log ("Date DESC");
					// 降順
					_listOrder = weaponList.OrderByDescending (a => DateTime.Parse(a.regist_date).ToString("yyyyMMddHHmmss"))
						.ThenBy (a => int.Parse(a.weapon_style_type_id))
						.ThenByDescending (a => int.Parse(a.weapon_rarity))
						.ThenBy (a => int.Parse(a.weapon_id));
				}

				break;

			}

			#endregion

			#region Listの絞込

			var _weList = new List<WepontList>();

			// Only the style bits 0x08, 0x10 and 0x20 apply to weapons; the attribute bits have no
			// effect here.
			uint _filter = StrengtheningSortManager._weaponIconFilter;

			foreach (WepontList un in _listOrder)
			{
				// チェックボックスがM && 武器の種族がFighter(1)ならContinue
				if (((_filter & 0x08) == 0x08) && (int.Parse(un.weapon_style_type_id) == 1))
				{
					continue;
				}

				// チェックボックスがK && 武器の種族がガーディアン(2)ならContinue
				if (((_filter & 0x10) == 0x10) && (int.Parse(un.weapon_style_type_id) == 2))
				{
					continue;
				}

				// チェックボックスがG && 武器の種族がマジシャン(3)ならContinue
				if (((_filter & 0x20) == 0x20) && (int.Parse(un.weapon_style_type_id) == 3))
				{
					continue;
				}

				_weList.Add (un);
			}

			#endregion

			// Same two-row layout as the unit grid: alternating rows, with icons 55 apart.
			int _iconCha = 1;
			int _lineOneNum = 0;
			int _lineTwoNum = 0;

			_rightFix = -25;

			float _pX = 55f;
			float _pY = -55f;
			float _posX = 0f;
			float _posY = 0f;

			for (int i = 0; i < _weList.Count; i++)
			{
				var _weInfo = _weList [i];

				// 残り枠をどちらの枠として使用するか
				if ( _iconCha % 2 == 0 )
				{
					_posX = _lineTwoNum * _pX;

					_posY = _pY;

					_lineTwoNum++;

				}
				else
				{
					_posX = _lineOneNum * _pX;

					_posY = 0f;

					_lineOneNum++;
				}

				var iconParentObj 						= (GameObject)GameObject.Instantiate(Resources.Load("Prefab/ScrollView/50_WeaponIconPanel"), Vector3.zero, Quaternion.identity);
				// Named after weapon_id so UpdateListTarget can find this icon later.
				iconParentObj.name 						= _weInfo.weapon_id;
				Transform _transformChart 				= iconParentObj.transform;
				_transformChart.parent 					= _weaponScrolList.transform;
				_transformChart.localScale 				= new Vector3( 1, 1, 1 );
				_transformChart.localPosition 			= new Vector3( _posX, _posY, 0 );

				iconParentObj.GetComponent<WeaponIconPanelView> ().Init(
						_weInfo
				);

				_iconCha++;

			}

			// 1段目で停止しているパネルを動かす
			if (5 <= _lineOneNum) 
			{
				_weaponAllowRight.SetActive (true);
				_scrollArrow = true;
				_rightFix = (_lineOneNum - 5) * -55 + _rightFix;
				Debug.Log("上段アイコン数 "+_lineOneNum);
				Debug.Log("終了座標 "+_rightFix);
			}

			// Shares _rightFix, _scrollArrow and _topListCount with the unit tab, so whichever
			// list was built last defines them.
			_topListCount = _lineOneNum;

			// Resets the weapon scroll panel to its start, as the unit builder does.
			_weaponScrollPanel.GetComponent<UIScrollView> ().SetDragAmount (0f, 0f, false);
			_weaponScrollPanel.transform.localPosition = new Vector3 (0, 0, 0); // ドラッグ終端クランプ用
			_weaponScrollPanel.GetComponent<SpringPanel>().target = new Vector3 (0, 0, 0);
			_weaponScrollPanel.GetComponent<SpringPanel> ().enabled = true;
			_weaponScrollPanel.GetComponent<UIPanel> ().clipOffset = new Vector2 (0f, 0f);
		}

		/// <summary>
		/// Refreshes one weapon icon in place by re-running its Init, without rebuilding or
		/// re-sorting the list. It matches the GameObject name set from weapon_id and stops at the
		/// first match; an id with no icon changes nothing.
		/// </summary>
		public void UpdateListTarget(string weaponId){

			// 生成していたら削除
			if(_weaponScrolList != null && 0 < _weaponScrolList.transform.childCount){
				for(int i = 0; i < _weaponScrolList.transform.childCount; i++){
					GameObject obj = _weaponScrolList.transform.GetChild(i).gameObject;
					if(obj.name == weaponId){
						// Passes the icon's current WeaponInfo back into Init, so the icon redraws
						// from that data.
						obj.GetComponent<WeaponIconPanelView>().Init(obj.GetComponent<WeaponIconPanelView>().WeaponInfo);
						break;
					}
				}
			}
		}

		#endregion
	}


}
