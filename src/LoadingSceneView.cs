/*
 * Runs the loading movie only while the scene named "99_Loading" is loaded. Start sets the movie
 * to loop and prepares it with the mesh hidden. Update shows the mesh, turns on the loading camera
 * and plays once the player is ready, and replays the movie after it ends. The status label text
 * is rewritten every frame when a label is assigned.
 */
using UnityEngine;

public class LoadingSceneView : SingletonMonoBehaviourFast<LoadingSceneView> {
		
		
		[SerializeField]
		private GameObject _loadingCamera;
		[SerializeField]
		private GameObject _loadingObj;
		
		[SerializeField]
		private UILabel _loadingStateLabel;
		
		private bool _isLoadAnimationSet = false;

		public GameObject LoadingCamera{ get { return _loadingCamera; } }
		
		void Start () {
				if (Application.loadedLevelName == "99_Loading") {
						// The flag makes this setup run only once per instance.
						if (!_isLoadAnimationSet) {
								_loadingObj.GetComponent<CriManaMovieController> ().player.Loop (true);
								_loadingObj.GetComponent<CriManaMovieController> ().player.Prepare ();
								_loadingObj.GetComponent<MeshRenderer> ().enabled = false;
								_isLoadAnimationSet = true;
						}
				}
		}
		
		void Update () {
				if (_loadingStateLabel != null) {
						_loadingStateLabel.text = "データダウンロード中…\n\n3G回線では時間のかかる場合がございます。\n\n\n通信環境の良い所でプレイしてください。\n※データが破損する可能性がございます。";
				}
				if (Application.loadedLevelName == "99_Loading") {
						if (_loadingObj.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.Ready) {
								_loadingObj.GetComponent<MeshRenderer> ().enabled = true;
						}
						
						if (_loadingObj.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.Ready) {
								_loadingCamera.SetActive (true);
								_loadingObj.GetComponent<CriManaMovieController> ().Play ();
						} else if (_loadingObj.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.PlayEnd) {
								if (!_loadingCamera.activeSelf) {
										_loadingCamera.SetActive (true);
								}
								_loadingObj.GetComponent<CriManaMovieController>().Play();
						}
						
				}
		}
}
