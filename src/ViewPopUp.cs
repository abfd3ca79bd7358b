/*
 * Pops a window in or out by moving it between a base and a moved local position while scaling it
 * by the distance left. Opening grows the scale from near 0 to 1 on the way to the moved point.
 * ClosePopUP swaps the two points so the same FixedUpdate step runs backward and shrinks the
 * window toward the base point. It then deactivates the window and activates _nextActiveObject
 * once.
 */
using UnityEngine;

public class ViewPopUp : MonoBehaviour {
  [SerializeField] int _transitionSpeed = 600;
  [SerializeField] int _movedPositionX;
  [SerializeField] int _movedPositionY;
  [SerializeField] int _basePositionX;
  [SerializeField] int _basePositionY;

  GameObject _gameObject;
  bool _closeFlag;
  bool _moveComplete;

  Vector3 _moveVector;
  Vector3 _movePos;
  Vector3 _basePos;
  /// <summary>
  /// Activated and cleared when a close finishes, so it is shown after at most one close.
  /// </summary>
  public GameObject _nextActiveObject;

  public void Restart() {
    _movePos = new Vector3(_movedPositionX, _movedPositionY, 0);
    _basePos = new Vector3(_basePositionX, _basePositionY, 0);
    gameObject.transform.localPosition = _basePos;
    // A near-zero scale makes the pop-in grow from almost nothing. Setting the object active lets
    // FixedUpdate run the opening.
    gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 1);

    _closeFlag = false;
    _moveComplete = false;
    gameObject.SetActive(true);
  }

  public void ClosePopUpImmediately() {
    _movePos = new Vector3(_movedPositionX, _movedPositionY, 0);
    _basePos = new Vector3(_basePositionX, _basePositionY, 0);
    gameObject.transform.localPosition = _basePos;
    gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 1);
    _closeFlag = false;
    _moveComplete = false;
    gameObject.SetActive(false);
  }

  public void ClosePopUP() {
    // After the swap, _movePos is the base point, so FixedUpdate carries the object back there.
    SwapPosition();
    _moveComplete = false;
    _closeFlag = true;
  }
  public void SwapPosition() {
    Vector3 _tempPos = _basePos;
    _basePos = _movePos;
    _movePos = _tempPos;
  }

  // Use this for initialization
  void Start () {
    _gameObject = this.gameObject;
    _movePos = new Vector3(_movedPositionX, _movedPositionY, 0);
    _basePos = new Vector3(_basePositionX, _basePositionY, 0);
    _gameObject.transform.localPosition = _basePos;
    _closeFlag = false;
    _moveComplete = false;
  }
	
	void FixedUpdate () {
    if(_moveComplete == false) {
      float moveDal = Vector3.Distance(_basePos, _movePos);
      float nowDal = Vector3.Distance(_gameObject.transform.localPosition, _movePos);
      if(moveDal == 0.0f) {
        Debug.LogWarning("終点と視点が同じなので実行できないですよ　すみません　マジで　視点と終点ずらしてくださいおねがいします");
        return;
      }
      // Fraction of the path left: 1 at the start and 0 on arrival. It slows each step and sets
      // the scale, so halfway along either path the scale is 0.5.
      float time = nowDal / moveDal;
      _moveVector = _movePos - _gameObject.transform.localPosition;

      _moveVector.Normalize();
      _moveVector *= _transitionSpeed * Time.deltaTime * time ;
      if(_closeFlag) {
        _gameObject.transform.localScale = new Vector3(time, time, 1);
      }
      else {
        _gameObject.transform.localScale = new Vector3(1.0f - time, 1.0f - time, 1);
      }

      if(nowDal < 0.5f) {
        _gameObject.transform.localPosition = _movePos;

        if(_closeFlag) {
          // Swapping back restores the opening points in _basePos and _movePos for the next
          // opening.
          SwapPosition();
          _gameObject.SetActive(false);
          _moveComplete = false;
          _closeFlag = false;
          if(_nextActiveObject != null) {
            _nextActiveObject.SetActive(true);
            _nextActiveObject = null;
          }
        }
        else {
          _moveComplete = true;
          _gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
      }
      else {
        _gameObject.transform.localPosition += _moveVector;
      }
    }
	}
}
