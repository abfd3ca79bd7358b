/*
 * Drives the friend screen and the main-quest invite page and scratch board through the Run
 * harness, then checks the rendered screen dump and the requests sent to the server. Most tests
 * begin at the main quest, send "call", "tap", "input" or "longpress" commands, and let frames
 * pass so views can rebuild before asserting. Label and Names read the dump line by line: a label
 * line ends with its object path and holds its text between the first and last double quote.
 * Follow updates are confirmed through Confirm, and their request bodies are matched as raw JSON
 * fragments.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>Friends (follow, follower and search tabs, follow updates, unit detail, the invite page's links) and the scratch board.</summary>
	public class FriendTests
	{
		static string Label(Run run, string path)
		{
			// Matches on the trailing path segment, so a short path such as "_pagerNumLabel"
			// selects any object of that name, and the first such line in dump order wins.
			string line = run.Screen.Split('\n').FirstOrDefault(l => l.StartsWith("label") && l.EndsWith("/" + path));
			// Null means no such label is on screen, which tests use to assert that a label is
			// gone. Otherwise the text runs from the first to the last quote, so quotes inside the
			// text are kept.
			return line == null ? null : line.Substring(line.IndexOf('"') + 1, line.LastIndexOf('"') - line.IndexOf('"') - 1);
		}

		/// <summary>The names on the list's rows, top first.</summary>
		static string Names(Run run)
		{
			// Only user-name labels under "_friendList/" count, in dump order. An empty list gives
			// "", which differs from Label's null.
			return string.Join(" ", run.Screen.Split('\n').Where(l => l.Contains("/_friendList/") && l.EndsWith("/_userNameLabel")).Select(l => l.Split('"')[1]));
		}

		static Run AtFriends()
		{
			// Ten frames after the scene change give the friend scene time to send user_friend and
			// lay out the follow tab before any assertion.
			Run run = Run.AtMainQuest();
			run.GoTo("10_Friend");
			run.Frames(10);
			return run;
		}

		static void Confirm(Run run)
		{
			// Follow, unfollow and remove-follower popups are all confirmed by this one button
			// method. The thirty frames cover the user_friend_update reply and the list rebuild.
			run.Do("call ButtonManager.FriendFollowControlButton.FollowButton");
			run.Frames(30);
		}

		[Fact]
		public void TheFollowListPagesAndTheOtherTabsShowTheirCounts()
		{
			using (Run run = AtFriends())
			{
				Assert.Single(run.Sent("user_friend"));
				// Three follows split over two pages here, so the first page shows two names and
				// the pager reads "1/2".
				Assert.Equal(new[] { "フォロー数:3/50", "1/2", "ハルカ ソウタ" }, new[] { Label(run, "_selfFollow"), Label(run, "_pagerNumLabel"), Names(run) });
				// RightButton turns to the next page, and the third follow appears there alone.
				run.Do("call ViewLogic.FollowView.RightButton");
				run.Frames(2);
				Assert.Equal(new[] { "2/2", "ミオ" }, new[] { Label(run, "_pagerNumLabel"), Names(run) });

				run.Do("call ButtonManager.FriendButtonManager.TabFollowerButton");
				run.Frames(2);
				Assert.Equal(new[] { "フォロワー数:2/50", "1/1", "ハルカ レン" }, new[] { Label(run, "_selfFollower"), Label(run, "_pagerNumLabel"), Names(run) });

				run.Do("call ButtonManager.FriendButtonManager.TabUserSearchButton");
				run.Frames(2);
				// The search tab has no count or pager labels (null) and no rows (""), but its
				// search button exists.
				Assert.Equal(new string[] { null, null, "" }, new[] { Label(run, "_selfFollower"), Label(run, "_pagerNumLabel"), Names(run) });
				Assert.NotNull(run.Host.Find("_seachButton"));
			}
		}

		[Fact]
		public void SortingOrdersTheWholeListByLevelOrLoginDateEitherWay()
		{
			using (Run run = AtFriends())
			{
				// Each entry is a sort-key child name and an order child name of _sortTypePanel.
				// The "follower" entry switches tabs instead, so the last two sorts act on the
				// follower list. Its null in shown is never compared because of the continue.
				string[] sorts = { "1 Desc", "1 Asc", "follower", "2 Asc", "2 Desc" };
				string[] shown = { "ソウタ ハルカ ミオ", "ミオ ハルカ ソウタ", null, "ハルカ レン", "レン ハルカ" };
				for (int i = 0; i < sorts.Length; i++)
				{
					if (sorts[i] == "follower") { run.Do("call ButtonManager.FriendButtonManager.TabFollowerButton"); continue; }
					run.Do("call ButtonManager.FriendButtonManager.SortPanelOpen");
					run.Do("tap _sortTypePanel/" + sorts[i].Split(' ')[0]);
					run.Do("tap _sortTypePanel/" + sorts[i].Split(' ')[1]);
					// A sort takes effect only through FriendListSortButton. Tapping the key and
					// order children only selects them.
					run.Do("call ButtonManager.FriendButtonManager.FriendListSortButton");
					run.Do("call ButtonManager.FriendButtonManager.SortPanelClose");
					run.Frames(2);
					Assert.Equal(shown[i], Names(run));
				}
			}
		}

		/// <summary>Twenty follows sorted by level: the first page shows nineteen, the next the last one.</summary>
		[Fact]
		public void SortingTwentyFollowsKeepsEveryOne()
		{
			using (Run run = AtFriends())
			{
				// Edits the follow data in place after the screen has loaded, so the sort below
				// works on these twenty entries rather than on what the server returned.
				Api.UserFriendEntity.UserList follows = ViewLogic.UserFriendViewManager.UserFriendLocalData.follow_list[0];
				// One existing row is serialised as a template. Each ToObject call then builds a
				// separate object with every field filled, and only the id, name and level are
				// changed.
				string one = LitJson.JsonMapper.ToJson(follows.page_list[0].item_list[0]);
				// All current pages are replaced by one page numbered "0" that holds every follow.
				follows.page_list = new System.Collections.Generic.List<Api.UserFriendEntity.PageList> { new Api.UserFriendEntity.PageList { page_no = "0" } };
				for (int i = 1; i <= 20; i++)
				{
					Api.UserFriendEntity.ItemList friend = LitJson.JsonMapper.ToObject<Api.UserFriendEntity.ItemList>(one);
					friend.user_id = (30000 + i).ToString();
					friend.name = "F" + i;
					// Levels run 1 to 20, so an ascending level sort ends with F20. With nineteen
					// rows on a page, F20 is alone on page two, which shows that no row is lost.
					friend.lv = i.ToString();
					follows.page_list[0].item_list.Add(friend);
				}
				run.Do("call ButtonManager.FriendButtonManager.SortPanelOpen");
				run.Do("tap _sortTypePanel/1");
				run.Do("tap _sortTypePanel/Asc");
				run.Do("call ButtonManager.FriendButtonManager.FriendListSortButton");
				run.Do("call ButtonManager.FriendButtonManager.SortPanelClose");
				run.Frames(2);
				Assert.Equal(19, Names(run).Split(' ').Length);
				run.Do("call ViewLogic.FollowView.RightButton");
				run.Frames(2);
				Assert.Equal("F20", Names(run));
			}
		}

		[Fact]
		public void FollowUnfollowAndRemovingAFollowerGoThroughTheirPopupsAndRebuildTheLists()
		{
			using (Run run = AtFriends())
			{
				run.Do("call ButtonManager.FriendButtonManager.TabFollowerButton");
				run.Frames(2);
				// Only a long-absent follower can be removed.
				Assert.NotNull(run.Host.Find("20004/_followerOutButtonLabel"));
				Assert.Null(run.Host.Find("20001/_followerOutButtonLabel"));

				// From the follower tab, the follow button on 20004 opens the popup. Confirming it
				// sends update_type_id 1.
				run.Do("tap 20004/_followButton");
				Assert.Equal(new[] { "レン", "をフォローしますか？", "フォロー" }, new[] { Label(run, "_FollowPopUp/UserName"), Label(run, "_FollowPopUp/Message"), Label(run, "FollowOkButton/Label") });
				Confirm(run);
				Assert.Contains("\"follow_user_id\":\"20004\",\"update_type_id\":\"1\"", run.Sent("user_friend_update").Last());
				// After the follow, the row's button reads as unfollow and the popup is closed, so
				// its message label is null.
				Assert.Equal("解除", Label(run, "20004/_followButtonLabel"));
				Assert.Null(Label(run, "_FollowPopUp/Message"));

				// Removing the follower sends update_type_id 3 and rebuilds the tab, so the
				// follower count drops from 2 to 1 and only one row is left.
				run.Do("tap 20004/_followerOutButtonLabel");
				Assert.Equal("のフォロワーを解除します", Label(run, "_FollowPopUp/Message"));
				Confirm(run);
				Assert.Contains("\"follow_user_id\":\"20004\",\"update_type_id\":\"3\"", run.Sent("user_friend_update").Last());
				Assert.Equal(new[] { "フォロワー数:1/50", "ハルカ" }, new[] { Label(run, "_selfFollower"), Names(run) });

				run.Do("call ButtonManager.FriendButtonManager.TabFollowButton");
				// Unfollowing from the follow tab sends update_type_id 2. With two follows left
				// they fit on one page, so the pager goes from "1/2" to "1/1".
				run.Do("tap 20002/_followButton");
				Assert.Equal("のフォローを解除します", Label(run, "_FollowPopUp/Message"));
				Confirm(run);
				Assert.Contains("\"follow_user_id\":\"20002\",\"update_type_id\":\"2\"", run.Sent("user_friend_update").Last());
				Assert.Equal(new[] { "フォロー数:2/50", "1/1", "ハルカ ミオ" }, new[] { Label(run, "_selfFollow"), Label(run, "_pagerNumLabel"), Names(run) });
			}
		}

		[Fact]
		public void AFailedUpdateShowsTheServersMessageAndKeepsTheList()
		{
			using (Run run = AtFriends())
			{
				// 20003 sits on page two. The unfollow confirmed here is expected to fail and show
				// the server's message in the one-choice popup, with the count and the row
				// unchanged.
				run.Do("call ViewLogic.FollowView.RightButton");
				run.Do("tap 20003/_followButton");
				Confirm(run);
				Assert.Equal(new[] { "確認", "フォローを解除できませんでした" }, new[] { Label(run, "1_PopUp1Choice/Background/TitleLabel"), Label(run, "1_PopUp1Choice/Background/Label") });
				Assert.Equal(new[] { "フォロー数:3/50", "ミオ" }, new[] { Label(run, "_selfFollow"), Names(run) });
			}
		}

		[Fact]
		public void SearchWantsTwoCharactersThenShowsTheUsersFound()
		{
			using (Run run = AtFriends())
			{
				run.Do("call ButtonManager.FriendButtonManager.TabUserSearchButton");
				// A single character is refused on the device: the popup appears and no
				// user_friend_search request is sent.
				run.Do("input _searchText ナ");
				run.Do("tap _seachButton");
				Assert.Equal("2文字以上入力してください", Label(run, "1_PopUp1Choice/Background/Label"));
				Assert.Empty(run.Sent("user_friend_search"));

				// The popup is dismissed before typing again.
				run.Do("call ButtonManager.FriendSearchButton.PopupOk");
				run.Do("input _searchText ナツ");
				run.Do("tap _seachButton");
				run.Frames(20);
				// The request's user_name is exactly the typed text. Afterwards the search text
				// label is absent and the found user's row shows its level.
				Assert.Equal("ナツ", (string)LitJson.JsonMapper.ToObject(run.Sent("user_friend_search").Single())["user_name"]);
				Assert.Equal(new[] { "ナツキ", "P.Lv18", null }, new[] { Names(run), Label(run, "20005/_levelLabel"), Label(run, "_searchText") });
			}
		}

		[Fact]
		public void ALongPressOnAFriendsLeaderOpensItsUnitDetail()
		{
			using (Run run = AtFriends())
			{
				// While the unit detail is open the friend rows are gone from the dump. They come
				// back once CharacterDetail.Close runs.
				run.Do("longpress 20001/_leaderCaracter");
				Assert.Equal(new[] { "剣士アレン", "1200", "ロングソード", "炎のオーラ" }, new[] { Label(run, "_CharacterDetail/_unitName"), Label(run, "_hpParam"), Label(run, "_weaponName"), Label(run, "_auraName") });
				Assert.Equal("", Names(run));
				run.Do("call ViewLogic.CharacterDetail.Close");
				Assert.Equal("ハルカ ソウタ", Names(run));
			}
		}

		/// <summary>The invite page's links (a page's message to the live webview) lead to their screens: the quest link
		/// to its event's quests, the gacha link to 06_Gacha through 99_Loading.</summary>
		[Fact]
		public void TheInvitePagesLinksLeadToTheirScreens()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Do("call ButtonManager.MainQuestButtonManager.IconMenuButton");
				run.Frames(10);
				run.Do("call ButtonManager.MainQuestButtonManager.MenuInviteInputButton");
				run.Frames(10);
				// The invite page loads with the player's user_id in the query string.
				Assert.Contains(run.Host.Reports, r => r.StartsWith("webview load") && r.EndsWith("/webview/invite?user_id=10001"));

				// ReceiveMessage feeds the webview a link as if the loaded page had sent it. The
				// quest link's event_story_id picks the event whose quest list opens on
				// 03_MainQuest.
				run.Do("call UniWebView.ReceiveMessage uniwebview://quest?event_story_id=1");
				run.Frames(10);
				Assert.Equal("03_MainQuest", run.Scene);
				Assert.Equal(new[] { "冬のイベント", "雪原の決戦" }, new[] { Label(run, "_questSelect/_headerTitle"), Label(run, "_scrollList/1001/_questNameLabel") });

				run.Do("call UniWebView.ReceiveMessage uniwebview://gacha");
				// One frame after the gacha link the loading scene is active. The gacha scene is
				// then awaited for up to 2000 frames.
				run.Frames(1);
				Assert.Equal("99_Loading", run.Scene);
				run.FramesUntilScene("06_Gacha", 2000);
			}
		}

		/// <summary>An invite page closed and opened again handles a link once, as it did the first time (the link's sound
		/// plays once).</summary>
		[Fact]
		public void AnInvitePageOpenedAgainHandlesALinkOnce()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Do("call ButtonManager.MainQuestButtonManager.IconMenuButton");
				// The invite page is opened three times, closed between openings. A link that then
				// plays its sound more than once would show that earlier openings still handle it.
				for (int i = 0; i < 3; i++)
				{
					if (i > 0) run.Do("call ViewLogic.QuestWebview.CloseWebview");
					run.Do("call ButtonManager.MainQuestButtonManager.MenuInviteInputButton");
					run.Frames(10);
				}
				// Only reports added after this count are checked, so sounds from the earlier
				// openings are ignored.
				int before = run.Host.Reports.Count;
				run.Do("call UniWebView.ReceiveMessage uniwebview://quest?event_story_id=1");
				Assert.Single(run.Host.Reports.Skip(before), r => r.EndsWith("CueSheetSoundEffect/9105"));
			}
		}

		[Fact]
		public void AScratchOpensItsPanelWithItsUnitAndCountsIt()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Do("call ButtonManager.MainQuestButtonManager.ScratchBoardButton");
				run.FramesUntilScene("13_ScratchBoard", 2000);
				run.Frames(5);
				// Opening the board sends one user_board request for board 1.
				Assert.Contains("\"board_id\":\"1\"", run.Sent("user_board").Single());
				Assert.Equal(new[] { "1", "1/9", "2027-01-31 23:59:59" }, new[] { Label(run, "_todayCount"), Label(run, "_totalCount"), Label(run, "_endDate") });
				// Eight covers with a total of "1/9" means one of the nine panels is already open.
				Assert.Equal(8, run.Screen.Split('\n').Count(l => l.EndsWith("/_cover")));

				// An opened panel is not scratched again.
				run.Do("tap _panelList/1");
				// Tapping the already open panel 1 sends no user_board_exec.
				Assert.Empty(run.Sent("user_board_exec"));
				run.Do("tap _panelList/5");
				run.Frames(20);
				// Scratching panel 5 sends its id, and both counts go from 1 to 2. The panel then
				// loses its cover and shows its unit texture and an effect.
				Assert.Contains("\"user_board_id\":\"5\"", run.Sent("user_board_exec").Single());
				Assert.Equal(new[] { "2", "2/9" }, new[] { Label(run, "_todayCount"), Label(run, "_totalCount") });
				Assert.Contains("texture   UI Root/ScratchBoardView/_panelList/5/_unit", run.Screen);
				Assert.DoesNotContain("_panelList/5/_cover", run.Screen);
				Assert.NotNull(run.Host.Find("_panelList/5/_effect"));
			}
		}
	}
}
