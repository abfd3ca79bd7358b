/*
 * ShowHUD instantiates the HUDPrefab resource, adds and initializes a HUD on it, and registers it
 * with a single shared HUDAutoDeleteController host, which later destroys it.
 */
using UnityEngine;

namespace Error {
	public class HUDManager : SingletonScriptableObject<ApiData> {

		private static GameObject _HUDAutoDeleteControl;

		public static void ShowHUD(GameObject parent, string message, Vector3 pos, Vector3 move, Color color, float hiddenSpeedRate, float size = 1.0f) {

			// The host is created on first use and again if destroyed, because Unity's null check
			// treats a destroyed object as null.
			if (_HUDAutoDeleteControl == null) {
				_HUDAutoDeleteControl = new GameObject ("HUDAutoDeleteController");
				_HUDAutoDeleteControl.AddComponent<HUDAutoDeleteController> ();
			}
				GameObject go = Object.Instantiate (Resources.Load ("Prefab/Parts/HUDPrefab")) as GameObject;
				go.AddComponent<HUD> ();
				go.GetComponent<HUD> ().Init (parent, message, pos, move, color, hiddenSpeedRate, size);
				_HUDAutoDeleteControl.GetComponent<HUDAutoDeleteController> ()._HUDGameObjects.Add (go);
		}
	}
}
