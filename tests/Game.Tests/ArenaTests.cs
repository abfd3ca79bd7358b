/*
 * Drives the arena scene through a Run and checks the screen dump the Run gives back. The first
 * test reads the rank, points, recovery time, gauge sprites and deck entries, turns the score into
 * a win rate, and loads the arena web page. It then finds that the battle button starts a battle
 * only after the intro's step. The second test has the server refuse the visit, and expects its
 * message on the loading scene and OK to go back to the map.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The battle arena: rank, points or win rate, stamina, decks and banned units; its battle and web page.</summary>
	public class ArenaTests
	{
		[Fact]
		public void ArenaShowsTheRankStaminaAndDecksAndStartsABattleAfterTheIntro()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.GoTo("12_BattleArena");
				run.Frames(10);
				Assert.Single(run.Sent("user_battle_arena"));
				string screen = run.Screen;
				Assert.Contains("sprite  arena_rank_a  UI Root/BattleArenaView/_rank", screen);
				Assert.Equal(new[] { "1250", "2026-12-01 12:30:00" }, ShopTests.Labels(screen, "_score", "_recoveryTime"));
				// Three lit and five unlit gauge sprites together make the eight-slot stamina
				// gauge.
				Assert.Equal(3, screen.Split('\n').Count(l => l.StartsWith("sprite  arena_gauge_on")));
				Assert.Equal(5, screen.Split('\n').Count(l => l.StartsWith("sprite  arena_gauge_off")));
				Assert.Contains("texture   UI Root/BattleArenaView/_deckList2", screen);
				Assert.Null(GameObject.Find("/UI Root/BattleArenaView/_UnitLabelList0"));
				Assert.NotNull(GameObject.Find("/UI Root/BattleArenaView/_UnitLabelList1"));
				// Switches the score label from points (1250) to the win rate.
				run.Do("call BattleArenaView.OnChangeScore");
				Assert.Equal(new[] { "62%" }, ShopTests.Labels(run.Screen, "_score"));

				run.Do("call BattleArenaWebview.Init");
				Assert.Contains(run.Host.Reports, r => r.StartsWith("webview load") && r.EndsWith("/webview/battle_arena?user_id=10001"));

				// The first visit's intro keeps the battle button off until its last page.
				run.Do("tap BattleButton");
				run.Frames(10);
				// The tap is ignored while the intro runs, so the scene does not change.
				Assert.Equal("12_BattleArena", run.Scene);
				run.Do("call TutorialArenaViewManager.NextStep");
				run.Do("tap BattleButton");
				run.FramesUntilScene("04_Battle", 2000);
				// The battle starts with the event quest start request, carrying story, quest and
				// deck id 1.
				Assert.Contains("\"event_story_id\":\"1\",\"quest_id\":\"1\",\"deck_id\":\"1\"", run.Sent("user_event_quest_start").Single());
			}
		}

		[Fact]
		public void AnArenaVisitTheServerRefusesShowsItsMessageAndOkGoesBackToTheMainQuest()
		{
			using (Run run = Run.AtMainQuest("\"arena\":\"closed\""))
			{
				run.Do("call ButtonManager.MainQuestButtonManager.IconBattleArenaButton");
				run.Frames(60);
				// The refusal leaves the app on the loading scene with the server's message.
				Assert.Equal("99_Loading", run.Scene);
				Assert.Contains("label   \"アリーナは開催期間外です\"", run.Screen);
				run.Do("tap OKButton");
				run.FramesUntilScene("03_MainQuest");
			}
		}
	}
}
