/*
 * Drives the home scene through the test host: each test starts at the main quest, moves to
 * 07_DomesticAffairs, taps objects or calls scene methods by name, and then checks screen labels,
 * active objects, host reports and the requests sent to the server. Most steps that close a pop-up
 * are followed by that view's CloseAnimationEnd, so the next open starts from a closed pop-up.
 * Some tests edit DomesticAffairsViewManager.DomesticAffairsLocalData before reopening a view, so
 * the view draws from the edited data rather than from a new fetch. Labels is imported from
 * ShopTests through the static using.
 */
using System.Linq;
using UnityEngine;
using ViewLogic;
using Xunit;
using static Game.Tests.ShopTests;

namespace Game.Tests
{
	/// <summary>The home (07_DomesticAffairs): its buildings, expeditions and quick completion. The home's buttons are
	/// DomesticAffairsButtonManager's methods (the scene's delegates, as the player's call does); a pop-up's close clip
	/// ends with its CloseAnimationEnd event, which the test calls as the clip would.</summary>
	public class DomesticAffairsTests
	{
		/// <summary>
		/// Builds a run at the main quest and moves it to the home. The 30 frames let the scene
		/// load and draw its labels before the first assertion; the caller owns the returned run
		/// and disposes it with using.
		/// </summary>
		static Run AtHome()
		{
			Run run = Run.AtMainQuest();
			run.GoTo("07_DomesticAffairs");
			run.Frames(30);
			return run;
		}

		static void Call(Run run, string method)
		{
			// A name with a dot is used as it is, and anything after a space is passed through
			// too. For example, "ViewLogic.DomesticAffairsViewManager.OnApplicationPause False" is
			// called as written, while "PiggyBankTap" becomes "call
			// ButtonManager.DomesticAffairsButtonManager.PiggyBankTap".
			// "DomesticAffairsJokePanelButton.CloseAnimationEnd" also has a dot, so it gets no
			// prefix. The three frames after each call let the view react before the next check.
			run.Do("call " + (method.Contains(".") ? method : "ButtonManager.DomesticAffairsButtonManager." + method));
			run.Frames(3);
		}

		/// <summary>
		/// Single throws when no label or more than one label matches the path end, so a duplicated
		/// or missing label fails the test here.
		/// </summary>
		static string Label(Run run, string pathEnd) { return Labels(run.Screen, pathEnd).Single(); }
		/// <summary>
		/// An object counts as active only when the host's Find returns it.
		/// </summary>
		static bool Active(Run run, string name) { return run.Host.Find(name) != null; }

		[Fact]
		public void HomeShowsTheBuildingsTimesAndHeaderAndResumeFetchesItAgain()
		{
			using (Run run = AtHome())
			{
				Assert.Equal(new[] { "00:45:00", "完了", "02:00:00" }, Labels(run.Screen, "_limitUpBookWaitTime", "_jewelryBoxWaitTime", "_houseIconWaitTime"));
				Assert.False(Active(run, "_piggyBankMessageIcon"));
				Assert.True(run.Host.Find("_jewelryBoxMessageIcon").GetComponent<JumpMotionIcon>()._moveFlag);
				Assert.Equal(new[] { "12", "ユウキ", "52000", "120" }, Labels(run.Screen, "_userLv", "_nickName", "_gold", "_orb"));
				Assert.Contains("cri play CueSheetBGM/bgm_90001", run.Host.Reports);

				// Sets the local gold to 0 and then resumes the app. The second user_grow and the
				// header's 52000 show that the data is fetched again and replaces the local edit.
				// The enabled camera shows that input is back after the refresh.
				DomesticAffairsViewManager.DomesticAffairsLocalData.user_info[0].gold = "0";
				Call(run, "ViewLogic.DomesticAffairsViewManager.OnApplicationPause False");
				run.Frames(10);
				Assert.Equal(2, run.Sent("user_grow").Count);
				Assert.Equal("52000", Label(run, "Header/_gold"));
				Assert.True(GameObject.Find("UI Root/Camera").GetComponent<UICamera>().enabled);
			}
		}

