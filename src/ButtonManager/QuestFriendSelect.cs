/*
 * Shows one helper-friend row on the screen before a quest starts and passes the chosen friend on
 * to deck selection. Init fills the labels, the follow-status badge, the leader portrait, the
 * attribute sprite, the rarity stars and the skill texts from a FriendList entry. The event
 * overload does the same only for an event request whose user_id is not "0". OnClick sends the
 * row's GameObject name as the leader id, together with the stored quest id and follow state, to
 * QuestPanelView.DeckSelectInit. _questId is static, so every row shares the quest id from the
 * most recent Init.
 */
using UnityEngine;
using Api;
using Helper;

namespace ButtonManager{
/// <summary>
/// クエスト出発前のフレンド選択ボタン.
/// </summary>
public class QuestFriendSelect : MonoBehaviour
{
	#region SerializeField
	
	[SerializeField]
	private UILabel _levelLabel;
	
	[SerializeField]
	private UILabel _rankLabel;
	
	[SerializeField]
	private UILabel _userNameLabel;
	
	[SerializeField]
	private GameObject _follow;
	
	[SerializeField]
	private GameObject _follower;
	
	[SerializeField]
	private GameObject _eachFollow;
	
	[SerializeField]
	private UITexture _leaderCaracter;
	
	/// <summary>
	/// Rarity star objects, addressed by index 0 to 4 in Init; entries after index 4 are never
	/// changed.
	/// </summary>
	[SerializeField]
	private System.Collections.Generic.List<GameObject> _rarityList;
	
	[SerializeField]
	private UILabel _leaderEffectLabel;
	
	[SerializeField]
	private UILabel _attackEffectLabel1;
	
	[SerializeField]
	private UILabel _attackEffectLabel2;
	
	[SerializeField]
	private UISprite _attributeStyle;
	
	[SerializeField]
	private UISprite _styleIcon;
	
	#endregion SerializeField
	
	#region on action
	/// <summary>
	/// Static, so all rows share one quest id and each Init call overwrites it for every row.
	/// </summary>
	private static string _questId;
	
	private bool _eventFlag = false;
	
	/// <summary>
	/// Set to true by Init for the EACH_FOLLOW and FOLLOWER statuses, and forwarded to
	/// DeckSelectInit on click.
	/// </summary>
	public bool _followUser = false;
	
	/// <summary>
	/// Raises the click event.
	/// </summary>
	private void OnClick()
	{
		// サウンド設定
		CriSoundManager.sePlayCue(9105);
		
		// The row's GameObject name is read as the leader id, so rows must be named after the
		// leader they show.
		string leaderId = this.gameObject.name;

		// Only rows filled by the event overload pass the event flag; others call the shorter
		// DeckSelectInit overload.
		if(_eventFlag){
			SingletonMonoBehaviourFast<ViewLogic.QuestPanelView>.Instance.DeckSelectInit(leaderId,_questId,_followUser,_eventFlag);
		}else{
			SingletonMonoBehaviourFast<ViewLogic.QuestPanelView>.Instance.DeckSelectInit(leaderId,_questId,_followUser);
		}
	}
	#endregion on action
			
