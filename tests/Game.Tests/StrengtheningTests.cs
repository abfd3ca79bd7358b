/*
 * Drives the 08_Strengthening scene through a Run. AtStrengthening enters it from the main quest,
 * Select taps a list icon and moves the border to the bottom to open its panel, and Up moves it
 * back. Text, Enabled and Children read labels, button colliders and list order by object path.
 * Most tests call StrengtheningButtonManager methods through the Manager prefix, tap objects, run
 * frames while requests and movies finish, and then check the JSON sent for each API, the labels
 * and the host's reports. The last tests build views on new GameObjects and Init them with the
 * scene's local user data, or feed quest-end data into the awakening cut-scene scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>08_Strengthening (units and weapons: auras, awakening, skills, weapon levels) and the awakening
	/// cut-scenes of 08_StrengtheningArousalProduction.</summary>
	public class StrengtheningTests
	{
		/// <summary>
		/// Prefix of a "call" command; each use appends the button method's name.
		/// </summary>
		const string Manager = "call ButtonManager.StrengtheningButtonManager.";

		/// <summary>
		/// Five frames let the scene set up before a test acts; the caller owns the returned Run
		/// and disposes it with using.
		/// </summary>
		static Run AtStrengthening()
		{
			Run run = Run.AtMainQuest();
			run.GoTo("08_Strengthening");
			run.Frames(5);
			return run;
		}

		/// <summary>Picks a unit (or weapon) of the list and opens its aura and awakening panel below.</summary>
		static void Select(Run run, string icon)
		{
			// Ten frames pass after the tap before the border is moved; the two border calls go in
			// this order, tap first and then the finish at the bottom.
			run.Do("tap " + icon);
			run.Frames(10);
			run.Do("call ViewLogic.StrengtheningView.TapMoveBorder");
			run.Do("call ViewLogic.StrengtheningView.FinishToMoveBorderBottom");
		}

		/// <summary>Slides the list back up, closing the selected one's panel.</summary>
		static void Up(Run run)
		{
			// The tests call this before selecting another entry, so the previous panel is closed
			// first.
			run.Do("call ViewLogic.StrengtheningView.TapMoveBorder");
			run.Do("call ViewLogic.StrengtheningView.FinishToMoveBorderTop");
		}

		static string Text(Run run, string path) { return run.Host.Find(path).GetComponent<UILabel>().text; }

		/// <summary>
		/// A button counts as enabled when its BoxCollider2D is enabled, not by its colour.
		/// </summary>
		static bool Enabled(Run run, string path) { return run.Host.Find(path).GetComponent<BoxCollider2D>().enabled; }

		static string[] Children(Run run, string path)
		{
			// Names come back in sibling order, so the arrays the tests compare are the lists'
			// display order.
			return run.Host.Find(path).transform.Cast<Transform>().Select(t => t.name).ToArray();
		}

		[Fact]
		public void ListsShowUnitsAndWeaponsAndTheSelectedOnes()
		{
			using (Run run = AtStrengthening())
			{
				// Entering the scene sends user_strength exactly once.
				Assert.Single(run.Sent("user_strength"));
				Assert.Equal("ディズ一覧", Text(run, "StrengtheningView/_title"));
				Assert.Equal(new[] { "4", "2", "3", "1", "5" }, Children(run, "_unitScrolList"));
				Select(run, "_unitScrolList/1");
				Assert.Equal("剣士アレン", Text(run, "_unitInfo/_unitName"));
				Assert.Equal("300", Text(run, "_unitInfo/_unitAtk"));
				Assert.Equal("炎のオーラ", Text(run, "_unitInfo/_soulAuraName"));
				Assert.Equal("5000", Text(run, "_unitInfo/_soulUnitAwakeGold"));
				// Selecting unit 1 also reports its wait movie.
				Assert.Contains(run.Host.Reports, r => r.EndsWith("movie/1_wait.usm"));

				run.Do(Manager + "WeaponListButton");
				Assert.Equal("武器一覧", Text(run, "StrengtheningView/_title"));
				Select(run, "_weaponScrolList/1");
				Assert.Equal("ロングソード", Text(run, "_weaponInfo/_weaponName"));
				Assert.Equal("10000", Text(run, "_weaponInfo/_soulWeaponGold"));
				Assert.Equal("8000", Text(run, "_weaponInfo/_soulWeaponAwakeGold"));
			}
		}

		[Fact]
		public void ListsAreSortedAndFilteredAsChosen()
		{
			using (Run run = AtStrengthening())
			{
				run.Do(Manager + "UnitSortOrderOpen");
				run.Do("tap _unitSortOrder/Sorts/0");
				run.Do("tap AscDesc/Asc");
				run.Do("tap Filters/Fire");
				run.Do("tap _unitSortOrder/OK");
				run.Frames(1);
				// The first sort, ascending, with the Fire filter leaves three of the five units;
				// units 1 and 5 drop out.
				Assert.Equal(new[] { "3", "2", "4" }, Children(run, "_unitScrolList"));

				run.Do(Manager + "WeaponListButton");
				Assert.Equal(new[] { "5", "1", "2", "3", "4" }, Children(run, "_weaponScrolList"));
				run.Do(Manager + "WeaponSortOrderOpen");
				run.Do("tap _weaponSortOrder/Sorts/0");
				run.Do("tap _weaponSortOrder/AscDesc/Asc");
				run.Do("tap _weaponSortOrder/Filters/Fighter");
				run.Do("tap _weaponSortOrder/OK");
				run.Frames(1);
				// The weapon list starts as 5, 1, 2, 3, 4, and the Fighter filter leaves only 2
				// and 3.
				Assert.Equal(new[] { "2", "3" }, Children(run, "_weaponScrolList"));
			}
		}

		[Fact]
		public void AnAuraIsStrengthenedWithChosenMaterials()
		{
			using (Run run = AtStrengthening())
			{
				Select(run, "_unitScrolList/1");
				run.Do(Manager + "UnitAuraConfirmOpen");
				Assert.Equal("3", Text(run, "_materialScrolList/101/_materialCount"));
				// Choosing material 101 moves one of its three into a slot, so the list count
				// drops to 2.
				run.Do("tap _materialScrolList/101");
				run.Frames(30);
				Assert.Equal("2", Text(run, "_materialScrolList/101/_materialCount"));
				Assert.Equal("1000", Text(run, "_unitAuraConfirm/_needGold"));
				// Without materials the exp shows 33.3 %; one material 101 raises it to 66.7 % and
				// costs 1000 gold.
				Assert.Equal("66.7 %", Text(run, "_unitAuraConfirm/_auraExpPercent"));
				// Taken back out of its slot, the material returns to the list with its gold and exp.
				run.Do("tap _unitAuraConfirm/Slots/101");
				Assert.Equal("3", Text(run, "_materialScrolList/101/_materialCount"));
				Assert.Equal("0", Text(run, "_unitAuraConfirm/_needGold"));
				Assert.Equal("33.3 %", Text(run, "_unitAuraConfirm/_auraExpPercent"));
				run.Do("tap _materialScrolList/101");
				// The level-up asks for confirmation in a two-choice popup; the request goes out
				// only after its OK.
				run.Do("tap _unitAuraConfirm/_lvUpButton");
				run.Do("tap 2_PopUp2ChoiceMesh/OKButton");
				run.Frames(60);
				// The request carries the unit id and the materials as one comma string that
				// begins with the chosen id 101.
				Assert.Contains("\"unit_id\":\"1\",\"material_ids\":\",101,material,material,material,material\"", run.Sent("user_aura_strength")[0]);
				Assert.Equal("オーラを強化しました", Text(run, "1_PopUp1ChoiceMesh/Background/Label"));
			}
		}

		[Fact]
		public void AUnitIsAwakenedWithItsMaterialAndItsMovie()
		{
			using (Run run = AtStrengthening())
			{
				Select(run, "_unitScrolList/1");
				run.Do(Manager + "UnitArousalConfirmOpen");
				Assert.Equal("45", Text(run, "_unitArousalConfirm/_nextUnitLv"));
				// The awakening button stays disabled until material B is chosen.
				Assert.False(Enabled(run, "_unitArousalConfirm/_arousalButton"));
				run.Do("tap _unitArousalConfirm/_awakeMaterialB");
				Assert.True(Enabled(run, "_unitArousalConfirm/_arousalButton"));
				run.Do("tap _unitArousalConfirm/_arousalButton");
				// 150 frames cover the request and the awakening movie.
				run.Frames(150);
				Assert.Contains("\"unit_id\":\"1\",\"material_id\":\"201\"", run.Sent("user_unit_wakeup")[0]);
				Assert.Contains(run.Host.Reports, r => r.EndsWith("movie/arousal.usm"));
				// 47000 matches 52000, the gold a refused level-up leaves unchanged, less unit 1's
				// awakening gold of 5000.
				Assert.Equal("47000", Text(run, "Header/_gold"));
			}
		}

		[Fact]
		public void AwakeningAndWeaponLevelsNeedTheGoldAndMaterials()
		{
			using (Run run = AtStrengthening())
			{
				// Too little gold: the material can be chosen, the button stays grey (a tap on it sends nothing, below).
				Select(run, "_unitScrolList/2");
				run.Do(Manager + "UnitArousalConfirmOpen");
				run.Do("tap _unitArousalConfirm/_awakeMaterialB");
				// The needed gold turns red when the player holds too little.
				Assert.Equal(Color.red, run.Host.Find("_unitArousalConfirm/_needGold").GetComponent<UILabel>().color);
				Assert.False(Enabled(run, "_unitArousalConfirm/_arousalButton"));
				// This tap on the grey button is checked at the end of the test: no
				// user_unit_wakeup is sent.
				run.Do("tap _unitArousalConfirm/_arousalButton");
				run.Do(Manager + "UnitArousalCancel");
				// Too little material: it cannot be chosen.
				Up(run);
				Select(run, "_unitScrolList/3");
				run.Do(Manager + "UnitArousalConfirmOpen");
				Assert.False(Enabled(run, "_unitArousalConfirm/_awakeMaterialB"));
				Assert.False(Enabled(run, "_unitArousalConfirm/_arousalButton"));
				run.Do(Manager + "UnitArousalCancel");

				// A weapon's levels add up their gold: two levels (25,000) fit, three (55,000) do not.
				run.Do(Manager + "WeaponListButton");
				Select(run, "_weaponScrolList/1");
				run.Do(Manager + "WeaponStrengthConfirmOpen");
				run.Do("tap _weaponStrengthConfirm/_lvUpButton");
				Assert.Equal("25,000 G", Text(run, "_weaponStrengthConfirm/_needGold"));
				Assert.True(Enabled(run, "_weaponStrengthConfirm/_strengthButton"));
				run.Do("tap _weaponStrengthConfirm/_lvUpButton");
				// The second tap adds 30,000 for the added level, taking the total from 25,000 to
				// 55,000.
				Assert.Equal("55,000 G", Text(run, "_weaponStrengthConfirm/_needGold"));
				Assert.False(Enabled(run, "_weaponStrengthConfirm/_strengthButton"));
				// At two levels up, two of material B are needed.
				Assert.Equal("2", Text(run, "_weaponStrengthConfirm/_materialB/_needNumber"));
				// Neither grey button sent anything when tapped.
				run.Do("tap _weaponStrengthConfirm/_strengthButton");
				run.Frames(30);
				Assert.Empty(run.Sent("user_unit_wakeup"));
				Assert.Empty(run.Sent("user_weapon_strength"));
			}
		}

		[Fact]
		public void ASkillIsLevelledUpWithMaterialsOrOrbs()
		{
			using (Run run = AtStrengthening())
			{
				Select(run, "_unitScrolList/1");
				run.Do(Manager + "UnitSkillLvUpConfirmOpen");
				Assert.Equal("130", Text(run, "_unitSkillLvUpConfirm/_nextSkillParam"));
				// The material route sends lvup_type_id 1 at once; the orb route below needs the
				// popup's OK and sends lvup_type_id 2.
				run.Do(Manager + "UnitSkillLvUpFixMaterial");
				run.Frames(150);
				Assert.Contains("\"skill_id\":\"11\",\"lvup_type_id\":\"1\",\"scene_name\":\"08_Strengthening\"", run.Sent("user_skill_lv")[0]);
				run.Do(Manager + "UnitSubSkillLvUpConfirmOpen");
				run.Do(Manager + "UnitSkillLvUpFixOrb");
				run.Do("tap 2_PopUp2Choice/OKButton");
				run.Frames(150);
				Assert.Contains("\"skill_id\":\"12\",\"lvup_type_id\":\"2\"", run.Sent("user_skill_lv")[1]);
				// Gold drops from 52000 to 51000 over the two level-ups.
				Assert.Equal("51000", Text(run, "Header/_gold"));
			}
		}

		[Fact]
		public void ASkillLevelUpTheServerRefusesShowsItsMessage()
		{
			using (Run run = AtStrengthening())
			{
				Select(run, "_unitScrolList/4");
				run.Do(Manager + "UnitSkillLvUpConfirmOpen");
				run.Do(Manager + "UnitSkillLvUpFixMaterial");
				run.Frames(30);
				// The server's refusal shows its message in a single-choice popup, and no level-up
				// movie is reported.
				Assert.Equal("スキルレベルが最大です", Text(run, "1_PopUp1Choice/Background/Label"));
				Assert.DoesNotContain(run.Host.Reports, r => r.EndsWith("movie/CommonLevelUp.usm"));
				// The UI camera stays disabled while the popup is up and is enabled again only
				// through IsUnitSkillLvUpHttpPopupOk.
				Assert.False(run.Host.Find("UI Root/Camera").GetComponent<UICamera>().enabled);
				run.Do(Manager + "IsUnitSkillLvUpHttpPopupOk");
				Assert.True(run.Host.Find("UI Root/Camera").GetComponent<UICamera>().enabled);
				// A refused level-up leaves the gold at 52000.
				Assert.Equal("52000", Text(run, "Header/_gold"));
			}
		}

		[Fact]
		public void AnOrbSkillLevelUpRetriedAfterAConnectionErrorGivesTheScreenBack()
		{
			using (Run run = AtStrengthening())
			{
				Select(run, "_unitScrolList/4");
				run.Do(Manager + "UnitSkillLvUpConfirmOpen");
				run.Do(Manager + "UnitSkillLvUpFixOrb");
				run.Do("tap 2_PopUp2Choice/OKButton");
				run.Frames(30);
				// After a connection error the two-choice popup's OK retries; after it the UI
				// camera must be enabled again.
				Assert.Equal("通信に失敗しました", Text(run, "2_PopUp2Choice/Background/Label"));
				run.Do("tap 2_PopUp2Choice/OKButton");
				run.Frames(5);
				Assert.True(run.Host.Find("UI Root/Camera").GetComponent<UICamera>().enabled);
			}
		}

		[Fact]
		public void TheAuraDetailOfAUnitWithoutAnAuraIgnoresItsLevelButtons()
		{
			using (Run run = AtStrengthening())
			{
				// Unit 2's aura is at Lv2 (so the down button has a level to leave); unit 5 has no aura.
				Select(run, "_unitScrolList/2");
				run.Do(Manager + "UnitAuraDetailOpen");
				run.Do(Manager + "UnitAuraDetailClose");
				Up(run);
				Select(run, "_unitScrolList/5");
				run.Do(Manager + "UnitAuraDetailOpen");
				// Unit 5 has no aura, so these calls must leave no report starting with "! ".
				run.Do("call ViewLogic.UnitAuraDetailView.LvUpButton");
				run.Do("call ViewLogic.UnitAuraDetailView.LvDownButton");
				Assert.DoesNotContain(run.Host.Reports, r => r.StartsWith("! "));
			}
		}

		[Fact]
		public void AWeaponIsStrengthenedToAChosenLevelAndAwakened()
		{
			using (Run run = AtStrengthening())
			{
				run.Do(Manager + "WeaponListButton");
				Select(run, "_weaponScrolList/1");
				run.Do(Manager + "WeaponStrengthConfirmOpen");
				run.Do("tap _weaponStrengthConfirm/_lvUpButton");
				// One level-up tap gives level 7 and 96 attack, and the request sends weapon_lv 7.
				Assert.Equal("7", Text(run, "_weaponStrengthConfirm/_nextWeaponLv"));
				Assert.Equal("96", Text(run, "_weaponStrengthConfirm/_afterParamAtk"));
				run.Do("tap _weaponStrengthConfirm/_strengthButton");
				run.Frames(150);
				Assert.Contains("\"weapon_id\":\"1\",\"weapon_lv\":\"7\"", run.Sent("user_weapon_strength")[0]);
				// The strength panel is cancelled before the awakening confirm is opened.
				run.Do(Manager + "WeaponStrengthCancel");

				run.Do(Manager + "WeaponArousalConfirmOpen");
				run.Do("tap _weaponArousalConfirm/_awakeMaterialB");
				run.Do("tap _weaponArousalConfirm/_arousalButton");
				run.Frames(150);
				Assert.Contains("\"weapon_id\":\"1\",\"material_id\":\"203\"", run.Sent("user_weapon_wakeup")[0]);
				Assert.Contains(run.Host.Reports, r => r.EndsWith("movie/arousal.usm"));
				Assert.Equal("44000", Text(run, "Header/_gold"));
			}
		}

		/// <summary>The awakening and weapon home views, with the icon slots their prefabs hold, page the units and the
		/// weapons by rarity, highest first, and those of one rarity by id.</summary>
		[Fact]
		public void TheHomeListsSortByRarityThenId()
		{
			using (Run run = AtStrengthening())
			{
				var units = new GameObject("units").AddComponent<ViewLogic.StrengtheningUnitArousalHomeView>();
				StandIn.Engine.FillFields(units, 0);
				Transform row = units.transform.Find("_unitList_1");
				// Each of the row's five children is fetched once before Init, and the row's names
				// are then read in order.
				for (int i = 0; i < 5; i++) row.GetChild(i);
				units.Init(ViewLogic.StrengtheningViewManager._strengtheningLocalUserData);
				// The home view orders the units 4, 2, 1, 3, 5, which is not the scene list's 4,
				// 2, 3, 1, 5.
				Assert.Equal(new[] { "4", "2", "1", "3", "5" }, row.Cast<Transform>().Select(t => t.name).ToArray());

				var weapons = new GameObject("weapons").AddComponent<ViewLogic.StrengtheningWeaponHomeView>();
				StandIn.Engine.FillFields(weapons, 0);
				row = weapons.transform.Find("_weaponList_1");
				for (int i = 0; i < 5; i++) row.GetChild(i);
				// The second row's first slot is also fetched before Init.
				weapons.transform.Find("_weaponList_2").GetChild(0);
				weapons.Init(ViewLogic.StrengtheningViewManager._strengtheningLocalUserData);
				Assert.Equal(new[] { "5", "1", "2", "3", "4" }, row.Cast<Transform>().Select(t => t.name).ToArray());
			}
		}

		/// <summary>The weapon level header, with the material slots its prefab holds, shows a material the next level
		/// needs although the player has none of it, and greys the button.</summary>
		[Fact]
		public void TheWeaponHeaderShowsANeededMaterialThePlayerHasNoneOf()
		{
			using (Run run = AtStrengthening())
			{
				var header = new GameObject("header").AddComponent<ViewLogic.WeaponHeaderView>();
				StandIn.Engine.FillFields(header, 0);
				Transform slot = header.transform.Find("_materials").GetChild(0);
				// Weapon 1's next level needs one of material 11.
				ViewLogic.StrengtheningViewManager._strengtheningLocalUserData.material_list.RemoveAll(m => m.material_id == "11");
				header.Init("1");
				Assert.True(slot.gameObject.activeSelf);
				// Child 1 shows the needed count (1) and child 2 the count held (0); the slot
				// stays active.
				Assert.Equal("1", slot.GetChild(1).GetComponent<UILabel>().text);
				Assert.Equal("0", slot.GetChild(2).GetComponent<UILabel>().text);
				// The grey button object is shown in place of the strengthening button.
				Assert.True(header.transform.Find("_notWeaponStrengtheningButton").gameObject.activeSelf);
			}
		}

		[Fact]
		public void EachAwakenedUnitsCutScenePlaysThenTheBattleGoesOn()
		{
			using (Run run = Run.AtMainQuest())
			{
				// The quest's end as the battle result leaves it, with the second and third units awakened.
				Api.QuestDungeonResultEntity.questResultList = new System.Collections.Generic.List<Api.QuestDungeonResultEntity.QuestResult>();
				new Api.QuestDungeonEndApplication();
				run.Frames(10);
				var exp = Api.QuestDungeonEndApplication._localData.quest_result_data[0].exp_info;
				foreach (string unit in new[] { "2", "3" })
				{
					// awake_flag "1" marks units 2 and 3 as awakened; each gets an image content
					// named by its id.
					exp.Add(new Api.QuestDungeonEndEntity.ExpInfo { unit_id = unit, image_id = unit, awake_flag = "1" });
					Api.QuestDungeonEndApplication._localData.contents_list.Add(new Api.ContentsEntity.Contents { file_type_id = "372", org_name = unit + ".png", directory = "Data/image/", file_name = unit + ".png" });
				}
				SceneManager.NextSceneRedirect("08_StrengtheningArousalProduction");
				run.FramesUntilScene("08_StrengtheningArousalProduction");
				run.Frames(5);
				Assert.Contains("cri play CueSheetUnitVoice_2/14", run.Host.Reports);
				// A tap before the cut-scene has run does not move on to unit 3.
				run.Do("tap StrengtheningLastArousalAnimationManager");
				Assert.DoesNotContain("cri play CueSheetUnitVoice_3/14", run.Host.Reports);
				run.Frames(400);
				// After 400 frames the after-sprite is unit 2's image.
				Assert.Equal("2", run.Host.Find("_spriteAfter").GetComponent<SpriteRenderer>().sprite.name);
				run.Do("tap StrengtheningLastArousalAnimationManager");
				Assert.Contains("cri play CueSheetUnitVoice_3/14", run.Host.Reports);
				run.Frames(400);
				// The tap after the last unit's cut-scene leads on to 04_Battle.
				run.Do("tap StrengtheningLastArousalAnimationManager");
				run.FramesUntilScene("04_Battle");
			}
		}
	}
}
