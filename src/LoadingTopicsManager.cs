/*
 * Cycles topic movies on the loading screen using two instances of one movie template, so each
 * switch happens without a gap. Init builds the first instance, picks a starting file and prepares
 * it. Update plays that instance; after it ends and enough frames have passed, playMovie builds a
 * second instance for the next file. Update plays the second instance and, once it is playing,
 * swaps it in and destroys the old one. _startloadComplete keeps Update idle until Init has run.
 */
using UnityEngine;
using System.Collections.Generic;
using Api;

public class LoadingTopicsManager : SingletonMonoBehaviourFast<LoadingTopicsManager> {
		[SerializeField]
		private GameObject _loadingObj;

		private GameObject _baseObj;
		/// <summary>
		/// Holds the incoming instance only between playMovie and the swap; null means no switch is
		/// in progress.
		/// </summary>
		private GameObject _loadingObjTemporary;
		[SerializeField]
		private GameObject _Loading;
		private bool _startloadComplete = false;

		private List<string> fileName;
		private int playNo;
		/// <summary>
		/// On the first Init this becomes 30 * 8 = 240 frames, the minimum count between switches.
		/// </summary>
		private int keyFrame = 30;
		private int waitFrame = 8;
		private int frameCount;


		void Start () {
			Init();
		}

		public void Init()
		{
			//最初に再生して始める
			_loadingObj.name = "baseobject";
			_baseObj = Instantiate (_loadingObj) as GameObject;
			_baseObj.GetComponent<MeshRenderer> ().enabled = false;
			_baseObj.transform.parent = this.transform;
			// A scale of (-1, -1, 1) mirrors the copy on both the x and y axes; playMovie applies
			// the same scale, so swapped instances match.
			_baseObj.transform.localScale = new Vector3 (-1, -1, 1);
			_baseObj.name = "baseObject";
			//待ち時間Key
			keyFrame *= waitFrame;
			
			fileName = new List<string> ();
			frameCount = 0;
			fileName.Add ("loading_topic_1.usm");
			fileName.Add ("loading_topic_2.usm");
			// The third entry depends on StartApplication._apply: "0" adds topic 3, "1" adds topic
			// 4, and any other value adds neither.
			if (StartApplication._apply == "0") {
				fileName.Add ("loading_topic_3.usm");
			} else if (StartApplication._apply == "1") {
				fileName.Add ("loading_topic_4.usm");
			}
			
			// Random.Range with int bounds excludes the maximum, so the starting index is 0, 1 or
			// 2.
			playNo = Random.Range (0, 3);
			
			if (fileName.Count != 0) {
				_baseObj.GetComponent<CriManaMovieController> ().player.SetFile (null, fileName [playNo]);
				_baseObj.GetComponent<CriManaMovieController> ().player.Prepare ();
			} else {
				_Loading.SetActive (true);
			}
			
			_startloadComplete = true;

		}

		//		ロード開始したら確実に消す
		void OnDisable ()
		{
				if (_Loading != null && _Loading.activeSelf) {
						_Loading.SetActive (false);
				}
		}

		void Update () {
				if (!_startloadComplete)
						return;
				if (_baseObj != null && fileName != null) {
						// frameCount also counts while a movie plays, so the check below may
						// already be met when PlayEnd is reached.
						frameCount++;
						if (_baseObj.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.Stop) {
								_baseObj.GetComponent<CriManaMovieController> ().player.Prepare ();
						}
						
						if (_baseObj.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.Ready) {
								_baseObj.GetComponent<CriManaMovieController> ().Play ();
						}
						
						if (_baseObj.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.Playing) {
								_baseObj.GetComponent<MeshRenderer> ().enabled = true;
						}
						
						if (_baseObj.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.PlayEnd) {
								if (_loadingObjTemporary == null) {
										// Switch once the count has reached or passed
										// keyFrame.
										if (frameCount >= keyFrame) {
												// The index wraps to the first file after the last;
												// with three files, index 2 is followed by 0.
												if (playNo == fileName.Count - 1) {
														playNo = 0;
												} else {
														playNo++;
												}
												playMovie (fileName [playNo]);
												frameCount = 0;
										}												
								} else {
										if (_loadingObjTemporary.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.Ready) {
												_loadingObjTemporary.GetComponent<CriManaMovieController> ().Play ();
										}
					
										if (_loadingObjTemporary.GetComponent<CriManaMovieController> ().player.status == CriMana.Player.Status.Playing) {
												// Once the new instance is playing, the references
												// are swapped so it becomes the base. The old
												// instance is then hidden, stopped and destroyed
												// half a second later.
												GameObject temporary = _baseObj;
												_baseObj = _loadingObjTemporary;
												_loadingObjTemporary = temporary;
												_loadingObjTemporary.GetComponent<MeshRenderer> ().enabled = false;
												_loadingObjTemporary.GetComponent<CriManaMovieController> ().Stop ();
												Destroy (_loadingObjTemporary, 0.5f);
												_loadingObjTemporary = null;
										}
								}
						}
				}
		}
		
		private void playMovie (string fileName)
		{
				_loadingObjTemporary = Instantiate (_loadingObj) as GameObject;
				_loadingObjTemporary.transform.parent = this.transform;
				_loadingObjTemporary.transform.localScale = new Vector3 (-1, -1, 1);
				_loadingObjTemporary.GetComponent<CriManaMovieController> ().player.SetFile (null, fileName);
				_loadingObjTemporary.GetComponent<CriManaMovieController> ().player.Prepare ();
				_loadingObjTemporary.name = "temporaryObject";
		}
}
