/*
 * Blocks NGUI input while a loading movie object is active. Once that object has been deactivated
 * elsewhere, Update restores input, reveals the gacha character, starts the background fade and
 * stops the movie. OnFinishFeeder restores input and destroys the feeder object.
 */
using UnityEngine;
using Api;
using Helper;

public class FeederView : SingletonMonoBehaviourFast<FeederView>
{
		[SerializeField]
		private GameObject
				_feeder;
		[SerializeField]
		private GameObject
				_feederBg;
		[SerializeField]
		private GameObject
				_loadingAnimation;
		[SerializeField]
		private GameObject
				_gachaCharacter;
		[SerializeField]
		private GameObject
				_icon;
		[SerializeField]
		private GameObject
				_shop;
		bool isFeederFnished = false;

		void Start(){
				GameObject.FindGameObjectWithTag ("NguiCamera").GetComponent<UICamera> ().enabled = false;
		}

		void Update(){
				if (!_loadingAnimation.activeSelf) {
						GameObject.FindGameObjectWithTag ("NguiCamera").GetComponent<UICamera> ().enabled = true;
						// The character is shown when neither the icon nor the shop is assigned,
						// when the icon is active, or when the shop is inactive.
						if (_gachaCharacter != null) {
								if (_icon != null || _shop != null) {
										if (_icon != null && _icon.activeSelf) {
												_gachaCharacter.SetActive (true);
										}
										if (_shop != null && !_shop.activeSelf) {
												_gachaCharacter.SetActive (true);
										}
								} else {
										_gachaCharacter.SetActive (true);
								}
						}
						
						// The tween's enabled flag guards this step, so the fade start and movie
						// stop are not repeated every frame while the tween stays enabled.
						if (!_feederBg.GetComponent<TweenAlpha> ().enabled) {
								_feederBg.GetComponent<TweenAlpha> ().enabled = true;
								_loadingAnimation.GetComponent<CriManaMovieController> ().Stop ();
								
						}
				}
		}
	
		public void OnFinishFeeder ()
		{
				GameObject.FindGameObjectWithTag ("NguiCamera").GetComponent<UICamera> ().enabled = true;
				Destroy (_feeder);
		}
}