		[Fact]
		public void PiggyBankGivesItsGoldLevelsUpAndThenLacksGold()
		{
			using (Run run = AtHome())
			{
				// The pop-up needs 30000 to level up against 52000 held, so it offers "Lvアップ".
				Call(run, "PiggyBankTap");
				Assert.Equal(new[] { "貯金箱(Lv.3→Lv.4)", "1500", "30000", "52000", "Lvアップ" },
					Labels(run.Screen, "_TitleLabel", "_GetGoldLeftLabel", "_needGoldLabel", "_StockGoldLabel", "_LevelUpLabel"));

				run.Do("tap _ReceiveGoldButton");
				run.Frames(10);
				Assert.Contains("\"grow_id\":\"101\"", run.Sent("user_grow_gold")[0]);
				Assert.Contains(run.Host.Reports, r => r.EndsWith("movie/gold_get_pig.usm"));
				// The header reads 53500, which is 52000 plus the 1500 received, and the stock
				// left drops to 0.
				Assert.Equal(new[] { "53500", "0", "53500" }, Labels(run.Screen, "Header/_gold", "_GetGoldLeftLabel", "_StockGoldLabel"));
				Assert.True(Active(run, "_ReceiveHiddenGoldButton"));

				run.Do("tap _lvUpConfirmButton");
				Assert.True(Active(run, "_LvUpBG"));
				run.Do("tap _LevelUpSendAPIButton");
				run.Frames(10);
				Assert.Contains("\"grow_id\":\"101\"", run.Sent("user_grow_lv")[0]);
				Assert.Equal(new[] { "22000", "01:00:00" }, Labels(run.Screen, "Header/_gold", "_piggyBankWaitTime"));
				Call(run, "ViewLogic.DomesticAffairsPiggyBankView.CloseAnimationEnd");
				Assert.False(Active(run, "_PiggyBank"));

				// On reopening, the next level needs 45000 but only 22000 is held, so the label
				// reads GOLD不足 and the orb button appears.
				Call(run, "PiggyBankTap");
				Assert.Equal(new[] { "45000", "22000", "GOLD不足" }, Labels(run.Screen, "_needGoldLabel", "_StockGoldLabel", "_LevelUpLabel"));
				Assert.True(Active(run, "_PiggyBank/_UseOrbButton"));
				run.Do("tap CloseButton");
				Call(run, "ViewLogic.DomesticAffairsPiggyBankView.CloseAnimationEnd");
				Assert.False(Active(run, "_PiggyBank"));
			}
		}

		/// <summary>
		/// The parameters are the Tap method's prefix, the row's grow id, the list view's name, the
		/// confirm object, its expected title, the cancel method and the confirm view's name.
		/// </summary>
		[Theory]
		[InlineData("IntelligenceBook", "201", "IntelligenceBookView", "_IntelligenceBookConfirm", "攻撃の資料(Lv.2→Lv.3)", "IntelligenceBookLvConfirmCancelButton", "IntelligenceBookConfirmView")]
		[InlineData("StyleStrength", "401", "StyleStrengthView", "_domesticAffairsLv", "スタイルファイター(Lv.1→Lv.2)", "DomesticAffairsLvUpPopUPCancelButton", "StyleStrengthConfirmView")]
		[InlineData("DissMascot", "501", "DissMascotView", "_DissMascotConfirm", "スタイルディズ人形(Lv.1→Lv.2)", "DissMascotLvConfirmCancelButton", "DissMascotConfirmView")]
		public void BuildingOpensConfirmsCancelsAndLevelsUp(string building, string row, string list, string confirm, string title, string cancel, string confirmView)
		{
			using (Run run = AtHome())
			{
				for (int i = 0; i < 2; i++)
				{
					Call(run, building + "Tap");
					run.Do("tap " + row + "/_LvUpButton");
					// The list's close clip must end before its level-up button is gone and the
					// confirm's title can be read.
					Call(run, "ViewLogic.DomesticAffairs" + list + ".CloseAnimationEnd");
					Assert.False(Active(run, row + "/_LvUpButton"));
					Assert.Equal(title, Label(run, confirm + "/_titleLabel"));
					if (i == 1) break;
					Call(run, cancel);
					Call(run, "ViewLogic.DomesticAffairs" + confirmView + ".CloseAnimationEnd");
					Assert.False(Active(run, confirm));
				}
				run.Do("tap " + confirm + "/_LevelUpButton");
				run.Frames(10);
				Assert.Contains("\"grow_id\":\"" + row + "\"", run.Sent("user_grow_lv").Single());
				// These are the same header gold and piggy-bank wait time that the piggy bank's
				// own level-up shows.
				Assert.Equal(new[] { "22000", "01:00:00" }, Labels(run.Screen, "Header/_gold", "_piggyBankWaitTime"));
				Call(run, "ViewLogic.DomesticAffairs" + confirmView + ".CloseAnimationEnd");
				Assert.False(Active(run, confirm));
			}
		}

