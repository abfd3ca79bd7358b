/*
 * Makes the white sprite's alpha swing between 0 and 1 at one unit per second, so a full pulse
 * takes about two seconds.
 */
using UnityEngine;

public class SpriteHUDLoop : MonoBehaviour {

		private UISprite _sprite;
		private bool _addValue;

		// Use this for initialization
		void Start () {
		_sprite = this.gameObject.GetComponent<UISprite> ();

		_sprite.color = Color.white;

		}

		// Update is called once per frame
		void Update () {
		if (_sprite) {

			// _addValue true means alpha is falling; it flips at each end of the range.
			if (_addValue) {
					_sprite.color = new Color (1,1,1, _sprite.alpha - Time.deltaTime);
					if (_sprite.alpha <= 0) {
						_addValue = false;
					}
				} else {
					_sprite.color = new Color (1,1,1, _sprite.alpha + Time.deltaTime);
					if (_sprite.alpha >= 1) {
						_addValue = true;
					}
				}
		}


		}

}
