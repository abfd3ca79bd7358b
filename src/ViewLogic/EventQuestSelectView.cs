/*
 * Rebuilds the event quest list on each Init call. The previous scroll view is destroyed, a fresh
 * one is instantiated under this object, and one panel is created for each event that passes the
 * category filter. Panels slide in from the left with a staggered delay, and the first shown event
 * supplies the header banner. The scroll position is reset at the end, and EventQuestCategoryView
 * calls Init whenever the category changes.
 */
using Api;
using Helper;
using UnityEngine;
namespace ViewLogic
{
	public class EventQuestSelectView : SingletonMonoBehaviourFast<EventQuestSelectView>
	{
		[SerializeField]
		private GameObject _scrollViewPanel;
		[SerializeField]
		private GameObject _scrollList;
		[SerializeField]
		private GameObject _headerBanner;
		[SerializeField]
		private GameObject _headerTitle;


		/// <summary>
		/// _i counts the panels actually placed during one Init and drives both the stagger delay
		/// and the row offset. Init resets both _i and _gridHeight to zero.
		/// </summary>
		private float _gridHeight = 0;
		private string _storyID = "null";
		private float _i = 1;
		public float _adustAnimationModal = 4;
		private float _gridBaseHeight = -40;

		//　選ばれたのストーリーID
		public string GetStoryID()
		{
			return _storyID;
		}