		[Fact]
		public void JewelryBoxShowsTheNextRateLevelsUpAndCloses()
		{
			using (Run run = AtHome())
			{
				Call(run, "JewelryBoxTap");
				// The pop-up shows the next level, Lv.5→Lv.6, with the base rate of 100 next to
				// the added rate of 112.
				Assert.Equal(new[] { "宝石箱", "(Lv.5→Lv.6)", "100", "112", "Lvアップ" },
					Labels(run.Screen, "_TitleLabel", "_LvUpLabel", "_BaseGoldLabel", "_AddGoldLabel", "_LevelUpLabel"));
				run.Do("tap _JewelryBox/_lvUpConfirmButton");
				run.Do("tap _JewelryBox/_LevelUpSendAPIButton");
				run.Frames(10);
				Assert.Contains("\"grow_id\":\"301\"", run.Sent("user_grow_lv").Single());
				Call(run, "ViewLogic.DomesticAffairsJewelryBoxView.CloseAnimationEnd");
				// Reopens the jewelry box after the level-up to check that CloseButton plus the
				// close clip's end hides it.
				Call(run, "JewelryBoxTap");
				run.Do("tap CloseButton");
				Call(run, "ViewLogic.DomesticAffairsJewelryBoxView.CloseAnimationEnd");
				Assert.False(Active(run, "_JewelryBox"));
			}
		}

		/// <summary>The expedition list, then the unit picker of an idle expedition (its pages, swipe, sort and
		/// filter, a held icon's detail in place of the picker and home until it closes) and the unit sent after the
		/// popup's OK.</summary>
		[Fact]
		public void ExpeditionPicksAUnitAndSendsIt()
		{
			using (Run run = AtHome())
			{
				Call(run, "ExpeditionPopupTap");
				// Of the three expeditions, one shows a running time of 02:00:00 and one is locked
				// until player level 30.
				Assert.Equal(new[] { "古代遺跡", "竜の谷", "近くの森" }, Labels(run.Screen, "_growName"));
				Assert.Equal(new[] { "02:00:00", "解放Lv30" }, Labels(run.Screen, "_ExpeditionTime/Label", "_prepareLabel"));
				run.Do("tap _prepareExpeditionButton");
				Call(run, "ViewLogic.DomesticAffairsExpeditionView.CloseAnimationEnd");
				// The picker opens on page 1 of 2 with twelve units on the first page.
				Assert.Equal(new[] { "近くの森", "1", "2" }, Labels(run.Screen, "_dissExpeditionPopUp/_titleLabel", "_nowPageNumber", "_maxPageNumber"));
				Assert.Equal(12, Labels(run.Screen, "_showLabel").Count);

				Call(run, "DissExpeditionNextPageButton");
				// Page 2 begins with rows 13 and 14; the right swipe then returns to page 1.
				Assert.Equal(new[] { "2", "32", "35" }, Labels(run.Screen, "_nowPageNumber", "13/_showLabel", "14/_showLabel"));
				run.Do("swipe _dissExpeditionPopUp Right");
				Assert.Equal("1", Label(run, "_nowPageNumber"));

				// While a held icon's detail is open, the picker, home, header and footer are all
				// inactive, and closing the detail brings each of them back.
				string[] home = { "_dissExpeditionPopUp", "UI Root/DomesticAffairsHome", "UI Root/Header", "UI Root/Footer" };
				run.Do("longpress _dissExpeditionPopUp/1");
				Assert.Equal("剣士アレン", Label(run, "_CharacterDetail/_unitName"));
				Assert.DoesNotContain(home, name => Active(run, name));
				run.Do("call ViewLogic.CharacterDetail.Close");
				// Closing the detail must leave no host report that starts with "! ".
				Assert.DoesNotContain(run.Host.Reports, r => r.StartsWith("! "));
				Assert.False(Active(run, "_CharacterDetail"));
				Assert.All(home, name => Assert.True(Active(run, name)));

				Call(run, "DissExpeditionSortButton");
				Call(run, "AttackButton");
				Call(run, "DescendingOrderButton");
				Call(run, "SortChangeButton");
				// Sorting by attack in descending order puts 350, 335 and 320 first.
				Assert.Equal(new[] { "350", "335", "320" }, Labels(run.Screen, "_showLabel").Take(3));
				Call(run, "DissExpeditionSortButton");
				run.Do("tap _filterButtons/Fire");
				Call(run, "SortChangeButton");
				Assert.Equal(new[] { "1", "1" }, Labels(run.Screen, "_nowPageNumber", "_maxPageNumber"));
				// The Fire filter fits on one page, and 335 drops out of the top three.
				Assert.Equal(new[] { "350", "320", "305" }, Labels(run.Screen, "_showLabel").Take(3));

				run.Do("tap _dissExpeditionPopUp/3");
				run.Do("tap _CheckButton");
				Assert.Equal("デッキに入れることが出来なくなりますがよろしいですか？", Label(run, "Background/Label"));
				run.Do("tap OKButton");
				run.Frames(10);
				Assert.Contains("\"grow_id\":\"601\",\"unit_id\":\"3\"", run.Sent("user_grow_quest").Single());
				Call(run, "ViewLogic.DomesticAffairsDissExpeditionView.CloseAnimationEnd");
				Assert.False(Active(run, "_dissExpeditionPopUp"));
				// After the send and the close clip, the local data's third entry in group 5 holds
				// unit 3.
				Assert.Equal("3", DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list[5].grow_list[2].unit_id);
			}
		}

