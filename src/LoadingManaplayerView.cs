/*
 * Keeps a loading movie cycling without a flag: Start plays and then stops the player with its
 * mesh hidden, and every Update prepares a stopped player, plays a ready one and shows the mesh
 * once it is playing.
 */
using UnityEngine;

public class LoadingManaplayerView : SingletonMonoBehaviourFast<LoadingManaplayerView> {
		
		
		[SerializeField]
		private GameObject _loadingObj;

		private bool _isLoadAnimationSet = false;
		
		void Start () {
				_loadingObj.GetComponent<CriManaMovieController> ().Play ();
				_loadingObj.GetComponent<MeshRenderer> ().enabled = false;
				_loadingObj.GetComponent<CriManaMovieController> ().player.Stop ();
		}
		
		void Update () {
				if (_loadingObj.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.Stop) {
						_loadingObj.GetComponent<CriManaMovieController> ().player.Prepare ();
				}
				
				// This check comes before the Ready check, so the mesh appears at the earliest on
				// the frame after Play is called.
				if (_loadingObj.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.Playing) {
						_loadingObj.GetComponent<MeshRenderer> ().enabled = true;
				}
				
				if (_loadingObj.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.Ready) {
						_loadingObj.GetComponent<CriManaMovieController> ().Play ();
				}
		}
}
