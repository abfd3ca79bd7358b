/*
 * Animates a focus marker. While open, it shrinks from scale 2 to a floor of 0.4. Close makes it
 * grow back past 2 and then deactivate itself, and OnDisable restores scale 3 and the starting
 * values for the next enable.
 */
using UnityEngine;

//縮尺移動で見せる
public class ScallingFocus : MonoBehaviour {

	//最低のサイズ適用を決定する
	private float _scalingMinimumSize = 0.4f;

	//現在のスケーリング
	public float _nowScaling;
	//クローズフラグ
	public bool _closeFlag;
	//現在設置位置
	public int _nowSetIndex;

	void OnDisable()
	{
		_nowSetIndex = 0;
		_nowScaling = 2.0f;
		gameObject.transform.localScale = new Vector3( 3.0f , 3.0f, 1.0f );
		_closeFlag = false;
	}

	void Start(){
		_closeFlag = false;
		_nowScaling = 2.0f;
	}

	/// <summary>
	/// Close処理
	/// </summary>
	public void Close(){
		_closeFlag = true;
		// Close snaps the scale to the minimum but leaves _nowScaling unchanged, so the growth
		// continues from its current value.
		gameObject.transform.localScale = new Vector3( _scalingMinimumSize , _scalingMinimumSize, 1.0f );
	}


	// Update is called once per frame
	void Update () {
		if( _closeFlag == true )
		{
			_nowScaling += Time.deltaTime * 8.0f;
			gameObject.transform.localScale = new Vector3( _nowScaling , _nowScaling  , 1.0f );
			
			if( _nowScaling > 2.0f )
			{
				_nowScaling = 2.0f;
				_closeFlag = false;
				gameObject.transform.localScale = new Vector3( 3.0f , 3.0f, 1.0f );
				gameObject.SetActive( false );
			}
		}
		else
		{
			// At 8 units per second, the shrink from 2 to 0.4 takes 0.2 s.
			_nowScaling -= Time.deltaTime * 8.0f;
			gameObject.transform.localScale = new Vector3( _nowScaling , _nowScaling  , 1.0f );
			
			if( _nowScaling < _scalingMinimumSize)
			{	
				_nowScaling = _scalingMinimumSize;
				gameObject.transform.localScale = new Vector3( _scalingMinimumSize , _scalingMinimumSize, 1.0f );
			}
		}
	}
}
