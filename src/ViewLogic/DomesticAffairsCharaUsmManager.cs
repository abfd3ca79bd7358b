/*
 * Singleton that spawns a batch of animated unit characters and removes them again. Each character
 * is an instance of _AnimationControlObject parented here, with an empty child that receives a
 * DomesticAffairsCharaControl. The child, the instance, the Init result and a start time are kept
 * at the same index in four lists. The controls add their unit ids to _createCharaIDList to avoid
 * repeats.
 */
namespace ViewLogic{
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Api.DomesticAffairsEntity;

  public class DomesticAffairsCharaUsmManager : SingletonMonoBehaviourFast<DomesticAffairsCharaUsmManager> {

  [SerializeField] private Camera _camera;

  [SerializeField] GameObject _AnimationControlObject;

  List<GameObject> _charaList = new List<GameObject>();
  List<GameObject> _charaListAnimation = new List<GameObject>();
  List<float> _charaListAnimationStartTime = new List<float>();

  /// <summary>
  /// Init results: true means that control found no unused unit and stays inert.
  /// </summary>
  List<bool> _charaAnimationStart = new List<bool> ();

  public List<string> _createCharaIDList = new List<string> ();

  public bool _animationShow = true;
  public float _startTimeCharaAnimationDisable = 3.0f;

  public Camera GetCamera(){
    return _camera;
  }

  public void Init(){
    if (_animationShow) CreateRunCharaSprite ();
  }

  public void ClearRunCharaSprite(){
    for (int i = 0; i < _charaList.Count; i++) {
      // The character object goes to the movie manager's SetDestroyGameObject instead of being
      // destroyed here. The animation instance is destroyed directly.
      _charaList [i].GetComponentInChildren<CriManaPlayManager> ().SetDestroyGameObject (_charaList [i]);
      GameObject.Destroy(_charaListAnimation[i]);
      _charaListAnimation[i] = null;
      _charaList [i] = null;
    }
    _charaList.Clear ();
    _charaListAnimation.Clear ();
    _charaAnimationStart.Clear ();
    // Emptying the id list lets the next batch use any unit again.
    _createCharaIDList.Clear ();
    _charaListAnimationStartTime.Clear ();
  }

  public void CreateRunCharaSprite(){

    ClearRunCharaSprite ();

    //ここに来るときはユニットが1体は居るはずなのでランダムで値が欲しい時は0　1体の時は1だけ欲しい時は1
    int charaListNum = UnityEngine.Random.Range (1, 6);

    if(charaListNum >= DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.Count) {
      charaListNum = DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.Count;
    }

    float startTime = 1.0f;
    //キャラ出現数分ループ
    for (int i = 0; i < charaListNum; i++) {

      //ループ毎に空オブジェクトを作り、キャラのオブジェクト、アニメーションのオブジェクトを設定しておく
      GameObject newAloneObject = new GameObject();
      newAloneObject.name = "usmChara" + i.ToString();
      _charaList.Add (newAloneObject);

      GameObject familyObject = GameObject.Instantiate (_AnimationControlObject) as GameObject;
      familyObject.transform.parent = gameObject.transform;
      familyObject.transform.localScale = new Vector3 (1f, 1f, 1f);
      familyObject.transform.localPosition = new Vector3 (0f, 0f, 0f);

      _charaListAnimation.Add (familyObject);

      _charaList [_charaList.Count - 1].transform.parent = familyObject.transform;
      _charaList [_charaList.Count - 1].transform.localScale = new Vector3 (1f, 1f, 1f);
      _charaList [_charaList.Count - 1].transform.localPosition = new Vector3 (0f, 0f, 0f);

      _charaList[_charaList.Count -1].AddComponent<DomesticAffairsCharaControl> ();

      // Init runs after the child is parented under the instance, whose Animator its Update reads.
      _charaAnimationStart.Add (_charaList [_charaList.Count - 1].GetComponent<DomesticAffairsCharaControl> ().Init ());

      familyObject.GetComponent<DomesticAffairsCharaUSMAnimationManager> ()._ControlObject = _charaList[_charaList.Count - 1];
      familyObject.GetComponent<Animator> ().enabled = true;

      _charaListAnimationStartTime.Add (startTime);
      // Each start time adds 1.45 to 2.65 to the previous one: the first is 1.0 and the second
      // falls between 2.45 and 3.65.
      startTime += 0.15f + (UnityEngine.Random.Range (1.3f, 2.5f));
    }
  }

  void FixedUpdate () {
  }

  void Update () {

    for (int i = 0; i < _charaList.Count; i++) {
      Vector3 charaPos = _charaList[i].transform.localPosition;
      // Depth follows the parent's height, and 0.01 per index separates characters at the same
      // height.
      charaPos.z = _charaList[i].transform.parent.transform.localPosition.y + (i * 0.01f);
      _charaList[i].transform.localPosition = charaPos;
    }

  }

}
}
