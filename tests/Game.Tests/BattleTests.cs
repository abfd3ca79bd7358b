using System;
using System.Collections.Generic;
using System.Linq;
using Api;
using UnityEngine;
using ViewLogic;
using Xunit;
using State = ViewLogic.BattleSequenceControl.BATTLE_SEQUENCE_STATE;

namespace Game.Tests
{
	/// <summary>04_Battle: commands and turns, possession, limit break, results (step, quest, auras, follow, an awakening), defeat and
	/// continue, raid and arena battles; and the battle's damage, heal, status and targeting rules. Quests of the first
	/// story: 2 (the dungeon's), 5 (a monster that outlasts a turn, then a weak one), 6 (monsters that defeat the
	/// party), 7 (one weak monster).</summary>
	public class BattleTests
	{
		/// <summary>The quest started from the map with helper 20002, its dungeon's monster step handing the party to
		/// 04_Battle, up to the first command (a device that has seen both tutorials).</summary>
		static Run AtBattle(string quest, Action<List<QuestDungeonView.ParameterBackUp>> party = null, string remembered = null)
		{
			Run run = QuestTests.AtDungeon("1", quest, remembered);
			TutorialSetBattleSeen();
			if (party != null)
			{
				for (int i = 0; i < 300 && QuestDungeonView.Instance.GetHeaderManager()._playerParameterList == null; i++) run.Frames(1);
				party(QuestDungeonView.Instance.GetHeaderManager()._playerParameterList);
			}
			run.FramesUntilScene("04_Battle", 900);
			Until(run, State.PLAYER_COMMAND_SELECT);
			return run;
		}

		static void TutorialSetBattleSeen() { Extention.TutorialPlayerPrefs.TutorialSetBool("BATTLE_TUTORIAL_FLAG_KEY", true); }

		static BattleSequenceControl Sequence { get { return BattleSequenceControl.Instance; } }
		static BattleCharacterManager Characters { get { return BattleCharacterManager.Instance; } }

		/// <summary>Frames until the sequence is in that state (and the command buttons are laid out).</summary>
		static void Until(Run run, State state, int max = 3000)
		{
			for (int i = 0; i < max && Sequence._state != state; i++) run.Frames(1);
			Assert.Equal(state, Sequence._state);
			run.Frames(5);
		}

		/// <summary>Every member attacks, turn after turn, until the sequence reaches that state.</summary>
		static void Fight(Run run, State state)
		{
			for (int i = 0; i < 9000 && Sequence._state != state; i++)
			{
				if (Sequence._state == State.PLAYER_COMMAND_SELECT && run.Host.Find("_ALLAttackButton") != null) run.Do("tap _ALLAttackButton");
				run.Frames(1);
			}
			Assert.Equal(state, Sequence._state);
		}

		static List<string> Labels(Run run, params string[] pathEnds) { return ShopTests.Labels(run.Screen, pathEnds); }
		static string HeaderHp(Run run) { return string.Join(" ", Labels(run, "_hpText")); }
		static string Sent(Run run, string api) { return run.Sent(api).Last(); }

		/// <summary>The result's clips end with their animation events (the player's call does the same).</summary>
		static void ResultShown(Run run)
		{
			Fight(run, State.NOW_BATTLE_RESULT_SHOW);
			run.Do("call BattleResultView.BattleResultCount");
			run.Do("call BattleResultView.GetMaterialList");
			run.Do("call BattleResultView.BattleResultAnimationEnd");
			run.Frames(200);
		}

		/// <summary>The last step's result, then the quest's (user_quest_end) with its bars and materials.</summary>
		static void QuestResultShown(Run run)
		{
			ResultShown(run);
			run.Do("tap _getGoldLabel");
			run.Do("tap _getGoldLabel");
			run.Do("call BattleResultView.ToBattleResultAllView");
			run.Frames(30);
			foreach (string clipEvent in new[] { "StartCountGoldAndExp", "StartExpBarCount", "GetMaterialList", "AllResultOpenAnimationEnd" })
				run.Do("call BattleResultAllView." + clipEvent);
			run.Frames(200);
		}

		/// <summary>The result's close clip ends: the won auras' list.</summary>
		static void AurasShown(Run run)
		{
			QuestResultShown(run);
			run.Do("tap EndTap");
			run.Do("call BattleResultAllView.AllResultAnimationEnd");
			run.Frames(30);
		}

