/*
 * While _springFlag is true, a left mouse-button release or a nonzero spring target y sends the
 * attached SpringPanel back to the origin every frame.
 */
using UnityEngine;

public class UIScrollReset : MonoBehaviour
{

	SpringPanel sv;
	public bool _springFlag;

	void Start ()
	{
		this.sv = GetComponent<SpringPanel>();
		this._springFlag = false;
	}

	void Update(){

		if ( this._springFlag) {
			if ( ( Input.GetMouseButtonUp(0) || this.sv.target.y != 0 ) ) {
				Debug.Log("Reset UIScrollPosition");
				this.sv.target = new Vector3 (0F, 0f, 0f);
				this.sv.enabled = true;
			}
		}

	}

}