		public void Init(bool isFirst,int eventType)
		{

			//スクロールビューパネルがあれば削除
			if (_scrollViewPanel != null)
			{
				// Destroy takes effect at the end of the frame, so the old panel can still exist
				// while the new one is built. The field is pointed at the new panel further down.
				Destroy(_scrollViewPanel);
			}

			//header
			_headerTitle.GetComponent<UILabel>().text = "イベントクエスト";

			//scrollview
			var _scrollViewPanelObj = Instantiate(Resources.Load("Prefab/ScrollView/13_EventScrollView"), Vector3.zero, Quaternion.identity) as GameObject;
			var _scrollViewPanelTransform = _scrollViewPanelObj.transform;
			_scrollViewPanelTransform.parent = this.gameObject.transform;
			_scrollViewPanelTransform.localScale = new Vector3(1.0f, 1f, 1f);
			_scrollViewPanelTransform.localPosition = new Vector3(0, 0, 0);

			_scrollViewPanel = _scrollViewPanelObj;
			// Panels are parented to the new prefab's first child, which acts as the list root.
			_scrollList = _scrollViewPanelObj.transform.GetChild(0).gameObject;
			_scrollViewPanel.GetComponent<SpringPanel>().target = new Vector3(0, 0, 0);
			_scrollViewPanel.GetComponent<SpringPanel>().enabled = true;

			QuestFriendFixView._eventQuestFlag = true;


			_gridHeight = 0;
			_i = 0;

			//クエスト生成
			if (MainQuestViewManager.UserQuestLocalData != null)
			{
				// Runs only when event data exists and has at least one entry. Otherwise the new
				// scroll view stays empty and the header keeps its previous texture.
				if (MainQuestViewManager.UserQuestLocalData.event_info.Count > 0)
				{
					Texture2D _MapIconTextue;
					foreach (var _quest in MainQuestViewManager.UserQuestLocalData.event_info)
					{
						_storyID = _quest.event_story_id;

						//event_display_idでフィルターする
						switch (eventType)
						{
							case (int) EventQuestCategoryView.EventType.EVENT_ALL:
								//全て
								break;
							case (int) EventQuestCategoryView.EventType.EVENT_LIMIT:
								//リミテッド
								if((uint.Parse(_quest.event_display_id) & (uint) EventQuestCategoryView.EventType.EVENT_LIMIT) == 0)
								{
									continue;
								}
								break;
							case (int) EventQuestCategoryView.EventType.EVENT_CRAZY:
								//クレイジー
								if((uint.Parse(_quest.event_display_id) & (uint) EventQuestCategoryView.EventType.EVENT_CRAZY) == 0)
								{
									continue;
								}
								break;
							case (int) EventQuestCategoryView.EventType.EVENT_WEEKLY:
								//魔神クエスト
								if((uint.Parse(_quest.event_display_id) & (uint) EventQuestCategoryView.EventType.EVENT_WEEKLY) == 0)
								{
									continue;
								}
								break;
						}

						//ヘッダー画像変更処理
						if (_i == 0)
						{
							var _headerImage = _quest.banner_id + "_l";
							_MapIconTextue = ContentsHandler.UnitTextueMaterial(_headerImage, 321.ToString(), MainQuestViewManager.UserQuestLocalData.contents_list, 0, 0, 0, string.Empty);
							if (_MapIconTextue != null)
							{
								_headerBanner.GetComponent<UITexture>().mainTexture = _MapIconTextue;

							}
							else
							{
								SingletonMonoBehaviourFast<ContentDownloadEngine>.Instance.TexureLoadSet(_quest.banner_id+"_l", 321, MainQuestViewManager.UserQuestLocalData.contents_list, _headerBanner, string.Empty);
							}
						}

						//quest panel
						var _buttonObj = Instantiate(Resources.Load("Prefab/ScrollView/13_EventQuestPanel"), Vector3.zero, Quaternion.identity) as GameObject;
						_buttonObj.name = _storyID;
						_buttonObj.gameObject.GetComponent<ButtonManager.EventQuestSelectButton>().Init(_quest);


						var _buttonTransform = _buttonObj.transform;
						_buttonTransform.parent = _scrollList.transform;
						_buttonTransform.localScale = new Vector3(1.0f, 1f, 1f);
						_buttonTransform.localPosition = new Vector3(-400f, -40, 0);

						// With the adjustment value at 4, panels start 0, 0.25 and 0.5 seconds
						// apart. With a cell height of 200, the third panel (_i 2) lands at y -40
						// - 400 = -440.
						float _delayTime = _i / _adustAnimationModal;
						float _settingGridHeight = _gridBaseHeight + _gridHeight - _scrollList.GetComponent<UIGrid>().cellHeight * _i;
						if (_i == 0)
						{
							_settingGridHeight = _gridBaseHeight;
						}
						TweenPositionMove(_buttonObj, _delayTime, _settingGridHeight);
						_i++;
					}


					// 非適用イベントでリスト0件の場合 
					if (_scrollList.transform.childCount == 0 && MainQuestViewManager.UserQuestLocalData.apply == "0")
					{
						_headerBanner.GetComponent<UITexture>().mainTexture = QuestPanelView._defultHeaderBg;
					}

					//もろもろ調整
					if (_scrollViewPanel != null)
					{

						// Resets drag, panel position and clip offset so the rebuilt list opens at
						// its start.
						_scrollViewPanel.GetComponent<UIScrollView>().SetDragAmount(0, 0, false);
						_scrollViewPanel.transform.localPosition = new Vector3(0, 0, 0);
						_scrollViewPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, -75);
					}
				}
			}
		}

		/// <summary>
		/// Slides a panel from its current x to 0 on its row, starting after delayTime and lasting
		/// 0.5 seconds. A panel without a TweenPosition stays where Init placed it, at x -400 and y
		/// -40.
		/// </summary>
		private void TweenPositionMove(GameObject targetG, float delayTime, float gridHeight)
		{
			var _tweenPosition = targetG.GetComponent<TweenPosition>();
			if (_tweenPosition == null)
			{
				return;
			}

			_tweenPosition.from = new Vector3(targetG.transform.localPosition.x, gridHeight, 0);
			_tweenPosition.to = new Vector3(0, gridHeight, 0);
			_tweenPosition.value = new Vector3(targetG.transform.localPosition.x, gridHeight, 0);
			_tweenPosition.delay = delayTime;
			TweenPosition.Begin(targetG, 0.5f, new Vector3(0, gridHeight, 0));

		}
	}

}
