/*
 * Plays the movie stories and first-visit overlays through a Run. Tests wait on reports that end
 * with a movie file's path to know a clip has started. Some steps set static fields of the story
 * and dungeon managers and redirect scenes directly, doing what the game's own flow would do.
 * Helpers chain the common routes: the first chapter's story, entering the second quest, and
 * walking the dungeon to its first battle. Reports are cleared between passes so later waits only
 * see new clips.
 */
using ViewLogic;
using Xunit;

namespace Game.Tests
{
	/// <summary>The movie stories: the opening replayed from the menu, a chapter story from the quest list and the dungeon stories.</summary>
	public class StoryTests
	{
		[Fact]
		public void TheOpeningReplaysFromTheMenuAndItsExitPopupResumesOnCancelAndLeavesOnOk()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Do("call ButtonManager.MainQuestButtonManager.MenuOpeningButton");
				run.FramesUntilScene("00_Opening");
				run.FramesUntilReport("movie/op_1_1.usm");
				// The newest contents_download request is the one the opening's download sent.
				Assert.Contains("\"use_type_id\":\"2\"", run.Sent("contents_download")[run.Sent("contents_download").Count - 1]);

				run.Do("call OpeningManager.ExitButton");
				// After 150 frames the exit popup is up and the next clip has not started, so the
				// movie waits on the popup.
				run.Frames(150);
				Assert.Contains("label   \"ムービーを終了します\"", run.Screen);
				Assert.DoesNotContain(run.Host.Reports, r => r.EndsWith("op_1_2.usm"));
				run.Do("tap NGButton");
				// Cancelling resumes play with the next clip.
				run.FramesUntilReport("movie/op_1_2.usm", 200);

