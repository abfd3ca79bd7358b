/*
 * With _left assigned, a tap returns to the result view by hiding the quest menu, showing the
 * result and hiding this button's parent; without it, the tap loads the battle scene.
 */
using UnityEngine;

namespace ButtonManager {
	public class FooterQuestDungeonButtonManager : MonoBehaviour {

		[SerializeField] GameObject _left;
		[SerializeField] GameObject _right;
		[SerializeField] GameObject _gp;
		[SerializeField] GameObject _questMenu;
		[SerializeField] GameObject _questResult;

		//******************
		// TapEvent 
		//******************
		void OnClick(){

			if(_left != null){
				//リザルトに戻る
				if(_questMenu != null) {
					_questMenu.SetActive(false);
				}
				if(_questResult != null) {
					_questResult.SetActive(true);
				}
				transform.parent.gameObject.SetActive(false);
			}else{
				SceneManager.NextSceneRedirect("04_Battle");
			}


		}

	}
}
