/*
 * Drives the tweet panel's buttons. TweetDisplayButton hides the default buttons and slides the
 * write form from _heightFrom to _heightTo. CloseTweetWriteDisplay restores the default buttons
 * and snaps the form back to _heightFrom. CloseTweeterPanel deactivates the whole panel and hides
 * its web view.
 */
using UnityEngine;
using ViewLogic;

namespace ButtonManager
{
	public class TweetButtonManager : SingletonMonoBehaviourFast<TweetButtonManager>
	{
		/// <summary>
		/// The slide target height defaults to 0, and _heightFrom doubles as the form's hidden
		/// position.
		/// </summary>
		[SerializeField] private float _heightTo = 0;
		[SerializeField] private float _heightFrom;
	
		[SerializeField] private GameObject _parentTweetPanel;
		[SerializeField] private GameObject _uniWebView;
	
		[SerializeField] private GameObject _defaultButtons;
		[SerializeField] private GameObject _tweetWrite;
		
	
		public void TweetDisplayButton()
		{
			//ボタンが押されたらツイート入力フォーム表示
			if(_defaultButtons != null){
				_defaultButtons.SetActive(false);
			}
			if(_tweetWrite != null){
				_tweetWrite.SetActive(true);
			}
			TweenPositionMove(_tweetWrite, new Vector3(0,_heightFrom,0), 
				new Vector3(0,_heightTo,0));
		}
	
		public void CloseTweetWriteDisplay()
		{
			//ボタンが押されたらツイート入力フォーム終了	
			if(_defaultButtons != null){
				_defaultButtons.SetActive(true);
			}
			if(_tweetWrite != null){
				// The form is moved back at once without a tween and stays active, so the next
				// TweetDisplayButton slides it up from the same start height.
				_tweetWrite.transform.localPosition = new Vector3(0,_heightFrom,0);
			}
		}
	
		public void CloseTweeterPanel()
		{
			//ツイッター画面終了
			//CommonクラスのCloseAction_UIボタンのメソッドではなぜか動かないあと一つボタンがあったらそのボタンにアタッチした方が楽だと思い
			if(_parentTweetPanel != null){
				_parentTweetPanel.SetActive(false);
				// The web view is hidden only when the parent panel exists; the call passes no
				// fade and no edge transition, a 0.4 duration and no callback.
				if(_uniWebView != null){
					_uniWebView.GetComponent<UniWebView>().Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
				}
			}
		}
	
		public void TweetToConfirmButton()
		{
			Debug.Log("ツイートしてよいか確認ポップアップ");
		}
	
		public void TweetCancelButton()
		{
			Debug.Log("ツイート確認画面でキャンセルボタンが押された時の処理");
		}
	
		public void TweetFixSendButton()
		{
			Debug.Log("ツイートが投稿された時にAPIを送信");
		}
	
		private void TweenPositionMove(GameObject targetG, Vector3 fromPos, Vector3 toPos)
		{
			var tween = targetG.GetComponent("TweenPosition") as TweenPosition;
	
			// Objects without a TweenPosition component are left where they are.
			if (tween == null)
			{
				return;
			}
			tween.from	= fromPos;
			tween.to	= toPos;
			// Setting from, to and value before Begin makes the 0.5-second tween start at fromPos
			// rather than at the object's current position.
			tween.value	= fromPos;
			TweenPosition.Begin(targetG, 0.5f, toPos);
		}
	}
}
