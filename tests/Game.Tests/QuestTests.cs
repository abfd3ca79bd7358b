using System.Collections.Generic;
using System.Linq;
using Api;
using UnityEngine;
using ViewLogic;
using Xunit;

namespace Game.Tests
{
	/// <summary>The main quest: login bonus, map, chapters and modes, quest start, event quests, banners and the dungeon.</summary>
	public class QuestTests
	{
		const int TapWait = 4;	// QuestDungeonStepControl's state while the choices wait for a tap

		public QuestTests()
		{
			// What a new process starts with; the game keeps these between scenes, and the tests share one process.
			QuestDungeonView._nowStepBackup = 0;
			QuestDungeonView._GoldBackup = 0;
			QuestDungeonView._GetMaterialListBackup = null;
			QuestDungeonView._parameterBackup = null;
			QuestFriendFixView._currentNo = 1;
		}

		static string Label(Run run, string path)
		{
			string line = run.Screen.Split('\n').FirstOrDefault(l => l.StartsWith("label") && l.EndsWith("/" + path));
			return line == null ? null : line.Substring(line.IndexOf('"') + 1, line.LastIndexOf('"') - line.IndexOf('"') - 1);
		}

		/// <summary>Map pointer, quest, helper 20002, the deck shown, confirm: the dungeon, on a device that has seen its tutorial.</summary>
		static Run AtDungeon(string story, string quest)
		{
			Run run = Run.AtMainQuest();
			Extention.TutorialPlayerPrefs.TutorialSetBool("DUNGEON_TUTORIAL_FLAG_KEY", true);
			run.Frames(10);
			run.Do("tap " + story);
			run.Do("tap " + quest);
			run.Do("tap 20002");
			run.Do("call MainQuestButtonManager.ConfirmQuestFixPopUp");
			run.FramesUntilScene("03_QuestDungeon", 3000);
			return run;
		}

		/// <summary>Waits for the step's choices, then taps one.</summary>
		static void Choose(Run run, int choice)
		{
			for (int i = 0; i < 900 && QuestDungeonStepControl.Instance._state != TapWait; i++) run.Frames(1);
			Assert.StartsWith("tapped", run.Do("tap MainEffect" + choice));
		}

		static string Results()
		{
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
				run.Frames(150);
				Assert.Contains("texture   UI Root/LoginBonusPanelView/_todayBonusTexture", run.Screen);
				Assert.Contains("texture   UI Root/LoginBonusPanelView/_nextBonusTexture", run.Screen);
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
				run.FramesUntilScene("03_MainQuest");
				run.Frames(10);
				Assert.Contains("\"chapter_id\":\"2\"", run.Sent("user_quest").Last());
				Assert.NotNull(run.Host.Find("_parentObj/3"));
				Assert.Null(run.Host.Find("_parentObj/1"));

				run.Do("call MainQuestButtonManager.MapSelectButton");
				run.Do("tap _chapterSelect/_scrollList/1");
				run.FramesUntilScene("03_MainQuest");
				run.Do("call MainQuestButtonManager.ModeChangeButton");
				run.FramesUntilScene("03_MainQuest");
				run.Frames(10);
				Assert.Contains("\"mode_id\":\"2\"", run.Sent("user_quest").Last());
				Assert.Contains("sprite  quest_mode_hard  UI Root/MainQuestViewManager/_questCommon/_modeButton", run.Screen);
				run.Do("tap 1");
				Assert.Equal("村はずれの魔物（ハード）", Label(run, "101/_questNameLabel"));

				run.Do("call MainQuestButtonManager.ModeChangeButton");
				run.FramesUntilScene("03_MainQuest");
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
				run.Do("longpress 20002/_leaderCaracter");
				Assert.Equal("弓使いリナ", Label(run, "_characterDetail/_unitName"));
				run.Do("tap 20002");
				Assert.Equal("森の小道", Label(run, "_deckSelect/_questName"));
				Assert.Null(run.Host.Find("_leftArrow"));
				run.Do("call QuestFriendFixView.OnRightArrowButton");
				Assert.NotNull(run.Host.Find("_leftArrow"));
				run.Do("swipe _deckPanel/2 Right");
				Assert.Null(run.Host.Find("_leftArrow"));
				run.Do("call MainQuestButtonManager.ConfirmQuestFixPopUp");
				run.FramesUntilScene("03_QuestDungeon", 3000);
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
				Assert.StartsWith("デッキに使用できないディズが含まれています", Label(run, "1_PopUp1ChoiceMesh/Background/Label"));
				run.Do("tap OKButton");
				run.Frames(30);
				Assert.Equal("03_MainQuest", run.Scene);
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
				Assert.Equal(3, run.Screen.Split('\n').Count(l => l.EndsWith("/_remainingTime")));
				run.Do("call EventQuestCategoryView.OnWeeklyButton");
				Assert.Equal("2027-01-07 23:59:59", Label(run, "_remainingTime"));
				Assert.Equal(1, run.Screen.Split('\n').Count(l => l.EndsWith("/_remainingTime")));

				run.Do("tap Child0/3");
				Assert.Equal("1", Label(run, "_ticketConfirm/_beforeCount"));
				Assert.Equal("0", Label(run, "_ticketConfirm/_afterCount"));
				run.Do("call EventQuestTicketView.OkButton");
				run.Frames(30);
				Assert.Equal("魔神の招待状は使用中です。\\n上書きして使用しますか？", Label(run, "2_PopUp2Choice/Background/Label"));
				run.Do("tap OKButton");
				run.Frames(30);
				List<string> sent = run.Sent("user_item_use");
				Assert.Equal(2, sent.Count);
				Assert.Contains("\"orverride_flag\":\"0\"", sent[0]);
				Assert.Contains("\"orverride_flag\":\"1\"", sent[1]);
				Assert.Contains("\"item_id\":\"3\"", sent[1]);

				run.Do("call QuestPanelView.TicketConfirmClose");
				run.Do("call EventQuestCategoryView.OnWeeklyButton");
				run.Do("tap Child0/3");
				Assert.Equal("魔神の影", Label(run, "3001/_questNameLabel"));
			}
		}

		[Fact]
		public void BannersRotateAndTheGachaBannerGoesToTheGacha()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Frames(10);
				System.Func<string> banner = () => run.Screen.Split('\n').Single(l => l.Contains("/_bannerList/")).Split(' ')[1];
				string first = banner();
				run.Do("call QuestBannerPanelView.OnCreateNext");
				run.Do("call QuestBannerPanelView.OnFinishDestroy");
				Assert.NotEqual(first, banner());
				if (!banner().EndsWith("gacha.png"))
				{
					run.Do("call QuestBannerPanelView.OnCreateNext");
					run.Do("call QuestBannerPanelView.OnFinishDestroy");
					Assert.Equal(first, banner());
				}
				run.Do("call QuestBannerPanelView.OnChangeScrren");
				Assert.Equal("99_Loading", run.Scene);
				run.FramesUntilScene("06_Gacha", 2000);
			}
		}
	}
}