		[Fact]
		public void ATurnOfCommandsTargetsOneEnemyUsesBothSkillsGuardsAndCancels()
		{
			using (Run run = AtBattle("5"))
			{
				Assert.Equal("1200 1200 1200 1200 2400", HeaderHp(run));
				run.Do("tap _Attack");
				Assert.Equal(State.TARGET_SELECT, Sequence._state);
				run.Do("tap enemy1");
				run.Do("tap _DesideAttackButton");
				run.Do("tap _Skill");
				Assert.Equal(new[] { "アローレイン" }, Labels(run, "SkillPanel/_skillName"));
				run.Do("tap _DesideSkillButton");
				run.Do("tap _Skill");
				run.Do("tap _subSkill");
				run.Do("tap _DesideSkillButton");
				Assert.Equal(BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL, Characters._playerObjectList[2]._settedCommand);
				// Guard's confirmation is cancelled, then the last member's command is taken back.
				run.Do("tap _GuardButton");
				run.Do("tap _BackButton");
				Assert.Equal(3, Sequence._SelectCharacterID);
				run.Do("tap _BackButton");
				Assert.Equal(new[] { 2, 2 }, new[] { Sequence._SelectCharacterID, Labels(run, "_baseCommandText(Clone)").Count });
				run.Do("tap _Skill");
				run.Do("tap _DesideSkillButton");
				run.Do("tap _GuardButton");
				run.Do("tap _DesideGuardButton");
				Assert.Equal(new[] { "ATTACK", "SKILL", "SKILL", "GUARD" }, Labels(run, "_baseCommandText(Clone)"));
				Assert.Same(Characters._enemyObjectList[0].gameObject, Characters._playerObjectList[0]._targetIndexes.Single());

				Until(run, State.PLAYER_COMMAND_SELECT);
				// At least the hero's floor (atk 300 + hero 300, at min_damage_rate 1); the skills here aim at allies.
				Assert.InRange(Characters._enemyObjectList[0]._battleParameter._hp, 1, 6000 - 600);
				Assert.NotEqual("1200 1200 1200 1200 2400", HeaderHp(run));
				Assert.Equal(2, Sequence._turnCount);
			}
		}

		/// <summary>The raid fighters' template stays as the scene holds it, under one inactive Templates: in a quest's
		/// battle nothing of it is live.</summary>
		[Fact]
		public void TheRaidFighterTemplateStaysInactiveInAQuestBattle()
		{
			using (Run run = AtBattle("5"))
			{
				GameObject templates = Assert.Single(StandIn.Engine.AllObjects(), o => o.transform.parent == null && o.name == "Templates");
				Assert.False(templates.activeSelf);
				Assert.Null(UnityEngine.Object.FindObjectOfType<BattleRaidAttackCharaAnimationManager>());
			}
		}

		[Fact]
		public void AllAttackThenTheLastTurnsCommandsAgain()
		{
			using (Run run = AtBattle("5"))
			{
				run.Do("tap _ALLAttackButton");
				Assert.True(Characters._playerObjectList.All(p => p._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK));
				Until(run, State.PLAYER_COMMAND_SELECT);
				int hp = Characters._enemyObjectList[0]._battleParameter._hp;
				Assert.True(hp < 6000);
				Assert.StartsWith("tapped", run.Do("tap _historyCommandButton"));
				Assert.Equal(State.BATTLE_ACTION_MOVIE_PLAY, Sequence._state);
				Until(run, State.PLAYER_COMMAND_SELECT);
				Assert.True(Characters._enemyObjectList[0]._battleParameter._hp < hp);
			}
		}

		[Fact]
		public void AnIconSwapsThePossessedUnitAndItsSkills()
		{
			// The dungeon hands each party slot's parameters with the slot's index.
			using (Run run = AtBattle("5"))
			{
				run.Do("tap 2/BattlePossesionCharaIcon(Clone)");
				run.Do("call BattleCharaPossessionSwapSpriteManager.EndPossesionAnimation");
				run.Frames(5);
				Assert.Equal("魔導士セラ", Characters._playerObjectList[0]._unitInfo.unit_name);
				Assert.Equal("剣士アレン", Characters._playerObjectList[2]._unitInfo.unit_name);
				Assert.Equal(new[] { "ファイアボール" }, Labels(run, "SkillPanel/_skillName"));
				Assert.Equal(BATTLE_ATTACK_TARGET_RANGE_BIT.ONE, Characters._playerObjectList[2]._battleParameter._attackRange);
			}
		}

		[Fact]
		public void AFullGaugeAsksForTenTapsWithinThreeSecondsAndFiresTheSkill()
		{
			using (Run run = AtBattle("5", party => party[0]._heroBattleParameter._LimitBreak = 5))
			{
				run.Do("tap _ALLAttackButton");
				Until(run, State.BATTLE_LIMIT_BREAK_SKILL_TAPACTION);
				for (int i = 0; i < 10; i++) run.Do("tap _limitBreakCharaTextureObject");
				Assert.True(Sequence._TapTime < 3f);
				run.Frames(2);
				Assert.Equal(BattleCharacterBase.BATTLE_SET_COMMAND.SKILL, Characters._ActionPriorityList[Sequence._NowBattleTurnCharacter]._settedCommand);
				Assert.Equal(0, Characters._playerObjectList[0]._heroParameter._LimitBreak);
			}
		}

