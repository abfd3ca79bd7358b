/*
 * Shows the list of auras obtained on the battle result screen. Init opens the panel and slides it
 * in, and clears any earlier aura selection. It shows the first equipped aura in a panel that
 * cannot be tapped, or hides that panel when there is no equipment info. On the first successful
 * call in scene "04_Battle", it creates one panel per entry of aura_list, each sliding in slightly
 * after the previous one. Close and Update share the same timed hide and light-movie handling as
 * the other result managers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ViewLogic
{
	public class BattleResultAuraOpenGetAuraListManager : SingletonMonoBehaviourFast<BattleResultAuraOpenGetAuraListManager>
	{
		[SerializeField]
		private GameObject _itemListParentObject;
		
		/// <summary>
		/// Holds the panels created by Init. A non-empty list means the list is already built, so
		/// later Init calls skip rebuilding it.
		/// </summary>
		private List<GameObject> _ItemList = new List<GameObject>();
		
		[SerializeField]
		private GameObject _MainObject;
		[SerializeField]
		private GameObject _equipmentPanel;
		
		private bool _closeObjectFlag;
		private float _closeTime;
		public GameObject _lightLoopUSM;//backに入れるショットを避けるための渡し場所
		public float _lightLoopUSMWaitTime;
		private void Start()
		{
			// The grid stays disabled until Init has parented every panel, and enabling it
			// afterwards lets it lay them out.
			_itemListParentObject.GetComponent<UIGrid>().enabled = false;
		}
		// Update is called once per frame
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
			// Nothing is selected when the list first opens, and
			// BattleResultAuraEquipmentConfirmManager.Init sets the choice later.
			Api.UserAuraEquipmentApplication._selectEquipmentUserAura = null;
			if(Api.QuestDungeonEndApplication._localData.user_aura_info.eq_info!=null){
				// Only the first equipped entry is shown. Its collider is disabled so the panel
				// cannot be tapped.
				_equipmentPanel.GetComponent<BattleResultGetAuraPanel>().Init(Api.QuestDungeonEndApplication._localData.user_aura_info.eq_info[0], BattleResultGetAuraPanel.AURA_VIEW_ID.OPEN_FIRST_GETAURA_LIST);
				_equipmentPanel.GetComponent<BoxCollider2D>().enabled = false;
			}else{
				_equipmentPanel.SetActive(false);
			}
			// On a repeat open the panel is still shown and tweened in, but the list is not
			// rebuilt and the call returns false.
			if(_ItemList.Count !=0){
				return false;
			}
			_itemListParentObject.GetComponent<UIGrid>().enabled = false;

			// Outside scene "04_Battle" no panels are created and _ItemList stays empty, so a
			// later Init will try to build the list again.
			if (Application.loadedLevelName == "04_Battle")
			{
				float positionY =50f;
				//新規
				foreach(var adata in Api.QuestDungeonEndApplication._localData.user_aura_info.aura_list){
					GameObject _panelInstance =  Instantiate(Resources.Load("Prefab/UseBasePrefab/OneAuraGetedInformationPanel")) as GameObject;
					_panelInstance.GetComponent<BattleResultGetAuraPanel>().Init(adata,BattleResultGetAuraPanel.AURA_VIEW_ID.OPEN_FIRST_GETAURA_LIST);
					_panelInstance.transform.parent = _itemListParentObject.transform;
					_panelInstance.transform.localScale = new Vector3(1,1, 1);
					_panelInstance.transform.localPosition = new Vector3(0, 0, 0);
					// The first panel targets y=50-70=-20, the second -90, the third -160. Their
					// delays of _ItemList.Count*0.1 give 0, 0.1 and 0.2 s, so the panels slide in
					// one after another.
					positionY = positionY - 70f;
					TweenPositionMove(_panelInstance,_ItemList.Count*0.1f,positionY);
					_ItemList.Add(_panelInstance);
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
		/// Returns silently when targetG has no TweenPosition. The object slides from x=-1500 (the
		/// current value Begin starts from) to x=0 at height gridHeight over 0.3 s, after
		/// delayTime.
		/// </summary>
		private void TweenPositionMove(GameObject targetG,float delayTime,float gridHeight) {
			TweenPosition tw2 = targetG.GetComponent<TweenPosition>();
			if(tw2 == null) return;
			tw2.from = new Vector3(-3000f,gridHeight,0);
			tw2.to = new Vector3(0,gridHeight,0);
			tw2.value = new Vector3(-1500,gridHeight,0);
			tw2.delay = delayTime;
			TweenPosition.Begin(targetG, 0.3f, new Vector3(0,gridHeight,0));
		}
		/// <summary>
		/// Mirror of TweenPositionMove: the object slides from x=0 to x=3000 over 0.3 s.
		/// </summary>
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
