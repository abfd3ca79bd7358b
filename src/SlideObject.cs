/*
 * Slides an object left from a start position to a target X after a delay. Init must run first to
 * place the object at the base position and build the target. Setting _StartAnimation then counts
 * _startTime seconds before the object moves.
 */
using UnityEngine;

public class SlideObject : MonoBehaviour {

	//動く先
	public int _movedPositionX;
	public int _movedPositionY;
	
	//開始
	public int _basePositionX;
	public int _basePositionY;
	
	//移動用のベクトル
	private Vector3 _movePos;
	private Vector3 _basePos;
	
	//移動アニメーションを開始するかどうか
	public bool _StartAnimation;
	public float _startTime;
	private float _Time;
	
	//適切な位置まで移動したら
	public bool _moveComplete;

	private int _transitionSpeed = 1600;

	public void Init(){

		//それぞれ移動先へ移動させるとき
		_movePos = new Vector3( ( float )_movedPositionX , ( float )_movedPositionY , 0.0f );
		
		//それぞれの開始した場合の位置を変更させたいとき
		_basePos = new Vector3( ( float )_basePositionX , ( float )_basePositionY , 0.0f );
		gameObject.transform.localPosition = _basePos;
		
		//移動どちらもフラグ
		_moveComplete = false;
	}
	
	
	// Update is called once per frame
	void Update () {
		//移動が始まったら
		if( _StartAnimation )
		{
			//移動開始まで待つ
			if( _Time > _startTime )
			{
				Vector3 pos = gameObject.transform.localPosition;
				
				// Only X moves, at 1600 units per second; for example, going from base X 800 to
				// target 0 takes 0.5 s. If the object already starts at or left of the target, it
				// snaps there on the first moving frame.
				if( pos.x > _movePos.x )
				{
					pos.x = pos.x - Time.deltaTime * _transitionSpeed;
				}
				else
				{
					_moveComplete = true;
					pos.x =  _movePos.x;
				}
				
				gameObject.transform.localPosition = pos;
			}
			else
			{
				_Time += Time.deltaTime;
			}
		}
	}
}