		[Fact]
		public void AWonStepShowsItsDropsAndGoesBackToTheDungeon()
		{
			using (Run run = AtBattle("5"))
			{
				ResultShown(run);
				Assert.Equal(new[] { "3400", "52000" }, Labels(run, "_getEXPLabel", "_getGoldLabel"));
				Assert.Equal(new[] { "x5" }, Labels(run, "MaterialIcon(Clone)/_GetNum"));
				run.Do("tap _getGoldLabel");
				run.Do("tap _getGoldLabel");
				run.FramesUntilScene("03_QuestDungeon");
				Assert.Equal(52000, QuestDungeonView._GoldBackup);
				Assert.Empty(run.Sent("user_quest_end"));
			}
		}

		[Fact]
		public void AWonQuestSendsItsResultAndCountsUpGoldExpAndTheUnitsBar()
		{
			using (Run run = AtBattle("7"))
			{
				QuestResultShown(run);
				Assert.Contains("\"quest_id\":\"7\"", Sent(run, "user_quest_end"));
				Assert.Contains("\\\"step_count\\\":\\\"1\\\"", Sent(run, "user_quest_end"));
				Assert.Equal(new[] { "3400", "52000" }, Labels(run, "_totalExpLabel", "_totalGoldLabel"));
				Assert.Equal(new[] { "Lv.1" }, Labels(run, "ResultCharaObject(Clone)/_level"));
				// The bar fills to the answer's level (one loop past Lv.1) and stops there.
				Assert.Equal(new[] { "Lv.2" }, Labels(run, "ResultCharaObject(Clone)/_levelAfter"));
				Assert.True(BattleResultAllView.Instance._characterResultExpList.All(card => card.GetComponent<BattleResultCharaExp>()._AnimationComplete));
				Assert.Equal(new[] { "x5" }, Labels(run, "_itemList/_materialBase(Clone)/MaterialIcon(Clone)/_GetNum"));
			}
		}

		[Fact]
		public void AWonAuraIsEquippedAfterTheConfirmations()
		{
			using (Run run = AtBattle("7"))
			{
				AurasShown(run);
				Assert.Equal(new[] { "炎のオーラ", "氷のオーラ" }, Labels(run, "OpenList/_equipmentPanel/_auraName", "OneAuraGetedInformationPanel(Clone)/_auraName"));
				run.Do("tap OneAuraGetedInformationPanel(Clone)");
				run.Do("tap Confirm/_MainObject/OKButton");
				Assert.Empty(run.Sent("user_aura_equipment"));
				run.Do("tap _popUp/OKButton");
				run.Frames(10);
				Assert.Contains("\"aura_load_id\":\"1\",\"user_aura_id\":\"2\"", Sent(run, "user_aura_equipment"));
				run.Do("call BattleResultConfirmAuraToSoulListManager.OnConfirmOk");
				run.Frames(10);
				Assert.Equal(new[] { "氷のオーラ" }, Labels(run, "ShowList/_equipmentPanel/_auraName"));
			}
		}

		/// <summary>The server fails the aura request (the equip, then turning auras into soul): the error popup's OK
		/// removes it and sends the request again.</summary>
		[Fact]
		public void AFailedAuraRequestIsSentAgainFromTheErrorPopupsOk()
		{
			Action<Run> retried = run =>
			{
				run.Frames(10);
				Assert.Equal("通信に失敗しました", Labels(run, "1_PopUp1Choice/Background/Label").Single());
				GameObject popup = GameObject.Find("NGUI_COMMON_POPUP");
				run.Do("tap 1_PopUp1Choice/OKButton");
				run.Frames(10);
				Assert.True(popup == null);
				Assert.Equal(2, run.Sent("user_aura_equipment").Count);
				Assert.Equal("通信に失敗しました", Labels(run, "1_PopUp1Choice/Background/Label").Single());
			};
			using (Run run = AtBattle("7", remembered: "\"aura_equipment\":\"9999\""))
			{
				AurasShown(run);
				run.Do("tap OneAuraGetedInformationPanel(Clone)");
				run.Do("tap Confirm/_MainObject/OKButton");
				run.Do("tap _popUp/OKButton");
				retried(run);
			}
			using (Run run = AtBattle("7", remembered: "\"aura_equipment\":\"9999\""))
			{
				AurasShown(run);
				run.Do("tap ChangeSoulButton");
				run.Do("call BattleResultConfirmAuraToSoulListManager.OnConfirmOk");
				retried(run);
			}
		}

