/*
 * Drives one chapter entry in the main-quest map menu. Init loads the entry's banner texture,
 * keyed by chapter id, from the main-quest contents list, and shows the selection panel when asked
 * to. On a tap, the entry's GameObject name is used as the chapter id. It is written to
 * QuestsApplication and to preferences, and the main-quest scene is queued to follow the loading
 * scene.
 */
using UnityEngine;
using Api;
using Helper;
using Extention;

namespace ButtonManager{
/// <summary>
/// マップメニュー選択クラス
/// </summary>
public class MapSelectButton : MonoBehaviour
{
	#region SerializeField
	
	/// <summary>
	/// チャプターIDラベル
	/// </summary>
	[SerializeField]
	private UILabel _chapterId;
	
	/// <summary>
	/// チャプトータイトルラベル
	/// </summary>
	[SerializeField]
	private UILabel _chapterTitle;
	
	/// <summary>
	/// チャプター名バナー
	/// </summary>
	[SerializeField]
	private GameObject _chapterBanner;
	
	/// <summary>
	/// 選択パネルオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject _selectPanelObject;
	
	#endregion SerializeField
		
	#region on action
		
	/// <summary>
	/// マップメニュー選択時のメソッド
	/// </summary>
	private void OnClick()
	{
		CriSoundManager.sePlayCue(9105);
		// A tap always selects the main-quest group, whatever quest mode was set before.
		QuestsApplication.mode_id = ((int)QuestInfoEntity.QUEST_GROUP.MAIN_QUEST).ToString();
		
		// Resets the dungeon pointer flag so the next main-quest screen does not treat its pointer
		// as already loaded.
		ViewLogic.DungeonSelectPointMaker.pointerLoad = false;
		
		// The GameObject name carries the chapter id, so the object must be named after its
		// chapter when it is created.
		CommonPlayerPrefs.CommonSetString("CURRENT_CHAPTER_ID",this.gameObject.name);
		
		QuestsApplication.chapter_id = this.gameObject.name;
		
		CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY","03_MainQuest");
		CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY","03_MainQuest");
		// Before and after are both the main-quest scene, and the preferences are flushed so they
		// are saved before the scene change.
		CommonPlayerPrefs.CommonFlush();
		
		SceneManager.NextSceneRedirect("99_Loading");
	}
	
	#endregion on action
	
	#region public
	
	/// <summary>
	/// 初期化メソッド
	/// </summary>
	public void Init(QuestInfoEntity.ChapterInfo cInfo,bool selectFlag)
	{
		// A null cInfo only logs an error and leaves the banner and panel untouched.
		if(cInfo != null){
			Texture2D tex2 = ContentsHandler.UnitTextueMaterial("ChapterSelectList_"+cInfo.chapter_id,
		                                                         "321",
		                                                         ViewLogic.MainQuestViewManager.UserQuestLocalData.contents_list,
		                                                         0,0,0,string.Empty);
			_chapterBanner.GetComponent<UITexture>().mainTexture = tex2;
			
			if(selectFlag){
				_selectPanelObject.SetActive(true);
			}
		}else{
			Debug.LogError(this.GetType().FullName + "データ[QuestInfoEntity.QuestList]がない！場合の異常系");
		}
	}
	
	#endregion public
	
	#region private
	
	/// <summary>
	/// 渡されたオブジェクト名でヒエラルキー検索
	/// </summary>
	private GameObject GetTargetHierarchy(string targetObj)
	{
		// Climbs exactly four parents from this object, then searches that ancestor's children by
		// name.
		return this.transform.parent.parent.parent.parent.FindChild(targetObj).gameObject;
	}
	#endregion private	
	}	
}
