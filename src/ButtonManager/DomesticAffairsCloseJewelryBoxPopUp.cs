/*
 * Closes the jewelry box popup on click: close sound, ShowGetGold on the box view, home layer back
 * to UI through ThisSceneLayerHandler(false), then the close animation.
 */
using UnityEngine;
using ViewLogic;

namespace ButtonManager
{
    public class DomesticAffairsCloseJewelryBoxPopUp : MonoBehaviour
    {
        private void OnClick()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_CLOSE);
            DomesticAffairsButtonManager.Instance.GetJewelryBox().GetComponent<DomesticAffairsJewelryBoxView>().ShowGetGold();
            DomesticAffairsButtonManager.Instance.ThisSceneLayerHandler(false);
            DomesticAffairsButtonManager.Instance.GetJewelryBox().GetComponent<Animator>().Play("JewelryBoxClose");
        }
    }
}
