/*
 * Each frame, checks the registered HUD objects and removes from the list and destroys any whose
 * HUD _labelAlpha has fallen below zero.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Error {
public class HUDAutoDeleteController : MonoBehaviour {

	public List<GameObject> _HUDGameObjects = new List<GameObject>();

	// Update is called once per frame
	void Update () {
		for (int i = 0; i < _HUDGameObjects.Count; i++) {
			if (_HUDGameObjects [i].GetComponent<HUD> ()._labelAlpha < 0) {
					GameObject go = _HUDGameObjects [i];
					_HUDGameObjects.Remove (go);
					Object.Destroy (go);
			}
		}
	}
}
}