		/// <summary>Auras kept as they are turn into soul; then the rewards, the helper followed and the map.</summary>
		[Fact]
		public void AurasKeptTurnIntoSoulAndTheHelperIsFollowedAfterTheRewardsAndTheQuestEndsOnTheMap()
		{
			using (Run run = AtBattle("7"))
			{
				AurasShown(run);
				run.Do("tap ChangeSoulButton");
				run.Do("call BattleResultConfirmAuraToSoulListManager.OnConfirmOk");
				run.Frames(10);
				Assert.Contains("\"user_aura_id\":\"1\"", Sent(run, "user_aura_equipment"));
				Assert.Equal(new[] { "炎のオーラ" }, Labels(run, "ShowList/_equipmentPanel/_auraName"));
				run.Do("tap NextButton");
				run.Frames(10);
				Assert.Equal(new[] { "スタミナ回復薬" }, Labels(run, "_GetObjectName"));
				run.Do("tap _nextPanel");
				Assert.Equal(new[] { "ソウタ" }, Labels(run, "_followPanel/_userNameLabel"));
				run.Do("tap _followButton");
				run.Frames(10);
				Assert.Contains("\"follow_user_id\":\"20002\",\"update_type_id\":\"1\"", Sent(run, "user_friend_update"));
				run.Do("tap _totalExpLabel");
				run.Do("call BattleGameOver.GameOverAnimationEnd");
				run.FramesUntilScene("03_MainQuest");
			}
		}

		[Fact]
		public void AUnitAwakenedAtTheQuestsEndPlaysItsCutSceneFromTheFilesDownloadedBeforeTheBattle()
		{
			using (Run run = AtBattle("7", remembered: "\"awaken\":\"1\""))
			{
				QuestResultShown(run);
				run.Do("tap EndTap");
				run.Do("call BattleResultAllView.AllResultAnimationEnd");
				run.FramesUntilScene("08_StrengtheningArousalProduction");
				// Unit 2 (rarity 3): the circle, light, clash and rarity movies.
				foreach (string movie in new[] { "ArousalCircle3.usm", "arousal_light_render.usm", "arousal_clash_render.usm", "reality4.usm" })
				{
					run.FramesUntilReport("/Data/movie/" + movie);
					Assert.True(System.IO.File.Exists(run.Host.Reports.Last(r => r.EndsWith(movie)).Substring("cri movie ".Length)));
				}
			}
		}

		[Fact]
		public void ADefeatOffersAContinueForFiveOrbsThatRevivesTheParty()
		{
			using (Run run = AtBattle("6"))
			{
				Fight(run, State.BATTLE_LOSE);
				run.Frames(200);
				Assert.Equal(new[] { "オーブ5個でコンテニューしますか?\\n\\n(所持オーブ：120個)" }, Labels(run, "2_PopUp2Choice/Background/Label"));
				Assert.Equal("0 0 0 0 0", HeaderHp(run));
				run.Do("tap OKButton");
				Until(run, State.PLAYER_COMMAND_SELECT);
				Assert.Contains("\"quest_id\":\"6\",\"event_quest_flag\":\"0\",\"game_orver_flag\":\"0\"", Sent(run, "user_battle_contenue"));
				Assert.Equal("1200 1200 1200 1200 2400", HeaderHp(run));
			}
		}

		[Fact]
		public void DecliningTheContinueEndsTheQuestOnTheMap()
		{
			using (Run run = AtBattle("6"))
			{
				Fight(run, State.BATTLE_LOSE);
				run.Frames(200);
				run.Do("tap NGButton");
				run.Frames(10);
				Assert.Contains("\"game_orver_flag\":\"1\"", Sent(run, "user_battle_contenue"));
				run.Do("call BattleGameOver.GameOverTelopAnimationEnd");
				run.Do("call BattleGameOver.GameOverAnimationEnd");
				run.FramesUntilScene("03_MainQuest");
				Assert.Equal(0, QuestDungeonView._nowStepBackup);
			}
		}

		[Fact]
		public void RetiringAsksFirstThenEndsTheQuestOnTheMap()
		{
			using (Run run = AtBattle("5"))
			{
				run.Do("tap RetireButton");
				Assert.Equal(new[] { "リタイヤしますか？\\nクエストで取得したものを失います" }, Labels(run, "2_PopUp2Choice/Background/Label"));
				run.Do("tap OKButton");
				Assert.Equal(BattleView.BATTLE_FINISH_ID.RETIRE, BattleView.Instance._battleFinishID);
				run.Do("call BattleGameOver.GameOverAnimationEnd");
				run.FramesUntilScene("03_MainQuest");
				Assert.Empty(run.Sent("user_battle_contenue"));
			}
		}

