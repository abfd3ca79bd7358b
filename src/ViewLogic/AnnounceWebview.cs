/*
 * Shows exactly one of two close buttons on the announcement webview, chosen by whether it opened
 * as the first view or as a normal open.
 */
using UnityEngine;

namespace ViewLogic {
    public class AnnounceWebview : SingletonMonoBehaviourFast<AnnounceWebview> {

        #region Unity Inspector Configureables
        [SerializeField]
        GameObject _closeFirstButton;

        [SerializeField]
        GameObject _closeNomalButton;
        #endregion Unity Inspector Configureables


        /// <summary>
        /// Init the specified firstView.
        /// </summary>
        /// <param name="firstView">メッセージWebviewが起動した場合によってボタンの状態を変える trueが据え置きのはじめに起動される　falseが通常の起動</param>
        public void Init(bool firstView) {
            // true activates the first-launch close button and false the normal one, so each call
            // leaves exactly one of them visible.
            if (firstView) {
                _closeFirstButton.SetActive(true);
                _closeNomalButton.SetActive(false);
            }
            else {
                _closeFirstButton.SetActive(false);
                _closeNomalButton.SetActive(true);
            }
        }
    }
}
