/*
 * Fills a party-confirmation panel from quest data: up to three of the player's own deck units and
 * one friend unit, each with a downloaded icon, rarity pips and an attribute sprite, plus
 * leader-skill text for the first unit and for the friend. Init is the entry point. It reads the
 * deck section of the given UserQuest, then builds a friend list whose source depends on
 * QuestFriendFixView._eventQuestFlag and isCheckNpcFriend, and shows markers for own units listed
 * in the event quest's ng_unit_list. Update runs every frame and moves any slot found on the
 * "QuestPartySelect" layer back to "UnitList". The quest lookups read the shared
 * MainQuestViewManager.UserQuestLocalData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ViewLogic;

namespace ViewLogic
{
	/// <summary>
	/// Slots 1 to 3 hold the player's own deck units and slot 4 holds the friend. Each slot has a
	/// Transform that is renamed to the unit id, an icon texture with an "Attribute" child sprite,
	/// and a list of rarity pip objects.
	/// </summary>
	public class SubDeckSetParameter : MonoBehaviour
	{

		[SerializeField]
		private UILabel _leaderSkillName;
		[SerializeField]
		private UILabel _leaderSkillDescription;
		[SerializeField]
		private UILabel _friendSkillName;
		[SerializeField]
		private UILabel _friendSkillDescription;

		[SerializeField]
		private Transform _charactor_1;
		[SerializeField]
		private UITexture _charactorIcon_1;
		/// <summary>
		/// Marker shown over slot 1 when this slot's name matches a unit_id in the event quest's
		/// ng_unit_list. Slot 4 has no such marker.
		/// </summary>
		[SerializeField]
		public GameObject _unit_ng_1;
		[SerializeField]
		private List<GameObject> _rarityList_1;

		[SerializeField]
		private Transform _charactor_2;
		[SerializeField]
		private UITexture _charactorIcon_2;
		[SerializeField]
		public GameObject _unit_ng_2;
		[SerializeField]
		private List<GameObject> _rarityList_2;

		[SerializeField]
		private Transform _charactor_3;
		[SerializeField]
		private UITexture _charactorIcon_3;
		[SerializeField]
		public GameObject _unit_ng_3;
		[SerializeField]
		private List<GameObject> _rarityList_3;

		[SerializeField]
		private Transform _charactor_4;
		[SerializeField]
		private UITexture _charactorIcon_4;
		[SerializeField]
		private List<GameObject> _rarityList_4;

		private string[] unitIds;
		private string[] unitImageIds;
		private string[] styleTypeIds;
		private string[] unitLvs;

		/// <summary>
		/// Checks each frame because slot objects can be put on the "QuestPartySelect" layer after
		/// Init. Any slot found there is handed to LayerManager so that it uses the "UnitList"
		/// layer again.
		/// </summary>
		void Update ()
		{
			if (LayerMask.LayerToName (_charactor_1.gameObject.layer) == "QuestPartySelect") {
				Helper.LayerManager.SetAllLayerChange (_charactor_1.transform,LayerMask.NameToLayer ("UnitList"));
			}
			if (LayerMask.LayerToName (_charactor_2.gameObject.layer) == "QuestPartySelect") {
				Helper.LayerManager.SetAllLayerChange (_charactor_2.transform,LayerMask.NameToLayer ("UnitList"));
			}
			if (LayerMask.LayerToName (_charactor_3.gameObject.layer) == "QuestPartySelect") {
				Helper.LayerManager.SetAllLayerChange (_charactor_3.transform,LayerMask.NameToLayer ("UnitList"));
			}
			if (LayerMask.LayerToName (_charactor_4.gameObject.layer) == "QuestPartySelect") {
				Helper.LayerManager.SetAllLayerChange (_charactor_4.transform,LayerMask.NameToLayer ("UnitList"));
			}
		}

		/// <summary>
		/// Runs in two phases: own deck first, then friend. If deck_list is null, it returns before
		/// the friend labels or slot 4 are touched. If friend_list is null, the own slots stay
		/// filled.
		/// </summary>
		public void Init (Api.QuestInfoEntity.UserQuest userQuest, string friendId, string deckNo, bool followUser, string questId)
		{
			// Empties the static deck list shared with QuestFriendFixView before this panel is
			// rebuilt.
			QuestFriendFixView._deckList.Clear ();

			List<Api.ContentsEntity.Contents> contentList = MainQuestViewManager.UserQuestLocalData.contents_list;
			int contentPlural = (int)ENUM_DOWNLOADDATA.CHARACTER;

			// Clears the markers first, so markers from an earlier Init do not remain. Only the
			// event-quest branch below can turn them on again.
			_unit_ng_1.SetActive (false);
			_unit_ng_2.SetActive (false);
			_unit_ng_3.SetActive (false);

			if (userQuest.deck_list != null) {
				foreach (Api.DeckEntity.DeckList deckList in userQuest.deck_list) {
					foreach (Api.DeckEntity.DeckDetail deckDetail in deckList.deck_detail) {
						if (deckNo == deckDetail.deck_id) {
							List<Transform> imageObj = new List<Transform> ();
							imageObj.Add (_charactor_1);
							imageObj.Add (_charactor_2);
							imageObj.Add (_charactor_3);
							imageObj.Add (_charactor_4);

							// Shows one slot per detail, up to three, and hides the slots from
							// Count onward. For example, 2 details show slots 1 and 2 and hide 3
							// and 4. With 4 or more details, the second loop does not run and slot
							// 4 keeps its previous state until the friend phase.
							for (int i = 0; i < deckList.deck_detail.Count && i < 3; i++) {
								imageObj [i].gameObject.SetActive (true);
							}
							for (int i = deckList.deck_detail.Count; i < 4; i++) {
								imageObj [i].gameObject.SetActive (false);
							}
						}	


						// Each detail carries a deck_detail_id from "1" to "3" that picks the slot
						// it fills. Every pass of the inner loop reads the first entry,
						// unit_info[0], so an empty unit_info leaves that slot unchanged.
						if (deckNo == deckDetail.deck_id) {
							foreach (Api.UnitInfoEntity.DeckUnitInfo unitInfo in deckDetail.unit_info) {
								if (_charactor_1 != null && deckDetail.deck_detail_id == "1") {
									// The unit id becomes the object's name, and the NG check
									// below compares against that name.
									_charactor_1.name = deckDetail.unit_info [0].unit_id;
									Helper.ContentDownloadEngine.Instance.GetComponent<Helper.ContentDownloadEngine> ().TexureLoadSet (deckDetail.unit_info [0].image_id, contentPlural, contentList, _charactorIcon_1.gameObject);
								
									string currentrarity = string.Empty;
									// Each pip is reset, and its sprite switches to "Reality_r"
									// when unit_lv is "120". Pips are then shown by rarity: pip 2
									// always, pip 1 unless rarity is "1", pip 3 for "3" to "5",
									// pip 0 for "4" and "5", and pip 4 only for "5". For example,
									// rarity "3" shows pips 1, 2 and 3, and rarity "1" shows only
									// pip 2. Pips past index 4 stay hidden.
									for (int i = 0; i < _rarityList_1.Count; i++) {
										_rarityList_1 [i].gameObject.SetActive (false);
										_rarityList_1 [i].gameObject.GetComponent<UISprite> ().spriteName = "Reality";
										if (deckDetail.unit_info [0].unit_lv == "120") {
											_rarityList_1 [i].gameObject.GetComponent<UISprite> ().spriteName = "Reality_r";
										}
										currentrarity = deckDetail.unit_info [0].rarity;
										if (i == 0) {
											if (currentrarity == "4" || currentrarity == "5") {
												_rarityList_1 [i].gameObject.SetActive (true);
											}
										} else if (i == 1) {
											if (currentrarity != "1") {
												_rarityList_1 [i].gameObject.SetActive (true);
											}
										} else if (i == 2) {
											_rarityList_1 [i].gameObject.SetActive (true);
										} else if (i == 3) {
											if (currentrarity == "3" || currentrarity == "4" || currentrarity == "5") {
												_rarityList_1 [i].gameObject.SetActive (true);
											}
										} else if (i == 4) {
											if (currentrarity == "5") {
												_rarityList_1 [i].gameObject.SetActive (true);
											}
										}
									}
								
									// The sprite name joins style and attribute ids, for example
									// style "2" with attribute "3" gives "Elements_2_3".
									string attributename = "Elements_" + deckDetail.unit_info [0].style_type_id + "_" + deckDetail.unit_info [0].attribute_id;
									_charactorIcon_1.transform.FindChild ("Attribute").GetComponent<UISprite> ().spriteName = attributename;

									// Only the slot-1 unit supplies the leader skill shown on the
									// panel.
									if (_leaderSkillName != null) {
										_leaderSkillName.text = deckDetail.unit_info [0].leader_skill_name;
									}

									if (_leaderSkillDescription != null) {
										_leaderSkillDescription.text = deckDetail.unit_info [0].leader_skill_description;
									}
								} else if (_charactor_2 != null && deckDetail.deck_detail_id == "2") {
									_charactor_2.name = deckDetail.unit_info [0].unit_id;
									Helper.ContentDownloadEngine.Instance.GetComponent<Helper.ContentDownloadEngine> ().TexureLoadSet (deckDetail.unit_info [0].image_id, contentPlural, contentList, _charactorIcon_2.gameObject);

									string currentrarity = string.Empty;
									for (int i = 0; i < _rarityList_2.Count; i++) {
										_rarityList_2 [i].gameObject.SetActive (false);
										_rarityList_2 [i].gameObject.GetComponent<UISprite> ().spriteName = "Reality";
										if (deckDetail.unit_info [0].unit_lv == "120") {
											_rarityList_2 [i].gameObject.GetComponent<UISprite> ().spriteName = "Reality_r";
										}
										currentrarity = deckDetail.unit_info [0].rarity;
										if (i == 0) {
											if (currentrarity == "4" || currentrarity == "5") {
												_rarityList_2 [i].gameObject.SetActive (true);
											}
										} else if (i == 1) {
											if (currentrarity != "1") {
												_rarityList_2 [i].gameObject.SetActive (true);
											}
										} else if (i == 2) {
											_rarityList_2 [i].gameObject.SetActive (true);
										} else if (i == 3) {
											if (currentrarity == "3" || currentrarity == "4" || currentrarity == "5") {
												_rarityList_2 [i].gameObject.SetActive (true);
											}
										} else if (i == 4) {
											if (currentrarity == "5") {
												_rarityList_2 [i].gameObject.SetActive (true);
											}
										}
									}

									string attributename = "Elements_" + deckDetail.unit_info [0].style_type_id + "_" + deckDetail.unit_info [0].attribute_id;
									_charactorIcon_2.transform.FindChild ("Attribute").GetComponent<UISprite> ().spriteName = attributename;
								} else if (_charactor_3 != null && deckDetail.deck_detail_id == "3") {
									_charactor_3.name = deckDetail.unit_info [0].unit_id;
									Helper.ContentDownloadEngine.Instance.GetComponent<Helper.ContentDownloadEngine> ().TexureLoadSet (deckDetail.unit_info [0].image_id, contentPlural, contentList, _charactorIcon_3.gameObject);

									string currentrarity = string.Empty;
									for (int i = 0; i < _rarityList_3.Count; i++) {
										_rarityList_3 [i].gameObject.SetActive (false);
										_rarityList_3 [i].gameObject.GetComponent<UISprite> ().spriteName = "Reality";
										if (deckDetail.unit_info [0].unit_lv == "120") {
											_rarityList_3 [i].gameObject.GetComponent<UISprite> ().spriteName = "Reality_r";
										}
										currentrarity = deckDetail.unit_info [0].rarity;
										if (i == 0) {
											if (currentrarity == "4" || currentrarity == "5") {
												_rarityList_3 [i].gameObject.SetActive (true);
											}
										} else if (i == 1) {
											if (currentrarity != "1") {
												_rarityList_3 [i].gameObject.SetActive (true);
											}
										} else if (i == 2) {
											_rarityList_3 [i].gameObject.SetActive (true);
										} else if (i == 3) {
											if (currentrarity == "3" || currentrarity == "4" || currentrarity == "5") {
												_rarityList_3 [i].gameObject.SetActive (true);
											}
										} else if (i == 4) {
											if (currentrarity == "5") {
												_rarityList_3 [i].gameObject.SetActive (true);
											}
										}
									}

									string attributename = "Elements_" + deckDetail.unit_info [0].style_type_id + "_" + deckDetail.unit_info [0].attribute_id;
									_charactorIcon_3.transform.FindChild ("Attribute").GetComponent<UISprite> ().spriteName = attributename;
								}
							}
						}
					}
				}
			} else {
				Debug.LogError ("データがないっぽぽぽーい");
				return;
			}

			if (userQuest.friend_list != null) {
				List<Api.QuestInfoEntity.FriendList> friendLists = new List<Api.QuestInfoEntity.FriendList> ();
				// Event quests collect friends from the matching event quest. If isCheckNpcFriend
				// found that quest's friend list empty, the collected list is replaced afterwards
				// by the user's own friend list.
				if (QuestFriendFixView._eventQuestFlag) {
					bool npcFriend = isCheckNpcFriend (questId , true);
						foreach (Api.QuestInfoEntity.EventInfo eventInfo in MainQuestViewManager.UserQuestLocalData.event_info) {
							foreach (Api.QuestInfoEntity.EventQuestList eventQuestList in eventInfo.quest_list) {
								if (questId == eventQuestList.quest_id) {
									foreach (Api.QuestInfoEntity.FriendList frilist in eventQuestList.friend_list) {
										friendLists.Add (frilist);
										// When friend_list_flag is "1", the whole user friend list
										// is appended after each event friend entry, inside the
										// per-entry loop.
										if (eventQuestList.friend_list_flag == "1") {
											foreach (Api.QuestInfoEntity.FriendList frilist2 in userQuest.friend_list) {
												friendLists.Add (frilist2);
											}
										}
									}
									// Compares ng unit ids against slot names set in the deck
									// phase. If a slot was not filled in this call, its name comes
									// from an earlier state.
									if (eventQuestList.ng_unit_list != null && 0 < eventQuestList.ng_unit_list.Count) {
										foreach (Api.QuestInfoEntity.UnitNgInfo nginList in eventQuestList.ng_unit_list) {
											if (nginList.unit_id == _charactor_1.name) {
												_unit_ng_1.SetActive (true);
											}
											if (nginList.unit_id == _charactor_2.name) {
												_unit_ng_2.SetActive (true);
											}
											if (nginList.unit_id == _charactor_3.name) {
												_unit_ng_3.SetActive (true);
											}
										}
									}
									// Leaves only the quest_list loop. Later event_info groups are
									// still scanned.
									break;
								}
							}
						}
					if (!npcFriend) {
						// This assigns a reference to the user's list, so the entries collected
						// above are dropped. The NG markers set above are kept.
						friendLists = userQuest.friend_list;
					}
				} else if (!QuestFriendFixView._eventQuestFlag) {
					// Normal quests use the quest's own friend list only when that list has
					// entries. Otherwise they use the user's friend list.
					if (isCheckNpcFriend (questId , false)) {
						foreach (Api.QuestInfoEntity.QuestInfo questInfo in MainQuestViewManager.UserQuestLocalData.quest_info) {
							foreach (Api.QuestInfoEntity.QuestList questList in questInfo.quest_list) {
								if (questId == questList.quest_id) {
									foreach (Api.QuestInfoEntity.FriendList frilist in questList.friend_list) {
										friendLists.Add (frilist);
									}
									break;
								}
							}
						}
					} else {
						friendLists = userQuest.friend_list;
					}
				}

				// Every entry whose user_id equals friendId fills slot 4, so the last matching
				// entry wins. With no match, the friend labels and slot 4 are left as they were.
				foreach (Api.QuestInfoEntity.FriendList list in friendLists) {
					if (list.user_id == friendId) {
						// A friendId of "0" means no friend was chosen. That branch runs only if
						// some entry also has user_id "0".
						if (friendId != 0.ToString()) {
							// Friends who are not followed still appear, but their leader skill is
							// replaced by a fixed "unavailable" message.
							if (followUser) {
								_friendSkillName.text = list.unit_info [0].leader_skill_name;
								_friendSkillDescription.text = list.unit_info [0].leader_skill_description;
							} else {
								_friendSkillName.text = "リーダースキル使用不可";
								_friendSkillDescription.text = "フォローしていないフレンドです";
							}
							// The "_Friend" suffix keeps this name apart from own-unit names, for
							// example unit "105" becomes "105_Friend".
							_charactor_4.name = list.unit_info [0].unit_id + "_Friend";
							Helper.ContentDownloadEngine.Instance.GetComponent<Helper.ContentDownloadEngine> ().TexureLoadSet (list.unit_info [0].image_id, contentPlural, contentList, _charactorIcon_4.gameObject);
							_charactor_4.gameObject.SetActive (true);

							string currentrarity = string.Empty;
							for (int i = 0; i < _rarityList_4.Count; i++) {
								_rarityList_4 [i].gameObject.SetActive (false);
								_rarityList_4 [i].gameObject.GetComponent<UISprite> ().spriteName = "Reality";
							}
							for (int i = 0; i < _rarityList_4.Count; i++) {
								// For the friend, level and rarity come from the list entry
								// itself, not from unit_info[0]. The pip rules match the own
								// slots.
								if (list.unit_lv == "120") {
									_rarityList_4 [i].gameObject.GetComponent<UISprite> ().spriteName = "Reality_r";
								}

								currentrarity = list.rarity;
								if (i == 0) {
									if (currentrarity == "4" || currentrarity == "5") {
										_rarityList_4 [i].gameObject.SetActive (true);
									}
								} else if (i == 1) {
									if (currentrarity != "1") {
										_rarityList_4 [i].gameObject.SetActive (true);
									}
								} else if (i == 2) {
									_rarityList_4 [i].gameObject.SetActive (true);
								} else if (i == 3) {
									if (currentrarity == "3" || currentrarity == "4" || currentrarity == "5") {
										_rarityList_4 [i].gameObject.SetActive (true);
									}
								} else if (i == 4) {
									if (currentrarity == "5") {
										_rarityList_4 [i].gameObject.SetActive (true);
									}
								}
							}

							string attributename = "Elements_" + list.unit_info [0].style_type_id + "_" + list.unit_info [0].attribute_id;
							_charactorIcon_4.transform.FindChild ("Attribute").GetComponent<UISprite> ().spriteName = attributename;

						} else {
							_friendSkillName.text = string.Empty;
							_friendSkillDescription.text = "フレンド設定なし";
						}
					}
				}
			} else {
				// Returns after logging. The own deck slots filled above stay as they are.
				Debug.LogError (" データがなーーーい ");
				Debug.LogError (" 友達いないんですよきっと ");
				return;
			}
		}

		/// <summary>
		/// Finds questId in event_info when eventFlag is set, otherwise in quest_info. Returns true
		/// when that quest's friend_list has at least one entry.
		/// </summary>
		private bool isCheckNpcFriend(string questId, bool eventFlag = false)
		{
			bool result = false;
			if (eventFlag) {
				foreach (Api.QuestInfoEntity.EventInfo eventInfo in MainQuestViewManager.UserQuestLocalData.event_info){
					foreach (Api.QuestInfoEntity.EventQuestList eventQuestInfo in eventInfo.quest_list){
						if (eventQuestInfo.quest_id == questId) {
							if(eventQuestInfo.friend_list.Count > 0){
								result = true;
								// Break leaves only the inner loop, so a later group holding the
								// same quest id overwrites result. The last match decides, and no
								// match returns false.
								break;
							}else{
								result = false;
								break;
							}
						}
					}
				}

			} else if(!eventFlag) {
				foreach (Api.QuestInfoEntity.QuestInfo questInfo in MainQuestViewManager.UserQuestLocalData.quest_info){
					foreach (Api.QuestInfoEntity.QuestList questList in questInfo.quest_list){
						if (questList.quest_id == questId) {
							if(questList.friend_list.Count > 0){
								result = true;
								break;
							}else{
								result = false;
								break;
							}
						}
					}
				}
			}
			return result;
		}
	}
}
