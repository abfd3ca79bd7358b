/*
 * Opens the character detail panel after this icon has been held for more than half a second.
 * OnPress starts or clears a timer, and Update adds each frame's time while the press lasts. Once
 * the total passes 0.5 s, Update resets the state, activates the friend scene's detail object and
 * initialises it with the name of this icon's parent object.
 */
using UnityEngine;
using ViewLogic;
namespace ButtonManager
{
    public class CharacterIconButton : MonoBehaviour
    {
        private float _pressTime;
        private bool _pressContinue;
        public string _unitID = string.Empty;

        private void OnPress(bool Flag)
        {
            if (Flag)
            {
                _pressContinue = true;
                _pressTime = 0.0f;
            }
            else
            {
                _pressContinue = false;
                _pressTime = 0.0f;
            }
        }

        private void OnClick()
        {

        }

        // Update is called once per frame
        private void Update()
        {
            // 0.5秒経ったら、キャラ詳細へ
            if (_pressContinue == true)
            {
                _pressTime += Time.deltaTime;
                if (this._pressTime > 0.5f)
                {
                    _pressTime = 0.0f;
                    // Clearing the flag here makes the detail open only once per hold. A release
                    // before the limit, for example after 0.3 s, resets the timer in OnPress, so
                    // nothing opens.
                    _pressContinue = false;

                    string gameObjectName = this.transform.parent.gameObject.name;
                    if (UserFriendViewManager.Instance.GetCharacterDetailGameObject() != null)
                    {
                        UserFriendViewManager.Instance.GetCharacterDetailGameObject().SetActive(true);
                        UserFriendViewManager.Instance.GetCharacterDetailGameObject().GetComponent<CharacterDetail>().Init(gameObjectName, CharacterDetailType.CALL_FROM_FRIEND_SCENE, null);
                    }
                }
            }
        }
    }
}