		[Fact]
		public void ExpeditionToAUnitAlreadyAwayIsRefusedAndNothingChanges()
		{
			using (Run run = AtHome())
			{
				Call(run, "ExpeditionPopupTap");
				run.Do("tap _prepareExpeditionButton");
				Call(run, "ViewLogic.DomesticAffairsExpeditionView.CloseAnimationEnd");
				run.Do("tap _dissExpeditionPopUp/2");
				run.Do("tap _CheckButton");
				run.Do("tap OKButton");
				run.Frames(10);
				// The request for unit 2 is still sent once; then the entry's return_time_name
				// stays empty and the camera is re-enabled.
				Assert.Contains("\"unit_id\":\"2\"", run.Sent("user_grow_quest").Single());
				Assert.Equal("", DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list[5].grow_list[2].return_time_name);
				Assert.True(GameObject.Find("UI Root/Camera").GetComponent<UICamera>().enabled);
				Call(run, "ViewLogic.DomesticAffairsDissExpeditionView.CloseAnimationEnd");
				Call(run, "ExpeditionPopupTap");
				// The reopened list still shows only the one running time, so the refused send
				// started no new expedition.
				Assert.Equal(new[] { "02:00:00" }, Labels(run.Screen, "_ExpeditionTime/Label"));
			}
		}

