/*
 * EventQuestBannerLocation takes an event story id, plays sound cue 9105, then calls the main
 * quest button manager and the quest panel in that order.
 */
using ButtonManager;
using ViewLogic;

/// <summary>
/// バナーやWebviewのリンクからイベントのクエスト一覧を開く
/// </summary>
public class BannerFook : SingletonMonoBehaviourFast<BannerFook>
{
	public void EventQuestBannerLocation(string eventStoryId)
	{
		CriSoundManager.sePlayCue(9105);
		// イベント一覧を開いてから、そのイベントのクエスト一覧へ進める（戻るとイベント一覧）
		SingletonMonoBehaviourFast<MainQuestButtonManager>.Instance.EventButton(true);
		SingletonMonoBehaviourFast<QuestPanelView>.Instance.QuestSelectInit(eventStoryId, true);
	}
}