	#region public
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init(QuestInfoEntity.FriendList friendInfo,string questId)
	{
		// Clears any event flag left by an earlier event Init, so a reused row clicks through the
		// normal call.
		_eventFlag = false;
		
		_questId = questId;
		
		if(_levelLabel != null){
			_levelLabel.text = ("P.Lv") + friendInfo.lv;
		}
		if(_rankLabel != null){
			_rankLabel.text = ("Lv.") + friendInfo.unit_lv;
		}
		if(_userNameLabel != null){
			_userNameLabel.text = friendInfo.name;	
		}
			
		// friend_status must parse as an integer; each of the three shown statuses activates
		// exactly one badge, and any other status leaves the badges as they were.
		if(int.Parse(friendInfo.friend_status) == (int)FriendsRequestApplication.FRIEND_STATUS.EACH_FOLLOW)
		{
			if(_eachFollow != null && _follower != null && _follow != null){
				_eachFollow.SetActive(true);
				_follower.SetActive(false);
				_follow.SetActive(false);
					
				_followUser = true;
			}
		}else{
			
			// FOLLOWER_FOLLOWEE shows the follower badge but does not set _followUser.
			if(int.Parse(friendInfo.friend_status) == (int)FriendsRequestApplication.FRIEND_STATUS.FOLLOWER_FOLLOWEE){
				if(_eachFollow != null && _follower != null && _follow != null){
					_eachFollow.SetActive(false);
					_follower.SetActive(true);
					_follow.SetActive(false);
				}	
			}
			
			// FOLLOWER shows the follow badge and sets _followUser; all three badge fields must be
			// assigned for this to happen.
			if(int.Parse(friendInfo.friend_status) == (int)FriendsRequestApplication.FRIEND_STATUS.FOLLOWER)
			{
				if(_eachFollow != null && _follower != null && _follow != null){
					_eachFollow.SetActive(false);
					_follower.SetActive(false);
					_follow.SetActive(true);
					
					_followUser = true;
				}	
			}
		}
		
		if(_leaderCaracter != null){
			// The portrait, attribute sprite and rarity stars are all inside the _leaderCaracter
			// check, so a row without a portrait texture skips all three.
			System.Collections.Generic.List<ContentsEntity.Contents> contentList = ViewLogic.MainQuestViewManager.UserQuestLocalData.contents_list;
			int contentId = (int)ContentsHandler.LocalPath.UNIT_CARACTER_371;
			
			// unit_info[0] is treated as the leader unit, and its image_id selects the texture
			// loaded into the portrait object.
			SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance.GetComponent<Helper.ContentDownloadEngine>()
				.TexureLoadSet(friendInfo.unit_info[0].image_id,
			                  contentId,
			                  contentList,
			                  _leaderCaracter.gameObject,
			                  string.Empty);
			
			if(_attributeStyle != null){
				// Example: style_type_id "2" and attribute_id "3" give the sprite "Elements_2_3".
				string spriteName = "Elements_" + friendInfo.style_type_id + "_" + friendInfo.attribute_id;
				
				_attributeStyle.spriteName = spriteName;
			}
			
			// Star rules: index 2 always shows, 1 unless rarity is "1", 3 for rarity 3 to 5, 0 for
			// 4 or 5, and 4 only for 5; rarity "3" lights indexes 1, 2 and 3. Stars are only
			// switched on, never off, and unit_lv "120" swaps the sprite on every entry, hidden
			// ones included.
			for(int i=0;i<_rarityList.Count;i++){
				if(friendInfo.unit_lv == "120"){
					_rarityList[i].gameObject.GetComponent<UISprite>().spriteName = "Reality_r";
				}
								
				if(i == 0){
					if(friendInfo.rarity == "4"
					   || friendInfo.rarity == "5"){
						_rarityList[i].gameObject.SetActive(true);
					}
				}else if(i == 1){
					if(friendInfo.rarity != "1"){
						_rarityList[i].gameObject.SetActive(true);
					}
				}else if(i == 2){
					_rarityList[i].gameObject.SetActive(true);
				}else if(i == 3){
					if(friendInfo.rarity == "3"
					   || friendInfo.rarity == "4"
					   || friendInfo.rarity == "5"){
						_rarityList[i].gameObject.SetActive(true);
					}
				}else if(i == 4){
					if(friendInfo.rarity == "5"){
						_rarityList[i].gameObject.SetActive(true);
					}
				}
			}
		}
		
		if(_leaderEffectLabel != null){
			// Skill texts come from the same first unit as the portrait.
			_leaderEffectLabel.text = friendInfo.unit_info[0].leader_skill_description;
		}
		
		if(_attackEffectLabel1 != null){
			// Example: skill name "Blaze" at level 3 gives "Blaze  SLv 3", with two spaces before
			// SLv.
			_attackEffectLabel1.text = friendInfo.unit_info[0].active_skill_name
				+ "  SLv "
				+ friendInfo.unit_info[0].active_skill_lv;
		}
		
		// The sub skill is shown only when its flag equals the YES value as a string; otherwise
		// the label is cleared so it does not keep text from earlier.
		if(friendInfo.unit_info[0].active_sub_skill_open_flag == ((int)QuestInfoEntity.SUB_SKILL_OPEN_FLAG.YES).ToString()){
			if(_attackEffectLabel2 != null){
				_attackEffectLabel2.text = friendInfo.unit_info[0].active_sub_skill_name
					+ "  SLv "
					+ friendInfo.unit_info[0].active_sub_skill_lv;
			}
		}else{
			if(_attackEffectLabel2 != null){
				_attackEffectLabel2.text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Event variant of Init; it sets _eventFlag so that OnClick uses the DeckSelectInit overload
	/// that takes the flag.
	/// </summary>
	public void Init(QuestInfoEntity.FriendList friendInfo,string questId, bool eventFlag)
	{
		// With eventFlag false nothing is changed, and the row keeps its earlier contents and
		// flags.
		if(eventFlag){
			_eventFlag = eventFlag;
			
			_questId = questId;
			
			// An entry whose user_id is "0" sets only the flag and quest id and leaves every label
			// unchanged.
			if(friendInfo.user_id != "0"){
				// Unlike the first overload, these labels are not null-checked, so all of them
				// must be assigned in the scene.
				_levelLabel.text = ("P.Lv") + friendInfo.lv;
				_rankLabel.text = ("Lv.") + friendInfo.unit_lv;
				_userNameLabel.text = friendInfo.name;
				
				if(int.Parse(friendInfo.friend_status) == (int)FriendsRequestApplication.FRIEND_STATUS.EACH_FOLLOW){
					if(_eachFollow != null && _follower != null && _follow != null){
						_eachFollow.SetActive(true);
						_follower.SetActive(false);
						_follow.SetActive(false);
					
						_followUser = true;
					}
				}else{
					// Same status-to-badge mapping as the first overload: follower badge only,
					// without setting _followUser.
					if(int.Parse(friendInfo.friend_status) == (int)FriendsRequestApplication.FRIEND_STATUS.FOLLOWER_FOLLOWEE){
						if(_eachFollow != null && _follower != null && _follow != null){
							_eachFollow.SetActive(false);
							_follower.SetActive(true);
							_follow.SetActive(false);
						}	
					}
			
					if(int.Parse(friendInfo.friend_status) == (int)FriendsRequestApplication.FRIEND_STATUS.FOLLOWER){
						if(_eachFollow != null && _follower != null && _follow != null){
							_eachFollow.SetActive(false);
							_follower.SetActive(false);
							_follow.SetActive(true);
					
							_followUser = true;
						}	
					}
				}
				
				if(_leaderCaracter != null){
					System.Collections.Generic.List<ContentsEntity.Contents> contentList = ViewLogic.MainQuestViewManager.UserQuestLocalData.contents_list;
					int contentId = (int)ContentsHandler.LocalPath.UNIT_CARACTER_371;
					
					SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance.GetComponent<Helper.ContentDownloadEngine>()
						.TexureLoadSet(friendInfo.unit_info[0].image_id,
					                  contentId,
					                  contentList,
					                  _leaderCaracter.gameObject,
					                  string.Empty);
					
					if(_attributeStyle != null){
						string spriteName = "Elements_" + friendInfo.style_type_id + "_" + friendInfo.attribute_id;
						
						_attributeStyle.spriteName = spriteName;
					}
					
					// Same star table as the first overload, indexes 0 to 4.
					for(int i=0;i<_rarityList.Count;i++){
						if(friendInfo.unit_lv == "120"){
							_rarityList[i].gameObject.GetComponent<UISprite>().spriteName = "Reality_r";
						}
						
						if(i == 0){
							if(friendInfo.rarity == "4"
						   	|| friendInfo.rarity == "5"){
								_rarityList[i].gameObject.SetActive(true);
							}
						}else if(i == 1){
							if(friendInfo.rarity != "1"){
								_rarityList[i].gameObject.SetActive(true);
							}
						}else if(i == 2){
							_rarityList[i].gameObject.SetActive(true);
						}else if(i == 3){
							if(friendInfo.rarity == "3"
						   	|| friendInfo.rarity == "4"
						   	|| friendInfo.rarity == "5"){
								_rarityList[i].gameObject.SetActive(true);
							}
						}else if(i == 4){
							if(friendInfo.rarity == "5"){
								_rarityList[i].gameObject.SetActive(true);
							}
						}
					}
				}
				
				// The skill labels here are also written without null checks.
				_leaderEffectLabel.text = friendInfo.unit_info[0].leader_skill_description;
				
				_attackEffectLabel1.text = friendInfo.unit_info[0].active_skill_name
					+ "  SLv "
					+ friendInfo.unit_info[0].active_skill_lv;
				
				if(friendInfo.unit_info[0].active_sub_skill_open_flag == ((int)QuestInfoEntity.SUB_SKILL_OPEN_FLAG.YES).ToString()){
					  _attackEffectLabel2.text = friendInfo.unit_info[0].active_sub_skill_name
						  + "  SLv "
						  + friendInfo.unit_info[0].active_sub_skill_lv;
				}else{
					  _attackEffectLabel2.text = string.Empty;
				}
			}
		}
	}
	
	#endregion public
	
	#region private
	
	#endregion private	
	}	
}
