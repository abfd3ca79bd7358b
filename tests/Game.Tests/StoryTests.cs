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
				Assert.Contains("\"use_type_id\":\"2\"", run.Sent("contents_download")[run.Sent("contents_download").Count - 1]);

				run.Do("call OpeningManager.ExitButton");
				run.Frames(150);
				Assert.Contains("label   \"ムービーを終了します\"", run.Screen);
				Assert.DoesNotContain(run.Host.Reports, r => r.EndsWith("op_1_2.usm"));
				run.Do("tap NGButton");
				run.FramesUntilReport("movie/op_1_2.usm", 200);

				run.Do("call OpeningManager.ExitButton");
				run.Do("tap OKButton");
				run.FramesUntilScene("03_MainQuest", 60);
			}
		}

		/// <summary>A chapter's pointer on the map opens its quest list; the story row there plays the story.</summary>
		static void WatchStoryOfChapter(Run run, string chapter)
		{
			run.Do("tap " + chapter);
			run.Do("tap " + chapter);
			run.FramesUntilScene("02_StoryBoard", 1000);
		}

		[Fact]
		public void AChapterStoryPlaysItsClipsWithTapAndSkipThenTheRewardPopup()
		{
			using (Run run = Run.AtMainQuest())
			{
				WatchStoryOfChapter(run, "1");
				Assert.Contains("\"story_id\":\"1\"", run.Sent("user_quest_facechat")[0]);
				run.FramesUntilReport("movie/story_1_2.usm");
				run.Do("call ScenarioManager.SkipButton");
				for (int i = 0; i < 60 && run.Host.Find("nextLabel") == null; i++) run.Frames(1);
				Assert.DoesNotContain(run.Host.Reports, r => r.EndsWith("story_1_3.usm"));
				run.Do("tap Camera");
				run.FramesUntilReport("movie/story_1_3.usm", 60);

				for (int i = 0; i < 200 && run.Host.Find("_collisionQuad") == null; i++) run.Frames(1);
				Assert.Contains("label   \"スタミナ回復薬\"", run.Screen);
				run.Do("tap _collisionQuad");
				run.FramesUntilScene("03_MainQuest", 1000);
			}
		}

		[Fact]
		public void AStoryWhoseAnswerHasNoPopupTextGoesStraightBackToTheMainQuest()
		{
			using (Run run = Run.AtMainQuest())
			{
				WatchStoryOfChapter(run, "2");
				run.FramesUntilReport("movie/story_1_2.usm");
				run.FramesUntilScene("03_MainQuest", 1000);
				Assert.DoesNotContain(run.Host.Reports, r => r.EndsWith("/9511"));
			}
		}
	
		[Fact]
		public void EachFirstVisitOverlayShowsOnceOnItsScreenAndNotOnTheNextVisit()
		{
			using (Run run = Run.AtMainQuest())
			{
				Assert.NotNull(run.Host.Find("_itemDescriptionPanel"));
				run.Do("call ViewLogic.TutorialMainQuestViewManager.TurorialStep2");
				Assert.NotNull(run.Host.Find("_presentDescriptionPanel"));
				run.Do("call ViewLogic.TutorialMainQuestViewManager.TurorialStep3");
				run.Do("call ViewLogic.TutorialMainQuestViewManager.TurorialStep4");
				foreach (string[] overlay in new[] { new[] { "09_RaidBoss", "Raid" }, new[] { "12_BattleArena", "Arena" } })
				{
					run.GoTo(overlay[0]);
					Assert.NotNull(run.Host.Find("_tutorialPanel"));
					run.Do("call ViewLogic.Tutorial" + overlay[1] + "ViewManager.NextStep");
				}
				foreach (string scene in new[] { "03_MainQuest", "09_RaidBoss", "12_BattleArena" })
				{
					run.GoTo(scene);
					run.Frames(30);
					Assert.Null(run.Host.Find("_itemDescriptionPanel"));
					Assert.Null(run.Host.Find("_tutorialPanel"));
				}
			}
		}
	}
}
