/*
 * Routes a tap on a quest banner to a destination chosen by the numeric string in _bannerTypeId,
 * and hands the banner over to the next one. Every scene-changing type runs the same sequence:
 * play cue 9102, save the current scene and a target scene under the two queue keys, flush, then
 * redirect to the 99_Loading scene. OnCreateNext defers to the QuestBannerView singleton and
 * starts this banner's second tween, and OnFinishDestroy removes the banner.
 */
using UnityEngine;
using ViewLogic;
using Extention;
using Api;

public class QuestBannerPanelView : MonoBehaviour
{
    public string _bannerTypeId;

    public string _eventStoryId;



    public void OnChangeScrren()
    {
        // int.Parse throws on a null or non-numeric id. Any value outside 1 to 6 falls to default
        // and does nothing.
        switch(int.Parse(_bannerTypeId))
        {
            case 1:
                CriSoundManager.sePlayCue(9102);
                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",(Application.loadedLevelName));
                // Type 1 targets 06_Gacha. Types 3 to 6 repeat the same steps with 09_RaidBoss,
                // 05_UserStatus, 07_DomesticAffairs and 08_Strengthening.
                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "06_Gacha");
                CommonPlayerPrefs.CommonFlush();
                SceneManager.NextSceneRedirect("99_Loading");
                break;
            case 2:
                if (_eventStoryId != null)
                {
                    // The event flag is raised before EventQuestBannerLocation runs, so it is
                    // already set when the jump with this story id starts.
                    QuestFriendFixView._eventQuestFlag = true;
                    SingletonMonoBehaviourFast<BannerFook>.Instance.EventQuestBannerLocation(_eventStoryId);
                }
                else
                {
                    // With a null story id, type 2 only logs and stays on the current screen.
                    Debug.Log("イベントID : " + _eventStoryId);
                }

                break;
            case 3:
                CriSoundManager.sePlayCue(9102);
                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",(Application.loadedLevelName));
                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY","09_RaidBoss");
                CommonPlayerPrefs.CommonFlush();
                SceneManager.NextSceneRedirect("99_Loading");
                break;
            case 4:
                CriSoundManager.sePlayCue(9102);
                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",(Application.loadedLevelName));
                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY","05_UserStatus");
                CommonPlayerPrefs.CommonFlush();
                SceneManager.NextSceneRedirect("99_Loading");
                break;
            case 5:
                CriSoundManager.sePlayCue(9102);
                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",(Application.loadedLevelName));
                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY","07_DomesticAffairs");
                CommonPlayerPrefs.CommonFlush();
                SceneManager.NextSceneRedirect("99_Loading");
                break;
            case 6:
                CriSoundManager.sePlayCue(9102);
                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",(Application.loadedLevelName));
                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY","08_Strengthening");
                CommonPlayerPrefs.CommonFlush();
                SceneManager.NextSceneRedirect("99_Loading");
                break;
            default:
                break;
        }

    }

    public void OnCreateNext()
    {
        if (SingletonMonoBehaviourFast<QuestBannerView>.Instance._bannerMaxCount > 1)
        {
            SingletonMonoBehaviourFast<QuestBannerView>.Instance.OnCreateNext();
            var tweenP = gameObject.GetComponents<TweenPosition>();
            // Index 1 needs at least two TweenPosition components on this object. The second one
            // is enabled only when the QuestBannerView singleton reports more than one banner.
            tweenP[1].enabled = true;
        }
    }

    public void OnFinishDestroy()
    {
        Destroy(gameObject);
    }

}
