/*
 * Shows the units from DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list as a paged
 * grid of icons for one grow entry, with up to twelve icons per page in four columns. Init records
 * the grow entry, builds the first grid and syncs the sort popup to the current ordering.
 * InitShowUnitIcons does all the rebuilding. It destroys the old icons, sorts the list by the
 * static _sortState and _sortOrder, drops units whose bits are set in _iconFilter, creates icons
 * for the slice that _nowPage selects and refreshes the page labels. The paging methods, the swipe
 * handler and UpDateList change _nowPage or state and then call it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ButtonManager;
using System;
using System.Linq;
using static Api.UnitInfoEntity;
using Api;
using ViewLogic;
using Helper;

namespace ViewLogic
{
	public	class		DomesticAffairsDissExpeditionView		:	SingletonMonoBehaviourFast<DomesticAffairsDissExpeditionView>
	{
		/// <summary>タイトルラベル</summary>
		[SerializeField]	private	UILabel						_titleLabel;

		/// <summary>ユニットアイコンページ設定用変数達</summary>
		[SerializeField]	private	UILabel						_nowPageNumber;
		/// <summary>
		/// Besides showing the page count, this label's text is parsed back by NextIconListPage as
		/// the upper page limit. It must always hold integer text, which InitShowUnitIcons writes.
		/// </summary>
		[SerializeField]	private	UILabel						_maxPageNumber;
		/// <summary>
		/// Holds only the icons of the visible page. Each rebuild destroys them and replaces the
		/// list, so selection queries never see units on other pages.
		/// </summary>
		private				List<GameObject>					_IconGameObjectList			=		new List<GameObject>	();
		/// <summary>_ページ数</summary>
		public 				int 								_nowPage					=		1;

		/// <summary>解除ボタンGameObject</summary>
		[SerializeField]	private	GameObject					_CheckButton;

		/// <summary>
		/// These are static, so every instance shares the sort choice. _sortOrder is tested as an
		/// int: 0 sorts ascending and any other value descending.
		/// </summary>
		public static ParameterUnitSortType _sortState;
		public static ParameterSortOrder _sortOrder;

		public bool _WindowCloseAnimation = false;
		/// <summary>
		/// Read and cleared by CloseAnimationEnd, so one true value redirects only the next close,
		/// to the expedition popup.
		/// </summary>
		public bool _WindowCloseCreateNewWindow = false;

		/// <summary>
		/// 探査先Entity.
		/// </summary>
		public	string	_growID					=	string.Empty;

		/// <summary>
		/// Bit mask of units to hide. Bits 1, 2 and 4 drop fire, water and wind attribute units,
		/// and bits 8, 16 and 32 drop style type ids 1, 2 and 3. For example, 9 hides fire units
		/// and style 1 units, and 0 hides nothing.
		/// </summary>
		public static uint _iconFilter = 0;

		/// <summary>
		/// Sets the title and hands the grow id to the check button before building icons. _growID
		/// itself is stored only after the grid is built.
		/// </summary>
		public	void	Init		(	Api.DomesticAffairsEntity.GrowList growlist		)
		{
			_titleLabel.text	=	growlist.grow_name;
			// Uses Unity's object truthiness, so an unassigned button is simply skipped.
			if (_CheckButton)
			{
				_CheckButton.GetComponent<DomesticAffairsQuestSendAPIButton>()._GrowID = growlist.grow_id;
			}

			InitShowUnitIcons();

			//探査先entity格納
			_growID				=	growlist.grow_id;

			//初期ソート状態設定
			DomesticAffairsButtonManager.instance.GetSortPopUp().GetComponent<DomesticAffairsSortView>().SetCursorSortType(_sortState);
			DomesticAffairsButtonManager.instance.GetSortPopUp().GetComponent<DomesticAffairsSortView>().SetCursorOrderType(_sortOrder);
		}

		/// <summary>
		/// Rebuilds the grid from current sort, filter and page state, keeping _nowPage as is.
		/// </summary>
		public void UpDateList()
		{
			InitShowUnitIcons();
		}

		/// <summary>
		/// ユニットアイコンを全て非選択状態にする	
		/// </summary>
		public	void	SelectAllClear	(	)
		{
			// Affects only icons on the current page, since no others exist.
			foreach(	GameObject	unit	in	_IconGameObjectList	)
			{
				unit.GetComponent<DomesticAffairsIcon>().SetSelect(false);
			}
		}

		/// <summary>
		/// Returns the unit id of the first selected icon in display order. The id comes from the
		/// DomesticAffairsCharacterDetail set when the icon was created. Returns an empty string
		/// when nothing on this page is selected.
		/// </summary>
		public	string	GetSelectUnitID	(	)
		{
			foreach(	GameObject	unit	in	_IconGameObjectList	)
			{
				if	(	unit.GetComponent<DomesticAffairsIcon>().GetIsSelect()	)
				{
					return	unit.GetComponent<DomesticAffairsCharacterDetail>()._unitID;
				}
			}
			return	string.Empty;
		}

		/// <summary>
		/// ユニットアイコンを次のページに切り替え
		/// </summary>
		public	void	NextIconListPage	(	)
		{
			// After an empty result the label reads "0", so page 1 is not below it and no advance
			// happens. With the label at "3" and page 3, nothing changes either.
			if	(	_nowPage < int.Parse	(	_maxPageNumber.text		)	)
			{
				_nowPage++;
				InitShowUnitIcons();
			}
		}

		/// <summary>
		/// ユニットアイコンを前のページに切り替え
		/// </summary>
		public	void	PrevIconListPage	(	)
		{
			// Stops at page 1.
			if	(	_nowPage > 1	)
			{
				_nowPage--;
				InitShowUnitIcons();
			}
		}

		/// <summary>
		/// Runs in a fixed order: clear old icons, sort, filter, slice the page, then update
		/// labels. Paging is counted on the filtered list, so hidden units take no slots.
		/// </summary>
		public	void	InitShowUnitIcons	(		)
		{
			foreach(	GameObject	gameUnit	in	_IconGameObjectList	)
			{
				Destroy	(	gameUnit	);
			}
			// A fresh list replaces the old one, whose destroyed entries must not be reused.
			_IconGameObjectList		=	new List<GameObject>();

			int	nIndex	=	0;
			int	nCount	=	0;

			int	nPageIndex		=	0;
			// Number of filtered units before this page, e.g. page 3 skips 24.
			nPageIndex		=	(	_nowPage - 1	)	*	12;

			IEnumerable<UnitInfo>	buf			=	null;

			// Every branch sorts on a primary key and then on tie-breakers ending in unit_id. The
			// descending branches flip the primary key and in most branches leave the tie-breakers
			// unchanged. All keys are strings parsed with int.Parse.
			switch	(	_sortState	)
			{
			case ParameterUnitSortType.LV:
				if	(	(int)_sortOrder == 0)
				{
					Debug.Log("Lv ASC");
					// Level ties go to style ascending, attribute ascending, rarity descending,
					// then unit_id.
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderBy	(	unit	=>	int.Parse	(	unit.unit_lv				)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);
				}
				else
				{

					Debug.Log("Lv DESC");
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderByDescending	(	unit	=>	int.Parse	(	unit.unit_lv				)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);

				}
				break;

			case ParameterUnitSortType.RARITY:
				if	(	(int)_sortOrder == 0)
				{
					Debug.Log("Rarity ASC");
					// Rarity ties go to level before style and attribute.
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderBy	(	unit	=>	int.Parse	(	unit.unit_rarity			)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_lv			)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);
				}
				else
				{

					Debug.Log("Rarity DESC");
					// Unlike the ascending branch, level is also descending here.
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity			)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv			)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);

				}
				break;

			case ParameterUnitSortType.ATTACK:
				if	(	(int)_sortOrder == 0)
				{
					Debug.Log("ATK ASC");
					// The stat sorts (ATK, DEF, AGI, SP, HP) share tie-breakers: style, attribute,
					// rarity descending, level descending, unit_id.
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderBy	(	unit	=>	int.Parse	(	unit.unit_atk				)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);
				}
				else
				{

					Debug.Log("ATK DESC");
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderByDescending	(	unit	=>	int.Parse	(	unit.unit_atk				)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);

				}
				break;

			case ParameterUnitSortType.GET_DATE:
				if	(	(int)_sortOrder == 0)
				{
					Debug.Log("Date ASC");
					// regist_date is parsed and reformatted to a fixed-width yyyyMMddHHmmss
					// string, so ordinal string order matches time order down to the second.
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderBy	(	unit	=>	DateTime.Parse	(	unit.regist_date			).ToString	(	"yyyyMMddHHmmss"	)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);
				}
				else
				{

					Debug.Log("Date DESC");
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderByDescending	(	unit	=>	DateTime.Parse	(	unit.regist_date			).ToString	(	"yyyyMMddHHmmss"	)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);

				}
				break;

			case ParameterUnitSortType.DEFENCE:
				if	(	(int)_sortOrder == 0)
				{
					Debug.Log("DEF ASC");
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderBy	(	unit	=>	int.Parse	(	unit.unit_def				)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);
				}
				else
				{

					Debug.Log("DEF DESC");
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderByDescending	(	unit	=>	int.Parse	(	unit.unit_def				)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);
				}
				break;

			case ParameterUnitSortType.AGIRITY:
				if	(	(int)_sortOrder == 0)
				{
					Debug.Log("AGI ASC");
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderBy	(	unit	=>	int.Parse	(	unit.unit_agi				)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);
				}
				else
				{

					Debug.Log("AGI DESC");
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderByDescending	(	unit	=>	int.Parse	(	unit.unit_agi				)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);

				}
				break;

			case ParameterUnitSortType.SP:
				if	(	(int)_sortOrder == 0)
				{
					Debug.Log("SP ASC");
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderBy	(	unit	=>	int.Parse	(	unit.unit_sp				)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);
				}
				else
				{

					Debug.Log("SP DESC");
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderByDescending	(	unit	=>	int.Parse	(	unit.unit_sp				)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);

				}
				break;

			case ParameterUnitSortType.HP:
				if	(	(int)_sortOrder == 0)
				{
					Debug.Log("HP ASC");
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderBy	(	unit	=>	int.Parse	(	unit.unit_hp				)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);
				}
				else
				{

					Debug.Log("HP DESC");
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderByDescending	(	unit	=>	int.Parse	(	unit.unit_hp				)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);

				}
				break;

			case ParameterUnitSortType.ATTRIBUTE:
				if	(	(int)_sortOrder == 0)
				{
					Debug.Log("ATTRIBUTE ASC");
					// Attribute is the primary key, so it is left out of the tie-breakers.
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderBy	(	unit	=>	int.Parse	(	unit.attribute_id			)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);
				}
				else
				{

					Debug.Log("ATTRIBUTE DESC");
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderByDescending	(	unit	=>	int.Parse	(	unit.attribute_id			)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);

				}
				break;

			case ParameterUnitSortType.STYLE:
				if	(	(int)_sortOrder == 0)
				{
					Debug.Log("STYLE ASC");
					// Style is primary and attribute becomes the first tie-breaker.
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderBy	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id			)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);
				}
				else
				{

					Debug.Log("STYLE DESC");
					buf		=	DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.OrderByDescending	(	unit	=>	int.Parse	(	unit.unit_style_type_id	)	).ThenBy	(	unit	=>	int.Parse	(	unit.attribute_id			)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_rarity		)	).ThenByDescending	(	unit	=>	int.Parse	(	unit.unit_lv		)	).ThenBy	(	unit	=>	int.Parse	(	unit.unit_id		)	);

				}
				break;
			}

			// Filtered units in sorted order. Paging and page counts are both taken from this
			// list.
			var buftest = new List<UnitInfo>();
			foreach(UnitInfo buff in buf)
			{
				// A unit is dropped as soon as any set bit matches its attribute or style.
				if ((_iconFilter & 1u) > 0 && int.Parse(buff.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_FIRE)
				{
					continue;
				}
				if ((_iconFilter & 2u) > 0 && int.Parse(buff.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WATER)
				{
					continue;
				}
				if ((_iconFilter & 4u) > 0 && int.Parse(buff.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WIND)
				{
					continue;
				}
				if ((_iconFilter & 8u) > 0 && int.Parse(buff.unit_style_type_id) == 1)
				{
					continue;
				}
				if ((_iconFilter & 16u) > 0 && int.Parse(buff.unit_style_type_id) == 2)
				{
					continue;
				}
				if ((_iconFilter & 32u) > 0 && int.Parse(buff.unit_style_type_id) == 3)
				{
					continue;
				}
				buftest.Add(buff);
			}

			// nCount is the 1-based position in the filtered list. On page 2 (skip 12), positions
			// 1 to 12 are skipped and position 13 becomes nIndex 0. The loop stops after twelve
			// icons.
			foreach	(	UnitInfo	unit	in	buftest	)
			{
				nCount++;
				if	(	nPageIndex	>=	nCount	&&	nPageIndex	!=	0	)
				{
					continue;
				}
				if	(	nIndex	>=	12	)
				{
					break;
				}
				// The prefab is loaded through Resources for each icon created.
				var gameObj		=	Instantiate	(	Resources.Load	(	"Prefab/ScrollView/37_DissExpeditionUnitIcon"	)	)	as	GameObject;
				gameObj.name	=	unit.unit_id;
				gameObj.GetComponent<DomesticAffairsCharacterDetail>()._unitID	=	unit.unit_id;
				// Icons are children of this view, so the grid coordinates below are relative to
				// it.
				gameObj.transform.parent	=	gameObject.transform;
				gameObj.transform.localScale	=	new Vector3(1.0f, 1.0f, 1.0f);
				gameObj.transform.position		=	gameObject.transform.position;
				// Column is nIndex % 4 and row is nIndex / 4 (integer division), spaced 58 apart
				// from (-82, 140). nIndex 5 gives column 1, row 1, at (-24, 82).
				gameObj.transform.localPosition	=	new Vector3(	-82	+	(	58	*	(	nIndex	%	4	)	),	140	-	(	nIndex	/	4	*	58	),	0.0f	);
				_IconGameObjectList.Add(	gameObj	);

				// Init receives the unit data first, then SortAfterParamSetter receives the sort
				// type as its int value.
				gameObj.GetComponent<DomesticAffairsIcon>().Init(	unit,	true	);
				gameObj.GetComponent<DomesticAffairsIcon>().SortAfterParamSetter	(	unit, (int)_sortState	);

				nIndex++;
			}

		// With no units left after filtering, both labels show 0 and the method returns before
		// page math.
		if(	buftest.Count	==	0	)
		{
			_maxPageNumber.text	=	"0";
			_nowPageNumber.text	=	"0";

				return;
		}
		else{
			//ページ設定
			int	count	=	buftest.Count;
			// Page count is count / 12 rounded up, e.g. 25 units give 2.08 and so 3 pages, while
			// 24 units give 2.
			float	fx		=	float.Parse		(	count.ToString	(	)	);
			int	fy		=	12;
			float	ffy		=	float.Parse		(	fy.ToString	(	)	);
			float	f		=	( fx/ffy );
			int	x		=	Mathf.CeilToInt	(	f	);
			_maxPageNumber.text		=	x.ToString	(	);
			_nowPageNumber.text		=	_nowPage.ToString	(	);
		}
	}

		/// <summary>
		/// 画面を閉じるアニメーション終了時に呼ばれる関数
		/// </summary>
		public	void	CloseAnimationEnd	(	)
		{
			// A pending redirect is cleared, then the expedition popup plays its open animation
			// and becomes active before this view hides.
			if	(	_WindowCloseCreateNewWindow	)
			{
				_WindowCloseCreateNewWindow	=	false;
				DomesticAffairsButtonManager.Instance.GetExpeditionPopUp().GetComponent<Animator>().Play("ExpeditionViewOpen");
				DomesticAffairsButtonManager.Instance.GetExpeditionPopUp().gameObject.SetActive(true);
				this.gameObject.SetActive(false);
			}
			else
			{
				this.gameObject.SetActive(false);
				// Without a redirect, the view hides and DomesticAffeirsManaRender is shown with
				// the view manager's _piggyBank.
				DomesticAffeirsManaRender.Instance.Show(DomesticAffairsViewManager.Instance._piggyBank);
			}
		}
		/// <summary>
		/// Acts only when the gesture has a selection. A left swipe goes forward a page and a right
		/// swipe back. The sound cue plays even when the paging method is already at its limit.
		/// </summary>
		private void OnDissExpeditionUnitSwipe(SwipeGesture gesture)
		{
			if (gesture.Selection)
			{
				if (gesture.Direction == FingerGestures.SwipeDirection.Left)
				{
					CriSoundManager.sePlayCue(9107);
					NextIconListPage();
				}
				else if (gesture.Direction == FingerGestures.SwipeDirection.Right)
				{
					CriSoundManager.sePlayCue(9107);
					PrevIconListPage();
				}
			}
		}

	}

}
