/*
 * Models the reply that opens the battle arena. UserBattleArena bundles the player, items, deck,
 * arena state, unlocked contents and tutorial entries. Its arena_info points to ArenaInfo, whose
 * ng_unit_list holds UnitInfo records. Types from other entity classes are reused, so changing
 * their fields changes this reply too.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Api
{
    public class BattleArenaEntity
    {        
        [System.Serializable]
        public class UserBattleArena
        {
            /// <summary>
            /// APIネーム、ログ出力用
            /// </summary>
            public string api_name;
            /// <summary>
            /// ユーザID
            /// </summary>
            public string user_id;
            /// <summary>
            /// データがない場合はnullやで
            /// </summary>
            public List<UserInfoEntity.UserInfo> user_info;
            public List<UseItemEntity.UseItem> use_item;
            /// <summary>
            /// A single DeckEntity.DeckList object rather than a list, unlike user_info and
            /// use_item.
            /// </summary>
            public DeckEntity.DeckList deck_info;
            /// <summary>
            /// アリーナのインフォメーション
            /// </summary>
            public BattleArenaEntity.ArenaInfo arena_info;
            /// <summary>
            /// 開放されたコンテンツはなんやで
            /// </summary>
            public List<ContentsEntity.Contents> contents_list;
            /// <summary>
            /// チュートリアルのIDが入っているから
            /// チュートリアルリストから該当するものがないか探してアクセスするんやで
            /// </summary>
            public List<TutorialEntity.Introduction> introduction_list;
        }

        [System.Serializable]
        public class ArenaInfo
        {
            /// <summary>
            /// 戦うにあたってのクエスト情報
            /// まぁ文字列で入ってくものは大体String型で保存して構わないやで
            /// </summary>
            public string event_story_id;
            public string quest_id;
            public string stamina_orb;
            public string deck_id;
            /// <summary>
            /// Kept as text like every field here, so a caller must parse it or compare strings to
            /// test the flag.
            /// </summary>
            public string open_flag;
            public string stamina;
            public string recovery_cycle;
            public string recovery_time;

            /// <summary>
            /// Use to Display User Status
            /// </summary>
            public string rank;
            public string point;
            public string battle_rate;

            /// <summary>
            /// 出てこないユニット、表示させちゃだめやで
            /// 表示されないリストは下記を使うやで。
            /// NGだった場合は使わない（表示しない）
            /// </summary>
            public List<UnitInfo> ng_unit_list;
        }

        /// <summary>
        /// Wraps only a unit ID, so matching a unit against ng_unit_list means comparing unit_id
        /// strings.
        /// </summary>
        [System.Serializable]
        public class UnitInfo
        {
            public string unit_id;
        }
    }
}
