/*
 * Shows a confirmation panel that compares the currently equipped aura with a newly chosen one.
 * Init slides the panel in from the left and records the new choice in
 * Api.UserAuraEquipmentApplication._selectEquipmentUserAura. Close slides the panel out to the
 * right and raises a flag, so Update deactivates the main object about 2 seconds later. Close also
 * hands back the looping light movie, if one was passed in. While that movie is held, Update
 * starts it once it is Ready after more than a second, and reveals its renderer once it is
 * Playing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ViewLogic
{
	public class BattleResultAuraEquipmentConfirmManager : SingletonMonoBehaviourFast<BattleResultAuraEquipmentConfirmManager>
	{
		[SerializeField]
		private GameObject _nowEquipmentAuraPanel;
		[SerializeField]
		private GameObject _RewriteAuraPanel;

		[SerializeField]
		private GameObject _MainObject;
		
		private List<GameObject> _ItemList = new List<GameObject>();
		[SerializeField]
		private GameObject _okButton;
		/// <summary>
		/// Update drives playback of this movie object only while the field is non-null, and Close
		/// clears it.
		/// </summary>
		public GameObject _lightLoopUSM;//backに入れるショットを避けるための渡し場所
		public float _lightLoopUSMWaitTime;
		
		
		/// <summary>
		/// Close sets this flag and Init resets it, and _closeTime only advances while _MainObject
		/// is active.
		/// </summary>
		private bool _closeObjectFlag;
		private float _closeTime;

		void Update () {
			if(_closeObjectFlag){
				if(_MainObject.activeSelf){
					_closeTime += Time.deltaTime;
					// Waiting 2 seconds lets the 0.3-second slide-out tween finish before the
					// object is hidden.
					if(_closeTime > 2f){
						_closeObjectFlag = false;
						_MainObject.SetActive(false);
					}
				}
			}

			if(_lightLoopUSM!=null){
				_lightLoopUSMWaitTime +=Time.deltaTime;
				// Play is only attempted after more than 1 second and while the status is Ready.
				// The renderer is enabled separately below, once the status reads Playing.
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
	

		/// <summary>
		/// Always returns true. Resetting the close state here stops a pending Close from hiding a
		/// panel that is reopened within 2 seconds.
		/// </summary>
		public bool Init(Api.AuraEntity.AuraInfo eqinfo,Api.AuraEntity.AuraInfo newEquipment){
			
			Debug.Log("選択したオーラ情報保存");
			_MainObject.SetActive(true);
			_closeTime = 0;
			_closeObjectFlag = false;
			TweenPositionMove(_MainObject,0.1f,0f);
			_nowEquipmentAuraPanel.GetComponent<BattleResultGetAuraPanel>().InitEq(eqinfo, BattleResultGetAuraPanel.AURA_VIEW_ID.CONFIRM_EQUIPMENT);
			_RewriteAuraPanel.GetComponent<BattleResultGetAuraPanel>().Init(newEquipment, BattleResultGetAuraPanel.AURA_VIEW_ID.NONE);
			// BattleResultAuraShowListManager.Init reads this selection when it builds its result
			// view.
			Api.UserAuraEquipmentApplication._selectEquipmentUserAura = newEquipment;
			return true;
		}
		public void Close(){
			_closeObjectFlag = true;
			TweenPositionMoveOut(_MainObject,0f,0f);
			if(_lightLoopUSM!=null){
				// Clearing the field stops Update from touching the handed-off object. Zeroing the
				// timer makes the next movie wait a full second again.
				_lightLoopUSM.GetComponent<CriManaPlayManager>().SetDestroyGameObject(_lightLoopUSM);
				_lightLoopUSM = null;
				_lightLoopUSMWaitTime = 0;
			}
		}
		/// <summary>
		/// Returns silently when targetG has no TweenPosition. TweenPosition.Begin starts from the
		/// current value, so the visible slide runs from x=-1500 to x=0 at height gridHeight over
		/// 0.3 s, after delayTime.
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
		/// Mirror of TweenPositionMove: the object slides from x=0 to x=3000 at height gridHeight
		/// over 0.3 s.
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
