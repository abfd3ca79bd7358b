/*
 * Wraps a CriManaMovieMaterial component that it adds to the same GameObject, so several movies
 * can play at once, each with its own material instance. Init (or InitMaterial, which skips the
 * material copy) must run first. Init adds the component, clones the material from Resources and
 * assigns it to this object's MeshRenderer, which must already exist. A typical order is
 * SetFileModeNew, then Prepare, then waiting until StatusEqual(Status.Ready), then Play. The other
 * methods forward to the component or its player after null checks. Passing a GameObject to
 * SetDestroyGameObject makes the next Update stop playback and schedule that object's destruction.
 */
using UnityEngine;
using CriMana;

//これは一括で管理しているのを
//参照しているだけなんで本家と
//さほど変わらんかもしれませんが
//複数ファイル同時再生の場合
//マテリアルを与えて上げなければ
//ならないためここで一括管理しています。
public class CriManaPlayManager : MonoBehaviour {

	/// <summary>
	/// ステータス状態
	/// </summary>
	public enum Status
	{
		/// <summary>
		/// Only Stop, Ready, Playing and PlayEnd are translated into the player's own status in
		/// StatusEqual and StatusNotEqual. The other five values never match, so both methods
		/// return false for them.
		/// </summary>
		Stop,
		Dechead,
		WaitPrep,
		Prep,
		Ready,
		Playing,
		PlayEnd,
		Error,
		StopProcessing,
	}

	/// <summary>
	/// Seconds between stopping playback in Update and destroying the GameObject passed to
	/// SetDestroyGameObject.
	/// </summary>
	const float DESTROY_STOP_WAIT_TIME = 1.0f;
	
	/// <summary>
	/// 制御用のコンポーネント
	/// </summary>
	CriManaMovieMaterial _controlComponent;


	/// <summary>
	/// ムービー再生後に削除するオブジェクトや
	/// 欲しい場合に削除
	/// </summary>
	GameObject _destroyGameObject;


	/// <summary>
	/// 削除対象のゲームオブジェクトをいれる
	/// </summary>
	public void SetDestroyGameObject(GameObject go)
	{
		// Only stores the target. The stop, the hiding and the delayed destroy happen in the next
		// Update, which then clears this field again.
		_destroyGameObject = go;
	}


	/// <summary>
	/// いちばん重要初期化
	/// </summary>
	public void Init()
	{
		//初期化
		_controlComponent = this.gameObject.AddComponent<CriManaMovieMaterial>();
		
		//マテリアルは１つのものを使いまわしすと
		//複数ムービー再生が出来ないため初期化
		//マテリアルを新しく作る
		CreateInstanceAndSetMaterial();
		
		//わざわざ作ったマテリアル入れ直し
		this.gameObject.GetComponent<MeshRenderer>().material = _controlComponent.material;
	}

	/// <summary>
	/// ムービー用のマテリアルの初期化
	/// </summary>
	public void InitMaterial()
	{
		//初期化
		_controlComponent = this.gameObject.AddComponent<CriManaMovieMaterial>();
	}
	
