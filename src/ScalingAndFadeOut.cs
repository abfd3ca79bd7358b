using UnityEngine;

/// <summary>
/// Grows and fades the attached UISprite over about one second, then destroys its own GameObject.
/// </summary>
public class ScalingAndFadeOut : MonoBehaviour {
	private float _time;
	private UISprite _controlObject;

	// Use this for initialization
	void Start () {
		_time = 0f;
		_controlObject = gameObject.GetComponent<UISprite> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (_controlObject != null) {
			// The check runs before the increment, so one extra frame draws alpha near zero before
			// removal.
			if (_time > 1f) {
				Destroy (gameObject);
				return;
			}
			_time += Time.deltaTime;
			// At _time 0.5 the sprite is half transparent and drawn at 1.5x scale; alpha goes
			// negative only on that last frame.
			_controlObject.alpha = 1f - _time;
			_controlObject.transform.localScale = new Vector3 (1f+_time,1f+_time,1f);
		}

	}
}
