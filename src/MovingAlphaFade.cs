/*
 * Copies _Alpha every frame onto any UITexture and UISprite on this object, so animating _Alpha
 * fades them.
 */
using UnityEngine;

public class MovingAlphaFade : MonoBehaviour {

	public float _Alpha = 1;

	void Update () {
		if( gameObject.GetComponent<UITexture>() != null)
		{
			gameObject.GetComponent<UITexture>().alpha = _Alpha;
		}
		
		if( gameObject.GetComponent<UISprite>() != null)
		{
			gameObject.GetComponent<UISprite>().alpha = _Alpha;
		}
	}
}
