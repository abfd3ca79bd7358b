/*
 * Toggles a character sprite between its normal place in the detail screen and an enlarged,
 * centred view on each tap. While enlarged it hides the scroll view and back button; tapping again
 * restores the saved world position and unit scale.
 */
using UnityEngine;

namespace ButtonManager
{
	public class CharacterDetailSprite : SingletonMonoBehaviourFast<CharacterDetailSprite> {

		// スクロールビューオブジェクト取得用
		[SerializeField]
		public GameObject _scrollView;

		// 「戻る」ボタンオブジェクト取得用 
		[SerializeField]
		public GameObject _backButton;

		// オブジェクトのポジションバックアップ
		private Vector3 _positionBackup; 

		// キャラ表示フラグ 
		private static bool _characterShow = true;
		/// <summary>
		/// _characterShow is static, so this toggle state is shared by every instance and keeps its
		/// value after the object is destroyed.
		/// </summary>
		private void OnClick () {
			if (_characterShow) {
				// 再度タップで戻すための処理 
				_characterShow = false;
				// スクロールビューとバックボタンを非表示 
				_scrollView.SetActive (false);
				_backButton.SetActive (false);

				// 現在位置のバックアップ 
				_positionBackup = gameObject.transform.position;
				
				// キャラを中央に持ってきつつ拡大する 
				gameObject.transform.localPosition = new Vector3 (0.0f, 0.0f);
				gameObject.transform.localScale = new Vector3 (1.2f, 1.2f, 1.0f);
			} else {
				// 再度タップで戻すための処理 
				_characterShow = true;

				// スクロールビューとバックボタンを表示 
				_scrollView.SetActive(true);
				_backButton.SetActive(true);

				// バックアップしていたポジションと大きさで戻す 
				gameObject.transform.position = _positionBackup;
				gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}
		}
	}
}
