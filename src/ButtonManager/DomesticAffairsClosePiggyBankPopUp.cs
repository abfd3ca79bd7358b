/*
 * Closes the piggy bank popup the same way the jewelry box closer does. Its Update re-shows the
 * object that the tap handlers hide through DomesticAffeirsManaRender.
 */
using Helper;
using UnityEngine;
using ViewLogic;

namespace ButtonManager
{
    public class DomesticAffairsClosePiggyBankPopUp : MonoBehaviour
    {
        [SerializeField] private GameObject _piggyBankView;

        /// <summary>
        /// Runs every frame, so Show is called again on each frame while the view is inactive,
        /// including before the popup is first opened.
        /// </summary>
        private void Update()
        {
            if (!_piggyBankView.activeSelf)
            {
                DomesticAffeirsManaRender.Instance.Show(DomesticAffairsViewManager.Instance._piggyBank);
            }
        }

        private void OnClick()
        {
            
            CriSoundManager.sePlayCue(SeCueId.UI_CLOSE);
            DomesticAffairsButtonManager.Instance.GetPiggyBank().GetComponent<DomesticAffairsPiggyBankView>().ShowGetGold();
            DomesticAffairsButtonManager.Instance.ThisSceneLayerHandler(false);
            DomesticAffairsButtonManager.Instance.GetPiggyBank().GetComponent<Animator>().Play("PiggyBankClose");
        }
    }
}