		[Fact]
		public void FinishNowWithOrbsCompletesABuildingAndBringsAnExpeditionBack()
		{
			using (Run run = AtHome())
			{
				Call(run, "IntelligenceBookTap");
				run.Do("tap 202/_useOrbButton");
				Assert.Equal(new[] { "レベルアップ確認", "オーブ5個でレベルアップを行いますか?\\n\\n(所持オーブ:120個)" }, Labels(run.Screen, "TitleLabel", "Background/Label"));
				// Before OK, the static _growID already holds the row that the orb completion will
				// send.
				Assert.Equal("202", ButtonManager.DomesticAffairsQuickIntelligenceBookCompleteSendAPIButton._growID);
				run.Do("tap OKButton");
				run.Frames(10);
				Assert.Contains("\"grow_id\":\"202\"", run.Sent("user_grow_complete").Single());
				// The orbs drop from 120 to 115, matching the five in the message; the row reads
				// Lv.2 and its wait time reads 完了.
				Assert.Equal(new[] { "115", "完了", "Lv.2" }, Labels(run.Screen, "Header/_orb", "_limitUpBookWaitTime", "202/_charaLV"));
				Call(run, "IntelligenceBookCancelButton");
				Call(run, "ViewLogic.DomesticAffairsIntelligenceBookView.CloseAnimationEnd");

				Call(run, "ExpeditionPopupTap");
				run.Do("tap _QuickCompleteExpeditionButton");
				Assert.Equal(new[] { "遠征完了確認", "オーブ8個ですぐに遠征から帰還させますか?\\n\\n(所持オーブ：115個)" }, Labels(run.Screen, "TitleLabel", "Background/Label"));
				// As with the building, the quick-return button stores the expedition's grow id,
				// 602, in the static _growID before OK.
				Assert.Equal("602", ButtonManager.DomesticAffairsQuickQuestCompleteSendAPIButton._growID);
				run.Do("tap OKButton");
				run.Frames(10);
				Assert.Contains("\"grow_id\":\"602\"", run.Sent("user_grow_quest_complete").Single());
				Assert.Equal("112", Label(run, "Header/_orb"));
				// Once the expedition is back, no running time label is left.
				Assert.Empty(Labels(run.Screen, "_ExpeditionTime/Label"));
			}
		}

		[Fact]
		public void AdButtonJokePanelAndAHomeCharacterAnswerATap()
		{
			using (Run run = AtHome())
			{
				Assert.True(Active(run, "_unityAd"));
				Call(run, "RemoteControllerTap");
				// With the loaded data, the remote control starts a rewarded ad.
				Assert.Contains("Unity Ads: rewarded ad started", run.Host.Reports);
				// When apply is set to "0", the same tap plays a character voice instead of
				// starting an ad.
				DomesticAffairsViewManager.DomesticAffairsLocalData.apply = "0";
				Call(run, "RemoteControllerTap");
				Assert.Contains("cri play CueSheetSoundEffect/cv_av_1100010_806", run.Host.Reports);

				// The first tap opens the joke panel's label and navi sprite; the second tap
				// starts the close, and the clip's end hides the panel.
				run.Do("tap _jokePanel");
				Assert.True(Active(run, "_jokePanel/_label"));
				Assert.Contains("sprite  riri_navi_05  UI Root/DomesticAffairsHome/_jokePanel/_lili", run.Screen);
				run.Do("tap _jokePanel");
				Call(run, "DomesticAffairsJokePanelButton.CloseAnimationEnd");
				Assert.False(Active(run, "_jokePanel"));

				// The voice cue sheet is named after the character's movie object, read from its
				// DomesticAffairsCharaControl.
				GameObject chara = run.Host.Find("usmChara0").GetComponent<DomesticAffairsCharaControl>()._controlUsm;
				run.Do("tap usmChara0/" + chara.name);
				Assert.Contains("cri play CueSheetUnitVoice_" + chara.name + "/5", run.Host.Reports);
				// After 15 frames, a second tap on the same character plays voice 6 instead of
				// voice 5.
				run.Frames(15);
				run.Do("tap usmChara0/" + chara.name);
				Assert.Contains("cri play CueSheetUnitVoice_" + chara.name + "/6", run.Host.Reports);
			}
		}

