/*
 * Opens a friend character's detail view on a long press of its icon. OnPress starts or clears a
 * press timer, and Update adds frame time to it while the press lasts. Once the timer passes 0.5
 * seconds, Update fires once, using the parent object's name as the unit ID. All of this is
 * skipped while the NPC friend flag is set.
 */
using UnityEngine;
using ViewLogic;

namespace ButtonManager {
	public class QuestFriendPanelCharactorIconButton : MonoBehaviour {
		private float _pressTime = 0;
		private bool _pressContinue = false;

		public string _unitID = string.Empty;
		
		/// <summary>
		/// Both press and release reset the timer, so every new press starts counting from zero.
		/// </summary>
		void OnPress(bool Flag){
			if(Flag){
				_pressContinue = true;
				_pressTime = 0;
			}else{
				_pressContinue = false;
				_pressTime = 0;
			}
		}

		void Update(){
			if(QuestFriendSelectView._npcFriendFlag){return;}
			if(_pressContinue == true){
				_pressTime += Time.deltaTime;
				// At 60 fps each frame adds about 0.0167, so the detail opens on the 31st held
				// frame (about 0.517 seconds).
				if(_pressTime > 0.5f){
					_pressTime = 0;
					// Clearing _pressContinue makes one long press open the detail once, and the
					// finger must be lifted and pressed again to repeat it.
					_pressContinue = false;
					var name = this.gameObject.transform.parent.gameObject.name;//unitID
									
					// The detail is opened only when MainQuestViewManager supplies a character
					// detail object.
					if(SingletonMonoBehaviourFast<MainQuestViewManager>.Instance.GetCharacterDetailGameObject() != null)
					{		
						SingletonMonoBehaviourFast<QuestFriendSelectView>.Instance._isQuestFriendSelectView = true;
						//キャラクター詳細をアクティベート
						SingletonMonoBehaviourFast<MainQuestViewManager>.Instance.GetCharacterDetailGameObject().SetActive(true);
						SingletonMonoBehaviourFast<MainQuestViewManager>.Instance.GetCharacterDetailGameObject().GetComponent<CharacterDetail>().Init(name,CharacterDetailType.CALL_FROM_MAINQUEST_SCENE_FRIEND,null);
					}
				}
			}
		}

	}
}
