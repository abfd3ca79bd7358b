/*
 * Exercises the main quest: the login bonus from the title screen, the map with its chapters and
 * hard mode, starting normal and event quests, event tabs and tickets, webview pages, banners, and
 * the dungeon steps. AtDungeon and Choose are internal, so other test classes can reuse them.
 * Dungeon tests read and write static game state directly: QuestDungeonStepControl.Instance,
 * QuestDungeonResultEntity.questResultList and QuestDungeonView's static backups. A choice can be
 * tapped only once the step control reaches TapWait, so Choose polls for that state before
 * tapping.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Api;
using UnityEngine;
using ViewLogic;
using Xunit;

namespace Game.Tests
{
	/// <summary>The main quest: login bonus, map, chapters and modes, quest start, event quests, banners and the dungeon.</summary>
	public class QuestTests
	{
		/// <summary>
		/// Choose and the heal test poll for this value. If it never matches, both wait out their
		/// 900-frame cap and then fail, rather than hang.
		/// </summary>
		const int TapWait = 4;	// QuestDungeonStepControl's state while the choices wait for a tap

		static string Label(Run run, string path)
		{
			// Parses the same way as FriendTests.Label: the first matching line wins, and null
			// means absent.
			string line = run.Screen.Split('\n').FirstOrDefault(l => l.StartsWith("label") && l.EndsWith("/" + path));
			return line == null ? null : line.Substring(line.IndexOf('"') + 1, line.LastIndexOf('"') - line.IndexOf('"') - 1);
		}

		/// <summary>Map pointer, quest, helper 20002, the deck shown, confirm: the dungeon, on a device that has seen its tutorial.</summary>
		internal static Run AtDungeon(string story, string quest, string remembered = null)
		{
			Run run = Run.AtMainQuest(remembered);
			// The tutorial flag is set before the dungeon scene is reached, so that scene finds it
			// already set.
			Extention.TutorialPlayerPrefs.TutorialSetBool("DUNGEON_TUTORIAL_FLAG_KEY", true);
			run.Frames(10);
			// Taps the map point, then the quest, then helper 20002, then confirms the deck. The
			// dungeon scene is awaited for up to 3000 frames.
			run.Do("tap " + story);
			run.Do("tap " + quest);
			run.Do("tap 20002");
			run.Do("call MainQuestButtonManager.ConfirmQuestFixPopUp");
			run.FramesUntilScene("03_QuestDungeon", 3000);
			return run;
		}

		/// <summary>Waits for the step's choices, then taps one.</summary>
		internal static void Choose(Run run, int choice)
		{
			// Polls one frame at a time, up to 900 frames. If the state never arrives, the tap
			// assertion below fails instead of the loop running on.
			for (int i = 0; i < 900 && QuestDungeonStepControl.Instance._state != TapWait; i++) run.Frames(1);
			// Do returns a string starting with "tapped" when the tap hit an object. The choices
			// used in these tests are MainEffect0, 1 and 2.
			Assert.StartsWith("tapped", run.Do("tap MainEffect" + choice));
		}

		/// <summary>The map again, through 99_Loading and user_quest.</summary>
		static void Reload(Run run)
		{
			// A chapter or mode change goes through the loading scene before the map returns. The
			// ten extra frames let the map points be laid out.
			run.FramesUntilScene("99_Loading");
			run.FramesUntilScene("03_MainQuest");
			run.Frames(10);
		}

		static string Results()
		{
			// One "step:action:array:rare" entry per recorded step, space-separated. For example,
			// "1:31:1:0" is step 1 with action 31, array count 1 and rare flag 0.
			return string.Join(" ", QuestDungeonResultEntity.questResultList.Select(r => r.step_count + ":" + r.action_type_id + ":" + r.array_count + ":" + r.rare_battle_flag));
		}

		[Fact]
		public void AnUnclaimedLoginBonusShowsTodayAndTomorrowThenTheMap()
		{
			using (Run run = new Run(true, "\"login_bonus\":\"1\""))
			{
				run.FramesUntilScene("01_Start");
				run.Do("tap TouchScreen");
				run.FramesUntilScene("03_LoginBonusProduction", 2000);
				// Both bonus textures are expected after 150 frames of the production.
				run.Frames(150);
				Assert.Contains("texture   UI Root/LoginBonusPanelView/_todayBonusTexture", run.Screen);
				Assert.Contains("texture   UI Root/LoginBonusPanelView/_nextBonusTexture", run.Screen);
				// Tapping the production opens the bonus popup. MainModalRedirect then leads to
				// the map, where the nickname and map point 2 show it loaded.
				run.Do("tap LoginBonusAnimationManager");
				Assert.NotNull(run.Host.Find("_loginPanelPopup"));
				run.Do("call LoginBonusAnimationManager.MainModalRedirect");
				run.FramesUntilScene("03_MainQuest");
				run.Frames(10);
				Assert.Equal("ユウキ", Label(run, "_nickName"));
				Assert.NotNull(run.Host.Find("_parentObj/2"));
			}
		}

		[Fact]
		public void AChapterOrTheHardModeReloadsTheMap()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Do("call MainQuestButtonManager.MapSelectButton");
				run.Do("tap _chapterSelect/_scrollList/2");
				Reload(run);
				// Chapter 2 is requested through user_quest. Its map has point 3 and no point 1,
				// so the old map was replaced.
				Assert.Contains("\"chapter_id\":\"2\"", run.Sent("user_quest").Last());
				Assert.NotNull(run.Host.Find("_parentObj/3"));
				Assert.Null(run.Host.Find("_parentObj/1"));

				run.Do("call MainQuestButtonManager.MapSelectButton");
				run.Do("tap _chapterSelect/_scrollList/1");
				Reload(run);
				// The mode button reloads the map with mode_id 2 and a hard-mode button sprite,
				// and point 1 then lists the hard version of quest 101.
				run.Do("call MainQuestButtonManager.ModeChangeButton");
				Reload(run);
				Assert.Contains("\"mode_id\":\"2\"", run.Sent("user_quest").Last());
				Assert.Contains("sprite  quest_mode_hard  UI Root/MainQuestViewManager/_questCommon/_modeButton", run.Screen);
				run.Do("tap 1");
				Assert.Equal("村はずれの魔物（ハード）", Label(run, "101/_questNameLabel"));

				// A second press toggles back and requests mode_id 1.
				run.Do("call MainQuestButtonManager.ModeChangeButton");
				Reload(run);
				Assert.Contains("\"mode_id\":\"1\"", run.Sent("user_quest").Last());
			}
		}

		[Fact]
		public void AQuestStartsWithAHelperAndADeck()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Frames(10);
				run.Do("tap 2");
				Assert.Equal("森の小道", Label(run, "3/_questNameLabel"));
				run.Do("tap 3");
				Assert.Equal("ソウタ", Label(run, "20002/_userNameLabel"));
				// A long press on the helper's leader opens that unit's detail without choosing
				// the helper.
				run.Do("longpress 20002/_leaderCaracter");
				Assert.Equal("弓使いリナ", Label(run, "_characterDetail/_unitName"));
				run.Do("tap 20002");
				Assert.Equal("森の小道", Label(run, "_deckSelect/_questName"));
				// The first deck shows no left arrow. The right arrow moves to deck 2 and brings
				// it, and swiping right moves back to deck 1, which hides it again.
				Assert.Null(run.Host.Find("_leftArrow"));
				run.Do("call QuestFriendFixView.OnRightArrowButton");
				Assert.NotNull(run.Host.Find("_leftArrow"));
				run.Do("swipe _deckPanel/2 Right");
				Assert.Null(run.Host.Find("_leftArrow"));
				run.Do("call MainQuestButtonManager.ConfirmQuestFixPopUp");
				run.FramesUntilScene("03_QuestDungeon", 3000);
				// The start request carries quest 3, deck 1 (the deck swiped back to) and helper
				// 20002.
				string sent = run.Sent("user_quest_start").Single();
				Assert.Contains("\"quest_id\":\"3\"", sent);
				Assert.Contains("\"deck_id\":\"1\"", sent);
				Assert.Contains("\"friend_user_id\":\"20002\"", sent);
			}
		}

		[Fact]
		public void AnEventRefusesADeckWithABannedUnitAndStartsWithAnother()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Do("call MainQuestButtonManager.EventButton false");
				run.Do("tap Child0/1");
				run.Do("tap 1001");
				run.Do("tap 20001");
				run.Do("call MainQuestButtonManager.ConfirmQuestFixPopUp");
				// Deck 1 holds a unit the event bans, so confirming shows the refusal popup. OK
				// leaves the player on the map.
				Assert.StartsWith("デッキに使用できないディズが含まれています", Label(run, "1_PopUp1ChoiceMesh/Background/Label"));
				run.Do("tap OKButton");
				run.Frames(30);
				Assert.Equal("03_MainQuest", run.Scene);
				// Moving to deck 2 lets the event quest start, and user_event_quest_start sends
				// event 1 with deck 2.
				run.Do("call QuestFriendFixView.OnRightArrowButton");
				run.Do("call MainQuestButtonManager.ConfirmQuestFixPopUp");
				run.FramesUntilScene("03_QuestDungeon", 3000);
				string sent = run.Sent("user_event_quest_start").Single();
				Assert.Contains("\"event_story_id\":\"1\"", sent);
				Assert.Contains("\"deck_id\":\"2\"", sent);
			}
		}

		[Fact]
		public void EventTabsFilterAndATicketOpensItsEvent()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Do("call MainQuestButtonManager.EventButton false");
				// Three events show a remaining time. The weekly tab leaves one, and the test
				// checks its end time.
				Assert.Equal(3, run.Screen.Split('\n').Count(l => l.EndsWith("/_remainingTime")));
				run.Do("call EventQuestCategoryView.OnWeeklyButton");
				run.Frames(1);
				Assert.Equal("2027-01-07 23:59:59", Label(run, "_remainingTime"));
				Assert.Equal(1, run.Screen.Split('\n').Count(l => l.EndsWith("/_remainingTime")));

				run.Do("tap Child0/3");
				// The ticket confirmation shows the stock going from 1 to 0.
				Assert.Equal("1", Label(run, "_ticketConfirm/_beforeCount"));
				Assert.Equal("0", Label(run, "_ticketConfirm/_afterCount"));
				run.Do("call EventQuestTicketView.OkButton");
				run.Frames(30);
				// After the first user_item_use (orverride_flag "0") an overwrite question
				// appears. Accepting it sends a second request for item 3 with orverride_flag "1".
				Assert.Equal("魔神の招待状は使用中です。\\n上書きして使用しますか？", Label(run, "2_PopUp2Choice/Background/Label"));
				run.Do("tap OKButton");
				run.Frames(30);
				List<string> sent = run.Sent("user_item_use");
				Assert.Equal(2, sent.Count);
				Assert.Contains("\"orverride_flag\":\"0\"", sent[0]);
				Assert.Contains("\"orverride_flag\":\"1\"", sent[1]);
				Assert.Contains("\"item_id\":\"3\"", sent[1]);

				// After the ticket is used, the same event entry opens its quest list rather than
				// the ticket confirmation.
				run.Do("call QuestPanelView.TicketConfirmClose");
				run.Do("call EventQuestCategoryView.OnWeeklyButton");
				run.Frames(1);
				run.Do("tap Child0/3");
				Assert.Equal("魔神の影", Label(run, "3001/_questNameLabel"));
			}
		}

		[Fact]
		public void TheEventPageIconAndAnEventsDetailButtonOpenTheirPages()
		{
			using (Run run = Run.AtMainQuest())
			{
				// Page URLs are built from the harness server's address, with the player's user_id
				// appended.
				string url = run.Host.Server.Url + "webview/";
				run.Frames(10);
				Assert.StartsWith("tapped", run.Do("tap _eventPageIcon"));
				Assert.Contains("webview load " + url + "event_page?user_id=10001", run.Host.Reports);
				run.Do("call ViewLogic.QuestWebview.CloseWebview");

				run.Do("call MainQuestButtonManager.EventButton false");
				run.Do("tap Child0/1");
				Assert.StartsWith("tapped", run.Do("tap _questSelect/_detailButton"));
				Assert.Contains("webview load " + url + "event_quest?user_id=10001&event_story_id=1", run.Host.Reports);
			}
		}

		[Fact]
		public void BannersRotateAndTheGachaBannerGoesToTheGacha()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Frames(10);
				// Takes the second space-separated field of the single _bannerList line. Single
				// throws if no banner or more than one is on screen.
				System.Func<string> banner = () => run.Screen.Split('\n').Single(l => l.Contains("/_bannerList/")).Split(' ')[1];
				string first = banner();
				// Calling both methods advances the banner without waiting for its animation.
				run.Do("call QuestBannerPanelView.OnCreateNext");
				run.Do("call QuestBannerPanelView.OnFinishDestroy");
				run.Frames(1);
				Assert.NotEqual(first, banner());
				// Whichever branch runs, the banner on screen when OnChangeScrren is called is
				// expected to lead to the gacha. If the second banner is not the gacha one, one
				// more turn must bring back the first.
				if (!banner().EndsWith("gacha.png"))
				{
					run.Do("call QuestBannerPanelView.OnCreateNext");
					run.Do("call QuestBannerPanelView.OnFinishDestroy");
					run.Frames(1);
					Assert.Equal(first, banner());
				}
				run.Do("call QuestBannerPanelView.OnChangeScrren");
				run.FramesUntilScene("99_Loading");
				run.FramesUntilScene("06_Gacha", 2000);
			}
		}

		[Fact]
		public void TheDungeonRecordsEachTappedStepAndAMonsterStepGoesToBattle()
		{
			using (Run run = AtDungeon("1", "2"))
			{
				Choose(run, 1);
				// Step 1's choice pops "+500". The gold label counts up to 500 over the next 120
				// frames.
				Assert.Equal("+500", Label(run, "HUDPrefab(Clone)"));
				Assert.Equal("2 村はずれの魔物", Label(run, "_questTitle"));
				Assert.Equal("1", Label(run, "_questDungeonNowStepLabel"));
				Assert.Equal("5", Label(run, "_questMaxSteplabel"));
				run.Frames(120);
				Assert.Equal("500", Label(run, "_goldLabel"));
				Choose(run, 1);
				Assert.Equal("2", Label(run, "_questDungeonNowStepLabel"));
				run.FramesUntilScene("04_Battle", 900);
				// The expected records run to step 3, the step that leads into the battle scene.
				Assert.Equal("1:31:1:0 2:12:1:0 3:2:0:0", Results());
			}
		}

		[Fact]
		public void AHealRestoresItsShareOfEachLivingUnitsHpUpToItsMaximum()
		{
			using (Run run = AtDungeon("1", "2"))
			{
				// The party's HP is overwritten only once the choices are waiting, after the
				// header has built its parameter list.
				for (int i = 0; i < 900 && QuestDungeonStepControl.Instance._state != TapWait; i++) run.Frames(1);
				List<QuestDungeonView.ParameterBackUp> party = QuestDungeonView.Instance.GetHeaderManager()._playerParameterList;
				party[0]._battleParameter._hp = 0;
				party[1]._battleParameter._hp = 600;
				party[2]._battleParameter._hp = 1100;
				Choose(run, 0);
				run.Frames(120);
				string[] hp = run.Screen.Split('\n').Where(l => l.EndsWith("/_hpText")).Select(l => l.Split('"')[1]).ToArray();
				// Choice 0 heals: the unit at 0 stays at 0, 600 rises by 360 to 960, 1100 stops at
				// 1200 instead of 1460, and the fourth unit stays at 1200.
				Assert.Equal(new[] { "0", "960", "1200", "1200" }, hp.Take(4));
			}
		}

		[Fact]
		public void LootIconsScrollWithinTheirEnds()
		{
			using (Run run = AtDungeon("1", "2"))
			{
				Choose(run, 2);
				run.Frames(60);
				Transform list = run.Host.Find("_materialPanelList").transform;
				// Choice 2 shows eight loot icons.
				Assert.Equal(8, list.childCount);
				// Each swipe is followed by 90 frames and an x position checked to one decimal
				// place. Left goes to -60, right back to -30 and then 0, a further right stays at
				// 0, and left returns to -30.
				foreach (string swipe in new[] { "Left -60", "Right -30", "Right 0", "Right 0", "Left -30" })
				{
					run.Do("swipe _materialPanelList " + swipe.Split(' ')[0]);
					run.Frames(90);
					Assert.Equal(float.Parse(swipe.Split(' ')[1]), list.localPosition.x, 1);
				}
				Assert.Equal("1:21:2:0", Results());
			}
		}

		[Fact]
		public void ARareEnemyTappedInTimeIsFoughtElseItEscapes()
		{
			using (Run run = AtDungeon("1", "2"))
			{
				// Step 2's choice 0 brings the rare enemy. A tap on the view after 20 frames
				// fights it and records rare flag 1.
				Choose(run, 1);
				Choose(run, 0);
				run.Frames(20);
				run.Do("tap QuestDungeonViewManager");
				run.FramesUntilScene("04_Battle", 300);
				Assert.Equal("1:31:1:0 2:3:0:1", Results());
			}
			using (Run run = AtDungeon("1", "2"))
			{
				Choose(run, 1);
				Choose(run, 0);
				// Without a tap, the test waits up to 600 frames for step 3. The run stays in the
				// dungeon and step 2 is recorded with rare flag 0.
				for (int i = 0; i < 600 && Label(run, "_questDungeonNowStepLabel") != "3"; i++) run.Frames(1);
				Assert.Equal("03_QuestDungeon", run.Scene);
				Assert.Equal("1:31:1:0 2:3:0:0", Results());
			}
		}

		[Fact]
		public void BackgroundsBuiltAtStepChangesHaveTheFirstBackgroundsSize()
		{
			using (Run run = AtDungeon("1", "2"))
			{
				// Step 1 ends as usual and step 2's rare enemy escapes: each change builds the background after next.
				Choose(run, 1);
				Choose(run, 0);
				for (int i = 0; i < 600 && Label(run, "_questDungeonNowStepLabel") != "3"; i++) run.Frames(1);
				// Both players are expected at x 1.17, with y being 1.17 times the window height
				// rate.
				Vector3 size = new Vector3(1.17f, 1.17f * BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE, 1f);
				foreach (string background in new[] { "_nowBgManaPlayer", "_nextBgManaPlayer" })
				{
					// The background players are private fields, so they are read by reflection
					// from the step control instance.
					object player = typeof(QuestDungeonStepControl).GetField(background, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(QuestDungeonStepControl.Instance);
					Assert.Equal(size, ((CriManaPlayManager)player).transform.localScale);
				}
			}
		}

		[Fact]
		public void TheStartStoryPlaysBeforeAQuestsFirstClearAndABattleAfterItResumesItsStep()
		{
			using (Run run = AtDungeon("2", "3"))
			{
				run.FramesUntilScene("04_BattleStory");
				// Quest 3 of map point 2 plays the start story first. The dungeon then opens at
				// step 0.
				Assert.Equal((int)STORY_TYPE.STORY_TYPE_START, BattleStoryManager._facechatTypeId);
				run.FramesUntilScene("03_QuestDungeon", 2000);
				Assert.Equal(0, QuestDungeonStepControl.Instance._nowStep);
				// Back from a won battle at the third step (as BattleView sends the player), not from the start.
				QuestDungeonView._nowStepBackup = 2;
				QuestDungeonView._ReturnFromBattle = true;
				SceneManager.NextSceneRedirect("03_QuestDungeon");
				run.Frames(60);
				Assert.Equal(2, QuestDungeonStepControl.Instance._nowStep);
			}
		}

		[Fact]
		public void RetireAsksFirstAndReturnsToTheMap()
		{
			using (Run run = AtDungeon("1", "2"))
			{
				Choose(run, 1);
				run.Do("tap RetireButton");
				Assert.Equal("リタイヤしますか？\\nクエストで取得したものを失います", Label(run, "2_PopUp2Choice/Background/Label"));
				// NG on the retire question keeps the dungeon. OK goes back to the map and resets
				// the gold and step backups to 0.
				run.Do("tap NGButton");
				run.Frames(30);
				Assert.Equal("03_QuestDungeon", run.Scene);
				run.Do("tap RetireButton");
				run.Do("tap OKButton");
				run.FramesUntilScene("03_MainQuest");
				Assert.Equal(0, QuestDungeonView._GoldBackup);
				Assert.Equal(0, QuestDungeonView._nowStepBackup);
			}
		}
	}
}
