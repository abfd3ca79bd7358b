/*
 * Drives the raid boss scene through RaidBossButtonManager methods, taps, drags and text input,
 * checking label text and the requests sent. Its panel wheel needs the out and in completions
 * after every tab, group, event or reload switch, and the tests call Wheel at each of those points
 * before reading panels. Button waits thirty frames after each call. Labels gathers label text by
 * path ends through ShopTests, and Active checks whether an object exists by absolute path.
 * CombatReady combines the battle-now tab, the wheel, arrow presses and a panel tap to reach a
 * raid's combat ready screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The raid boss screen: its home (tabs and panel wheel), summons, combat ready, rankings and comments.
	/// Its buttons are RaidBossButtonManager's methods (a button's delegate, as the player's call does).</summary>
	public class RaidTests
	{
		/// <summary>A returning player opens the raid from the main quest (99_Loading sends user_raid).</summary>
		static Run AtRaid()
		{
			Run run = Run.AtMainQuest();
			run.GoTo("09_RaidBoss");
			Wheel(run);
			return run;
		}

		/// <summary>The wheel's ListOut and ListIn clips end with their animation events.</summary>
		static void Wheel(Run run)
		{
			// The out completion is called before the in completion. The thirty frames let the new
			// panels settle.
			run.Do("call RaidBossPanelAnimationManager.MoveOutNowComplete");
			run.Do("call RaidBossPanelAnimationManager.MoveInNowComplete");
			run.Frames(30);
		}

		static void Button(Run run, string method) { run.Do("call RaidBossButtonManager." + method); run.Frames(30); }

		static List<string> Labels(Run run, params string[] pathEnds) { return ShopTests.Labels(run.Screen, pathEnds); }

		/// <summary>
		/// Unity's GameObject.Find with a leading "/" looks up an absolute path and returns only
		/// active objects, so false also covers a hidden object.
		/// </summary>
		static bool Active(string path) { return GameObject.Find("/" + path) != null; }

		/// <summary>Opens the battle-now tab and the raid at the wheel's front (after the given arrow presses).</summary>
		static void CombatReady(Run run, string panel, params string[] arrows)
		{
			Button(run, "RaidHomeBattleNowButton");
			Wheel(run);
			// Each arrow is a full Button call, so every turn of the wheel gets its thirty frames
			// before the panel is tapped.
			foreach (string arrow in arrows) Button(run, arrow);
			run.Do("tap " + panel);
			run.Frames(30);
		}

		[Fact]
		public void HomeShowsTheTabsTurnsTheWheelAndTogglesTheAllUserEvent()
		{
			using (Run run = AtRaid())
			{
				Assert.Single(run.Sent("user_raid"));
				Assert.Equal(new[] { "1", "2", "3" }, Labels(run, "_file_id"));

				Button(run, "RaidHomeBattleNowButton");
				Wheel(run);
				Assert.Equal(new[] { "※参加中のレイドは24時間で終了します" }, Labels(run, "_warningText"));
				// The front raid shows 900/900. The up arrow turns to 4000/5000, and a drag of
				// 0,50 turns one panel further to 1500/3000. The down arrow then returns to
				// 4000/5000.
				Assert.Equal(new[] { "900/900" }, Labels(run, "_hplabel"));
				Button(run, "RaidPanelUpArrowButton");
				Assert.Equal(new[] { "4000/5000" }, Labels(run, "_hplabel"));
				run.Do("drag RaidBossView 0,50");
				run.Frames(30);
				Assert.Equal(new[] { "1500/3000" }, Labels(run, "_hplabel"));
				Button(run, "RaidPanelDownArrowButton");
				Assert.Equal(new[] { "4000/5000" }, Labels(run, "_hplabel"));

				Button(run, "RaidHomeBattleFinishedButton");
				Wheel(run);
				Assert.Equal(new[] { "※報酬は終了から7日間受け取れます", "2026-11-30 20:00:00" }, Labels(run, "_warningText", "_finishDate"));

				// The first AllUserEventOn shows the all-user raid 21 and hides the summon button.
				// The second restores the button and the three summon groups.
				Button(run, "AllUserEventOn");
				Wheel(run);
				Assert.Equal(new[] { "21", "80000/100000" }, Labels(run, "all_userpanel0/_raid_id", "_hplabel"));
				Assert.Contains("sprite  btn_trybattle_on  UI Root/RaidBossView/_nowBattleButton/Child0", run.Screen);
				Assert.False(Active("UI Root/RaidBossView/_summonButton"));
				Button(run, "AllUserEventOn");
				Wheel(run);
				Assert.True(Active("UI Root/RaidBossView/_summonButton"));
				Assert.Equal(new[] { "1", "2", "3" }, Labels(run, "_file_id"));

				Button(run, "OpenRaidDescription");
				Assert.True(Active("UI Root/RaidBossButtonManager/_raidDescription"));
				Button(run, "RaidWebViewOnButton");
				Assert.Contains(run.Host.Reports, r => r.StartsWith("webview load") && r.EndsWith("/webview/raid?user_id=10001"));
			}
		}

		/// <summary>The all-user event list, whose background bg_event the raid's contents do not list, is laid out
		/// like the other lists (here after the battle-now wheel).</summary>
		[Fact]
		public void TheAllUserEventListWithoutItsBackgroundFileIsLaidOut()
		{
			using (Run run = AtRaid())
			{
				Button(run, "RaidHomeBattleNowButton");
				Wheel(run);
				Button(run, "AllUserEventOn");
				Wheel(run);
				// The first all-user panel is expected at (200, 70, 0) even without its background
				// file.
				Assert.Equal(new Vector3(200, 70, 0), GameObject.Find("all_userpanel0").transform.localPosition);
			}
		}

		[Fact]
		public void SummonChoosesAGroupABossAndADeckAndStartsTheBattle()
		{
			using (Run run = AtRaid())
			{
				run.Do("tap raidbossgroup0");
				Wheel(run);
				Assert.Equal(new[] { "必要レベル 1", "スライム" }, Labels(run, "raidboss0/_level", "raidboss0/_bossName"));
				// Tapping the boss sends user_raid_boss for monster 1 and shows the required and
				// held counts.
				run.Do("tap raidboss0");
				run.Frames(30);
				Assert.Contains("\"monster_id\":\"1\"", run.Sent("user_raid_boss").Single());
				Assert.Equal(new[] { "スライム", "必要数 1", "所持数 5" }, Labels(run, "_monsterName", "_needNumber", "_StockNumber"));

				Button(run, "DeckRightButton");
				Button(run, "OpenGateReleasePopup");
				Assert.True(Active("UI Root/RaidBossButtonManager/_selectResourcePopup"));
				Button(run, "GateReleaseByMaterial");
				Assert.True(Active("UI Root/RaidBossButtonManager/_GateReleasePopup"));
				Button(run, "GateReleasePopupOKButton");
				run.FramesUntilScene("04_Battle", 2000);
				string start = run.Sent("user_raid_start").Single();
				// After one DeckRightButton the deck is 2. Releasing the gate by material starts a
				// new raid with an empty raid_id and battle type 1.
				Assert.Contains("\"monster_id\":\"1\",\"raid_id\":\"\",\"deck_id\":\"2\",\"battle_type_id\":\"1\"", start);
			}
		}

		[Fact]
		public void SummonShowsTheLevelAndServerErrorsAndMatchingStartsTheBattle()
		{
			using (Run run = AtRaid())
			{
				run.Do("tap raidbossgroup1");
				Wheel(run);
				run.Do("tap raidboss1");
				// A boss above the player's level is refused on the device, and user_raid_boss is
				// never sent.
				Assert.Contains("必要なレベルに達していません", run.Screen);
				Assert.Empty(run.Sent("user_raid_boss"));

				Button(run, "RaidHomeSummonBackToGroupButton");
				Wheel(run);
				run.Do("tap raidbossgroup2");
				Wheel(run);
				run.Do("tap raidboss2");
				run.Frames(30);
				// A boss whose summon period has ended hides the summon list. OK reloads the raid
				// scene, which makes user_raid the second request of that kind.
				Assert.Contains("召喚期間が終了しました", run.Screen);
				Assert.False(Active("UI Root/RaidBossButtonManager/_raidSummonList"));
				run.Do("tap 1_PopUp1Choice/OKButton");
				run.FramesUntilScene("99_Loading");
				run.FramesUntilScene("09_RaidBoss", 2000);
				Assert.Equal(2, run.Sent("user_raid").Count);

				Wheel(run);
				run.Do("tap raidbossgroup0");
				Wheel(run);
				run.Do("tap raidboss0");
				run.Frames(30);
				Button(run, "OpenGateReleasePopup");
				Button(run, "GateReleaseByTicket");
				Button(run, "GateReleasePopupOKButton");
				// Paying by ticket without enough tickets shows a message and stays in the raid
				// scene.
				Assert.Contains("チケットが足りません", run.Screen);
				Assert.Equal("09_RaidBoss", run.Scene);

				Button(run, "GateReleasePopupCancelButton");
				Button(run, "OpenMatchingPopup");
				Button(run, "MatchingPopupOKButton");
				run.FramesUntilScene("04_Battle", 2000);
				// Matching starts a battle with an empty raid_id and battle type 3. Last() skips
				// nothing here, as no earlier start was sent.
				Assert.Contains("\"raid_id\":\"\",\"deck_id\":\"1\",\"battle_type_id\":\"3\"", run.Sent("user_raid_start").Last());
			}
		}

		[Fact]
		public void CombatReadyShowsRankingsAndRewardsAndRetriesTheBattle()
		{
			using (Run run = AtRaid())
			{
				CombatReady(run, "raidbossnowpanel0");
				// Opening the front raid's combat ready sends user_raid_boss_battle for raid 11.
				Assert.Contains("\"raid_id\":\"11\"", run.Sent("user_raid_boss_battle").Single());
				Assert.Equal(new[] { "900 / 900", "1人" }, Labels(run, "_monsterHP", "_activeUser"));
				Assert.Equal(new[] { "ハルカ", "12000PT", "ユウキ", "8000PT" }, Labels(run, "_uiRankingGrid/RaidRankingPanel(Clone)/_name", "_uiRankingGrid/RaidRankingPanel(Clone)/_totalDamage"));
				Button(run, "RankingLevelButton");
				Assert.Equal(new[] { "LEVEL10" }, Labels(run, "_levelGroupBase(Clone)/Child0"));
				Button(run, "RankingDetailButton");
				Assert.Equal(new[] { "ハルカ", "ユウキ" }, Labels(run, "_raidRankingList/_uiGrid/RaidRankingPanel(Clone)/_name"));
				Button(run, "CloseRaidRankingListButton");
				Assert.False(Active("UI Root/RaidBossButtonManager/_raidRankingList"));

				Button(run, "OpenRewardPopupFromBattleReady");
				Assert.Equal(new[] { " ドロップ報酬", "5000ゴールド" }, Labels(run, "_RewardPopup/_title", "_gold/_iconBase(Clone)/Child0"));
				Button(run, "RewardPopupOKButton");

				Button(run, "OpenBattleCheckPopup");
				Assert.Equal(new[] { "1オーブ使用して討伐に向かいますが", "120個" }, Labels(run, "_battleCheckPopup/_Description", "_battleCheckPopup/_stockOrb"));
				Button(run, "FromBattleReadyToBattleScene");
				run.FramesUntilScene("04_Battle", 2000);
				// The retry from combat ready reuses raid 11 with battle type 5.
				Assert.Contains("\"monster_id\":\"1\",\"raid_id\":\"11\",\"deck_id\":\"1\",\"battle_type_id\":\"5\"", run.Sent("user_raid_start").Single());
			}
		}

		[Fact]
		public void RetryStopsOnAShortageOfOrbsOrGold()
		{
			using (Run run = AtRaid())
			{
				// One down arrow from the front reaches panel 3, whose check popup shows zero
				// orbs. The retry is then refused with an orb-shortage message.
				CombatReady(run, "raidbossnowpanel3", "RaidPanelDownArrowButton");
				Button(run, "OpenBattleCheckPopup");
				Assert.Equal(new[] { "0個" }, Labels(run, "_battleCheckPopup/_stockOrb"));
				Button(run, "FromBattleReadyToBattleScene");
				Assert.Contains("オーブが足りません", run.Screen);

				run.Do("tap 1_PopUp1Choice/OKButton");
				Button(run, "BackHomeFromCombatReady");
				Wheel(run);
				Button(run, "AllUserEventOn");
				Wheel(run);
				run.Do("tap all_userpanel0");
				run.Frames(30);
				Button(run, "OpenBattleCheckPopup");
				// The all-user raid costs 60000 gold against 52000 held, so it is refused too.
				// Neither refusal sends user_raid_start.
				Assert.Equal(new[] { "60000GOLDを消費して討伐に向かいますが", "52000" }, Labels(run, "_battleCheckPopup/_Description", "_battleCheckPopup/_stockOrb"));
				Button(run, "FromBattleReadyToBattleScene");
				Assert.Contains("GOLDが足りません", run.Screen);
				Assert.Empty(run.Sent("user_raid_start"));
			}
		}

		[Fact]
		public void RetryErrorsReloadTheRaidOrShowTheDefeatedRaid()
		{
			using (Run run = AtRaid())
			{
				CombatReady(run, "raidbossnowpanel1", "RaidPanelUpArrowButton");
				// The retry on the panel one up from the front fails and reloads the raid through
				// the loading scene, sending user_raid a second time.
				run.Do("call RaidBossButtonManager.FromBattleReadyToBattleScene");
				run.FramesUntilScene("99_Loading");
				run.FramesUntilScene("09_RaidBoss", 2000);
				Assert.Equal(2, run.Sent("user_raid").Count);

				Wheel(run);
				CombatReady(run, "raidbossnowpanel2", "RaidPanelUpArrowButton", "RaidPanelUpArrowButton");
				Button(run, "FromBattleReadyToBattleScene");
				// Two up arrows reach a raid that has been defeated. After OK and the reload, the
				// combat ready shows 900 / 900 and RaidBossView is inactive.
				Assert.Contains("レイドボスは討伐されました", run.Screen);
				run.Do("tap 1_PopUp1Choice/OKButton");
				run.FramesUntilScene("99_Loading");
				run.FramesUntilScene("09_RaidBoss", 2000);
				run.Frames(30);
				Assert.Equal(new[] { "900 / 900" }, Labels(run, "_raidCombatReady/_monsterHP"));
				Assert.False(Active("UI Root/RaidBossView"));
			}
		}

		[Fact]
		public void CommentsAreReadAndPosted()
		{
			using (Run run = AtRaid())
			{
				CombatReady(run, "raidbossnowpanel0");
				Button(run, "OpenDissCommentPopup");
				Assert.Equal(new[] { "ハルカ", "よろしくお願いします" }, Labels(run, "DissOtherMessagePanel(Clone)/_userName", "DissOtherMessagePanel(Clone)/_message"));
				Button(run, "DissCommentPopupSendButton");
				run.Do("input _DissCommentInputPopup/Input がんばりましょう");
				// The posted comment carries raid 11 and the typed text. It then appears as the
				// player's own message, and the input popup closes.
				Button(run, "DissCommentPopupSendAPIButton");
				LitJson.JsonData sent = LitJson.JsonMapper.ToObject(run.Sent("user_raid_diss").Single());
				Assert.Equal(new[] { "11", "がんばりましょう" }, new[] { (string)sent["raid_id"], (string)sent["comment"] });
				Assert.Equal(new[] { "ユウキ", "がんばりましょう" }, Labels(run, "DissMyMessagePanel(Clone)/_userName", "DissMyMessagePanel(Clone)/_message"));
				Assert.False(Active("UI Root/RaidBossButtonManager/_DissCommentInputPopup"));
			}
		}

		/// <summary>Deck 4 chosen at a summon, then a combat ready whose list has three decks; in its battle a hit
		/// smaller than the frame rate.</summary>
		[Fact]
		public void AShorterDeckListIsBuiltOnceAndKeepsTheChoiceAndASmallHitCountsDown()
		{
			using (Run run = AtRaid())
			{
				run.Do("tap raidbossgroup0");
				Wheel(run);
				run.Do("tap raidboss0");
				run.Frames(30);
				// Three right presses from the summon's deck 1 choose deck 4.
				for (int i = 0; i < 3; i++) Button(run, "DeckRightButton");
				Button(run, "BackHomeFromSummon");
				Wheel(run);
				CombatReady(run, "raidbossnowpanel0");
				// Removing index 3 leaves three decks in the combat ready data before its check
				// popup builds the list.
				Api.RaidBossBattleApplication._localData.deck_list.RemoveAt(3);
				Button(run, "OpenBattleCheckPopup");
				int objects = StandIn.Engine.AllObjects().Count();
				Button(run, "DeckRightButton");
				// Pressing right must neither add nor drop objects, and must add no report
				// starting with "!". The start then sends deck 3.
				Assert.Equal(objects, StandIn.Engine.AllObjects().Count());
				Assert.DoesNotContain(run.Host.Reports, r => r.StartsWith("!"));
				Button(run, "FromBattleReadyToBattleScene");
				run.FramesUntilScene("04_Battle", 2000);
				Assert.Contains("\"deck_id\":\"3\"", run.Sent("user_raid_start").Single());

				run.Frames(30);
				// A hit of 20 on a 900 HP boss should appear as 880 / 900 and 20 points within
				// thirty frames.
				ViewLogic.BattleRaidBossInfoManager.Instance.ChangeParameter(20, false);
				run.Frames(30);
				Assert.Equal(new[] { "880 / 900", "20" }, Labels(run, "_RaidBossInfoPanel/_hplabel", "_RaidBossInfoPanel/_pointLabel"));
			}
		}
	}
}
