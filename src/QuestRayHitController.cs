/*
 * A tap is handled only when it selected a direct child of this object. The decide sound then
 * plays, the event-quest flag is cleared, and the map character is hidden. This object and its
 * children move to Ignore Raycast so raycasts skip the pointers, and the quest panel opens for the
 * tapped pointer's name.
 */
using UnityEngine;
using ViewLogic;

/// <summary>
/// マップのクエストポインターのタップ判定。ポインター（名前がstory_id）はこのオブジェクトの子で、
/// タップされたポインターのクエスト一覧を開く
/// </summary>
public class QuestRayHitController : SingletonMonoBehaviourFast<QuestRayHitController>
{
	[SerializeField] private GameObject _questPanel;
	[SerializeField] private GameObject _mapCharactor;

	private void OnMapTap(TapGesture gesture)
	{
		if (gesture.Selection == null || gesture.Selection.transform.parent != this.transform)
		{
			return;
		}
		CriSoundManager.sePlayCue(9105);
		SingletonMonoBehaviourFast<ButtonManager.MainQuestButtonManager>.Instance._eventQuestFlag = false;
		_mapCharactor.GetComponent<MeshRenderer>().enabled = false;
		Helper.LayerManager.SetAllLayerChange(this.transform, LayerMask.NameToLayer("Ignore Raycast"));
		_questPanel.SetActive(true);
		_questPanel.GetComponent<QuestPanelView>().QuestSelectInit(gesture.Selection.name);
	}
}
