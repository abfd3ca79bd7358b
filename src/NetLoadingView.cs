/*
 * Runs a looping loading movie while this object is enabled. OnEnable sets the movie up stopped
 * and hidden, Update steps it from Stop to Prepare to Play, and OnDisable hides it again. The
 * static coliderObj, set by the screen being shown, blocks taps for as long as the view is
 * enabled.
 */
using UnityEngine;
using ViewLogic;

//ネットワーク通信画面遷移中表示

public class NetLoadingView : SingletonMonoBehaviourFast<NetLoadingView> {
	
	//ローディングオブジェクト
	[SerializeField]
	private GameObject _loadingCamera;
	
	[SerializeField]
	private GameObject _loadingObj;

	//表示中にタップを防ぐコライダー（表示する画面がセットする）
	public static GameObject coliderObj;

	void OnEnable()
	{
		if( coliderObj != null )
		{
			coliderObj.SetActive( true );
		}
		if( _loadingObj != null )
		{
			Debug.Log( "初期化" );
			
			//ループさせる
			_loadingObj.GetComponent<CriManaMovieController>().player.Loop( true );
			_loadingObj.GetComponent<CriManaMovieController>().player.SetFile( null , "loading_icon.usm" , CriMana.Player.SetMode.New );
			_loadingObj.GetComponent<CriManaMovieController>().Stop();
			_loadingObj.GetComponent<MeshRenderer>().enabled = false;
			
			Debug.Log( "初期化終了" );
		}
	}
	
	void Update () {
		if( _loadingObj != null )
		{
			//初期
			if( _loadingObj.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Stop )
			{
				_loadingObj.GetComponent<CriManaMovieController>().player.Prepare();
			}
			
			//再生開始前
			if( _loadingObj.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Playing )
			{
				_loadingObj.GetComponent<MeshRenderer>().enabled = true;
			}
			
			if( _loadingObj.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Ready )
			{
				// The camera is turned on only once the movie reaches Ready, and the renderer only
				// while the movie reports Playing.
				_loadingCamera.SetActive( true );
				_loadingObj.GetComponent<CriManaMovieController>().Play();
			}
		}
	}

	void OnDisable()
	{
		if( coliderObj != null )
		{
			coliderObj.SetActive( false );
		}
		// If the camera never came on, meaning the view was disabled before the movie reached
		// Ready, the stop and hide steps are skipped.
		if(_loadingCamera.activeSelf == true)
		{
			//非アクティブ化
			_loadingCamera.SetActive( false );
			_loadingObj.GetComponent<CriManaMovieController>().Stop();
			_loadingObj.GetComponent<MeshRenderer>().enabled = false;
		}
	}
}
