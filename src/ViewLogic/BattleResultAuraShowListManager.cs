/*
 * Shows the final aura result. One panel shows either the newly selected aura or the currently
 * equipped one. Below it, a grid shows the aura souls (materials) of every aura that was not
 * selected, merged by material_id and laid out four per row. When _setNewAura is true, Init also
 * creates a looping light movie under BattleCharacterManager's object, which Update starts after a
 * second. Close slides the panel out, Update hides it 2 seconds later, and the movie is handed off
 * for destruction.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ViewLogic
{
	public class BattleResultAuraShowListManager : SingletonMonoBehaviourFast<BattleResultAuraShowListManager> 
	{
		[SerializeField]
		private GameObject _itemListParentObject;
	
		private List<GameObject> _ItemList = new List<GameObject>();
		
		[SerializeField]
		private GameObject _MainObject;
		[SerializeField]
		private GameObject _equipmentPanel;
		
		private bool _closeObjectFlag;
		private float _closeTime;
		
		/// <summary>
		/// Set from outside this class. It decides which aura the equipment panel shows and whether
		/// the light movie is created.
		/// </summary>
		public bool _setNewAura;//オーラ決定をしているか
		public GameObject _lightLoopUSM;//backに入れるショットを避けるための渡し場所
		public float _lightLoopUSMWaitTime;

		void Update () {
			if(_closeObjectFlag){
				if(_MainObject.activeSelf){
					_closeTime += Time.deltaTime;
					if(_closeTime > 2f){
						_closeObjectFlag = false;
						_MainObject.SetActive(false);
					}
				}
			}
			if(_lightLoopUSM!=null){
				_lightLoopUSMWaitTime +=Time.deltaTime;
				if(_lightLoopUSMWaitTime>1f){
					if(_lightLoopUSM.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
					{
						_lightLoopUSM.GetComponent<CriManaPlayManager>().Play();
					}
				}
				if(_lightLoopUSM.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing)){
					_lightLoopUSM.GetComponent<MeshRenderer>().enabled = true;
				}
			}
		}
		
		public bool Init(){
			
			_MainObject.SetActive(true);
			_closeTime = 0;
			_closeObjectFlag = false;
			TweenPositionMove(_MainObject,0.1f,0f);

			// Once rows exist, a reopen only replays the slide-in and returns false.
			if(_ItemList.Count !=0){
				return false;
			}
			
			if(_setNewAura){
				
				// A movie is created only if none has been handed in. It is prepared with its
				// renderer off, so Update reveals it once playback reaches Playing.
				if(_lightLoopUSM == null ){
					//生成
					var USMInstance = Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
					USMInstance.GetComponent<CriManaPlayManager>().Init();
					USMInstance.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.gameObject.transform;
					USMInstance.transform.localPosition = new Vector3 (-8.2f,-1.41f, 0f);
					USMInstance.transform.localScale	= new Vector3(0.34f, 0.33f, 1);
					USMInstance.GetComponent<CriManaPlayManager>().SetFileModeNew("looplight_s.usm");
					USMInstance.GetComponent<CriManaPlayManager>().SetLoop(true);
					USMInstance.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);//エフェクト強調
					USMInstance.GetComponent<CriManaPlayManager>().Prepare();
					USMInstance.GetComponent<MeshRenderer>().enabled = false;
					_lightLoopUSM = USMInstance;
				}
				
				// Shows the selection that BattleResultAuraEquipmentConfirmManager.Init stored.
				_equipmentPanel.GetComponent<BattleResultGetAuraPanel>().Init(Api.UserAuraEquipmentApplication._selectEquipmentUserAura,BattleResultGetAuraPanel.AURA_VIEW_ID.RESULT);
			}else{
				
				CriSoundManager.sePlayCue(9511);
				// With no new aura chosen, a sound cue plays and the first currently equipped aura
				// is shown.
				_equipmentPanel.GetComponent<BattleResultGetAuraPanel>().Init(Api.QuestDungeonEndApplication._localData.user_aura_info.eq_info[0],BattleResultGetAuraPanel.AURA_VIEW_ID.RESULT);
			}

			if (Application.loadedLevelName == "04_Battle")
			{
				List<Api.MaterialListEntity.MaterialList> matList = new List<Api.MaterialListEntity.MaterialList>();
				//付与されているオーラソウル
				foreach(var eqdata in Api.QuestDungeonEndApplication._localData.user_aura_info.eq_info){
					// The selected aura is skipped, so only the souls of auras not selected are
					// collected.
					if(Api.UserAuraEquipmentApplication._selectEquipmentUserAura.user_aura_id != eqdata.user_aura_id)
					{
						foreach(var eqMat in eqdata.material_list){
							// An equipped entry whose aura_id is "0" contributes no materials,
							// because the break exits on its first material.
							if(eqdata.aura_id == "0"){
								break;
							}
							Debug.Log("装備中のオーラソウル");
							Debug.Log(eqMat.material_id +" : "+eqMat.material_count);
							int sortnum =0;
							bool overFlag =false;
							// Merge by material_id: the list is scanned in order, and on a match
							// the string counts are summed as ints and stored back as a string.
							// For example, an entry ("A","2") plus a material ("A","3") becomes
							// "5". Unmatched materials are appended.
							foreach(var mat in matList)
							{
								if(eqMat.material_id == mat.material_id){
									overFlag = true;
									matList[sortnum].material_count = (int.Parse(matList[sortnum].material_count) + int.Parse(eqMat.material_count)).ToString();
									break;
								}
								sortnum++;
							}
							if(!overFlag){
								matList.Add(eqMat);
							}
						}
					}
				}
				//たくさんあるオーラで付与されていないオーラソウル
				foreach(var adata in Api.QuestDungeonEndApplication._localData.user_aura_info.aura_list){
					if(Api.UserAuraEquipmentApplication._selectEquipmentUserAura.user_aura_id != adata.user_aura_id)
					{
						
						foreach(var mat in adata.material_list){
							Debug.Log("未選択のオーラソウル");
							Debug.Log(mat.material_id +" : "+mat.material_count);
							int sortnum =0;
							bool overFlag =false;
							foreach(var listslot in matList)
							{
								if(mat.material_id == listslot.material_id){
									overFlag = true;
									matList[sortnum].material_count = (int.Parse(matList[sortnum].material_count) + int.Parse(mat.material_count)).ToString();
									break;
								}
								sortnum++;
							}
							if(!overFlag){
								matList.Add(mat);
							}
						}
					}
				}
				int allAuraCount = matList.Count;
				Debug.Log("取得オーラソウル");
				foreach(var test in matList){
					Debug.Log(test.material_id +" : "+test.material_count);
				}
				
				// Number of rows is the ceiling of allAuraCount/4, with at least one row. For
				// example, 9 entries give 9/4=2 plus 1 for the remainder, so 3 rows. Eight entries
				// give 2 rows, and 0 entries give 1 empty row.
				int gridHCount = 1;
				if(allAuraCount!=0){
					gridHCount =  allAuraCount/4;
					if(allAuraCount%4!=0){
						gridHCount+=1;
					}
				}
				
				float positionY =53f;
				int i =0;
				// i runs across all rows, so cell i3 of row i2 shows matList[i2*4+i3]. Cells past
				// the end are left as the prefab has them. With 9 entries, the third row fills
				// only cell 0.
				for(int i2 = 0;i2 < gridHCount;i2++){
					GameObject AuraListInstance = Instantiate(Resources.Load("Prefab/UseBasePrefab/GetAuraLineGroup")) as GameObject;
					AuraListInstance.transform.parent = _itemListParentObject.transform;
					AuraListInstance.transform.localScale = new Vector3(1,1, 1);
					AuraListInstance.transform.localPosition = new Vector3(0,positionY, 0);
					// Tween targets are y=53, -7, -67 for rows 0, 1 and 2, and their delays of
					// _ItemList.Count*0.2 give 0, 0.2 and 0.4 s.
					positionY = 53f-(60*i2);
					TweenPositionMove(AuraListInstance,_ItemList.Count*0.2f,positionY);
					_ItemList.Add(AuraListInstance);
					for(int i3 =0; i3 < 4; i3++){
						if(i<allAuraCount){
							AuraListInstance.transform.GetChild(i3).gameObject.SetActive(true);
							AuraListInstance.transform.GetChild(i3).GetComponent<BattleResultAuraIconPanel>().Init(matList[i].material_id, matList[i].material_count);
						}
						i++;
					}
				}
				
				_itemListParentObject.GetComponent<UIGrid>().enabled = true;
			}
			return true;
		}
		public void Close(){
			_closeObjectFlag = true;
			TweenPositionMoveOut(_MainObject,0f,0f);
			if(_lightLoopUSM!=null){
				_lightLoopUSM.GetComponent<CriManaPlayManager>().SetDestroyGameObject(_lightLoopUSM);
				_lightLoopUSM = null;
				_lightLoopUSMWaitTime = 0;
			}
		}
		/// <summary>
		/// Same slide-in as the other managers, except it lasts 0.4 s here instead of 0.3 s.
		/// </summary>
		private void TweenPositionMove(GameObject targetG,float delayTime,float gridHeight) {
			TweenPosition tw2 = targetG.GetComponent<TweenPosition>();
			if(tw2 == null) return;
			tw2.from = new Vector3(-3000f,gridHeight,0);
			tw2.to = new Vector3(0,gridHeight,0);
			tw2.value = new Vector3(-1500,gridHeight,0);
			tw2.delay = delayTime;
			TweenPosition.Begin(targetG, 0.4f, new Vector3(0,gridHeight,0));
		}
		private void TweenPositionMoveOut(GameObject targetG,float delayTime,float gridHeight) {
			TweenPosition tw2 = targetG.GetComponent<TweenPosition>();
			if(tw2 == null) return;
			tw2.from = new Vector3(0f,gridHeight,0);
			tw2.to = new Vector3(3000,gridHeight,0);
			tw2.value = new Vector3(0,gridHeight,0);
			tw2.delay = delayTime;
			TweenPosition.Begin(targetG, 0.3f, new Vector3(3000,gridHeight,0));
		}
		
	}


}
