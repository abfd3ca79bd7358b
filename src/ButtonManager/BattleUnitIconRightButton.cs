/*
 * Tap handler with an empty body, so taps on it do nothing.
 */
using UnityEngine;
using ViewLogic;
using ButtonManager;

namespace ButtonManager{
	public class BattleUnitIconRightButton : MonoBehaviour {
		
		void OnClick () {
			
		}
	}
}
