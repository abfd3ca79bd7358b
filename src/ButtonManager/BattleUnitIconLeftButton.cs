/*
 * Tap handler with an empty body, so taps on it do nothing.
 */
using UnityEngine;
using ButtonManager;
using ViewLogic;

namespace ButtonManager{
	public class BattleUnitIconLeftButton : MonoBehaviour {

		void OnClick () {

		}
	}
}
