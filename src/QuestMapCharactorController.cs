/*
 * Plays a character's looping wait movie at a pointer position on the quest map. OnEnable sets the
 * player to half-speed looping with the renderer hidden. Update waits for
 * DungeonSelectPointMaker.pointerLoad; the first time the user quest data and user_info are
 * present, it positions the player, resolves the movie from the style and contents lists, and
 * requests it through PlayMovie. From then on, Update plays the movie when it is Ready and shows
 * it once Playing, and OnDisable hides it again.
 */
using Api;
using CriMana;
using System.IO;
using UnityEngine;
using ViewLogic;
/// <summary>
/// メイン画面のマップ上にキャラクターの待機動画を再生します。
/// 再生には、別途タップ位置の決定を要します。
/// </summary>
public class QuestMapCharactorController : SingletonMonoBehaviourFast<QuestMapCharactorController>
{
    [SerializeField]
    private GameObject questMapCharactor;
    [SerializeField]
    private GameObject characterWaitPlayer;
    [SerializeField]
    private MeshRenderer meshRendererWait; 

    private CriManaMovieController criManaPlayerWait = null;
    private string waitFileName = null;
    private string styleId = null;

    /// <summary>
    /// Set after the first setup and never cleared, so setup runs once per component, even across
    /// disable and enable.
    /// </summary>
    private bool isActive = false;    

    void OnEnable()
    {
        criManaPlayerWait = characterWaitPlayer.GetComponent<CriManaMovieController>();
        criManaPlayerWait.player.SetSpeed(0.5f);
        criManaPlayerWait.player.Loop(true);
        meshRendererWait.enabled = false;
    }

    void Update()
    {
        //pointerが準備できてたら
        if (DungeonSelectPointMaker.pointerLoad)
        {
            //初回再生時
            if (MainQuestViewManager.UserQuestLocalData != null && isActive == false && MainQuestViewManager.UserQuestLocalData.user_info != null)
            {
                isActive = true;
                characterWaitPlayer.transform.name = DungeonSelectPointMaker.storyId;
                characterWaitPlayer.transform.localPosition = new UnityEngine.Vector3(DungeonSelectPointMaker.characterPointerX, DungeonSelectPointMaker.characterPointerY, -1);

                foreach (Api.QuestInfoEntity.StyleList styleList in MainQuestViewManager.UserQuestLocalData.style_list)
                {
                    // The first style whose type matches the user's current style_type_id is used.
                    if (styleList.style_type_id == MainQuestViewManager.UserQuestLocalData.style_type_id)
                    {
                        styleId = styleList.style_id;
                        break;
                    }
                }

                foreach (Api.ContentsEntity.Contents contents in MainQuestViewManager.UserQuestLocalData.contents_list)
                {
                    // With no break, the last matching entry wins when several match.
                    if (contents.org_name == styleId + "_wait.usm")
                    {
                        waitFileName = WWW.UnEscapeURL(contents.file_path);
                    }
                }


                if (waitFileName != null)
                {
                    PlayMovie(waitFileName);
                }
            }

            if (criManaPlayerWait != null)
            {
                if (criManaPlayerWait.player.status == CriMana.Player.Status.Ready)
                {
                    criManaPlayerWait.Play();
                }
                else if (criManaPlayerWait.player.status == CriMana.Player.Status.Playing)
                {
                    meshRendererWait.enabled = true;
                }
            }
        }
    }

    void OnDisable()
    {
        if (meshRendererWait != null)
        {
            meshRendererWait.enabled = false;
        }
    }

    // ムービー再生
    private void PlayMovie(string fileName = null)
    {
        if (criManaPlayerWait != null)
        {
            // The file is set only when the controller already has a moviePath.
            if (criManaPlayerWait.moviePath != null)
            {
                // Directory and file name are joined with no separator between them; a missing
                // file is only logged.
                string moviePath = string.Format("{0}{1}", StreamingAssetsHelper.GetDownLoadPath(), fileName);

                if (!File.Exists(moviePath))
                {
                    Debug.LogError("File not found : " + moviePath);
                }

                criManaPlayerWait.GetComponent<CriManaMovieController>().player.SetFile(null, moviePath, CriMana.Player.SetMode.New);
            }

            // If the player is not Ready yet, it is stopped and prepared, and Update plays it once
            // it reports Ready.
            if (criManaPlayerWait.player.status == CriMana.Player.Status.Ready)
            {
                criManaPlayerWait.Play();
            }
            else
            {
                criManaPlayerWait.Stop();
                criManaPlayerWait.player.Prepare();
            }
        }
    }
}
