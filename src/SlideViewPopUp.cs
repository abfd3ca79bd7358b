/*
 * Slides the object between configured local positions, easing each leg so that the step per frame
 * shrinks with the distance left. Opening is one leg from the base point to the moved point.
 * ClosePopUP starts a two-leg close through negated copies of the points. The first leg heads for
 * the negated return point and the second for the negated base point. The object is then
 * deactivated and all state goes back to the Start values.
 */
using UnityEngine;

public class SlideViewPopUp : MonoBehaviour {
  /// <summary>
  /// Peak speed in local units per second. The actual step is this value times the fraction of the
  /// current leg still left.
  /// </summary>
  [SerializeField] int _transitionSpeed = 600;
  [SerializeField] int _movedPositionX;
  [SerializeField] int _movedPositionY;
  [SerializeField] int _basePositionX;
  [SerializeField] int _basePositionY;
  [SerializeField] int _returnPositionX;
  [SerializeField] int _returnPositionY;

  GameObject _gameObject;
  bool _closeFlag;
  bool _moveComplete;
  bool _returnFlag;

  Vector3 _moveVector;
  Vector3 _movePos;
  Vector3 _basePos;
  Vector3 _returnPos;


  public void ClosePopUP() {
    // The closing points are negatives of the configured ones. Clearing _returnFlag makes Update
    // head for _returnPos first.
    _movePos = new Vector3(-_basePositionX, -_basePositionY, 0);
    _basePos = new Vector3(-_movedPositionX, -_movedPositionY, 0);

    _returnPos = new Vector3(-_returnPositionX, -_returnPositionY, 0);

    _moveComplete = false;
    _closeFlag = true;
    _returnFlag = false;
  }
  public void SwapPosition() {
    Vector3 _tempPos = _basePos;
    _basePos = _movePos;
    _movePos = _tempPos;
    // After the swap, the return point and the new move point are negated, while _basePos keeps
    // the old move point unchanged.
    _returnPos *= -1;
    _movePos *= -1;

  }

  // Use this for initialization
  void Start () {
    _gameObject = this.gameObject;
    _movePos = new Vector3(_movedPositionX, _movedPositionY, 0);
    _basePos = new Vector3(_basePositionX, _basePositionY, 0);
    _returnPos = new Vector3(_returnPositionX, _returnPositionY, 0);
    _gameObject.transform.localPosition = _basePos;
    _closeFlag = false;
    _moveComplete = false;
    _returnFlag = false;

  }
	
	// Update is called once per frame
	void Update () {
    if(_moveComplete == false) {
      float moveDal;
      float nowDal;
      if(_returnFlag) {
        moveDal = Vector3.Distance(_movePos, _returnPos);
        nowDal = Vector3.Distance(_gameObject.transform.localPosition, _movePos);
      }
      else {
        moveDal = Vector3.Distance(_basePos, _returnPos);
        nowDal = Vector3.Distance(_gameObject.transform.localPosition, _returnPos);
      }
      // While not closing, this overrides the distances above and forces _returnFlag on, so
      // opening always heads straight for _movePos.
      if(_closeFlag == false) {
        _returnFlag = true;
        moveDal = Vector3.Distance(_basePos, _movePos);
        nowDal = Vector3.Distance(_gameObject.transform.localPosition, _movePos);
      }
      if(moveDal == 0.0f) {
        Debug.LogWarning("終点と視点が同じなので実行できないですよ　すみません　マジで　視点と終点ずらしてくださいおねがいします");
        return;
      }
      // Fraction of the leg remaining. With speed 600, a 0.0167 s frame and a leg of 300 with 300
      // left, the step is 10; with 30 left it drops to 1.
      float time = nowDal / moveDal;
      if(_returnFlag) {
        _moveVector = _movePos - _gameObject.transform.localPosition;
      }
      else {
        _moveVector = _returnPos - _gameObject.transform.localPosition;
      }

      _moveVector.Normalize();
      _moveVector *= _transitionSpeed * Time.deltaTime * time ;
      // Arrival means being within 0.5 units. The branches then finish a close, move a close to
      // its second leg, or finish opening.
      if(nowDal < 0.5f) {
        if(_closeFlag) {
          if(_returnFlag) {
            _moveComplete = true;
            _gameObject.SetActive(false);
            _moveComplete = false;
            _closeFlag = false;
            _returnFlag = false;
            // Restore the Start values so the next activation opens from the base point again.
            _movePos = new Vector3(_movedPositionX, _movedPositionY, 0);
            _basePos = new Vector3(_basePositionX, _basePositionY, 0);
            _returnPos = new Vector3(_returnPositionX, _returnPositionY, 0);
            _gameObject.transform.localPosition = _basePos;
          }
          else {
            _returnFlag = true;
          }
        }
        else if(_returnFlag) {
          _gameObject.transform.localPosition = _movePos;
          _moveComplete = true;
        }
        else {
          _returnFlag = true;
        }

      }
      else {
        _gameObject.transform.localPosition += _moveVector;
      }
    }
	}
}
