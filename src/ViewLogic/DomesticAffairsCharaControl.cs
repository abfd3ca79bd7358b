/*
 * Drives one randomly chosen unit on the domestic affairs screen. Init picks a unit not yet
 * claimed in DomesticAffairsCharaUsmManager, builds a looping wait movie and a run sprite as
 * children, and sets the standing state. Update starts the movie once it is ready. It also turns
 * left clicks that hit either child into a voice line, a short shake and a faster parent Animator.
 * ChangeState and the PlayVoice methods are reached through
 * DomesticAffairsCharaUSMAnimationManager, and once _orderDestroy is set Update does nothing.
 */
namespace ViewLogic{
using UnityEngine;
using static Api.DomesticAffairsEntity;
using System;

public class DomesticAffairsCharaControl: MonoBehaviour {

  //キャラの状態
  public enum CHARA_MOTION_STATE{
    STAND = 0,
    ATTACK,
    DAMAGE,
    DASH,
  };

  /// <summary>
  /// Last value passed to ChangeState, stored as the int of a CHARA_MOTION_STATE.
  /// </summary>
  public int _charaMotionState;


  int _charaIndex = 0;

  GameObject _runSprite;
  public GameObject _controlUsm;



  /// <summary>
  /// Set when Init gives up or when DomesticAffairsCharaUSMAnimationManager.End runs. Update then
  /// returns at once, so it never touches the missing children.
  /// </summary>
  public bool _orderDestroy;
  float _tapTime = 0.0f;
  float _tapEnableTime = 0.0f;
  int _tapCount = 0;
  /// <summary>
  /// True for just over 0.4 s after an accepted tap, during which clicks are ignored.
  /// </summary>
  bool _nowTapDisable = false;

