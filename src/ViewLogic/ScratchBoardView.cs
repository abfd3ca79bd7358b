/*
 * Builds the scratch board: labels for today's and total openings and the end date, and a grid of
 * alternating black and white panels sized to the column count. UpdateInfo refreshes the counts
 * and re-inits the panel just opened. EffectHandler passes an on/off state to the panel of the
 * first board entry flagged as confirmed. Panels are matched by GameObject name against board ids.
 */
using System.Collections.Generic;
using UnityEngine;
using static Api.ScratchBoardEntity;
using static Api.ContentsEntity;

namespace ViewLogic
{
	///
	/// スクラッチボード本体
	///
	public class ScratchBoardView : SingletonMonoBehaviourFast<ScratchBoardView>
	{
		// Logic
		// --------------------------------------------------
		#pragma warning disable 169
		[SerializeField] GameObject _todayCount;
		[SerializeField] GameObject _totalCount;
		[SerializeField] GameObject _endDate;
		[SerializeField] GameObject _panelListView;
		[SerializeField] GameObject _panelList;

		#pragma warning restore 169

		public static string _userBoardId;

		void Update()
		{
		}

		///
		///  Init
		///
		public void Init()
		{
			BoardInfo _boardInfo = ScratchBoardViewManager.UserBoardLocalData.board_info;
			List<Contents> _contentsList = ScratchBoardViewManager.UserBoardLocalData.contents_list;
			// Reset to empty on each Init.
			_userBoardId = string.Empty;

			_todayCount.GetComponent<UILabel>().text = _boardInfo.today_open_count;
			_totalCount.GetComponent<UILabel>().text = _boardInfo.total_open_count + "/" + _boardInfo.board_count;
			_endDate.GetComponent<UILabel>().text = _boardInfo.end_date;

			// row_count and col_count arrive as strings; int.Parse throws if they are not numeric.
			int rowCount = int.Parse(_boardInfo.row_count);
			int colCount = int.Parse(_boardInfo.col_count);

			// The 250-unit board width is split across the columns: 5 columns give 50-unit cells,
			// and cellSize / 100 scales each panel to 0.5.
			float cellSize = 250f / colCount;

			// Cells start at x -124 and y 106 and step right and down by cellSize per column and
			// row.
			float fixPos = -124;
			float _maxY = 106;
			float _pos_y = 0;
			float _pos_x = 0;

			GameObject _unitPanel;
			string _panelName = string.Empty;
			int _unitId = 1;

			for (int x = 0; x < rowCount; x++) {
				_pos_y = x * cellSize;

				for (int i = 0; i < colCount; i++) {
					_pos_x = i * cellSize;

					// A cell is black when its 1-based row and column are both odd or both even,
					// so the top-left cell is black.
					if ((x + 1) % 2 == 1) {
						if ((i + 1) % 2 == 1) {
							_panelName = "Prefab/Parts/131_PanelBlack";
						} else {
							_panelName = "Prefab/Parts/131_PanelWhite";
						}
					} else {
						if ((i + 1) % 2 == 1) {
							_panelName = "Prefab/Parts/131_PanelWhite";
						} else {
							_panelName = "Prefab/Parts/131_PanelBlack";
						}
					}

					_unitPanel = Instantiate(Resources.Load(_panelName)) as GameObject;
					_unitPanel.transform.parent = _panelList.transform;
					_unitPanel.transform.localPosition = new Vector3(fixPos + _pos_x, _maxY - _pos_y, 0f);
					_unitPanel.transform.localScale = new Vector3(cellSize / 100, cellSize / 100, 1);
					_unitPanel.GetComponent<UIDragScrollView>().scrollView = _panelListView.GetComponent<UIScrollView>();
					// Panels are numbered row by row from 1; with 3 columns the first cell of row
					// 2 gets "4".
					_unitPanel.GetComponent<ScratchPanelView>().Init(_unitId.ToString());
					_unitId++;
				}
			}
		}

		public void UpdateInfo()
		{
			BoardInfo _boardInfo = ScratchBoardViewManager.UserBoardLocalData.board_info;

			_todayCount.GetComponent<UILabel>().text = _boardInfo.today_open_count;
			_totalCount.GetComponent<UILabel>().text = _boardInfo.total_open_count + "/" + _boardInfo.board_count;

			GameObject _unitPanel;

			for (int i = 0; i < _panelList.transform.childCount; i++) {
				_unitPanel = _panelList.transform.GetChild(i).gameObject;
				
				// Only the panel named after ScratchBoardExecApplication._userBoardId is
				// re-initialised.
				if (_unitPanel.name == Api.ScratchBoardExecApplication._userBoardId) {
					_unitPanel.GetComponent<ScratchPanelView>().Init(Api.ScratchBoardExecApplication._userBoardId);
				}
			}
		}

		public void EffectHandler(bool status)
		{
			List<PanelInfo> _boardList = ScratchBoardViewManager.UserBoardLocalData.board_info.board_list;
			
			// Only the first entry with confirm_unit_flag "1" is handled; the outer break ends the
			// search whether or not a panel matched it.
			foreach (PanelInfo _panelInfo in _boardList) {
				if (_panelInfo.confirm_unit_flag == "1") {
					for (int i = 0; i < _panelList.transform.childCount; i++) {
						GameObject _unitPanel = _panelList.transform.GetChild(i).gameObject;
						
						if (_unitPanel.name == _panelInfo.user_board_id) {
							_unitPanel.GetComponent<ScratchPanelView>().EffectHandler(status);
							break;
						}
					}
					break;
				}
			}
		}
	}
}