		/// <summary>A level-up needs the gold it costs (equal is enough), the player level the row opens at, and no
		/// other row of the building under way; at the top level the button cannot be pressed.</summary>
		[Fact]
		public void LevelUpNeedsItsGoldItsOpenLevelAndOneBuildAtATime()
		{
			using (Run run = AtHome())
			{
				Api.DomesticAffairsEntity.DomesticAffairs data = DomesticAffairsViewManager.DomesticAffairsLocalData;
				// Gold of exactly 30000 is enough for the 30000 level-up, and 29999 is not.
				foreach (string gold in new[] { "30000", "29999" })
				{
					data.user_info[0].gold = gold;
					Call(run, "PiggyBankTap");
					Assert.Equal(gold == "30000" ? "Lvアップ" : "GOLD不足", Label(run, "_PiggyBank/_LevelUpLabel"));
					Call(run, "ViewLogic.DomesticAffairsPiggyBankView.CloseAnimationEnd");
				}
				// When max_lv_flag is set, the title ends in Lv.MAX and the confirm button's
				// collider is disabled, so it cannot be pressed.
				data.grow_group_list[0].grow_list[0].max_lv_flag = "1";
				Call(run, "PiggyBankTap");
				Assert.EndsWith("Lv.MAX", Label(run, "_PiggyBank/_TitleLabel"));
				Assert.False(run.Host.Find("_lvUpConfirmButton").GetComponent<BoxCollider2D>().enabled);

				Call(run, "IntelligenceBookTap");
				// With row 202 under construction, row 201 shows its hidden button, 202 offers
				// only the orb completion, and 203 waits for player level 20.
				Assert.True(Active(run, "201/_LvUpButtonHidden"));
				Assert.True(Active(run, "202/_useOrbButton"));
				Assert.False(Active(run, "202/_LvUpButton"));
				Assert.Equal("解放Lv20", Label(run, "203/_LvUpLabel"));
				Call(run, "IntelligenceBookCancelButton");
				Call(run, "ViewLogic.DomesticAffairsIntelligenceBookView.CloseAnimationEnd");
				// The test raises the player to level 20, clears build_flag on group 1's second
				// entry and sets max_lv_flag on its first. After that the rows read LvMax, Lvアップ,
				// Lvアップ, and only the maxed row keeps its hidden button.
				data.user_info[0].lv = "20";
				data.grow_group_list[1].grow_list[1].build_flag = "0";
				data.grow_group_list[1].grow_list[0].max_lv_flag = "1";
				Call(run, "IntelligenceBookTap");
				Assert.Equal(new[] { "LvMax", "Lvアップ", "Lvアップ" }, Labels(run.Screen, "_LvUpLabel"));
				Assert.True(Active(run, "201/_LvUpButtonHidden"));
				Assert.False(Active(run, "203/_LvUpButtonHidden"));

				Call(run, "IntelligenceBookCancelButton");
				Call(run, "ViewLogic.DomesticAffairsIntelligenceBookView.CloseAnimationEnd");
				Call(run, "StyleStrengthTap");
				// A row with three parameters fills the left, center and right slots in that
				// order.
				Assert.Equal(new[] { "HP", "5%", "攻撃", "3%", "防御", "2%" }, Labels(run.Screen, "401/_paramTitleLeft", "401/_paramAddLeft",
					"401/_paramTitleCenter", "401/_paramAddCenter", "401/_paramTitleRight", "401/_paramAddRight"));
			}
		}

		/// <summary>A list opened again reuses its rows: each shows its row as the data now has it.</summary>
		[Fact]
		public void ReopenedListsShowTheRowsAsTheyAreNow()
		{
			using (Run run = AtHome())
			{
				Api.DomesticAffairsEntity.DomesticAffairs data = DomesticAffairsViewManager.DomesticAffairsLocalData;
				Call(run, "DissMascotTap");
				Call(run, "DissMascotCancelButton");
				Call(run, "ViewLogic.DomesticAffairsDissMascotView.CloseAnimationEnd");
				// Reversing the mascot's parameter list in the local data must reorder the reused
				// row. Six paths return only four labels, so the right slot shows nothing for a
				// two-entry list.
				data.grow_group_list[4].grow_list[0].param_list.Reverse();
				Call(run, "DissMascotTap");
				Assert.Equal(new[] { "攻撃", "2%", "HP", "2%" }, Labels(run.Screen, "501/_paramTitleLeft", "501/_paramAddLeft",
					"501/_paramTitleCenter", "501/_paramAddCenter", "501/_paramTitleRight", "501/_paramAddRight"));

				Call(run, "ExpeditionPopupTap");
				Call(run, "ExpeditionPopUpCancelButton");
				Call(run, "ViewLogic.DomesticAffairsExpeditionView.CloseAnimationEnd");
				// With the player at level 30, the reopened list drops the lock label and its
				// hidden prepare button.
				data.user_info[0].lv = "30";
				Call(run, "ExpeditionPopupTap");
				Assert.DoesNotContain("解放Lv30", Labels(run.Screen, "_prepareLabel"));
				Assert.False(Active(run, "_prepareExpButtonHidden"));
			}
		}

