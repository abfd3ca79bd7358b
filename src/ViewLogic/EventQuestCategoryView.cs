/*
 * Drives the four event-category tabs: all, limited, crazy and weekly. Each tab has an On and an
 * Off object, and for each known category exactly one tab shows On while the other three show Off.
 * The chosen category lives in a static field, so Init can restore it when the view is rebuilt.
 * Every change is passed straight to EventQuestSelectView.Init to refill the quest list.
 */
using Helper;
using UnityEngine;
namespace ViewLogic
{
	public class EventQuestCategoryView : SingletonMonoBehaviourFast<EventQuestCategoryView>
	{
		[SerializeField] private GameObject _allOn;
		[SerializeField] private GameObject _allOff;
		[SerializeField] private GameObject _limitOn;
		[SerializeField] private GameObject _limitOff;
		[SerializeField] private GameObject _crazyOn;
		[SerializeField] private GameObject _crazyOff;
		[SerializeField] private GameObject _weeklyOn;
		[SerializeField] private GameObject _weeklyOff;

		/// <summary>
		/// Static, so the selection outlives this object being destroyed and recreated. It holds
		/// one EventType value as an int and starts at EVENT_ALL.
		/// </summary>
		public static int _selectEventType = 0;
	    /// <summary>
	    /// LIMIT, CRAZY and WEEKLY are single bits that EventQuestSelectView tests against each
	    /// event's event_display_id. EVENT_ALL is zero and applies no filter.
	    /// </summary>
	    public enum EventType
        {
            EVENT_ALL = 0,      // 全てのイベント
            EVENT_LIMIT = 1,    // リミテッドのみ (ビット)
            EVENT_CRAZY = 2,    //　クレイジーのみ (ビット)
            EVENT_WEEKLY = 4,   // 魔神クエスト　(ビット)
        }


		/// <summary>
		/// Restores the tab visuals from the stored selection, then rebuilds the list with isFirst
		/// false. A value outside the four cases leaves every tab object as it is but is still
		/// passed on.
		/// </summary>
		public void Init()
		{
			switch (_selectEventType)
			{
				case (int)EventType.EVENT_ALL:
					_allOn.SetActive(true);
					_limitOn.SetActive(false);
					_crazyOn.SetActive(false);
					_weeklyOn.SetActive(false);

					_allOff.SetActive(false);
					_limitOff.SetActive(true);
					_crazyOff.SetActive(true);
					_weeklyOff.SetActive(true);

					break;

				case (int)EventType.EVENT_LIMIT:
					_allOn.SetActive(false);
					_limitOn.SetActive(true);
					_crazyOn.SetActive(false);
					_weeklyOn.SetActive(false);

					_allOff.SetActive(true);
					_limitOff.SetActive(false);
					_crazyOff.SetActive(true);
					_weeklyOff.SetActive(true);

					break;

				
				case (int)EventType.EVENT_CRAZY:
					_allOn.SetActive(false);
					_limitOn.SetActive(false);
					_crazyOn.SetActive(true);
					_weeklyOn.SetActive(false);

					_allOff.SetActive(true);
					_limitOff.SetActive(true);
					_crazyOff.SetActive(false);
					_weeklyOff.SetActive(true);

					break;

				case (int)EventType.EVENT_WEEKLY:
					_allOn.SetActive(false);
					_limitOn.SetActive(false);
					_crazyOn.SetActive(false);
					_weeklyOn.SetActive(true);

					_allOff.SetActive(true);
					_limitOff.SetActive(true);
					_crazyOff.SetActive(true);
					_weeklyOff.SetActive(false);

					break;
			}
			// The list rebuild always runs, after the toggles, using the stored value.
			SingletonMonoBehaviourFast<EventQuestSelectView>.Instance.GetComponent<EventQuestSelectView>().Init(false,_selectEventType);
		}

		/// <summary>
		/// Each button handler plays the same sound cue and stores its category before touching the
		/// visuals, so a later Init restores the same tab. It then mirrors the matching Init case
		/// and rebuilds the list.
		/// </summary>
		public void OnAllButton()
		{
			CriSoundManager.sePlayCue(9105);

			_selectEventType = (int)EventType.EVENT_ALL;
			_allOn.SetActive(true);
			_limitOn.SetActive(false);
			_crazyOn.SetActive(false);
			_weeklyOn.SetActive(false);

			_allOff.SetActive(false);
			_limitOff.SetActive(true);
			_crazyOff.SetActive(true);
			_weeklyOff.SetActive(true);

			SingletonMonoBehaviourFast<EventQuestSelectView>.Instance.GetComponent<EventQuestSelectView>().Init(false, (int)EventType.EVENT_ALL);
		}

		/// <summary>
		/// Same sequence with EVENT_LIMIT, bit 1: only events whose display id has that bit remain
		/// listed.
		/// </summary>
		public void OnLimitButton()
		{
			CriSoundManager.sePlayCue(9105);

			_selectEventType = (int)EventType.EVENT_LIMIT;
			_allOn.SetActive(false);
			_limitOn.SetActive(true);
			_crazyOn.SetActive(false);
			_weeklyOn.SetActive(false);

			_allOff.SetActive(true);
			_limitOff.SetActive(false);
			_crazyOff.SetActive(true);
			_weeklyOff.SetActive(true);

			SingletonMonoBehaviourFast<EventQuestSelectView>.Instance.GetComponent<EventQuestSelectView>().Init(false, (int)EventType.EVENT_LIMIT);
		}

		/// <summary>
		/// EVENT_CRAZY is bit 2, so a display id of "3" (1 + 2) shows under both Limited and Crazy.
		/// </summary>
		public void OnCrazyButton()
		{
			CriSoundManager.sePlayCue(9105);

			_selectEventType = (int)EventType.EVENT_CRAZY;
			_allOn.SetActive(false);
			_limitOn.SetActive(false);
			_crazyOn.SetActive(true);
			_weeklyOn.SetActive(false);

			_allOff.SetActive(true);
			_limitOff.SetActive(true);
			_crazyOff.SetActive(false);
			_weeklyOff.SetActive(true);

			SingletonMonoBehaviourFast<EventQuestSelectView>.Instance.GetComponent<EventQuestSelectView>().Init(false, (int)EventType.EVENT_CRAZY);
		}

		/// <summary>
		/// EVENT_WEEKLY is bit 4: display ids "4" and "5" qualify, while "3" does not.
		/// </summary>
		public void OnWeeklyButton()
		{
			CriSoundManager.sePlayCue(9105);

			_selectEventType = (int)EventType.EVENT_WEEKLY;
			_allOn.SetActive(false);
			_limitOn.SetActive(false);
			_crazyOn.SetActive(false);
			_weeklyOn.SetActive(true);

			_allOff.SetActive(true);
			_limitOff.SetActive(true);
			_crazyOff.SetActive(true);
			_weeklyOff.SetActive(false);

			SingletonMonoBehaviourFast<EventQuestSelectView>.Instance.GetComponent<EventQuestSelectView>().Init(false, (int)EventType.EVENT_WEEKLY);
		}
	}
}