	/// <summary>
	/// プレイヤーのPlaye
	/// </summary>
	public void Play()
	{
		// _controlComponent stays null until Init or InitMaterial has run. Until then this method
		// only logs and returns, as do the other methods here; the getters return 0, false or null
		// instead.
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return;
		}
		if( _controlComponent.player != null ){
			// Play is skipped with only a log when no material is assigned to the component.
			if( _controlComponent.material != null ){
				_controlComponent.Play();
			}
			else{
				Debug.Log( "マテリアルがない" );
			}
		}
		else{
			Debug.Log( "play null" );
		}
	}
	

	/// <summary>
	/// Player停止
	/// </summary>
	public void Stop()
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return;
		}
		if( _controlComponent.player != null ){
			_controlComponent.Stop();
		}
		else{
			Debug.Log( "stop null" );
		}
	}


	/// <summary>
	/// プレイバック前に必要
	/// ファイルアクセス開始
	/// </summary>
	public void Prepare()
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return;
		}
		if( _controlComponent.player != null ){
			// Prepare is only passed on while the player is in Stop or Ready. In any other state,
			// such as Playing, the call is dropped with a log, so a caller that needs the
			// preparation has to retry once the state allows it.
			if( _controlComponent.player != null )
			{	
				//状態見て実行させませんと失敗(テストで1回失敗経験済み)
				if( _controlComponent.player.status == CriMana.Player.Status.Stop ||
				    _controlComponent.player.status == CriMana.Player.Status.Ready ){
					_controlComponent.player.Prepare();
				}
				else{
					Debug.Log( "stopかplayendのときじゃないと駄目" );
				}
			}
			else{
				Debug.Log( "ヌル状態" );
			}
		}
		else{
			Debug.Log( "prepare null" );
		}
	}


	/// <summary>
	/// 新規で設定する
	/// </summary>
	/// <param name="moviepath">Moviepath.</param>
	public void SetFileModeNew( string moviepath )
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return;
		}
		if( _controlComponent.player != null ){
			// The first argument is the binder, left null here. New mode replaces whatever file
			// was set before.
			_controlComponent.player.SetFile( null , //binderが必要ならここ
			                                 moviepath ,
			                                 CriMana.Player.SetMode.New
			                                 ); 
		}
		else{
			Debug.Log( "setmode null" );
		}
	}
	
	/// <summary>
	/// 追加で設定する
	/// </summary>
	/// <param name="moviepath">Moviepath.</param>
	public void SetFileModeAppend( string moviepath )
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return;
		}
		if( _controlComponent.player != null ){
			// Same as SetFileModeNew except for SetMode.Append, which adds the file after the one
			// already set instead of replacing it.
			_controlComponent.player.SetFile( null , //binderが必要ならここ
			                                 moviepath ,
			                                 CriMana.Player.SetMode.Append
			                                 ); 
		}
		else{
			Debug.Log( "setmode null" );
		}
	}


	/// <summary>
	/// 再生中の時間取得
	/// </summary>
	/// <returns>The time.</returns>
	public float GetTime()
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return 0.0f;
		}
		if( _controlComponent.player == null ){
			Debug.Log( "time null" );
			return 0.0f;
		}
		// Returns the player's GetTime value unchanged. Callers also get 0 before Init or when no
		// player exists, so 0 alone does not mean playback is at its start.
		return _controlComponent.player.GetTime();
	}


	/// <summary>
	/// ムービーのトータルフレーム数を取得
	/// </summary>
	/// <returns>The total frames.</returns>
	public uint GetTotalFrames()
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return 0;
		}
		if( _controlComponent.player == null ){
			Debug.Log( "totalframe null" );
			return 0;
		}
		// Read from the player's movieInfo; 0 is returned when the component or the player is
		// missing.
		return _controlComponent.player.movieInfo.totalFrames;
	}

	/// <summary>
	/// ムービーのフレームレートを取得
	/// </summary>
	/// <returns>The frame rate.</returns>
	public float GetFrameRate()
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return 0;
		}
		if( _controlComponent.player == null ){
			Debug.Log( "framerate null" );
			return 0;
		}
		// Only the framerateN field is returned, converted to float.
		return (float)_controlComponent.player.movieInfo.framerateN;
	}
	
	/// <summary>
	/// 再生速度設定
	/// </summary>
	/// <param name="speed">再生速度</param>
	public void SetSpeed( float speed )
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return;
		}
		if( _controlComponent.player == null ){
			Debug.Log( "speed null" );
			return;
		}
		// The speed is handed to the player unchanged; no range check happens here.
		_controlComponent.player.SetSpeed( speed );
	}

	/// <summary>
	/// ステータスの状態を見る
	/// </summary>
	/// <returns><c>true</c>, if equal was statused, <c>false</c> otherwise.</returns>
	/// <param name="status">Status.</param>
	public bool StatusEqual( Status status )
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return false;
		}
		if( _controlComponent.player == null ){
			Debug.Log( "status null" );
			return false;
		}
		// Each supported value is compared with the matching CriMana.Player.Status. For example,
		// StatusEqual(Status.Ready) is true only while the player reports Ready.
		if( status == Status.Ready )
		{	
			if( _controlComponent.player.status == CriMana.Player.Status.Ready )
			{
				return true;
			}
		}
		else if( status == Status.Playing )
		{
			if( _controlComponent.player.status == CriMana.Player.Status.Playing )
			{
				return true;
			}
		}
		else if( status == Status.PlayEnd )
		{
			if( _controlComponent.player.status == CriMana.Player.Status.PlayEnd )
			{
				return true;
			}
		}
		else if( status == CriManaPlayManager.Status.Stop )
		{
			if( _controlComponent.player.status == CriMana.Player.Status.Stop )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ステータスの状態を見る
	/// </summary>
	/// <returns><c>true</c>, if equal was statused, <c>false</c> otherwise.</returns>
	/// <param name="status">Status.</param>
	public bool StatusNotEqual( Status status )
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return false;
		}
		if( _controlComponent.player == null ){
			Debug.Log( "status null" );
			return false;
		}
		// This is not a plain negation of StatusEqual. With no component, with no player, or for
		// an unmapped value such as Status.Error, both methods return false.
		if( status == Status.Ready )
		{	
			if( _controlComponent.player.status != CriMana.Player.Status.Ready )
			{
				return true;
			}
		}
		else if( status == Status.Playing )
		{
			if( _controlComponent.player.status != CriMana.Player.Status.Playing )
			{
				return true;
			}
		}
		else if( status == Status.PlayEnd )
		{
			if( _controlComponent.player.status != CriMana.Player.Status.PlayEnd )
			{
				return true;
			}
		}
		else if( status == CriManaPlayManager.Status.Stop )
		{
			if( _controlComponent.player.status != CriMana.Player.Status.Stop )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// true : 加算合成
	/// </summary>
	/// <param name="mode">If set to <c>true</c> mode.</param>
	public void SetAdditiveMode( bool mode )
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return;
		}
		if( _controlComponent.player == null ){
			Debug.Log( "additive null" );
			return;
		}
		// The additive flag is stored on the component, but only when a player exists;
		// GetAdditiveMode applies the same check.
		_controlComponent.additiveMode = mode;
	}
	
	/// <summary>
	/// 格納モードの状態を返す
	/// </summary>
	/// <returns><c>true</c>, if additive mode was gotten, <c>false</c> otherwise.</returns>
	public bool GetAdditiveMode()
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return false;
		}
		if( _controlComponent.player == null ){
			Debug.Log( "additive null" );
			return false;
		}
		return _controlComponent.additiveMode;
	}
	
	/// <summary>
	/// ループの設定
	/// </summary>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	public void SetLoop( bool loop )
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return;
		}
		if( _controlComponent.player == null ){
			Debug.Log( "loop null" );
			return;
		}
		_controlComponent.loop = loop;
	}
	
	/// <summary>
	/// ループの状態を返す
	/// </summary>
	/// <returns><c>true</c>, if loop was gotten, <c>false</c> otherwise.</returns>
	public bool GetLoop()
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return false;
		}
		// Unlike GetAdditiveMode, the loop flag is read without requiring a player.
		return _controlComponent.loop;
	}
	
	/// <summary>
	/// ムービーのパスを設定
	/// </summary>
	/// <param name="path">Path.</param>
	public void SetMoviePath( string path )
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return;
		}
		// Stores the path on the component without a player check, unlike the SetFileMode methods,
		// which hand the path to the player.
		_controlComponent.moviePath = path;
	}


	/// <summary>
	/// マテリアルをこっち管理で作成しないと
	/// 複数生成に耐えられないため、こちらで処理。
	/// シェーダーを設定しています。
	/// </summary>
	public void CreateInstanceAndSetMaterial()
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return;
		}
		// Object.Instantiate makes a per-instance copy, so a later SetShader changes only this
		// manager's material and not the asset in Resources.
		_controlComponent.material = Object.Instantiate( Resources.Load( "Material/BattleCharaManaPlayerMaterial"  ) ) as Material;
	}

	/// <summary>
	/// マテリアルを入れる
	/// </summary>
	/// <param name="material">Material.</param>
	public void SetMaterial( Material material )
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return;
		}
		_controlComponent.material = material;
	}

	/// <summary>
	/// マテリアルを返す
	/// </summary>
	/// <value>The material.</value>
	public Material GetMaterial(  )
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return null;
		}
		return _controlComponent.material ;
	}
	
	/// <summary>
	/// シェーダーを設定
	/// </summary>
	/// <param name="shader">Shader.</param>
	public void SetShader( Shader shader )
	{
		if( _controlComponent == null ){
			Debug.Log( "コンポーネントまだ準備できてないよ・・・ちょっとまって" );
			return;
		}
		// Changes the shader on whatever material the component holds. If a shared material was
		// passed to SetMaterial, every user of that material is affected.
		_controlComponent.material.shader = shader;
	}
	
	public void DestroyResource()
	{
	}
	
	/// <summary>
	/// Runs once per destroy request. It stops this manager's player, disables the target's
	/// MeshRenderer so the target stops drawing during the wait, schedules Destroy after
	/// DESTROY_STOP_WAIT_TIME, and clears the field so later frames skip this block.
	/// </summary>
	void Update () {
		if( _destroyGameObject != null )
		{
			_controlComponent.player.Stop();
			
			//メッシュレンダラーが初期か知りませんが存在するので軽減用で切る
			if( _destroyGameObject.GetComponent<MeshRenderer>() != null )
			{
				_destroyGameObject.GetComponent<MeshRenderer>().enabled = false;
			}
			
			//とりあえず1秒後に削除
			Destroy( _destroyGameObject, DESTROY_STOP_WAIT_TIME );
			
			_destroyGameObject = null;
		}
	}
}
