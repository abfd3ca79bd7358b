/*
 * Wires up a swipe-driven character detail view. Start writes the Camera found three levels up the
 * hierarchy into slot 0 of the ScreenRaycaster's Cameras array. Swipes that carry a selection are
 * turned into CharacterDetail button presses.
 */
using UnityEngine;

namespace Helper
{
    public class CharacterDetailHelper : SingletonMonoBehaviourFast<CharacterDetailHelper>
    {
        [SerializeField]
        private GameObject _characterDetail;
        private void Start()
        {
            Camera[] cameras = gameObject.GetComponent<ScreenRaycaster>().Cameras;
            GameObject _scrollManager = this.transform.parent.parent.parent.gameObject;

            cameras[0] = _scrollManager.GetComponent<Camera>();
        }


        private void OnCharaDetailSwipe(SwipeGesture swipeGesture)
        {
            if (swipeGesture.Selection)
            {
                // Directions are crossed: a left swipe calls OnRightButton and a right swipe calls
                // OnLeftButton, while other directions do nothing.
                if (swipeGesture.Direction == FingerGestures.SwipeDirection.Left)
                {
                    _characterDetail.GetComponent<ViewLogic.CharacterDetail>().OnRightButton();
                }
                else if (swipeGesture.Direction == FingerGestures.SwipeDirection.Right)
                {
                    _characterDetail.GetComponent<ViewLogic.CharacterDetail>().OnLeftButton();
                }
            }
        }
    }
}
