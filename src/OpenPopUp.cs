/*
 * Unfolds this object vertically on each enable: the Y scale restarts at 0 and grows by the frame
 * time until it reaches 1.
 */
using UnityEngine;

//ゲームオブジェクトポップアップ用
public class OpenPopUp : MonoBehaviour
{
	private GameObject _gameObject;
	private float _size;
	
	private void OnEnable()
	{
		// _gameObject is only set in Start, so this reset is skipped on the first enable, which
		// runs before Start.
		if( _gameObject )
		{
			_size = 0.0f;
			_gameObject.transform.localScale = new Vector3( 1.0f , _size , 1.0f );
		}
	}

	private void OnDisable()
	{
		if( _gameObject )
		{
			_size = 0.0f;
			_gameObject.transform.localScale = new Vector3( 1.0f , _size , 1.0f );
		}
	}
	
	//ゲームオブジェクト
	void Start ()
	{
		_gameObject = this.gameObject;
	}
	
	//起動中
	void Update ()
	{
		// Height grows each frame and is capped at 1.
		_size += Time.deltaTime;
		if( _size > 1.0f )
		{
			_size = 1.0f;
		}
		
		_gameObject.transform.localScale = new Vector3( 1.0f , _size , 1.0f );
	}
}