				run.Do("call OpeningManager.ExitButton");
				run.Do("tap OKButton");
				// OK leaves the movie for the main quest.
				run.FramesUntilScene("03_MainQuest", 60);
			}
		}

		/// <summary>The chapter's pointer on the map opens its quest list; the story row there plays the story.</summary>
		static void WatchTheFirstChaptersStory(Run run)
		{
			run.Do("tap 1");
			// Both the chapter's map pointer and its story row are named 1, so the same tap is
			// sent twice.
			run.Do("tap 1");
			run.FramesUntilScene("02_StoryBoard", 1000);
			run.FramesUntilReport("movie/story_1_2.usm");
			run.Do("call ScenarioManager.SkipButton");
			// Skip brings up the next prompt within at most 60 frames, and tapping the camera then
			// moves on.
			for (int i = 0; i < 60 && run.Host.Find("nextLabel") == null; i++) run.Frames(1);
			run.Do("tap Camera");
		}

		[Fact]
		public void AChapterStoryPlaysItsClipsWithTapAndSkipThenTheRewardPopupOrWhenSeenBeforeTheMainQuest()
		{
			using (Run run = Run.AtMainQuest())
			{
				WatchTheFirstChaptersStory(run);
				// The first facechat request names story 1.
				Assert.Contains("\"story_id\":\"1\"", run.Sent("user_quest_facechat")[0]);
				run.FramesUntilReport("movie/story_1_3.usm", 60);
				// Waits up to 200 frames for the reward popup's touch area.
				for (int i = 0; i < 200 && run.Host.Find("_collisionQuad") == null; i++) run.Frames(1);
				Assert.Contains("label   \"スタミナ回復薬\"", run.Screen);
				run.Do("tap _collisionQuad");
				run.FramesUntilScene("03_MainQuest", 1000);

				// The second time the answer has no popup text: the last clip leads straight back.
				run.Host.Reports.Clear();
				WatchTheFirstChaptersStory(run);
				run.FramesUntilScene("03_MainQuest", 1000);
				Assert.Contains(run.Host.Reports, r => r.EndsWith("movie/story_1_3.usm"));
				// No report ending in /9511 appears on the second viewing.
				Assert.DoesNotContain(run.Host.Reports, r => r.EndsWith("/9511"));
			}
		}

		[Fact]
		public void DungeonStoriesPlayBeforeTheDungeonAtTheBossAndAfterItAndGoOnToTheirScenes()
		{
			using (Run run = QuestTests.AtDungeon("2", "3"))
			{
				run.FramesUntilScene("04_BattleStory");
				run.FramesUntilReport("movie/story_1_2.usm");
				// The start story plays its clip and then opens the dungeon.
				run.FramesUntilScene("03_QuestDungeon");
				// The boss step (the fifth) and the won battle send the player on as QuestDungeonStepControl and BattleView do.
				foreach (string[] story in new[] { new[] { "2", "04_Battle" }, new[] { "3", "03_MainQuest" } })
				{
					ViewLogic.QuestDungeonView._nowStepBackup = 4;
					// Type 2 is the boss story that goes on to the battle; type 3 is the end story
					// that returns to the main quest.
					BattleStoryManager._facechatTypeId = int.Parse(story[0]);
					SceneManager.NextSceneRedirect("04_BattleStory");
					run.FramesUntilScene("04_BattleStory");
					// Cleared so the wait below sees this story's clip and not the previous
					// pass's.
					run.Host.Reports.Clear();
					run.FramesUntilReport("movie/story_1_2.usm");
					run.FramesUntilScene(story[1], 1000);
				}
				// Each of the three story kinds was marked as played.
				Assert.True(BattleStoryManager._isPlayStartStory && BattleStoryManager._isPlayBattleStory && BattleStoryManager._isPlayEndStory);
			}
		}

		[Fact]
		public void EachFirstVisitOverlayShowsOnceOnItsScreenAndNotOnTheNextVisit()
		{
			using (Run run = Run.AtMainQuest())
			{
				// The main quest's first visit shows the item description overlay at once.
				Assert.NotNull(run.Host.Find("_itemDescriptionPanel"));
				run.Do("call ViewLogic.TutorialMainQuestViewManager.TurorialStep2");
				Assert.NotNull(run.Host.Find("_presentDescriptionPanel"));
				run.Do("call ViewLogic.TutorialMainQuestViewManager.TurorialStep3");
				run.Do("call ViewLogic.TutorialMainQuestViewManager.TurorialStep4");
				EnterQuestTwo(run);
				Assert.Contains("label   \"瘴気(ミアズマ)について\"", run.Screen);
				// Six taps page through the dungeon description to its last text.
				for (int i = 0; i < 6; i++) run.Do("tap QuestDungeonViewManager");
				Assert.Contains("瘴気は色や大きさでその効果が違います", run.Screen);
				run.Do("call ViewLogic.TutorialDungeonDescriptionAnimationManager.DescriptionAnimationEnd");
				// The first battle's walkthrough: taps page it, its clips' ends are their animation events.
				FirstBattle(run);
				Assert.Contains("\"バトルについて\"", run.Screen);
				foreach (string step in ("Command.BattleCommandDescriptionAnimationEnd tap tap Command.BattleCommandDescriptionCloseAnimationEnd tap tap tap tap "
					+ "Command.BattleAllAttackDescriptionAnimationEnd tap tap tap tap tap tap tap Possesion.PossesionDescriptionAnimationEnd tap tap tap tap "
					+ "LimitBreak.LimitBreakDescriptionAnimationEnd tap tap LimitBreak.SummaryDescriptionAnimationEnd").Split(' '))
					run.Do(step == "tap" ? "tap Camera" : "call ViewLogic.TutorialBattle" + step.Replace(".", "AnimationManager."));
				// The battle is ready when its sequence reaches command selection, within 600
				// frames.
				for (int i = 0; i < 600 && BattleSequenceControl.Instance._state != BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT; i++) run.Frames(1);
				Assert.Equal(BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT, BattleSequenceControl.Instance._state);
				foreach (string[] overlay in new[] { new[] { "09_RaidBoss", "Raid" }, new[] { "12_BattleArena", "Arena" }, new[] { "05_UserStatus", "UserStatus" }, new[] { "08_Strengthening", "Strengthening" } })
				{
					run.GoTo(overlay[0]);
					// Each screen shows its overlay on the first visit, and its NextStep call
					// dismisses it.
					Assert.NotNull(run.Host.Find("_tutorialPanel"));
					run.Do("call ViewLogic.Tutorial" + overlay[1] + "ViewManager.NextStep");
				}
				run.GoTo("07_DomesticAffairs");
				run.Frames(30);
				Assert.NotNull(run.Host.Find("_piggyBankPanel"));
				for (int step = 2; step <= 6; step++) run.Do("call ViewLogic.TutorialDomesticAffairsViewManager.TurorialStep" + step);
				foreach (string scene in new[] { "09_RaidBoss", "12_BattleArena", "05_UserStatus", "08_Strengthening", "07_DomesticAffairs", "03_MainQuest" })
				{
					run.GoTo(scene);
					run.Frames(30);
					// The ?? chain yields the first panel found, so null means none of the three
					// overlays is shown.
					Assert.Null(run.Host.Find("_itemDescriptionPanel") ?? run.Host.Find("_tutorialPanel") ?? run.Host.Find("_piggyBankPanel"));
				}
				// Reopens the first chapter's quest list for the second entry.
				run.Do("tap 1");
				EnterQuestTwo(run);
				Assert.DoesNotContain("瘴気", run.Screen);
				FirstBattle(run);
				Assert.DoesNotContain("バトルについて", run.Screen);
			}
		}

		/// <summary>The dungeon's steps are tapped on (choice 1 each) until a monster step's battle.</summary>
		static void FirstBattle(Run run)
		{
			// Capped at 3000 frames; the loop ends as soon as the scene leaves the dungeon.
			for (int i = 0; i < 3000 && run.Scene == "03_QuestDungeon"; i++)
				if (QuestDungeonStepControl.Instance._state == 4) run.Do("tap MainEffect1");	// the choices wait for a tap
				else run.Frames(1);
			run.FramesUntilScene("04_Battle");
			// Gives the battle 100 frames to set up before the caller checks its screen.
			run.Frames(100);
		}

		/// <summary>From the first chapter's open quest list: its second quest, helper 20002, the deck shown, confirm.</summary>
		static void EnterQuestTwo(Run run)
		{
			run.Do("tap 2");
			run.Do("tap 20002");
			run.Do("call MainQuestButtonManager.ConfirmQuestFixPopUp");
			// Entering the dungeon can take up to 3000 frames; 30 more let its first screen
			// settle.
			run.FramesUntilScene("03_QuestDungeon", 3000);
			run.Frames(30);
		}
	}
}
