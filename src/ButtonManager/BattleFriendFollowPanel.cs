/*
 * Fills a support-player panel from the first friend entry in the quest dungeon's local data and
 * that friend's first unit. Each widget is written only when assigned, so the script works with
 * any subset of them set. The portrait is loaded through the contents handler with the user quest
 * content list, and rarity is shown by enabling numbered children of the portrait. Nothing is
 * written when the friend list is null.
 */
using UnityEngine;


namespace ButtonManager{
	public class BattleFriendFollowPanel : MonoBehaviour {

		[SerializeField]private UILabel _levelLabel;
		[SerializeField]private UILabel _rankLabel;
		[SerializeField]private UILabel _userNameLabel;
		[SerializeField]private GameObject _follow;
		[SerializeField]private GameObject _follower;
		[SerializeField]private GameObject _eachFollow;
		[SerializeField]private UITexture _leaderCaracter;
		[SerializeField]private UILabel _leaderEffectLabel;
		[SerializeField]private UILabel _attackEffectLabel1;
		[SerializeField]private UILabel _attackEffectLabel2;
		[SerializeField]private UISprite _attributeStyle;
		[SerializeField]private UISprite _styleIcon;
		static string _questId = null;
		public bool _followUser = false;



		public void Init() {
			
			// Only null is checked; everything below needs at least one friend entry holding at
			// least one unit.
			if(ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info == null) {
				return;
			}

			if(ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info == null) {
				return;
			}

			//Lv
			if(_levelLabel != null) { 
				// Player and unit levels use different prefixes: lv 12 shows "P.Lv12", and unit_lv
				// 30 shows "Lv.30" in the rank label.
				_levelLabel.text = "P.Lv" + ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].lv;
			}
			//Rank
			if(_rankLabel != null) { 
				_rankLabel.text = "Lv." + ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_lv;
			}
			//ユーザー名
			if(_userNameLabel != null) {
				_userNameLabel.text = ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].name;
			}
			//立ち絵
			if(_leaderCaracter != null) {
				
				//コンテンツ情報
				System.Collections.Generic.List<Api.ContentsEntity.Contents> contentsList = ViewLogic.MainQuestViewManager.UserQuestLocalData.contents_list;
				int characterInfoId = 371;

				//立ち絵
				Texture2D texture = Helper.ContentsHandler.UnitTextueMaterial(ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0].unit_id, characterInfoId.ToString(),contentsList,538,694,0,ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0].image_id);
				_leaderCaracter.mainTexture = texture;

				//属性タイプ
				if(_attributeStyle != null) {
					// Style type and attribute are joined into the sprite name, so style 2 with
					// attribute 3 gives "Elements_2_3"; this and rarity run only when the portrait
					// is assigned.
					string styleAttribute = "Elements_" + ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].style_type_id + "_" + ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].attribute_id;
					_attributeStyle.spriteName = styleAttribute;
				}

				//レアリティ
				for(int j = 1; j <= int.Parse(ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].rarity);j++) {
					// Rarity is parsed from a string and children named 1 through that value are
					// enabled, so rarity 3 turns on "1", "2" and "3"; higher children are left as
					// they were.
					_leaderCaracter.transform.FindChild(j.ToString()).gameObject.SetActive(true);
				}
			}

			//リーダースキル
			if(_leaderEffectLabel != null) {
				_leaderEffectLabel.text = ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0].leader_skill_description;
			}

			//バトルスキル1
			if(_attackEffectLabel1 != null) {
				// A skill named X at level 5 shows as "X  SLv 5", with two spaces before SLv.
				_attackEffectLabel1.text = ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0].active_skill_name + "  SLv " + ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0].active_skill_lv;
			}
			//バトルスキル2
			if(ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0].active_sub_skill_open_flag == "1") {
				// The second skill line appears only when the open flag is exactly the string "1";
				// any other value, null included, blanks the label.
				if(_attackEffectLabel2 != null) {
					_attackEffectLabel2.text = ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0].active_sub_skill_name + "  SLv " + ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0].active_sub_skill_lv;
				}
			} else {
				if(_attackEffectLabel2 != null) {
					_attackEffectLabel2.text = string.Empty;
				}
			}
		}
	}
}
