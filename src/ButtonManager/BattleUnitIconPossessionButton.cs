/*
 * Swaps possession to the unit whose index is the parent object's name, so the parent must be
 * named with a plain integer such as "2".
 */
using ViewLogic;
using UnityEngine;
using ButtonManager;

namespace ButtonManager{
	//憑依
	public class BattleUnitIconPossessionButton : MonoBehaviour {

		void OnClick () {
			
			SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().PossessionSwap(int.Parse(this.gameObject.transform.parent.name));

		}
	}
}