		/// <summary>A boss summoned from the raid screen with material (as RaidTests does), at its first command.</summary>
		static Run AtRaidBattle()
		{
			Run run = Run.AtMainQuest();
			TutorialSetBattleSeen();
			run.GoTo("09_RaidBoss");
			foreach (string step in new[] { "call RaidBossPanelAnimationManager.MoveOutNowComplete", "call RaidBossPanelAnimationManager.MoveInNowComplete", "tap raidbossgroup0",
				"call RaidBossPanelAnimationManager.MoveOutNowComplete", "call RaidBossPanelAnimationManager.MoveInNowComplete", "tap raidboss0", "call RaidBossButtonManager.DeckRightButton",
				"call RaidBossButtonManager.OpenGateReleasePopup", "call RaidBossButtonManager.GateReleaseByMaterial", "call RaidBossButtonManager.GateReleasePopupOKButton" })
			{
				run.Do(step);
				run.Frames(30);
			}
			run.FramesUntilScene("04_Battle", 2000);
			Until(run, State.PLAYER_COMMAND_SELECT);
			return run;
		}

		[Fact]
		public void RaidTurnsSyncWithTheServerAndShowTheBossHp()
		{
			using (Run run = AtRaidBattle())
			{
				Assert.Equal(new[] { "900 / 900", "0" }, Labels(run, "_RaidBossInfoPanel/_hplabel", "_RaidBossInfoPanel/_pointLabel"));
				run.Do("tap _ALLAttackButton");
				// Each fighter's attack clip ends with its animation event.
				for (int i = 0, waited = 0; i < 6000 && run.Sent("user_raid_end").Count == 0; i++)
				{
					run.Frames(1);
					waited = Sequence._state == State.BATTLE_RAID_PLAYER_TURN_WAIT ? waited + 1 : 0;
					if (waited == 30) Characters._ActionPriorityList[Sequence._NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<BattleRaidAttackCharaAnimationManager>().CommonAnimationEnd();
				}
				Assert.Contains("\"raid_id\":\"1\",\"battle_id\":\"1\",\"turn_id\":\"1\"", Sent(run, "user_raid_end"));
				run.Frames(30);
				Assert.NotEqual(new[] { "900 / 900", "0" }, Labels(run, "_RaidBossInfoPanel/_hplabel", "_RaidBossInfoPanel/_pointLabel"));
			}
		}

		[Fact]
		public void TheArenaBattlePlaysByItselfAndEndsWithItsResult()
		{
			using (Run run = Run.AtMainQuest())
			{
				TutorialSetBattleSeen();
				run.GoTo("12_BattleArena");
				run.Do("call TutorialArenaViewManager.NextStep");
				run.Do("tap BattleButton");
				run.FramesUntilScene("04_Battle", 2000);
				Assert.True(BattleView.Instance._fromAutoBattle);
				for (int i = 0; i < 6000 && run.Sent("user_event_quest_end").Count == 0; i++) run.Frames(1);
				Until(run, State.NOW_BATTLE_RESULT_SHOW);
				Assert.Contains("\"battle_status\":\"1\"", Sent(run, "user_event_quest_end"));
				Assert.Equal(new[] { "1280", "+30", "63%" }, Labels(run, "_battleResultView/_score", "_scoreAdd", "_battleRate"));
				run.Do("tap _score");
				run.FramesUntilScene("12_BattleArena", 2000);
			}
		}

		// ---- the battle's rules, on the characters as the battle set them up ----

		[Fact]
		public void DamageIsAttackLessDefenceWithBuffsButNeverBelowTheMinimumRate()
		{
			using (Run run = AtBattle("5"))
			{
				BattleCharacterBase archer = Characters._playerObjectList[1];
				GameObject monster = Characters._enemyObjectList[0].gameObject;
				// atk 300, def 200, min_damage_rate 1: the floor (300) is above (300 - 200) x 0.95..1.05.
				Assert.Equal(300f, archer.CalculateDamage(0, monster));
				BattleView.Instance._minDamageRate = 0.1f;
				Assert.InRange(archer.CalculateDamage(0, monster), 95f, 105f);
				archer._battleParameter._statusTurnCount["ATTACK_UP"] = 1;
				archer._battleParameter._statusTurnCount["ATTACK_UPPARAM"] = 50;
				Assert.InRange(archer.CalculateDamage(0, monster), 237.5f, 262.5f);
				archer._battleParameter._statusTurnCount["ATTACK_UP"] = 0;
				monster.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_DOWN"] = 2;
				monster.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_DOWNPARAM"] = 50;
				Assert.InRange(archer.CalculateDamage(0, monster), 190f, 210f);
				// Defence above attack leaves only the floor.
				monster.GetComponent<BattleCharacterBase>()._monsterInfo.def = "900";
				Assert.Equal(30f, archer.CalculateDamage(0, monster), 3);
			}
		}

		[Fact]
		public void HealIsHalfTheAttackScaledByLevelPlusTheSkillsParameter()
		{
			using (Run run = AtBattle("5"))
			{
				BattleCharacterBase archer = Characters._playerObjectList[1];
				Assert.Equal(1f, archer.CalculateHeal());
				archer._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.SKILL;
				// (300 x 0.5 x lv 10 / 100 + 1) x 0.9..1.1
				Assert.InRange(archer.CalculateHeal(), 14.4f, 17.6f);
				archer._battleParameter._statusTurnCount["ATTACK_UP"] = 1;
				archer._battleParameter._statusTurnCount["ATTACK_UPPARAM"] = 200;
				Assert.InRange(archer.CalculateHeal(), 27.9f, 34.1f);
			}
		}

		[Fact]
		public void StatusesTickAtTurnEndAndWearOffAndOnlySwoonOrParalysisDisablesAction()
		{
			using (Run run = AtBattle("5"))
			{
				BattleCharacterBase monster = Characters._enemyObjectList[0];
				// 5% of max hp 6000 a turn (the float product 299.99.. is cut to 299), for two turns.
				monster.StatusChange(1u, 2, 5);
				monster.TurnEndCheckStatus();
				Assert.Equal(6000 - 299, monster._battleParameter._hp);
				Assert.NotEqual(0u, monster._battleParameter._statusBit & 1u);
				monster.TurnEndCheckStatus();
				Assert.Equal(6000 - 598, monster._battleParameter._hp);
				Assert.Equal(0u, monster._battleParameter._statusBit & 1u);
				monster.TurnEndCheckStatus();
				Assert.Equal(6000 - 598, monster._battleParameter._hp);

				monster.StatusChange(32u, 1);
				Assert.True(monster._battleParameter._actionDisable);
				monster.StatusChange(64u, 1, 20);
				Assert.True(monster._battleParameter._actionDisable);
				Assert.Equal(96u, monster._battleParameter._statusBit & 96u);
				// A poison of 0% still takes 1.
				monster.StatusChange(1u, 1, 0);
				monster.TurnEndCheckStatus();
				Assert.Equal(6000 - 599, monster._battleParameter._hp);
			}
		}

		/// <summary>A member paralysed, then given an attack up, stays passed over; the command passes to the next member,
		/// whose command input opens.</summary>
		[Fact]
		public void AParalysedMemberIsPassedOverEvenAfterABuffAndTheNextMemberChoosesACommand()
		{
			using (Run run = AtBattle("5"))
			{
				BattleCharacterBase archer = Characters._playerObjectList[1];
				archer.StatusChange(32u, 2);
				archer.StatusChange(64u, 2, 20);
				Assert.True(archer._battleParameter._actionDisable);
				run.Do("tap _Attack");
				run.Do("tap enemy1");
				run.Do("tap _DesideAttackButton");
				run.Frames(5);
				Assert.Equal(BattleCharacterBase.BATTLE_SET_COMMAND.ACTION_DISABLE, archer._settedCommand);
				Assert.Equal(2, Sequence._SelectCharacterID);
				Assert.Equal(new[] { "コマンド選択" }, Labels(run, "Description/_description"));
			}
		}

		/// <summary>Another member's skill, figuring its damage with a unit's app effect, leaves the hero's chosen target
		/// (and the dummy list a skill's pick shares with it) as it was.</summary>
		[Fact]
		public void AnotherMembersSkillLeavesTheHerosChosenTarget()
		{
			using (Run run = AtBattle("6"))
			{
				BattleCharacterBase hero = Characters._playerObjectList[0];
				BattleCharacterPlayer archer = (BattleCharacterPlayer)Characters._playerObjectList[1];
				GameObject chosen = Characters._enemyObjectList[2].gameObject;
				hero._targetIndexes = hero._targetIndexesDummy = new List<GameObject> { chosen };
				archer._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.SKILL;
				archer._targetIndexes = new List<GameObject> { Characters._enemyObjectList[0].gameObject };
				archer.SetSkillDamageList();
				Assert.Equal(new[] { chosen }, hero._targetIndexes);
				Assert.Equal(new[] { chosen }, hero._targetIndexesDummy);
			}
		}

		/// <summary>Single-target skills limited by attribute or style: no match leaves no target (no throw), and a foe
		/// is looked for on the other side.</summary>
		[Fact]
		public void LimitedSingleTargetSkillsAimAtTheOtherSideAndMayFindNone()
		{
			using (Run run = AtBattle("6"))
			{
				BattleCharacterBase hero = Characters._playerObjectList[0], archer = Characters._playerObjectList[1], monster = Characters._enemyObjectList[0];
				// Attribute 9 for an ally: nobody has it.
				hero._targetIndexes = new List<GameObject> { monster.gameObject };
				hero.ThinkSkillTargetCases("1", "2", BATTLE_TARGET_TYPE.ALLIANCE, "9", "1");
				Assert.Empty(hero._targetIndexes);
				// Attribute and style (4), a foe: the hero's pick aims at a monster, the monster's at the archer (water, archer).
				hero._targetIndexesDummy = new List<GameObject> { archer.gameObject };
				hero.ThinkSkillTargetCasesForCommandDummy("4", "2", BATTLE_TARGET_TYPE.AGAINST, "22", "1");
				Assert.Equal(new[] { monster.gameObject }, hero._targetIndexesDummy);
				monster._targetIndexes = new List<GameObject> { Characters._enemyObjectList[1].gameObject };
				monster.ThinkSkillTargetCases("4", "2", BATTLE_TARGET_TYPE.AGAINST, "22", "1");
				Assert.Equal(new[] { archer.gameObject }, monster._targetIndexes);
			}
		}

		[Fact]
		public void SkillTargetsFollowRangeAndSideAndSkipTheFallenUnlessTheSkillRevives()
		{
			using (Run run = AtBattle("6"))
			{
				BattleCharacterBase archer = Characters._playerObjectList[1];
				List<BattleCharacterBase> enemies = Characters._enemyObjectList;
				enemies[0]._battleParameter._hp = 0;
				Func<string, string, string, List<GameObject>> targets = (range, side, effect) =>
				{
					archer._targetIndexesDummy = new List<GameObject> { enemies[1].gameObject };
					archer.ThinkSkillTargetCasesForCommandDummy("0", range, side, "1", effect);
					return archer._targetIndexesDummy;
				};
				Assert.Equal(new[] { archer.gameObject }, targets("1", BATTLE_TARGET_TYPE.AGAINST, "1"));
				Assert.Equal(new[] { enemies[1].gameObject }, targets("2", BATTLE_TARGET_TYPE.AGAINST, "1"));
				Assert.Equal(new[] { Characters._playerObjectList[0].gameObject }, targets("2", BATTLE_TARGET_TYPE.ALLIANCE, "1"));
				Assert.Equal(new[] { enemies[1].gameObject, enemies[2].gameObject }, targets("3", BATTLE_TARGET_TYPE.AGAINST, "1"));
				Assert.Equal(enemies.Select(e => e.gameObject), targets("3", BATTLE_TARGET_TYPE.AGAINST, "1005"));
			}
		}

		/// <summary>A start into the battle without quest data (a restarted app) stops at the popup that offers the start.</summary>
		[Fact]
		public void ABattleWithoutItsQuestDataStopsAtThePopup()
		{
			using (Run run = Run.AtMainQuest())
			{
				QuestDungeonApplication._localData = null;
				QuestDungeonViewManager.QuestDungeonLocalData = null;
				SceneManager.NextSceneRedirect("04_Battle");
				run.FramesUntilScene("04_Battle");
				run.Frames(30);
				Assert.Contains("データが取得できませんでした\\nスタート画面に戻ります", Labels(run, "1_PopUp1Choice/Background/Label"));
				Assert.DoesNotContain(run.Host.Reports, r => r.StartsWith("! BattleView"));
			}
		}

		/// <summary>A member's damage to an ally (a target without monster info) is figured against the ally's unit
		/// defence.</summary>
		[Fact]
		public void DamageToAnAllyIsAttackLessTheAllysDefence()
		{
			using (Run run = AtBattle("5"))
			{
				BattleCharacterBase archer = Characters._playerObjectList[1];
				GameObject mage = Characters._playerObjectList[2].gameObject;
				// atk 300, unit_def 200: (300 - 200) x 0.95..1.05, above the floor at min_damage_rate 0.1.
				BattleView.Instance._minDamageRate = 0.1f;
				Assert.InRange(archer.CalculateDamage(0, mage), 95f, 105f);
			}
		}

		/// <summary>A single-target skill limited by style (range type 2) keeps the ally chosen when its style fits, and
		/// replaces it when it does not; one limited by attribute and style (range type 4) keeps the one target chosen,
		/// ally or foe, as the only target. An all-targets skill of range type 4 that a unit aims at its foes or a monster
		/// at its allies takes each monster by its own attribute and type (the dragons: attribute 1, type 1), not by the
		/// party member at the same place.</summary>
		[Fact]
		public void StyleAndAttributeLimitedSkillsTakeTheTargetsThatFit()
		{
			using (Run run = AtBattle("6"))
			{
				BattleCharacterBase hero = Characters._playerObjectList[0], archer = Characters._playerObjectList[1], mage = Characters._playerObjectList[2], monster = Characters._enemyObjectList[2];
				Func<BattleCharacterBase, string, string, string, string, List<GameObject>> chosen = (pick, rangeType, side, org, effect) =>
				{
					hero._targetIndexesDummy = new List<GameObject> { pick.gameObject };
					hero.ThinkSkillTargetCasesForCommandDummy(rangeType, "2", side, org, effect);
					return hero._targetIndexesDummy;
				};
				Assert.Equal(new[] { archer.gameObject }, chosen(archer, "2", BATTLE_TARGET_TYPE.ALLIANCE, "2", "3001"));
				Assert.Equal(new[] { hero.gameObject }, chosen(mage, "2", BATTLE_TARGET_TYPE.ALLIANCE, "2", "3001"));
				Assert.Equal(new[] { mage.gameObject }, chosen(mage, "4", BATTLE_TARGET_TYPE.ALLIANCE, "33", "3001"));
				Assert.Equal(new[] { monster.gameObject }, chosen(monster, "4", BATTLE_TARGET_TYPE.AGAINST, "11", "1001"));

				IEnumerable<GameObject> dragons = Characters._enemyObjectList.Select(e => e.gameObject);
				Func<BattleCharacterBase, string, string, List<GameObject>> targets = (caster, side, org) =>
				{
					caster._targetIndexes = new List<GameObject>();
					caster.ThinkSkillTargetCases("4", "3", side, org, "1");
					return caster._targetIndexes;
				};
				Assert.Equal(dragons, targets(archer, BATTLE_TARGET_TYPE.AGAINST, "11"));
				Assert.Empty(targets(archer, BATTLE_TARGET_TYPE.AGAINST, "22"));
				Assert.Equal(dragons, targets(monster, BATTLE_TARGET_TYPE.ALLIANCE, "11"));
				Assert.Empty(targets(monster, BATTLE_TARGET_TYPE.ALLIANCE, "22"));
			}
		}

		/// <summary>A monster whose data has no sp spends sp (a skill of cost 0) without a throw and stays at 0.</summary>
		[Fact]
		public void AMonsterWithoutSpInItsDataCanSpendSp()
		{
			using (Run run = AtBattle("5"))
			{
				BattleCharacterBase monster = Characters._enemyObjectList[0];
				monster._monsterInfo.sp = null;
				monster.ParameterInit();
				monster.ChangeSp(0, false);
				Assert.Equal(0, monster._battleParameter._sp);
			}
		}

		/// <summary>The description bar's element icon is active and shows that sprite.</summary>
		static bool AttributeIconShown(Run run, string sprite) { return run.Screen.Split('\n').Any(l => l.StartsWith("sprite  " + sprite + "  ") && l.EndsWith("/_attributeObject")); }

		/// <summary>The description bar's element icon: a unit whose element has no icon (the hero, element 1), named
		/// after one that has, shows none.</summary>
		[Fact]
		public void AUnitWithoutAnElementIconShowsNoneAfterOneWithAnIcon()
		{
			using (Run run = AtBattle("5"))
			{
				BattleSequenceDescriptionManager.Instance.ShowTargetCharaName(Characters._playerObjectList[1]);
				Assert.True(AttributeIconShown(run, "fire"));
				BattleSequenceDescriptionManager.Instance.ShowTargetCharaName(Characters._playerObjectList[0]);
				Assert.Equal(new[] { "ユウキ" }, Labels(run, "Description/_description"));
				Assert.False(AttributeIconShown(run, "fire"));
			}
		}

		/// <summary>The raid boss (element 1, no icon) named after a fire unit shows no element icon.</summary>
		[Fact]
		public void ARaidBossWithoutAnElementIconShowsNoneAfterAUnitWithAnIcon()
		{
			using (Run run = AtRaidBattle())
			{
				BattleSequenceDescriptionManager.Instance.ShowTargetCharaName(Characters._playerObjectList[1]);
				Assert.True(AttributeIconShown(run, "fire"));
				BattleSequenceDescriptionManager.Instance.ShowTargetCharaName(Characters._enemyObjectList[0]);
				Assert.Equal(new[] { "スライム" }, Labels(run, "Description/_description"));
				Assert.False(AttributeIconShown(run, "fire"));
			}
		}
	}
}