  public bool Init(){

    _tapEnableTime = 0.0f;
    _tapCount = 0;
    _tapTime = 0.0f;
    _nowTapDisable = false;
    _orderDestroy = false;

    //キャラ初期化 表示するキャラをランダムで決める ユニット個数だけ表示する時は出現するたびに消して作り直すようにする
    _charaIndex = UnityEngine.Random.Range (0, DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.Count);
    // Counts rerolls. A match restarts the scan at index 0, because a = -1 is incremented before
    // the next pass.
    int count = 0;
    for (int a = 0; a < SingletonMonoBehaviourFast<DomesticAffairsCharaUsmManager>.Instance._createCharaIDList.Count; a++) {
      if(SingletonMonoBehaviourFast<DomesticAffairsCharaUsmManager>.Instance._createCharaIDList[a] == DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list[_charaIndex].unit_id) {
        _orderDestroy = false;
        _charaIndex = UnityEngine.Random.Range (0, DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list.Count);
        a = -1;
        count++;
        // On the 101st reroll the control gives up and returns true before creating any child.
        if(count > 100) {
          _orderDestroy = true;
          return true;
        }
      }
      else {
        continue;
      }
    }
    // Claiming the unit id in the shared list makes later controls skip this unit until
    // ClearRunCharaSprite empties the list.
    SingletonMonoBehaviourFast<DomesticAffairsCharaUsmManager>.Instance._createCharaIDList.Add (DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list[_charaIndex].unit_id);

    //走るなどのな……モーションのusmをキャラに貼り付け
    if(_controlUsm != null){
      GameObject.Destroy (_controlUsm);
      _controlUsm = null;
    }
    // Any earlier movie object is destroyed first, so calling Init again leaves a single movie
    // child.
    _controlUsm = GameObject.Instantiate (Resources.Load ("Prefab/Movie/04_Battle/CriManaControlPrefab" )) as GameObject;
    _controlUsm.GetComponent<CriManaPlayManager>().Init();
    _controlUsm.transform.parent  =gameObject.transform;
    _controlUsm.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
    _controlUsm.transform.localScale = new Vector3 (0.5f,0.5f,0.0f);
    // Update compares raycast hits against this unit id name.
    _controlUsm.name = DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list[_charaIndex].unit_id;
    _controlUsm.layer = 14;

    //ユニットプレハブセット
    int unitMotionType = 373;
    string localPath = Helper.ContentsHandler.CriLocalFilePath (DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list [_charaIndex].unit_id, unitMotionType.ToString (), DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list, UnitMotionType.Wait.ToString ());
    _controlUsm.GetComponent<CriManaPlayManager>().SetSpeed(0.5f);

    _controlUsm.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
    _controlUsm.GetComponent<CriManaPlayManager>().SetLoop(true);
    _controlUsm.GetComponent<CriManaPlayManager>().Stop();
    _controlUsm.GetComponent<CriManaPlayManager>().SetFileModeNew (localPath);

    // The renderer stays hidden after Prepare until Update sees the Playing status.
    _controlUsm.GetComponent<MeshRenderer>().enabled = false;
    _controlUsm.GetComponent<CriManaPlayManager>().Prepare();
    _controlUsm.transform.localScale = new Vector3 (0.5f,0.5f,0.5f);
    // ChangeState(STAND) at the end of Init replaces this offset.
    _controlUsm.transform.localPosition = new Vector3 (0.15f, 0.07f, 0f);

    //当たり判定追加
    _controlUsm.AddComponent<BoxCollider>();
    _controlUsm.GetComponent<BoxCollider>().size = new Vector3 (0.6f,0.6f,0.0f);
    _controlUsm.GetComponent<BoxCollider>().center = new Vector3 (0f, 0f, 0f);

    //走るもの貼り付け
    if(_runSprite != null){
      GameObject.Destroy (_runSprite);
      _runSprite = null;
    }
    _runSprite = GameObject.Instantiate (Resources.Load ("Prefab/UseBasePrefab/BattleEndScrollOutCharaSprite")) as GameObject;
    // The run sprite has the same name as the movie object, so a tap on its collider also passes
    // the name check in Update.
    _runSprite.name = _controlUsm.name;
    _runSprite.transform.parent = gameObject.transform;
    _runSprite.transform.localScale = new Vector3 (0.5f, 0.5f, 1.0f);
    _runSprite.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

    //テクスチャセット キャラ毎に走るキャラ変更しないようにする。
    Texture2D texture = new Texture2D (4, 4, Helper.TextureFormatHelper.TextureFormat(),false,false);

    string localRunPath = Helper.ContentsHandler.CriLocalFilePath (DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list[_charaIndex].unit_id, unitMotionType.ToString(), DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list, UnitMotionType.Run.ToString ());
    if(localRunPath != null && localRunPath != string.Empty) {
      byte[] data = Helper.ContentsHandler.GetBinaryLocalLoad (localRunPath);
      texture.LoadImage (data);
      // Apply(true, true) builds mipmaps and drops the CPU copy, so the texture can no longer be
      // read or edited.
      texture.Apply (true, true);
    }
    _runSprite.GetComponent<MeshRenderer>().material.mainTexture = texture;

    //当たり判定追加
    _runSprite.AddComponent<BoxCollider>();
    _runSprite.GetComponent<BoxCollider>().size = new Vector3 (0.5f,0.5f,0.0f);
    _runSprite.layer = 14;

    //モーションの状態をセット このスクリプトがはられた時の状態にそろえる
    ChangeState((int)CHARA_MOTION_STATE.STAND);

    gameObject.transform.localScale = new Vector3(1.7f,1.7f,0.0f);


    // False tells the manager that setup completed.
    return false;
  }



  //キャラの状態変更
  public void ChangeState(int state){
    // STAND centers the movie and hides the run sprite. DASH lifts the movie 10 units and shows
    // the run sprite. ATTACK and DAMAGE move nothing but are still recorded.
    switch (state) {
      case (int)CHARA_MOTION_STATE.STAND:     //真ん中あたりに配置
        _controlUsm.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
        _runSprite.SetActive(false);
        break;
      case (int)CHARA_MOTION_STATE.DASH:
        _controlUsm.transform.localPosition = new Vector3 (0.0f, 10f, 0f);
        _runSprite.SetActive(true);
        break;
    }
    //この関数終わった時のMotionTypeにセット
    _charaMotionState = state;
  }

  public void ChangeFlipLeftRight() {
  }