		/// <summary>The home's characters walk again once the intelligence book is closed, and the piggy bank's
		/// movie plays again once the gold-get movie has ended.</summary>
		[Fact]
		public void CharactersAndThePiggyBankMovieComeBackAfterAPopUp()
		{
			using (Run run = AtHome())
			{
				Call(run, "IntelligenceBookTap");
				// The home's characters are gone while the intelligence book is open, and they
				// return only after the close and a resume.
				Assert.Null(run.Host.Find("usmChara0"));
				Call(run, "IntelligenceBookCancelButton");
				Call(run, "ViewLogic.DomesticAffairsIntelligenceBookView.CloseAnimationEnd");
				Call(run, "ViewLogic.DomesticAffairsViewManager.OnApplicationPause False");
				run.Frames(10);
				Assert.NotNull(run.Host.Find("usmChara0"));

				Call(run, "PiggyBankTap");
				run.Do("tap _ReceiveGoldButton");
				// The test waits for the gold-get movie to be reported and then runs 150 more
				// frames, so the movie has ended before the pop-up closes.
				run.FramesUntilReport("movie/gold_get_pig.usm");
				run.Frames(150);
				run.Do("tap CloseButton");
				Call(run, "ViewLogic.DomesticAffairsPiggyBankView.CloseAnimationEnd");
				int played = run.Host.Reports.Count(r => r.EndsWith("movie/gold_pig.usm"));
				Call(run, "ViewLogic.DomesticAffairsViewManager.OnApplicationPause False");
				run.Frames(30);
				// The resume starts the piggy bank's idle movie exactly one more time.
				Assert.Equal(played + 1, run.Host.Reports.Count(r => r.EndsWith("movie/gold_pig.usm")));
			}
		}

		/// <summary>The picker shows twelve units a page (13 need two pages), a filter change goes back to the first
		/// page, and a filter that leaves no unit shows page 0 of 0.</summary>
		[Fact]
		public void UnitPagesHoldTwelveAndAFilterStartsAtTheFirst()
		{
			using (Run run = AtHome())
			{
				Call(run, "ExpeditionPopupTap");
				run.Do("tap _prepareExpeditionButton");
				Call(run, "ViewLogic.DomesticAffairsExpeditionView.CloseAnimationEnd");
				Call(run, "DissExpeditionNextPageButton");
				Call(run, "DissExpeditionSortButton");
				run.Do("tap _filterButtons/Fire");
				Call(run, "SortChangeButton");
				// After a move to page 2, the Fire filter starts again at page 1 of 1.
				Assert.Equal(new[] { "1", "1" }, Labels(run.Screen, "_nowPageNumber", "_maxPageNumber"));

				System.Collections.Generic.List<Api.UnitInfoEntity.UnitInfo> units = DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list;
				DomesticAffairsDissExpeditionView._iconFilter = 0;
				// The test sets _iconFilter to 0 and removes entries from the shared unit list.
				// Removing index 13 leaves 13 units and two pages; removing index 12 leaves twelve
				// units, so the next-page button stays on 1 of 1.
				units.RemoveAt(13);
				Call(run, "SortChangeButton");
				Assert.Equal(new[] { "1", "2" }, Labels(run.Screen, "_nowPageNumber", "_maxPageNumber"));
				units.RemoveAt(12);
				Call(run, "SortChangeButton");
				Call(run, "DissExpeditionNextPageButton");
				Assert.Equal(new[] { "1", "1" }, Labels(run.Screen, "_nowPageNumber", "_maxPageNumber"));
				Assert.Equal(12, Labels(run.Screen, "_showLabel").Count);

				// A filter that matches no unit shows page 0 of 0 and no unit labels.
				DomesticAffairsDissExpeditionView._iconFilter = 63;
				Call(run, "SortChangeButton");
				Assert.Equal(new[] { "0", "0" }, Labels(run.Screen, "_nowPageNumber", "_maxPageNumber"));
				Assert.Empty(Labels(run.Screen, "_showLabel"));
			}
		}
	}
}
