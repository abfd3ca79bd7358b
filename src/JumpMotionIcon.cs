/*
 * Makes an object hop above its starting local position along a parabola while _moveFlag is set,
 * either once or repeatedly depending on _jumpLoop.
 */
using UnityEngine;

public class JumpMotionIcon : MonoBehaviour {

	//加速度
	private const  float _gravity = -9.8f;
	[SerializeField]
	private float _Accell = 30.0f;
	[SerializeField]
	private float _firstSpeed = 40.0f;
	
	//位置
	float _time;
	float _pos;
	
	Vector3 _basePos;
	
	//ジャンプフラグ
	public bool _moveFlag;
	bool _oneComplete;
	

	public bool _jumpLoop = true;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start(){
		_pos = 0.0f;
		_time = 0.0f;
		_oneComplete = false;
		_basePos = gameObject.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
	
		if( _moveFlag == false ){
			return;
		}
		
		if( ( true == _oneComplete ) && ( false == _jumpLoop ) ){
			return;
		}
		
		_time += Time.deltaTime;
		// Height is _firstSpeed*t + (-9.8/2)*_Accell*t². With the defaults this is 40t - 147t²,
		// which peaks near 2.72 units at about 0.136 s and lands at about 0.272 s.
		_pos = _firstSpeed * _time + ( _gravity / 2 ) * _Accell * _time * _time;
		gameObject.transform.localPosition = new Vector3( _basePos.x , _basePos.y + _pos , _basePos.z );
	
		// This is the same as _pos <= 0. Landing resets the time and position and marks one jump
		// as done, which stops further motion when _jumpLoop is false.
		if( _pos + _basePos.y <= _basePos.y ){
			_pos = 0;
			_time = 0;
			gameObject.transform.localPosition = _basePos;
			_oneComplete = true;
		}
	}
}
