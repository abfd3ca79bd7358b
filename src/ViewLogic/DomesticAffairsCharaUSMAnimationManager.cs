/*
 * Forwards calls to the DomesticAffairsCharaControl on _ControlObject, which
 * DomesticAffairsCharaUsmManager assigns right after creating the control. Each call looks up the
 * component again. The Change methods switch the motion state, or do nothing in the case of the
 * flip. The Voice methods play unit voice cues, and End stops that control's Update.
 */
namespace ViewLogic{
using UnityEngine;

public class DomesticAffairsCharaUSMAnimationManager : MonoBehaviour {

  public GameObject _ControlObject;

  public void ChangeRun(){
    _ControlObject.GetComponent<DomesticAffairsCharaControl> ().ChangeState ((int)DomesticAffairsCharaControl.CHARA_MOTION_STATE.DASH);
  }
  public void ChangeSTAND() {
    _ControlObject.GetComponent<DomesticAffairsCharaControl> ().ChangeState ((int)DomesticAffairsCharaControl.CHARA_MOTION_STATE.STAND);
  }
  public void ChangeFlipLeftRight() {
    _ControlObject.GetComponent<DomesticAffairsCharaControl> ().ChangeFlipLeftRight ();
  }

  public void VoicePossesionReset() {
    _ControlObject.GetComponent<DomesticAffairsCharaControl> ().PlayVoicePossesionReset ();
  }
  public void VoicePossesion() {
    _ControlObject.GetComponent<DomesticAffairsCharaControl> ().PlayVoicePossesion ();
  }
  public void VoiceComment() {
    _ControlObject.GetComponent<DomesticAffairsCharaControl> ().PlayVoiceComment ();
  }
  public void VoiceQuest() {
    _ControlObject.GetComponent<DomesticAffairsCharaControl> ().PlayVoiceQuest ();
  }
  public void VoiceAttackL() {
    _ControlObject.GetComponent<DomesticAffairsCharaControl> ().PlayVoiceAttackL ();
  }

  public void End () {
    _ControlObject.GetComponent<DomesticAffairsCharaControl> ()._orderDestroy = true;
  }

}
}
