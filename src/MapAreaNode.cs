/*
 * Handles a click on a quest map node. A node named ToChapterButton is ignored. Otherwise
 * _ignoreRayCastObj, when set, is passed to the layer helper with the Ignore Raycast layer, and
 * the quest selection UI is activated.
 */
using UnityEngine;

public class MapAreaNode : MonoBehaviour {
	
	[SerializeField] private GameObject _ignoreRayCastObj;	//レイキャスをバスをIgnoreに設定するUIのオブジェクト
	private GameObject _hitGameObject;

	//======== クエスト画面で使用するもの ========
	[SerializeField] private GameObject NguiQuestCommon; //画面共通使用UI
	[SerializeField] private GameObject NguiQuestSelect; //クエスト詳細表示UI
	//======== クエスト画面で使用するもの ========

	void OnClick () {
		Debug.Log (" -------------------------------------- ");
		OnQuestSelect(this.gameObject);
	}
	
	private void OnQuestSelect(GameObject obj){
		// The check uses the clicked object's name, so renaming that button changes whether it
		// reaches the quest selection.
		if(obj.name == "ToChapterButton"){return;}
		if(_ignoreRayCastObj != null){
			Helper.LayerManager.SetAllLayerChange(_ignoreRayCastObj.transform, LayerMask.NameToLayer("Ignore Raycast"));
		}
		
		if (NguiQuestCommon != null) {
			//画面共通で使用しているUIの表示のセット
			NguiQuestSelect.SetActive(true);
		}
	}
}
