/*
 * Lends a fixed set of CriManaPlayer components, created on the pool's own GameObject in Awake, to
 * play movies on other objects' renderers. PlayMovie pops a free player, attaches a new
 * StopHandler to the target and runs PlayMovieSequence. That sequence plays the movie, swaps the
 * target's material for the movie material once a frame arrives, waits for the end, then lets the
 * handler restore the material. PlayPrepare instead prepares a player and hands it to a
 * StopHandler the target already has, and PrepareSequence waits until that handler lets go. Both
 * sequences stop the player, destroy its texture, reset it and push it back onto the shared stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プールの使い方
/// 再生したいMovieアセットのPathと
/// 再生先となるMeshRenderer付きGameObjectを生成し
/// ManaPlayerPool.Instance.PlayMovieを呼び出してください.
///
/// 再生＋破棄したいとき
///     利用規約の表示時のアニメーションで利用
///     ManaPlayerPool.instance.PlayMovie(
///         "GOオブジェクト",
///         "video/cri_username_TUTO_usm.usm",
///         loop = false,
///         stopOnPlayEnd = false,
///         visibleControl = true, // 再生開始まで非表示
///         additiveBlend = false
///         );
///
/// 再生せずにAwake状態にしていつでも再生できる状態にしておく場合
///     マトリクスやCheckMarkのエフェクト後のキラキラ表現のアニメーションで利用
///         ManaPlayerPool.instance.PlayPrepare(
///         "GOオブジェクト",
///         "video/cri_username_Result_usm.usm"
///         );
///
/// pause処理
///     MoviePause.csの機能は
///     例が動画をタッチ=マウスダウンで再生/停止する動作です.
///         ・マトリックス表示中連打ボタンで表示停止
///         ・CheckMarkエフェクト+キッラキラエフェクト再生
/// </summary>
public class ManaPlayerPool : SingletonMonoBehaviourFast<ManaPlayerPool>
{
    // singleton
    private static ManaPlayerPool _instance;

    // プールする数
    public int numPlayers = 18;

    /// <summary>
    /// One wrapper per pooled CriManaPlayer, all created in Awake; the array is kept for disposal.
    /// </summary>
    private PlayerWithMaterial[] players;
    /// <summary>
    /// Wrappers free to hand out; PlayMovie and PlayPrepare pop from this stack, and their
    /// sequences push back after cleanup.
    /// </summary>
    private Stack<PlayerWithMaterial> unusedPlayers;

    /// <summary>
    /// Creating a GameObject here triggers Awake inside AddComponent, which sets _instance, so
    /// later reads return that same pool.
    /// </summary>
    public static ManaPlayerPool instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("ManaPlayerPool");
                return go.AddComponent<ManaPlayerPool>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // A second pool removes only its own component; its OnDestroy sees it is not _instance and
        // leaves the first pool's players alone.
        if (_instance != null)
        {
            // 多重化防止
            GameObject.Destroy(this);
            return;
        }

        _instance = this;

        // numPlayers is read only here; with the default 18, the pool adds 18 CriManaPlayer
        // components to its own GameObject.
        players = new PlayerWithMaterial[numPlayers];
        for (int i = 0; i < players.Length; i++)
        {
            CriManaPlayer manaPlayer = this.gameObject.AddComponent<CriManaPlayer>();
            players[i] = new PlayerWithMaterial(manaPlayer);

            // Disable(非アクティブ)にしておくとUpdateは呼ばれない
            manaPlayer.enabled = false;
        }

        // The stack is built in array order, so the first Pop returns the last player created.
        unusedPlayers = new Stack<PlayerWithMaterial>(players);
    }

    private void OnDestroy()
    {
        if (_instance != this)
        {
            return;
        }

        // Clearing the static lets the instance accessor build a fresh pool later.
        _instance = null;

        // ムービーマテリアル削除
        foreach (PlayerWithMaterial ppair in players)
        {
            // Each wrapper stops its player and destroys the material it created.
            ppair.Dispose();
        }

        players = null;
        unusedPlayers = null;
    }

    public void PlayPrepare(GameObject targetGameObject, string moviePath)
    {
        // An empty pool logs and prepares nothing.
        if (unusedPlayers.Count == 0)
        {
            Debug.LogWarning("ManaPlayerPool is empty");
            return;
        }
        PlayerWithMaterial player = unusedPlayers.Pop();

        player.manaPlayer.enabled = true;

        // The target must already carry a StopHandler; this method attaches the prepared player to
        // it instead of adding one.
        StopHandler stopHandler = targetGameObject.GetComponent<StopHandler>();

        player.manaPlayer.moviePath = moviePath;
        player.manaPlayer.Prepare();
        stopHandler.player = player.manaPlayer;
        // The coroutine keeps the player out of the pool for as long as this handler holds it.
        StartCoroutine(PrepareSequence(player, stopHandler));
    }

    // The prepared player returns to the stack once its handler has stopped it or been given another player.
    private IEnumerator PrepareSequence(PlayerWithMaterial player, StopHandler stopHandler)
    {
        CriManaPlayer manaPlayer = player.manaPlayer;
        // Unity's bool conversion on the handler turns false once the component is destroyed,
        // which ends the wait, as does assigning another player to the handler.
        while (stopHandler && stopHandler.player == manaPlayer)
        {
            yield return true;
        }
        manaPlayer.Stop();
        // Cleanup waits for the Stop status before destroying the texture.
        while (manaPlayer.status != CriManaPlayer.Status.Stop)
        {
            yield return true;
        }
        manaPlayer.DestroyTexture();
        manaPlayer.enabled = false;
        // Clearing the path and disabling the component leaves the player as Awake created it
        // before it returns to the stack.
        manaPlayer.moviePath = string.Empty;
        unusedPlayers.Push(player); // pop-push
    }

    // ハンドラを返す
    public StopHandler PlayMovie(GameObject targetGameObject, string moviePath,
        bool loop, bool stopOnPlayEnd, bool visibleControl, bool additiveBlend, bool flipLeftRight = false, bool flipTopBottom = false)
    {
        // On an empty pool, the caller gets null and no movie plays.
        if (unusedPlayers.Count == 0)
        {
            Debug.LogWarning("ManaPlayerPool is empty");
            return null;
        }
        PlayerWithMaterial player = unusedPlayers.Pop();

        player.manaPlayer.enabled = true;

        // A new StopHandler is added on every call, even if the target already has some;
        // PlayMovieSequence stops the older ones once this movie shows a frame.
        StopHandler stopHandler = targetGameObject.AddComponent<StopHandler>();
        stopHandler.player = player.manaPlayer;

        StartCoroutine(PlayMovieSequence(targetGameObject, moviePath, loop, stopOnPlayEnd,
            visibleControl, additiveBlend, flipLeftRight, flipTopBottom, player, stopHandler));

        // The handler is returned at once, before the movie has loaded; calling Stop on it ends
        // playback and returns the player to the pool.
        return stopHandler;
    }

    private IEnumerator PlayMovieSequence(GameObject targetGameObject, string moviePath,
        bool loop, bool stopOnPlayEnd, bool visibleControl, bool additiveBlend, bool flipLeftRight, bool flipTopBottom,
        PlayerWithMaterial player, StopHandler stopHandler)
    {
        CriManaPlayer manaPlayer = player.manaPlayer;

        // The target needs a Renderer, since its material is read and swapped below.
        if (targetGameObject.GetComponent<Renderer>() == null)
        {
            Debug.Log("ASSERTION ERROR");
        }
        // Saved so StopHandler can put the target's own material back when playback ends.
        stopHandler.originalMaterial = targetGameObject.GetComponent<Renderer>().material;
        stopHandler.visibleControl = visibleControl;

        if (visibleControl)
        {
            // With visibleControl, the renderer stays hidden until the first movie frame arrives.
            targetGameObject.GetComponent<Renderer>().enabled = false;
        }

        manaPlayer.moviePath = moviePath;
        manaPlayer.loop = loop;
        manaPlayer.additiveMode = additiveBlend;
        manaPlayer.flipLeftRight = flipLeftRight;
        manaPlayer.flipTopBottom = flipTopBottom;

        manaPlayer.Play();

        bool loaded = false;
        // Waits until a frame has been decoded while Playing; Stop ends the wait without loading,
        // Error is stopped first and then ends it, and any other status waits another frame.
        while (true)
        {
            CriManaPlayer.Status status = manaPlayer.status;
            if (status == CriManaPlayer.Status.Playing)
            {
                if (manaPlayer.frameUpdated)
                {
                    loaded = true;
                    break;
                }
            }
            else
            {
                if (status == CriManaPlayer.Status.Stop)
                {
                    break;
                }
                if (status == CriManaPlayer.Status.Error)
                {
                    manaPlayer.Stop();
                    break;
                }
            }
            yield return true;
        }
        if (loaded)
        {
            // 他のストッパーから全停止
            StopHandler[] handlers = targetGameObject.GetComponents<StopHandler>();
            foreach (StopHandler other in handlers)
            {
                if (other != stopHandler)
                {
                    other.Stop();
                }
            }

            // The swap follows the loop above, since stopping the older handlers writes their
            // saved materials back to this renderer.
            targetGameObject.GetComponent<Renderer>().material = manaPlayer.movieMaterial;
            if (visibleControl)
            {
                targetGameObject.GetComponent<Renderer>().enabled = true;
            }

            // Without stopOnPlayEnd, a finished movie stays in this loop until it is stopped
            // through its handler or elsewhere, or reports an error.
            while (true)
            {
                CriManaPlayer.Status status = manaPlayer.status;

                if (stopOnPlayEnd && status == CriManaPlayer.Status.PlayEnd)
                {
                    // Playendの後にPlayでstatusを戻す方法ないのでStop呼んでる
                    manaPlayer.Stop();
                    break;
                }

                if (status == CriManaPlayer.Status.Stop)
                {
                    break;
                }

                if (status == CriManaPlayer.Status.Error)
                {
                    manaPlayer.Stop();
                    break;
                }

                yield return true;
            }
        }

        // The handler may already be gone if a caller or a newer movie stopped it; otherwise
        // stopping it restores the material and hides the renderer when visibleControl is set.
        if (stopHandler)
        {
            stopHandler.Stop();
        }
        // Texture cleanup waits until the player reaches Stop.
        while (true)
        {
            CriManaPlayer.Status status = manaPlayer.status;
            if (status == CriManaPlayer.Status.Stop)
            {
                break;
            }
            yield return true;
        }
        // 3. テクスチャの削除
        manaPlayer.DestroyTexture();
        manaPlayer.enabled = false;
        manaPlayer.moviePath = string.Empty;

        // Only now, after cleanup, can another caller pop this player.
        unusedPlayers.Push(player); // pop-push
    }

    // Play終了を通知する
    public class StopHandler : MonoBehaviour
    {
        public CriManaPlayer player;
        public Material originalMaterial;
        public bool visibleControl;
        /// <summary>
        /// Stop calls StopImpl and then Destroy, whose OnDestroy calls StopImpl again; this flag
        /// makes the second call do nothing.
        /// </summary>
        private bool isStopped = false;

        public void Stop()
        {
            StopImpl();
            UnityEngine.Object.Destroy(this);
        }

        private void StopImpl()
        {
            if (isStopped)
                return;

            if (player != null)
            {
                player.Stop();
            }
            // Needs a Renderer on the same GameObject as the handler.
            this.GetComponent<Renderer>().material = originalMaterial;
            if (visibleControl)
            {
                this.GetComponent<Renderer>().enabled = false;
            }

            isStopped = true;
        }

        void OnDestroy()
        {
            // Destroying the handler any other way, including along with its GameObject, still
            // stops the player and restores the material.
            StopImpl();
        }
    }

    // プレイヤーハンドラリソース解放.
    private class PlayerWithMaterial : System.IDisposable
    {
        public CriManaPlayer manaPlayer;
        private bool disposed = false;

        public PlayerWithMaterial(CriManaPlayer manaPlayer)
        {
            this.manaPlayer = manaPlayer;
            // Each pooled player owns one material, which Dispose destroys.
            this.manaPlayer.movieMaterial = new Material(Shader.Find("Diffuse"));
        }

        ~PlayerWithMaterial()
        {
            // The finalizer path only marks the wrapper disposed and makes no Unity calls.
            Dispose(false);
        }

        public void Dispose()
        {
            // After explicit disposal, the finalizer is no longer needed.
            System.GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so the material is destroyed only once.
            if (this.disposed)
                return;

            this.disposed = true;
            if (disposing)
            {
                manaPlayer.Stop();

                // テクスチャ等解放
                Object.Destroy(manaPlayer.movieMaterial);
                manaPlayer.movieMaterial = null;
            }
        }
    }
}