  public void PlayVoiceQuest() {
    // Each voice method registers the unit's cue sheet first and then plays one cue of that unit:
    // 1 here, then 2, 16, 12 and 13 in the methods below.
    CriSoundEffectManager.addUnitCueSheet (DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list, DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list [_charaIndex].unit_id, true, false);
    CriSoundEffectManager.unitVoicePlayCue(DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list[_charaIndex].unit_id, 1);
  }
  public void PlayVoiceAttackL() {
    CriSoundEffectManager.addUnitCueSheet (DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list, DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list [_charaIndex].unit_id, true, false);
    CriSoundEffectManager.unitVoicePlayCue(DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list[_charaIndex].unit_id, 2);
  }
  public void PlayVoiceComment() {
    CriSoundEffectManager.addUnitCueSheet (DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list, DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list [_charaIndex].unit_id, true, false);
    CriSoundEffectManager.unitVoicePlayCue(DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list[_charaIndex].unit_id, 16);
  }
  public void PlayVoicePossesion() {
    CriSoundEffectManager.addUnitCueSheet (DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list, DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list [_charaIndex].unit_id, true, false);
    CriSoundEffectManager.unitVoicePlayCue(DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list[_charaIndex].unit_id, 12);
  }
  public void PlayVoicePossesionReset() {
    CriSoundEffectManager.addUnitCueSheet (DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list, DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list [_charaIndex].unit_id, true, false);
    CriSoundEffectManager.unitVoicePlayCue(DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list[_charaIndex].unit_id, 13);
  }

  void Update () {
    if (_orderDestroy == true) {
      return;
    }

    if (_nowTapDisable == false) {
      if (Input.GetMouseButtonDown (0)) {
        // Rays go through the manager's camera, so that Camera must be assigned.
        Ray ray = SingletonMonoBehaviourFast<DomesticAffairsCharaUsmManager>.Instance.GetCamera().ScreenPointToRay (Input.mousePosition);
        RaycastHit hit = new RaycastHit ();
        if (Physics.Raycast (ray, out hit)) {
          GameObject hitObject = hit.collider.gameObject;
          // Only hits named after this unit count, which covers both children.
          if (hitObject.name == _controlUsm.name) {
            
            // Freezing the parent Animator also starts the shake below.
            gameObject.transform.parent.gameObject.GetComponent<Animator>().speed = 0;

            _tapCount++;
            _nowTapDisable = true;
            // The first tap plays cue 5 and later taps play cue 6. Only Init resets _tapCount.
            if (_tapCount == 1){
              CriSoundEffectManager.unitVoicePlayCue (DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list [_charaIndex].unit_id, 5);
            }
            else if (_tapCount >= 2){
              CriSoundEffectManager.unitVoicePlayCue (DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list [_charaIndex].unit_id, 6);
            }
          }
        }
      }
    } else {
      _tapEnableTime += Time.deltaTime;
      // Taps are accepted again once more than 0.4 s have passed.
      if (_tapEnableTime > 0.4f) {
        _nowTapDisable = false;
        _tapEnableTime = 0.0f;
      }

    }

    //アニメーションストップしていたら震える
    if (gameObject.transform.parent.gameObject.GetComponent<Animator> ().speed == 0) {
      _tapTime += Time.deltaTime;
      if (_tapTime > 0.25f) {
        _tapTime = 0.0f;
        if (_tapCount == 1) {
          gameObject.transform.parent.gameObject.GetComponent<Animator> ().speed = 1.0f;
        } else if (_tapCount == 2) {
          gameObject.transform.parent.gameObject.GetComponent<Animator> ().speed = 1.5f;
        } else if (_tapCount > 2) {
          gameObject.transform.parent.gameObject.GetComponent<Animator> ().speed = 2.0f;
        }
        gameObject.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
      }else {
        gameObject.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-0.02f, 0.02f), UnityEngine.Random.Range (-0.02f, 0.02f), 0.0f);
      }
    }
  
    // Polled every frame: play once Prepare reaches Ready, and show the renderer once playback is
    // running.
    if (_controlUsm.GetComponent<CriManaPlayManager> ().StatusEqual (CriManaPlayManager.Status.Ready)) {
      _controlUsm.GetComponent<CriManaPlayManager> ().Play ();   
    }

    if (_controlUsm.GetComponent<CriManaPlayManager> ().StatusEqual (CriManaPlayManager.Status.Playing)) {
      _controlUsm.GetComponent<MeshRenderer> ().enabled = true;
    }
  }
}
}
