/*
 * Shows a fading, drifting text label. Init fills the UILabel, parents and places the object and
 * clamps the fade rate. Update lowers _labelAlpha by rate × deltaTime, writes it into both
 * gradient colours and moves the object by move per second. HUDAutoDeleteController destroys it
 * once the alpha falls below zero.
 */
using UnityEngine;

namespace Error {
	public class HUD : MonoBehaviour {
		private UILabel _label;

		private float _hiddenSpeedRate;
		private Vector3 _move;
		public float _labelAlpha;

		void Start() {
			_labelAlpha = 1.0f;
		}

		public void Init(GameObject parent ,string message, Vector3 pos, Vector3 move, Color color, float hiddenSpeedRate, float size = 1.0f) {


			_label = gameObject.GetComponent<UILabel> ();
			_label.text = message;
			_label.gradientTop = color;
			_label.gradientBottom = color;

			gameObject.transform.parent = parent.transform;
			gameObject.transform.localPosition = pos;
			gameObject.transform.localScale = new Vector3 (size, size, 1);

			_hiddenSpeedRate = hiddenSpeedRate;
			// The rate stays within 0.01 to 1, so fading from 1 to below 0 takes between about 1
			// and 100 seconds; for example, 0.5 gives about 2 s.
			if (_hiddenSpeedRate <= 0.01f) {
				_hiddenSpeedRate = 0.01f;
			}
			if (_hiddenSpeedRate > 1.0f) {
				_hiddenSpeedRate = 1.0f;
			}

			_move = move;
		}

		void Update() {

			_labelAlpha -= Time.deltaTime * _hiddenSpeedRate;
			Color color =_label.gradientTop;
			color.a = _labelAlpha;
			_label.gradientTop = color;
			color = _label.gradientBottom;
			color.a = _labelAlpha;
			_label.gradientBottom = color;

			this.transform.localPosition = this.transform.localPosition + _move * Time.deltaTime;
		}
	}
}
