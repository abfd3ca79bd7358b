using UnityEngine;
using ViewLogic;

/// <summary>
/// Loading overlay that persists across scenes unless _destroy is set.
/// </summary>
public class CommonLoading : SingletonMonoBehaviourFast<CommonLoading>
{
	/// <summary>
	/// カメラ
	/// </summary>
	[SerializeField]
	GameObject _camera;
	
	/// <summary>
	/// ローディング
	/// ネットワークアクセス下記の
	/// ローディングです。
	/// </summary>
	[SerializeField]
	GameObject _netLoading;

	/// <summary>
	/// ロード用のコライダー
	/// </summary>
	[SerializeField]
	GameObject _coliderObj;
	
	/// <summary>
	/// キャッシュしない場合
	/// </summary>
	[SerializeField]
	bool _destroy;

	/// <summary>
	/// 常駐しているインスタンス
	/// </summary>
	static CommonLoading commonLoading;

    /// <summary>
    /// 共通ロードのコライダーゲターセット
    /// </summary>
    public GameObject LoadingColider
    {
        get
        {
            return _coliderObj;
        }
        set
        {
            _coliderObj = value;
        }
    }

    /// <summary>
    /// キャッシュするかどうかのゲター、セット
    /// </summary>
    public bool Destroy
    {
        get
        {
            return _destroy;
        }
        set
        {
            _destroy = value;
        }
    }

	/// <summary>
	/// 起動時
	/// </summary>
	void Awake(){
		// A second copy is destroyed so that only the first stays resident.
		if( commonLoading != null )
		{
			Object.Destroy( gameObject );
			return;
		}

		Debug.Log( "Starting EnvLoading" );
		
		// The instance is only registered when it persists, so with _destroy set later copies are
		// not removed.
		if( _destroy == false )
		{
			DontDestroyOnLoad( gameObject );
			commonLoading = this;
		}
	}

	/// <summary>
	/// ロードスタート
	/// </summary>
	public void StartLoading(){
		_camera.SetActive( true );
		_netLoading.SetActive( true );
		
		//必要があればコライダーを付けてスキップを防ぐ
		if( _coliderObj != null ){
			_coliderObj.SetActive( true );
		}
	}
	
	/// <summary>
	/// 非表示にするのみ
	/// </summary>
	public void StopLoading(){
		_camera.SetActive( false );
		_netLoading.SetActive( false );
        if (_coliderObj != null)
        {
            _coliderObj.SetActive(false);
        }
	}
}
