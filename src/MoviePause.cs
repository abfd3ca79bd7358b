using UnityEngine;

public class MoviePause : MonoBehaviour {
	
	private	bool	pause_stat = false;	//	ムービーのリピート時の回転停止用変数
	private int Yaw_Speed = 10;			// 回転速度
	private int Pitch_Speed = 10;
	private int Roll_Speed = 10;

	// Use this for initialization
		void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {		
		if ( pause_stat == false) {
			//	rotate to...
			transform.Rotate (Vector3.down    * Time.deltaTime * Yaw_Speed  );
			transform.Rotate (Vector3.right   * Time.deltaTime * Pitch_Speed);
			transform.Rotate (Vector3.forward * Time.deltaTime * Roll_Speed );
		}
	}
	void OnMouseDown() {	//	マウスのにCriManaPlayerのポーズ機能を割りてます
		// Needs a collider for OnMouseDown and a CriManaPlayer on this object.
		pause_stat = (pause_stat ? false : true);
		CriManaPlayer mp = (CriManaPlayer)GetComponent("CriManaPlayer");
		mp.Pause(pause_stat);
	}
}
