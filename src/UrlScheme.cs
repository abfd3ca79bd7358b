/*
 * Routes a message from UniWebView to a game action chosen by its path. One case opens an event
 * quest banner, five cases queue a scene change through the loading scene, and one decrypts and
 * opens a web address. Any other path is only logged.
 */
using UnityEngine;
using Extention;
using Api;

public class UrlScheme : MonoBehaviour
{
    public static void scheme(UniWebViewMessage message)
    {
        // Paths are matched with exact, case-sensitive string equality, so "Gacha" falls through
        // to the final else.
        if(message.path == "quest"){
            string event_id = message.args["event_story_id"];
            SingletonMonoBehaviourFast<BannerFook>.Instance.EventQuestBannerLocation(event_id);
        }else if(message.path == "gacha"){
            // Saves the current scene under the before key and the target scene, here "06_Gacha",
            // under the after key, then flushes and loads "99_Loading". The raid, status, grow and
            // strength cases repeat this with their own targets.
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "06_Gacha");
            CommonPlayerPrefs.CommonFlush();
            SceneManager.NextSceneRedirect("99_Loading");
        }else if(message.path == "raid"){
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "09_RaidBoss");
            CommonPlayerPrefs.CommonFlush();
            SceneManager.NextSceneRedirect("99_Loading");
        }else if(message.path == "status"){
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "05_UserStatus");
            CommonPlayerPrefs.CommonFlush();
            SceneManager.NextSceneRedirect("99_Loading");
        }else if(message.path == "grow"){
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "07_DomesticAffairs");
            CommonPlayerPrefs.CommonFlush();
            SceneManager.NextSceneRedirect("99_Loading");
        }else if(message.path == "strength"){
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "08_Strengthening");
            CommonPlayerPrefs.CommonFlush();
            SceneManager.NextSceneRedirect("99_Loading");
        }else if(message.path == "web"){
            // Decrypts the url argument with AES256Cipher and passes the result to
            // Application.OpenURL, which opens it outside the app.
            string url = new AES256Cipher().AES_decrypt(message.args["url"], "YOUR_AES_BANNER_URL_SECRET_KEY");
            Debug.Log (url);
            Application.OpenURL(url);
        }else{
            Debug.Log("Scheme Not Found");
        }
    }
}
