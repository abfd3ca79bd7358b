/*
 * Starts a turn-based arena quest from the arena info cached in
 * BattleArenaViewManager._userArenaLocalData, so BattleArenaApplication or
 * BattleStaminaApplication must have filled it first. On success the response becomes the shared
 * quest dungeon data and the player's orb stock is parsed from it. Its event story, quest and
 * battle IDs are saved in static fields that BattleArenaEndApplication sends back when the battle
 * ends. The class has no isHttpFin; callers read the public static _success and _errorData.
 */
using System.Collections.Generic;
using UnityEngine;
using Extention;
using ViewLogic;

namespace Api
{
    /// <summary>
    /// クエスト開始して、ターン制のバトル開始用のAPI
    /// </summary>
    public class BattleArenaStartApplication
    {
        private ApiSendValue _apiProperty;
        private string _userId;
        /// <summary>
        /// Also set to true by an error response, so it means finished rather than succeeded.
        /// </summary>
        public static bool _success;

        public static ApiErrorEntity.ApiError _errorData;

        public static string _eventStoryId;
        public static string _questId;
        public static string _battleId;
        public BattleArenaStartApplication()
        {
            _success = false;
            _errorData = null;
            this._userId = LoadingManager._userId;
            // The IDs are cleared first so a failed start does not leave a previous battle's IDs
            // for the end request.
            _eventStoryId = string.Empty;
            _questId = string.Empty;
            _battleId = string.Empty;

            if (LoadingManager._userId == string.Empty)
            {
                //登録時に保存したIDと照合する
                string checkID = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");

                if (checkID != string.Empty)
                {
                    this._userId = new AES256Cipher().AES_decrypt(checkID, "");
                }

                if (this._userId == string.Empty)
                {
                    Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                    return;
                }
            }
            Request();
        }

        private void Request()
        {
            this._apiProperty = new ApiSendValue();

            Dictionary<string, string> parameter = new Dictionary<string, string>();
            // Reads the arena data cached by an earlier arena request; a null cache makes this
            // line throw.
            BattleArenaEntity.ArenaInfo arenaInfo = ViewLogic.BattleArenaViewManager._userArenaLocalData.arena_info;
            parameter.Add("user_id", this._userId);
            parameter.Add("event_story_id", arenaInfo.event_story_id);
            parameter.Add("quest_id", arenaInfo.quest_id);
            parameter.Add("deck_id", arenaInfo.deck_id);
            parameter.Add("friend_user_id", "0");

            Helper.DataSourceProxyRequest<Api.QuestDungeonEntity.QuestDungeon> req
                = new Helper.DataSourceProxyRequest<QuestDungeonEntity.QuestDungeon>(
                    "API_DATA_REQUEST_URI",
                    this._apiProperty.ApiPostSendValue(parameter, "user_event_quest_start"),
                    this.ReqestCallBack, 
                    OnApiError);
            req.DoRequest();
        }


        private void ReqestCallBack(Api.QuestDungeonEntity.QuestDungeon res)
        {
            _success = res != null;

            if (_success)
            {
                QuestDungeonApplication._localData = res;
                ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData = res;
                // Only the first user_info entry is read; int.Parse throws if its orb text is not
                // a whole number, e.g. "120" gives 120.
                BattleContinueApplication._stockOrb = int.Parse(res.user_info[0].orb);

                _eventStoryId = res.event_story_id;
                _questId = res.quest_id;
                _battleId = res.battle_id;

                Debug.Log("Event QuestStart API view API E .N .D ");
            }
            else
            {
                Debug.LogError("Event QuestStartの通信できてないないよ");
            }
        }

        private void OnApiError(ApiErrorEntity.ApiError errorRes)
        {
            _success = errorRes != null;
            if (_success)
            {
                _errorData = errorRes;
            }
        }
    }

}
