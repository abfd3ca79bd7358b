/*
 * Drives the gacha scene end to end through a scripted Run and checks what the player would see
 * and what the server would receive. AtGacha starts each test at the gacha. The test then taps
 * objects by path, calls scene methods by name and advances frames. It checks the screen dump, the
 * request bodies recorded per API and the host's reports. Steps within a test depend on their
 * order: a popup must be open before its OK or NG is tapped, and a scene wait must finish before
 * the next scene's objects are looked up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The gacha: its top page, draws and their production, its pages and its in-scene shop.</summary>
	public class GachaTests
	{
		/// <summary>A returning player opens the gacha from the main quest (99_Loading sends user_gacha).</summary>
		internal static Run AtGacha()
		{
			// Entering from the main quest reuses that scene's logged-in state, so the gacha's
			// header and confirms read the same orb count, 120, that the other tests expect.
			Run run = Run.AtMainQuest();
			run.GoTo("06_Gacha");
			// These frames let the scene build its panels before any caller looks up a panel path.
			run.Frames(15);
			return run;
		}

		/// <summary>
		/// GameObject.Find skips inactive objects, so this is true only for an object that exists
		/// and is active in the hierarchy.
		/// </summary>
		static bool Active(string path) { return GameObject.Find(path) != null; }

		[Fact]
		public void TopPageShowsAPanelPerGachaAndLoopsTheIntroMovies()
		{
			using (Run run = AtGacha())
			{
				// The movie check takes the first three reports, so enough frames must pass for
				// the first intro movie to play a second time.
				run.Frames(300);
				// Even after 300 frames, opening the gacha has sent user_gacha only once.
				Assert.Single(run.Sent("user_gacha"));
				string screen = run.Screen;
				Assert.Equal(new[] { "120" }, ShopTests.Labels(screen, "CommonHeader/_orb"));
				Assert.Equal(new[] { "ノーマル召喚", "2027-01-31 23:59:59" }, ShopTests.Labels(screen, "61_GachaViewTopPanel(Clone)/_titleText", "61_GachaViewTopPanel(Clone)/_limitDate"));
				Assert.Equal(new[] { "有償オーブ限定 プレミアム召喚", "2026-12-31 23:59:59" }, ShopTests.Labels(screen, "61_GachaViewPanel(Clone)/_titleText", "61_GachaViewPanel(Clone)/_limitDate"));
				Assert.Contains("texture   UI Root/GachaCommonView/_gachaList/61_GachaViewPanel(Clone)/_banner", screen);
				// This keeps only the file name after the last slash of each intro report; for
				// example, a report ending in "/introduce_1.usm" becomes "introduce_1.usm".
				string[] movies = run.Host.Reports.Where(r => r.Contains("/introduce")).Select(r => r.Substring(r.LastIndexOf('/') + 1)).ToArray();
				Assert.Equal(new[] { "introduce_1.usm", "introduce_up_2.usm", "introduce_1.usm" }, movies.Take(3));
				Assert.Contains("cri play CueSheetUnitVoice_2/2", run.Host.Reports);
			}
		}

		[Fact]
		public void SingleDrawShowsTheUnitThenDrawsAgainAndGoesBack()
		{
			using (Run run = AtGacha())
			{
				// The top panel's first button is the single draw, and its confirm quotes the
				// 5-orb cost against the 120 orbs held.
				run.Do("tap 61_GachaViewTopPanel(Clone)/1");
				Assert.Contains("オーブ5個で\\nガチャを購入します\\n\\n(所持オーブ：120個)", run.Screen);
				run.Do("tap 2_PopUp2ChoiceMesh/OKButton");
				run.FramesUntilScene("06_GachaProduction", 2000);
				// A gacha_id of 1 ties the exec request to the panel that was tapped.
				Assert.Contains("\"gacha_id\":\"1\"", run.Sent("user_gacha_exec").Single());
				run.Frames(30);
				// Two taps step the production through to the result screen.
				run.Do("tap GachaProductionController");
				run.Do("tap GachaProductionController");
				Assert.Equal(new[] { "剣士アレン", "1200", "300" }, ShopTests.Labels(run.Screen, "_gachaResult/_unitName", "_gachaResult/_unitHp", "_gachaResult/_unitAtk"));

				// The draw-again confirm shows 115 orbs, which is 120 less the 5 spent on the
				// first draw.
				run.Do("call GachaProductionButtonManager.GachaButton");
				Assert.Contains("(所持オーブ：115個)", run.Screen);
				run.Do("tap 2_PopUp2ChoiceMesh/OKButton");
				// The scene is already 06_GachaProduction, so waiting for 99_Loading first makes
				// the next wait see the production scene that the second draw reloads.
				run.FramesUntilScene("99_Loading");
				run.FramesUntilScene("06_GachaProduction", 2000);
				Assert.Equal(2, run.Sent("user_gacha_exec").Count);

				run.Do("call GachaProductionButtonManager.BackButton");
				run.FramesUntilScene("99_Loading");
				run.FramesUntilScene("06_Gacha", 2000);
				// Going back refetches the gacha list, so user_gacha has now been sent twice.
				Assert.Equal(2, run.Sent("user_gacha").Count);
			}
		}

		[Fact]
		public void CancellingTheDrawAgainConfirmTurnsTheProductionsTouchesBackOn()
		{
			using (Run run = AtGacha())
			{
				run.Do("tap 61_GachaViewTopPanel(Clone)/1");
				run.Do("tap 2_PopUp2ChoiceMesh/OKButton");
				run.FramesUntilScene("06_GachaProduction", 2000);
				run.Frames(30);
				run.Do("tap GachaProductionController");
				run.Do("tap GachaProductionController");
				run.Do("call GachaProductionButtonManager.GachaButton");
				// The draw-again confirm disables the UI camera, so the production behind it takes
				// no touches. NG must turn it back on.
				Assert.False(GameObject.Find("/UI Root/Camera").GetComponent<UICamera>().enabled);
				run.Do("tap 2_PopUp2ChoiceMesh/NGButton");
				Assert.True(GameObject.Find("/UI Root/Camera").GetComponent<UICamera>().enabled);
			}
		}

		[Fact]
		public void MultiDrawLaysOutTheCardsFlashesThemAndTurnsThemToTheWeapons()
		{
			using (Run run = AtGacha())
			{
				// The top panel's second button is the five-draw, which costs 25 orbs.
				run.Do("tap 61_GachaViewTopPanel(Clone)/2");
				Assert.Contains("オーブ25個で\\n5連ガチャを購入します", run.Screen);
				run.Do("tap 2_PopUp2ChoiceMesh/OKButton");
				run.FramesUntilScene("06_GachaProduction", 2000);
				run.Frames(30);
				run.Do("tap GachaProductionController");
				// Each card's slide-in, flash and flip end with an animation event.
				for (int i = 0; i < 5; i++) run.Do("call GachaResultPanel.OnActiveCount");
				// A few frames let the cards settle after their five animation events.
				run.Frames(5);
				Transform grid = GameObject.Find("/UI Root/GachaProductionController/_gachaResultList/_resultList").transform;
				// The jacket sprites follow the five drawn items in draw order, one card per child
				// of the grid.
				Assert.Equal(new[] { "result_jacket_3", "result_jacket_4", "result_jacket_2", "result_jacket_4", "result_jacket_2" },
					grid.Cast<Transform>().Select(c => c.Find("_background").GetComponent<UISprite>().spriteName));
				Transform first = grid.GetChild(0);
				// The first card is a new unit, so it shows BgFlashNew, and its plain BgFlash
				// stays off until its production has replayed.
				Assert.True(first.Find("BgFlashNew").gameObject.activeSelf);
				Assert.False(first.Find("BgFlash").gameObject.activeSelf);

				// The new unit's flash replays its production, then the grid comes back and flashes it.
				run.Do("call GachaResultListView.OnDetailPlay");
				run.Frames(200);
				Assert.True(first.Find("BgFlash").gameObject.activeSelf);
				// Each OnFlashCount ends one card's flash. The frames between the calls let each
				// step apply before the next.
				for (int i = 0; i < 5; i++) { run.Do("call GachaResultPanel.OnFlashCount"); run.Frames(5); }
				Assert.All(grid.Cast<Transform>(), c => Assert.True(c.Find("TextureDetail").gameObject.activeSelf));
				// After the flashes, the second card already shows its Soul side.
				Assert.True(grid.GetChild(1).Find("Soul").gameObject.activeSelf);
				Assert.True(Active("/UI Root/GachaProductionController/_gachaResultList/_nextButton"));

				// The next button starts the turn to the weapons, and each OnRotationCount
				// finishes one card's flip.
				run.Do("call GachaResultListView.OnNextButton");
				for (int i = 0; i < 5; i++) run.Do("call GachaResultPanel.OnRotationCount");
				// The weapons' sides: every weapon but the first was a duplicate, turned to its soul.
				Assert.Equal(new[] { false, true, true, true, true }, grid.Cast<Transform>().Select(c => c.Find("Soul").gameObject.activeSelf));
				// The more and back buttons appear only once all five rotations have ended.
				Assert.True(Active("/UI Root/GachaProductionController/_gachaResultList/_moreButton"));
				Assert.True(Active("/UI Root/GachaProductionController/_gachaResultList/_backButton"));
			}
		}

		[Fact]
		public void TooFewOrbsOffersTheShopAndDrawsNothing()
		{
			using (Run run = AtGacha())
			{
				// The premium panel's third button is a draw that the 120 orbs held cannot pay
				// for, so a shortage prompt replaces the purchase confirm.
				run.Do("tap 61_GachaViewPanel(Clone)/3");
				Assert.Contains("\"オーブが不足しています\\n購入しますか?\"", run.Screen);
				run.Do("tap 2_PopUp2ChoiceMesh/OKButton");
				run.FramesUntilScene("11_Shop");
				// The shortage prompt's OK opens the shop scene without sending a draw.
				Assert.Empty(run.Sent("user_gacha_exec"));
				Assert.Contains("sprite  Shop_List_title_orb", run.Screen);
			}
		}

		[Fact]
		public void DescriptionAndDropRatePagesOpenInTheWebviewAndClose()
		{
			using (Run run = AtGacha())
			{
				// The method name is used as it stands in the scene.
				run.Do("call ButtonManager.GachaButtonManager.OpenGachaDescriotionButton");
				run.Frames(1);
				// The description page is loaded with the player's user_id, 10001.
				Assert.Contains(run.Host.Reports, r => r.StartsWith("webview load ") && r.EndsWith("/webview/gacha_description?user_id=10001"));
				run.Do("call ButtonManager.GachaButtonManager.CloseGachaDescriptionButton");
				Assert.False(Active("/UI Root/GachaViewManager/_gachaButtonManager/_gachaDescription"));

				run.Do("tap 61_GachaViewPanel(Clone)/2");
				// The premium panel's second button opens the drop-rate list, keyed by
				// gacha_group_id 2.
				Assert.Contains(run.Host.Reports, r => r.EndsWith("/webview/gacha_out_item_list?user_id=10001&gacha_group_id=2"));
				Assert.True(Active("/UI Root/GachaViewManager/_gachaButtonManager/_gachaOutItemList"));
				run.Do("call ButtonManager.GachaButtonManager.CloseGachaItemListButton");
				Assert.False(Active("/UI Root/GachaViewManager/_gachaButtonManager/_gachaOutItemList"));
			}
		}

		[Fact]
		public void InSceneShopBuysForOrbsConvertsSoulsAndMeetsUnpaidBilling()
		{
			using (Run run = AtGacha())
			{
				// The item tab lists each row's name followed by its orb price.
				run.Do("call ViewLogic.GachaShopView.ItemButton");
				Assert.Equal(new[] { "クエストチケット", "オーブ:5個", "光の欠片", "オーブ:10個", "期間限定セット", "オーブ:30個" }, ShopTests.Labels(run.Screen, "_itemName", "_priceLabel"));
				// Row paths under _parentObj are shop ids, as the shop_id of 1 in the request
				// shows.
				run.Do("tap _parentObj/1/BuyButton");
				Assert.Contains("\"オーブ5個でアイテムを購入します\\n\\n(所持オーブ:120個)\"", run.Screen);
				run.Do("tap 2_PopUp2Choice/OKButton");
				run.Frames(5);
				Assert.Contains("\"shop_id\":\"1\"", run.Sent("user_shop_buy").Single());
				Assert.Contains("\"購入完了しました\"", run.Screen);
				// After the purchase, the header re-reads the orbs: 120 less 5 is 115.
				Assert.Equal(new[] { "115" }, ShopTests.Labels(run.Screen, "CommonHeader/_orb"));
				run.Do("tap 1_PopUp1Choice/OKButton");

				run.Do("call ViewLogic.GachaShopView.SoulChangeButton");
				// Row 7 is priced in souls, and its button reads convert instead of buy.
				Assert.Equal(new[] { "ソウル:5個", "変換" }, ShopTests.Labels(run.Screen, "_parentObj/7/_priceLabel", "_parentObj/7/_buyButtonLabel"));
				run.Do("tap _parentObj/7/BuyButton");
				run.Do("tap 2_PopUp2Choice/OKButton");
				run.Frames(5);
				Assert.Contains("\"shop_id\":\"7\"", run.Sent("user_shop_buy").Last());
				Assert.Contains("\"素材を変換しました\"", run.Screen);
				run.Do("tap 1_PopUp1Choice/OKButton");

				run.Do("call ViewLogic.GachaShopView.OrbButton");
				Assert.Equal(new[] { "オーブ60個", "￥120" }, ShopTests.Labels(run.Screen, "_parentObj/1001/_itemName", "_parentObj/1001/_priceLabel"));
				run.Do("tap _parentObj/1001/BuyButton");
				// The orb packs go through store billing. An unpaid purchase is cancelled there,
				// so no user_payment request is ever sent.
				Assert.Contains("Unibill: purchase jp.co.standin.game.orb60 cancelled (unpaid)", run.Host.Reports);
				Assert.Empty(run.Sent("user_payment"));
			}
		}

		[Fact]
		public void AnInSceneBuyIsWhatTheNextItemAndDrawConfirmsCount()
		{
			using (Run run = AtGacha())
			{
				// This first buy spends 5 orbs, which leaves 115.
				run.Do("call ViewLogic.GachaShopView.ItemButton");
				run.Do("tap _parentObj/1/BuyButton");
				run.Do("tap 2_PopUp2Choice/OKButton");
				run.Frames(5);
				run.Do("tap 1_PopUp1Choice/OKButton");

				run.Do("tap _parentObj/1/BuyButton");
				// The shop's next confirm counts the 115 orbs left after the first buy.
				Assert.Contains("\"オーブ5個でアイテムを購入します\\n\\n(所持オーブ:115個)\"", run.Screen);
				// NG closes the confirm without buying.
				run.Do("tap 2_PopUp2Choice/NGButton");
				run.Do("tap 61_GachaViewTopPanel(Clone)/1");
				// The gacha's own draw confirm reads the same 115 orbs that the shop left.
				Assert.Contains("(所持オーブ：115個)", run.Screen);
			}
		}
	}
}
