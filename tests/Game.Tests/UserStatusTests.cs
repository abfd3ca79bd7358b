/*
 * Tests that drive the 05_UserStatus scene through a Run harness, each inside a using block so its
 * Run is disposed. Each test reaches the scene from the main quest and sends commands as strings:
 * "call" names a method, "tap" and "longpress" name an object path. Between steps it advances
 * frames. It then checks label text, the request bodies recorded under a request name by run.Sent,
 * and the host's Reports strings. The helpers below build those paths and read back labels, popup
 * messages and child order.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>05_UserStatus: the hero, decks and parties, unit detail, skills, accessories, character detail.</summary>
	public class UserStatusTests
	{
		/// <summary>
		/// Prefix for "call" commands; the trailing dot lets a button method name be appended
		/// directly, as in Manager + "ArcherIconButton".
		/// </summary>
		const string Manager = "call ButtonManager.UserStatusButtonManager.";
		const string Decks = "call ViewLogic.DissDeckListView.";

		/// <summary>
		/// Starts from the main quest, moves to the user status scene and runs five frames so its
		/// labels are filled before the first read. The caller owns the returned Run and must
		/// dispose it.
		/// </summary>
		static Run AtUserStatus()
		{
			Run run = Run.AtMainQuest();
			run.GoTo("05_UserStatus");
			run.Frames(5);
			return run;
		}

		/// <summary>
		/// Reads the UILabel text of the object at the given path.
		/// </summary>
		static string Text(Run run, string path) { return run.Host.Find(path).GetComponent<UILabel>().text; }

		/// <summary>A tap on an icon that acts in its Update once the finger has lifted.</summary>
		static void TapIcon(Run run, string path) { run.Do("tap " + path); run.Frames(2); }

		/// <summary>
		/// Reads a popup's message from its Background/Label child; the tests pass "1_PopUp1Choice"
		/// or "2_PopUp2Choice" as the popup object.
		/// </summary>
		static string Popup(Run run, string choice) { return Text(run, choice + "/Background/Label"); }

		static string[] Children(Run run, string path)
		{
			// Enumerating a Transform yields its direct children in hierarchy order, so the names
			// come back in display order and can be compared against an expected sort.
			return run.Host.Find(path).transform.Cast<Transform>().Select(t => t.name).ToArray();
		}

		[Fact]
		public void HeroShowsStatsSwitchesStyleAndLevelsItUp()
		{
			using (Run run = AtUserStatus())
			{
				Assert.Equal("1200", Text(run, "_userStatusView/_hp"));
				Assert.Equal("ファイター", Text(run, "_userStatusView/_styleSkillTitle"));
				run.Do(Manager + "ArcherIconButton");
				Assert.Equal("アーチャー", Text(run, "_userStatusView/_styleSkillTitle"));
				run.Do(Manager + "FighterIconButton");
				run.Do(Manager + "HeroStyleLvUpButton");
				// The confirm view shows the next style level, 13. The level label then changes to
				// 13 after the level-up, so the fighter style starts at 12.
				Assert.Equal("13", Text(run, "_heroSkillLvUpConfirm/_nextStyleLv"));
				run.Do(Manager + "HeroStyleLvUpFixButton");
				// 150 frames give the request and the level-up movie time to finish before the
				// labels are read.
				run.Frames(150);
				// The fighter style goes to the server as style type 1.
				Assert.Contains("\"style_type_id\":\"1\"", run.Sent("user_style_lv")[0]);
				Assert.Contains(run.Host.Reports, r => r.EndsWith("movie/CommonLevelUp.usm"));
				Assert.Equal("13", Text(run, "_userStatusView/_styleLv"));
				Assert.Equal("51000", Text(run, "Header/_gold"));
			}
		}

		[Fact]
		public void TheHeroOpensInTheStyleOfTheFirstUnit()
		{
			using (Run run = AtUserStatus())
			{
				// Switching the first unit's style in local data and reloading the scene shows
				// which style the hero opens in, and that it is stored under the
				// "mainCharacterStyle" key.
				ViewLogic.UserStatusViewManager.UserStatusLocalData.unit_list[0].unit_style_type_id = "2";
				SceneManager.NextSceneRedirect("05_UserStatus");
				run.Frames(5);
				Assert.Equal("アーチャー", Text(run, "_userStatusView/_styleSkillTitle"));
				Assert.Equal("2", Extention.CommonPlayerPrefs.CommonGetString("mainCharacterStyle"));
			}
		}

		[Fact]
		public void DecksPageRecommendAndEditAParty()
		{
			using (Run run = AtUserStatus())
			{
				// The first deck costs 27 of 40. RightButton moves to the next deck at 30, and
				// LeftButton comes back.
				Assert.Equal("Cost 27/40", Text(run, "_deckList/_deckCost"));
				run.Do(Decks + "RightButton");
				Assert.Equal("Cost 30/40", Text(run, "_deckList/_deckCost"));
				run.Do(Decks + "LeftButton");

				// Excluding all three styles leaves no unit to recommend.
				run.Do(Decks + "RecommendDeckSetConfirm");
				// Each tap toggles one style filter, so after this loop all three are excluded.
				foreach (string style in new[] { "Fighter", "Archer", "Magician" }) run.Do("tap Filters/" + style);
				run.Do(Decks + "RecommendDeckSetDeside");
				Assert.Equal("その条件のおすすめできるディズは存在しません", Popup(run, "1_PopUp1Choice"));
				// The same three taps switch the filters back on before sorting.
				foreach (string style in new[] { "Fighter", "Archer", "Magician" }) run.Do("tap Filters/" + style);
				// By level, lowest first: the grow-quest unit is skipped, the next three fit the cost.
				run.Do("tap _sortOrderParty/Sorts/0");
				run.Do("tap AscDesc/Asc");
				run.Do(Decks + "RecommendDeckSetDeside");
				run.Do("tap 2_PopUp2Choice/OKButton");
				run.Frames(30);
				// The recommended party goes out as units 1, 3 and 2 in the left, center and right
				// slots.
				Assert.Contains("\"left_unit_id\":\"1\",\"center_unit_id\":\"3\",\"right_unit_id\":\"2\"", run.Sent("user_party_change")[0]);
				Assert.Equal("おすすめデッキに編成しました", Popup(run, "1_PopUp1Choice"));
				run.Do(Decks + "RecommendDeckChangeFix");

				run.Do(Manager + "DeckEditOpenButton");
				// Tapping party slots 2 and 3 takes those units out, leaving unit 1 at a cost of
				// 8.
				run.Do("tap _partyChangeView/2");
				run.Do("tap _partyChangeView/3");
				Assert.Equal("Cost 8/40", Text(run, "_partyChangeView/_cost"));
				// Adding unit 4 raises the cost from 8 to 38, so that unit costs 30.
				TapIcon(run, "_unitScrolList/4");
				Assert.Equal("Cost 38/40", Text(run, "_partyChangeView/_cost"));
				run.Do(Manager + "PartyDeckConfirmButton");
				run.Frames(30);
				// This is the second party request of the test. Unit 4 lands in the center slot
				// and the empty right slot is sent as "".
				Assert.Contains("\"deck_id\":\"1\",\"left_unit_id\":\"1\",\"center_unit_id\":\"4\",\"right_unit_id\":\"\"", run.Sent("user_party_change")[1]);
				Assert.Equal("デッキを編成しました", Popup(run, "1_PopUp1Choice"));
			}
		}

		[Fact]
		public void APartyIsSentOnlyWithUnitsAndWithinItsCost()
		{
			using (Run run = AtUserStatus())
			{
				run.Do(Manager + "DeckEditOpenButton");
				// Emptying all three slots makes the confirm show a popup instead of sending.
				// HttpRequestNgButton then dismisses it.
				foreach (string unit in new[] { "1", "2", "3" }) run.Do("tap _partyChangeView/" + unit);
				run.Do(Manager + "PartyDeckConfirmButton");
				Assert.Equal("デッキにディズがセットされていません", Popup(run, "1_PopUp1Choice"));
				run.Do("call ButtonManager.UserStatusButtonManager.HttpRequestNgButton");

				// Units 4, 2 and 1 together cost 48, which is over the limit of 40. The second
				// confirm is refused locally as well.
				foreach (string unit in new[] { "4", "2", "1" }) TapIcon(run, "_unitScrolList/" + unit);
				Assert.Equal("Cost 48/40", Text(run, "_partyChangeView/_cost"));
				run.Do(Manager + "PartyDeckConfirmButton");
				Assert.Equal("デッキコストが不足しています", Popup(run, "1_PopUp1Choice"));
				run.Do("call ButtonManager.UserStatusButtonManager.HttpRequestNgButton");
				// Neither refusal sent a party request.
				Assert.Empty(run.Sent("user_party_change"));

				// A cost equal to the limit passes.
				run.Do("tap _partyChangeView/1");
				Assert.Equal("Cost 40/40", Text(run, "_partyChangeView/_cost"));
				run.Do(Manager + "PartyDeckConfirmButton");
				run.Frames(30);
				// Exactly one request, the one sent at the limit.
				Assert.Single(run.Sent("user_party_change"));
			}
		}

		[Fact]
		public void AUnitIconAddsTheUnitOnAQuickTapAndShowsItOnALongPress()
		{
			using (Run run = AtUserStatus())
			{
				run.Do(Manager + "DeckEditOpenButton");
				run.Do("tap _partyChangeView/2");
				run.Do("tap _partyChangeView/3");
				// A finger down for two frames.
				run.Do("call _unitScrolList/4:PartyUnitIconPanelView.OnPress True");
				run.Frames(2);
				run.Do("call _unitScrolList/4:PartyUnitIconPanelView.OnPress False");
				run.Frames(2);
				Assert.Equal("Cost 38/40", Text(run, "_partyChangeView/_cost"));

				// A long press opens the character detail instead of adding the unit. The cost
				// still reads 38 after Close.
				run.Do("longpress _unitScrolList/2");
				Assert.Equal("弓使いリナ", Text(run, "_charactarDetail/_unitName"));
				run.Do("call ViewLogic.CharacterDetail.Close");
				Assert.Equal("Cost 38/40", Text(run, "_partyChangeView/_cost"));
			}
		}

		[Fact]
		public void UnitDetailChangesWeaponAndArtworkAndShowsAuraAndWeapon()
		{
			using (Run run = AtUserStatus())
			{
				// Opens the unit detail of the first unit in the first row.
				run.Do("tap _parentObj/1/1");
				Assert.Equal("スラッシュ", Text(run, "_unitInfoPanel/_activeSkillName"));
				// Weapon 1 is already equipped, so a one-button popup appears and SameEquippedOk
				// dismisses it.
				TapIcon(run, "_weaponScrolList/1");
				run.Do(Manager + "UnitToWeaponSetButton");
				Assert.Equal("装備中の武器です", Popup(run, "1_PopUp1Choice"));
				run.Do(Manager + "SameEquippedOk");
				// Weapon 5 is held by another unit, so a two-button popup asks first. NG cancels,
				// and no weapon request is sent.
				TapIcon(run, "_weaponScrolList/5");
				run.Do(Manager + "UnitToWeaponSetButton");
				Assert.StartsWith("重騎士ガルドが\n装備しています", Popup(run, "2_PopUp2Choice"));
				run.Do("tap 2_PopUp2Choice/NGButton");
				Assert.Empty(run.Sent("user_weapon_change"));
				TapIcon(run, "_weaponScrolList/4");
				run.Do(Manager + "UnitToWeaponSetButton");
				run.Frames(30);
				// Weapon 4 is sent together with the unit id and the scene name.
				Assert.Contains("\"unit_id\":\"1\",\"weapon_id\":\"4\",\"scene_name\":\"05_UserStatus\"", run.Sent("user_weapon_change")[0]);
				Assert.Equal("装備を変更しました", Popup(run, "1_PopUp1Choice"));
				run.Do(Manager + "IsUnitToWeaponChangeHttpOkButton");

				run.Do(Manager + "UnitImageTypeSettingButton");
				run.Frames(30);
				Assert.Contains("\"image_type_id\":\"2\"", run.Sent("user_unit_image_setting")[0]);
				run.Do(Manager + "IsUnitToWeaponChangeHttpOkButton");

				run.Do(Manager + "AuraDetailOpenView");
				// Aura level 1 shows 2.0%, and one level-up shows 4.0% at level 2.
				Assert.Equal("2.0%", Text(run, "_auraDetail/_effect_param"));
				run.Do("call ViewLogic.UnitAuraDetailView.LvUpButton");
				Assert.Equal("2", Text(run, "_auraDetail/_auraLv"));
				Assert.Equal("4.0%", Text(run, "_auraDetail/_effect_param"));
				run.Do(Manager + "AuraDetailCloseButton");

				run.Do(Manager + "WeaponDetailOpenHeaderButton");
				Assert.Equal("ロングソード", Text(run, "_weaponDescription/_weaponName"));
			}
		}

		/// <summary>A weapon change, a style level-up, an artwork change and a deck change (recommended or set by hand)
		/// that the server refuses show its message, and OK gives the screen back.</summary>
		[Fact]
		public void ChangesTheServerRefusesShowItsMessageAndGiveTheScreenBack()
		{
			using (Run run = AtUserStatus())
			{
				// Shared check for a refused change: it waits 30 frames for the response, checks
				// the popup message and taps OK to close it.
				Action<string> refused = message =>
				{
					run.Frames(30);
					Assert.Equal(message, Popup(run, "1_PopUp1Choice"));
					run.Do("tap 1_PopUp1Choice/OKButton");
				};
				run.Do("tap _parentObj/1/1");
				// Here OK is chosen on the two-button popup for weapon 5, so the request goes out
				// and the server refuses it.
				TapIcon(run, "_weaponScrolList/5");
				run.Do(Manager + "UnitToWeaponSetButton");
				run.Do("tap 2_PopUp2Choice/OKButton");
				refused("この武器は装備できません");
				run.Do(Manager + "UnitDetailBackButton");

				run.Do("tap _parentObj/1/2");
				run.Do(Manager + "UnitImageTypeSettingButton");
				refused("このディズの表示は変更できません");
				run.Do(Manager + "UnitDetailBackButton");

				run.Do(Manager + "MagichianIconButton");
				run.Do(Manager + "HeroStyleLvUpButton");
				run.Do(Manager + "HeroStyleLvUpFixButton");
				refused("スタイルレベルが最大です");
				// A refused level-up plays no level-up movie. It leaves the UI camera enabled so
				// input works again, and the style level stays at 12.
				Assert.DoesNotContain(run.Host.Reports, r => r.EndsWith("movie/CommonLevelUp.usm"));
				Assert.True(run.Host.Find("UI Root/Camera").GetComponent<UICamera>().enabled);
				Assert.Equal("12", Text(run, "_userStatusView/_styleLv"));

				// Deck 4 the server refuses, from the recommendation and from the party setting.
				for (int i = 0; i < 3; i++) run.Do(Decks + "RightButton");
				run.Do(Decks + "RecommendDeckSetConfirm");
				run.Do(Decks + "RecommendDeckSetDeside");
				run.Do("tap 2_PopUp2Choice/OKButton");
				refused("このデッキは編成できません");
				run.Do(Manager + "DeckEditOpenButton");
				TapIcon(run, "_unitScrolList/1");
				run.Do(Manager + "PartyDeckConfirmButton");
				refused("このデッキは編成できません");
				Assert.True(run.Host.Find("UI Root/Camera").GetComponent<UICamera>().enabled);
				// After the second refusal the party edit stays open, still showing its cost of 8.
				Assert.Equal("Cost 8/40", Text(run, "_partyChangeView/_cost"));
			}
		}

		[Fact]
		public void UnitsAndWeaponsAreSortedAndFilteredAsChosen()
		{
			using (Run run = AtUserStatus())
			{
				run.Do(Manager + "DeckEditOpenButton");
				// The default unit order before any sort is chosen.
				Assert.Equal(new[] { "4", "2", "3", "1", "5" }, Children(run, "_unitScrolList"));
				run.Do(Manager + "UnitSortOrderPartyOnViewButton");
				run.Do("tap _sortOrderParty/Sorts/0");
				run.Do("tap AscDesc/Asc");
				run.Do("tap Filters/Wind");
				run.Do(Manager + "UnitSortOrderPartyOnSaveButton");
				run.Frames(1);
				// The first sort option in ascending order, filtered to Wind, leaves units 5, 1
				// and 2.
				Assert.Equal(new[] { "5", "1", "2" }, Children(run, "_unitScrolList"));
				// Under this sort, unit 1's list label shows 10.
				Assert.Equal("10", Text(run, "_unitScrolList/1/_paramLabel"));
				run.Do(Manager + "DeckEditBackButton");

				// The unit's weapons are those of its style, by rarity, highest first, until another sort is chosen.
				run.Do("tap _parentObj/1/1");
				// The first unit's weapons start as 5, 1, 4.
				Assert.Equal(new[] { "5", "1", "4" }, Children(run, "_weaponScrolList"));
				run.Do(Manager + "WeaponSortOrderOpenButton");
				run.Do("tap _sortOrderParty/Sorts/3");
				run.Do("tap AscDesc/Asc");
				run.Do(Manager + "WeaponSortOrderSaveButton");
				run.Frames(1);
				// The fourth sort option in ascending order gives 1, 5, 4.
				Assert.Equal(new[] { "1", "5", "4" }, Children(run, "_weaponScrolList"));
			}
		}

		[Fact]
		public void ASkillIsLevelledUpWithMaterialsOrOrbs()
		{
			using (Run run = AtUserStatus())
			{
				run.Do("tap _parentObj/1/1");
				run.Do(Manager + "ActiveSkillOpenView");
				// The first active skill goes from level 1 to 2 for 1,000 G.
				Assert.Equal("2", Text(run, "_unitActiveSkillLvConfirmView/_nextSkillLv"));
				Assert.Equal("1,000 G", Text(run, "_unitActiveSkillLvConfirmView/_needGold"));
				run.Do(Manager + "ActiveSlkillLvUpNoOrbFixButton");
				run.Frames(150);
				// Levelling without orbs is sent as lvup_type_id 1 for skill 11, and the header
				// gold then reads 51000.
				Assert.Contains("\"skill_id\":\"11\",\"lvup_type_id\":\"1\"", run.Sent("user_skill_lv")[0]);
				Assert.Equal("51000", Text(run, "Header/_gold"));

				run.Do(Manager + "ActiveSubSkillOpenView");
				run.Do(Manager + "ActiveSlkillLvUpUseOrbButton");
				// The orb route asks for confirmation through a two-button popup. It is then sent
				// as lvup_type_id 2 for skill 12.
				Assert.StartsWith("オーブ3個でレベルアップを行いますか?", Popup(run, "2_PopUp2Choice"));
				run.Do("tap 2_PopUp2Choice/OKButton");
				run.Frames(150);
				Assert.Contains("\"skill_id\":\"12\",\"lvup_type_id\":\"2\"", run.Sent("user_skill_lv")[1]);
			}
		}

		[Fact]
		public void AccessoriesAreFavouritedEquippedAndSold()
		{
			using (Run run = AtUserStatus())
			{
				run.Do(Manager + "AccessaryButton");
				run.Do("tap _accessaryListGrid1/22");
				Assert.Equal("山の首飾り", Text(run, "_accsessaryView/_accesaryName"));
				// Toggling the favourite adds a Favorite child to tile 22.
				run.Do("tap Header/On");
				Assert.NotNull(run.Host.Find("_accessaryListGrid1/22/Favorite"));
				run.Do(Manager + "AccesaryTopBackButton");
				run.Frames(10);
				// The favourite list is sent when leaving the accessory top view. It lists 2
				// together with the newly added 22.
				Assert.Contains("\"favorite_accessory_ids\":\"2,22\"", run.Sent("user_accessory_favorite")[0]);

				run.Do(Manager + "AccessaryButton");
				run.Do(Manager + "AccesaryEuipmentViewOpen");
				// Picks the third shape, chooses accessory 8 and confirms through the two-button
				// popup.
				run.Do("tap Shapes/3");
				run.Do("tap _accesaryEquipmentView/_accessaryListGrid1/8");
				run.Do(Manager + "AccessorySetConfirm");
				run.Do("tap 2_PopUp2Choice/OKButton");
				run.Frames(30);
				Assert.Contains("8", run.Sent("user_accessory_change")[0]);
				Assert.Equal("アクセサリの装備をセットしました", Popup(run, "1_PopUp1Choice"));
				run.Do("call ButtonManager.UserStatusButtonManager.OkAccessoryChange");

				run.Do(Manager + "AccesarySellingViewOpen");
				run.Frames(30);
				// Tiles are addressed as row/id. Of these four taps only two count, leaving 2 of
				// 24 selected.
				foreach (string tile in new[] { "4/1", "4/2", "4/4", "3/5" }) run.Do("tap _accessaryListGrid/" + tile);
				Assert.Equal("2/24", Text(run, "_accesaryReleaseView/_useCountLabel"));
				run.Do("call ViewLogic.AccessarySell.SellConfirmButton");
				Assert.Equal("選択したアクセサリを\n1,900GOLDで売却してよろしいですか？", Popup(run, "2_PopUp2Choice"));
				run.Do("tap 2_PopUp2Choice/OKButton");
				run.Frames(30);
				// Only ids 4 and 5 are sent, matching the 1,900 gold in the confirmation.
				Assert.Contains("\"user_accessory_ids\":\"4,5\"", run.Sent("user_accessory_sell")[0]);
				Assert.Equal("アクセサリを売却しました", Popup(run, "1_PopUp1Choice"));
			}
		}

		[Fact]
		public void AtMostTwentyAccessoriesAreSelectedForSale()
		{
			using (Run run = AtUserStatus())
			{
				run.Do(Manager + "AccessaryButton");
				run.Do(Manager + "AccesarySellingViewOpen");
				run.Frames(30);
				// The equipped and the favourite accessory cannot be chosen; of the others, twenty at most.
				for (int id = 1; id <= 22; id++) run.Do("tap _accessaryListGrid/" + (24 - id) / 5 + "/" + id);
				Assert.Equal("20/24", Text(run, "_accesaryReleaseView/_useCountLabel"));
				// Tile 4/1, accessory 1, gets no Focus marker because it could not be selected.
				Assert.Null(run.Host.Find("_accessaryListGrid/4/1/Focus"));
				// A 21st selection, accessory 23, is refused and the count stays at 20.
				run.Do("tap _accessaryListGrid/0/23");
				Assert.Equal("20/24", Text(run, "_accesaryReleaseView/_useCountLabel"));
				Assert.Null(run.Host.Find("_accessaryListGrid/0/23/Focus"));
				// Letting one go makes room for another.
				run.Do("tap _accessaryListGrid/4/3");
				run.Do("tap _accessaryListGrid/0/23");
				Assert.Equal("20/24", Text(run, "_accesaryReleaseView/_useCountLabel"));
				Assert.NotNull(run.Host.Find("_accessaryListGrid/0/23/Focus"));
			}
		}

		[Fact]
		public void CharacterDetailOpensOnALongPressWithFourPagesZoomAndVoice()
		{
			using (Run run = AtUserStatus())
			{
				// A long press on the second unit opens its character detail, with background
				// movie 3 reported.
				run.Do("longpress _parentObj/1/2");
				Assert.Equal("弓使いリナ", Text(run, "_charactarDetail/_unitName"));
				Assert.Contains(run.Host.Reports, r => r.EndsWith("movie/CharacterDetailBg_3.usm"));
				// Three right steps from page 1 reach page 4, where the right button is gone.
				for (int page = 2; page <= 4; page++) run.Do("call ViewLogic.CharacterDetail.OnRightButton");
				Assert.Null(run.Host.Find("_charactarDetail/_rightButton"));
				// OnViewUp hides the scroll view for the zoomed view. The voice cue plays from
				// there, and a second OnViewUp follows before Close.
				run.Do("call ViewLogic.CharacterDetail.OnViewUp");
				Assert.Null(run.Host.Find("_charactarDetail/_scrollView"));
				run.Do("call ViewLogic.CharacterDetail.playVoice");
				Assert.Contains("cri play CueSheetUnitVoice_2/14", run.Host.Reports);
				run.Do("call ViewLogic.CharacterDetail.OnViewUp");
				run.Do("call ViewLogic.CharacterDetail.Close");
				Assert.Null(run.Host.Find("_charactarDetail/_unitName"));
				// After Close, the detail is gone and the deck list shows its original cost again.
				Assert.Equal("Cost 27/40", Text(run, "_deckList/_deckCost"));
			}
		}
	}
}
