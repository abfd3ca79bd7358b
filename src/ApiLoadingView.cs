/*
 * Drives a looping loading movie on a referenced object: OnEnable loads the movie, stops it and
 * hides its mesh, Update then moves the player from stopped to prepared to playing and shows the
 * mesh once frames play, and SetSelfDestroyObject stops the movie and removes this object.
 */
using UnityEngine;

public class ApiLoadingView : MonoBehaviour {
		
		
		[SerializeField]
		private GameObject _loadingObj;

		/// <summary>
		/// Set by OnEnable and cleared by SetSelfDestroyObject; while it is false, Update leaves
		/// the player alone.
		/// </summary>
		private bool _isLoadAnimationSet = false;
		
		public void SetSelfDestroyObject () {
				if (_isLoadAnimationSet && _loadingObj.GetComponent<CriManaMovieController> ().player != null) _loadingObj.GetComponent<CriManaMovieController> ().Stop ();
				// Clearing the flag before the delayed Destroy keeps Update from preparing the
				// movie again during the 0.1 second wait.
				_isLoadAnimationSet = false;
				Destroy (gameObject, 0.1f);
		}
		
		void OnEnable () {
				_loadingObj.GetComponent<CriManaMovieController> ().player.SetFile (null, _loadingObj.GetComponent<CriManaMovieController> ().moviePath);
				_loadingObj.GetComponent<CriManaMovieController> ().player.Loop (true);
				_loadingObj.GetComponent<CriManaMovieController> ().player.Stop ();
				_loadingObj.GetComponent<MeshRenderer> ().enabled = false;
				_isLoadAnimationSet = true;
		}
		
		void Update () {

				if (_isLoadAnimationSet) {
						if (_loadingObj.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.Stop) {
								_loadingObj.GetComponent<CriManaMovieController> ().player.Prepare ();
						}
						if (_loadingObj.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.Ready) {
								_loadingObj.GetComponent<CriManaMovieController> ().Play ();
						}
				
						if (_loadingObj.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.Playing) {
								_loadingObj.GetComponent<MeshRenderer> ().enabled = true;
						}	
				}
		}
}
