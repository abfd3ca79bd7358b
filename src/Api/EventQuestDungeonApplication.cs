/*
 * Starts an event quest by posting the story, quest, deck and friend ids held in the friend-fix
 * view's static fields, then publishes the dungeon reply into statics that other classes read. A
 * successful reply goes to QuestDungeonApplication._localData, the dungeon view manager and
 * BattleContinueApplication._stockOrb, so later continue logic begins from this orb count. There
 * is no isHttpFin here: callers read the public success flag, which turns true on either a reply
 * or an error object, and check _errorData to tell them apart.
 */
using Api;
using UnityEngine;
using Extention;
using Helper;
using System.Collections.Generic;

namespace Api
{
    public class EventQuestDungeonApplication
    {
        ApiSendValue _apiProperty;
        string _userId;
        /// <summary>
        /// Static and cleared by every constructor call, so only the latest request's outcome is
        /// visible.
        /// </summary>
        public static bool success;
        public static ApiErrorEntity.ApiError _errorData;
        public EventQuestDungeonApplication()
        {
            success = false;
            _errorData = null;
            // ログインAPIから受け取った「user_id」をローカル受け取りデータから取得する
            _userId = LoadingManager._userId;
            // Only an exact empty string triggers the stored fallback; a null login id is sent
            // unchanged.
            if (LoadingManager._userId == string.Empty)
            {
                string tmp = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
                if (tmp != string.Empty)
                {
                    _userId = new AES256Cipher().AES_decrypt(tmp,"");
                }
                if (_userId == string.Empty)
                {
                    Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                    return;
                }
            }
            EventQuestDungeonRequest();

        }

        void EventQuestDungeonRequest()
        {
            _apiProperty = new ApiSendValue();
            // Every id is read from QuestFriendFixView's statics, which must be filled before this
            // class is constructed.
            var param = new Dictionary<string, string>
            {
                {"user_id", _userId},
                {"event_story_id", ViewLogic.QuestFriendFixView._story_id},
                {"quest_id",ViewLogic.QuestFriendFixView._quest_id },
                {"deck_id", ViewLogic.QuestFriendFixView._deck_id},
                {"friend_user_id", ViewLogic.QuestFriendFixView._friend_user_id}
            };
            Debug.Log("storyid = " + ViewLogic.QuestFriendFixView._story_id);
            Debug.Log("questid = " + ViewLogic.QuestFriendFixView._quest_id);
            Debug.Log("deckid = " + ViewLogic.QuestFriendFixView._deck_id);
            Debug.Log("friendid = " + ViewLogic.QuestFriendFixView._friend_user_id);
            var request = new Helper.DataSourceProxyRequest<QuestDungeonEntity.QuestDungeon>(
                nameof(EnvironmentSetting.SettingDataContainer.API_DATA_REQUEST_URI),
                _apiProperty.ApiPostSendValue(param, "user_event_quest_start"),
                EventQuestDungeonReqestCallBack, OnApiError);
            request.DoRequest();
        }

        void EventQuestDungeonReqestCallBack(QuestDungeonEntity.QuestDungeon res)
        {
            success = res != null;
            if (success)
            {
                QuestDungeonApplication._localData = res;
                ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData = res;
                // int.Parse throws on non-numeric orb text, after both dungeon data fields have
                // been replaced and success is already true.
                BattleContinueApplication._stockOrb = int.Parse(res.user_info[0].orb);
                Debug.Log("Event QuestStart API view API E .N .D ");
            }
            else
            {
                Debug.LogError("Event QuestStartの通信できてないないよ");
            }
        }

        private void OnApiError(ApiErrorEntity.ApiError errorRes)
        {
            // An error object also sets success, so success only means that something came back.
            success = errorRes != null;
            if (success)
            {
                _errorData = errorRes;
            }
        }
    }
}
