/*
 * Checks the shop screen by driving a Run and reading labels back from its screen dump: Labels
 * pulls quoted label texts out of the dump by path ending, and Rows and Detail narrow that to the
 * list rows and the item detail. AtShop opens the shop from the gacha (orb tab) or from the main
 * quest (item tab) so each test starts on the side it needs. The tests then tap tabs, categories
 * and count buttons. They check the requests sent to the server, the popups, and the orb count in
 * the header after a buy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The shop (11_Shop): its tabs, the item detail and quantity, buying orbs, and leaving.</summary>
	public class ShopTests
	{
		/// <summary>The texts of the screen's labels whose paths end with one of the given ends, in screen order.</summary>
		internal static List<string> Labels(string screen, params string[] pathEnds)
		{
			// Returns an empty list when no label matches; order follows the dump's line order.
			List<string> texts = new List<string>();
			foreach (string line in screen.Split('\n'))
			{
				// The end quote is the last one followed by two spaces, before the path column; it
				// is computed for every line but only used for label lines.
				int end = line.LastIndexOf("\"  ");
				// Nine is the length of the label prefix and its opening quote, so a line reading
				// label   "¥120"  .../_price yields ¥120.
				if (line.StartsWith("label   \"") && pathEnds.Any(p => line.EndsWith("/" + p))) texts.Add(line.Substring(9, end - 9));
			}
			return texts;
		}

		/// <summary>The shop opened from the gacha's shop button, on its orb tab; or, for the exchanges (which the
		/// gacha's shop list does not hold), from the main quest's shop icon, on its item tab.</summary>
		static Run AtShop(bool exchanges = false)
		{
			// The gacha's shop list has no exchanges, so the exchange side must come in from the
			// main quest.
			Run run = exchanges ? Run.AtMainQuest() : GachaTests.AtGacha();
			run.Do(exchanges ? "call ButtonManager.MainQuestButtonManager.IconShopButton" : "call ButtonManager.GachaButtonManager.OpenShopButton");
			run.FramesUntilScene("11_Shop");
			return run;
		}

		/// <summary>
		/// Price and material name labels come back interleaved in screen order, which is why
		/// exchange rows read as count and material pairs.
		/// </summary>
		static List<string> Rows(Run run) { return Labels(run.Screen, "111_ShopPanel(Clone)/_price", "111_ShopPanel(Clone)/_materialName"); }

		static string Detail(Run run, string field) { return Labels(run.Screen, "_shopDetail/" + field).Single(); }

		[Fact]
		public void TabsListTheirRowsWithTheirPrices()
		{
			using (Run run = AtShop(true))
			{
				run.Do("tap _orbButton");
				// The orb tab lists six rows; switching tabs re-lists them and categories filter
				// the current tab.
				Assert.Equal(new[] { "¥120", "¥120", "¥240", "¥240", "¥600", "¥600" }, Rows(run));
				run.Do("tap _itemButton");
				Assert.Equal(new[] { "5個", "10個", "30個" }, Rows(run));
				Assert.Contains("sprite  Shop_List_btn_Ticket  UI Root/ShopView/_categoryList/CategoryB", run.Screen);
				run.Do("tap CategoryB");
				Assert.Equal(new[] { "5個" }, Rows(run));
				run.Do("tap CategoryD");
				Assert.Equal(new[] { "30個" }, Rows(run));
				run.Do("tap _exchangeButton");
				Assert.Equal(new[] { "2個", "光の欠片", "3個", "光の欠片", "1個", "光の欠片" }, Rows(run));
				run.Do("tap CategoryB");
				Assert.Equal(new[] { "3個", "光の欠片" }, Rows(run));
				Assert.Contains("sprite  Shop_List_title_change  UI Root/ShopView/_shopTitile", run.Screen);
			}
		}

		[Fact]
		public void DetailCountsWithinTheLimitAndBuysForOrbs()
		{
			using (Run run = AtShop())
			{
				run.Do("tap _itemButton");
				run.Do("tap CategoryB");
				run.Do("tap 111_ShopPanel(Clone)");
				// The CategoryB item's detail shows no limit and starts at a buy count of zero.
				Assert.Equal(new[] { "クエストチケット", "無制限", "120", "000" }, Labels(run.Screen, "_itemName", "_limitCount", "_haveCount", "_buyCount"));
				// The count does not go below zero.
				run.Do("tap CountDown");
				Assert.Equal("000", Detail(run, "_buyCount"));
				run.Do("tap CountUp");
				run.Do("tap CountUp");
				// Two taps give 002 at 5 each, so the total reads 10.
				Assert.Equal(new[] { "10", "002" }, Labels(run.Screen, "_totalCount", "_buyCount"));
				// Held: +1, then +10 a step, up to what the orbs held pay for (120 / 5).
				run.Do("call ButtonManager.ShopBuyCountUpButton.OnPress True");
				run.Frames(12);
				// After 12 held frames: 2, plus 1 on press, plus one step of 10, gives 013.
				Assert.Equal("013", Detail(run, "_buyCount"));
				run.Frames(30);
				run.Do("call ButtonManager.ShopBuyCountUpButton.OnPress False");
				// The cap is 24 (120 / 5), and the total is then 120.
				Assert.Equal(new[] { "120", "024" }, Labels(run.Screen, "_totalCount", "_buyCount"));
				// One step down leaves 23, which is the buy_count the request must carry.
				run.Do("tap CountDown");

				run.Do("tap _buyButton");
				Assert.Contains("\"購入しますか?\"", run.Screen);
				run.Do("tap 2_PopUp2ChoiceMesh/OKButton");
				run.Frames(5);
				string sent = run.Sent("user_shop_buy").Single();
				Assert.Contains("\"shop_id\":\"1\"", sent);
				Assert.Contains("\"buy_count\":\"23\"", sent);
				Assert.Contains("\"購入が完了しました\"", run.Screen);
				run.Do("tap 1_PopUp1ChoiceMesh/OKButton");
				// The header's orb count and the detail's held count both show the post-purchase
				// figure, and the buy count resets to zero.
				Assert.Equal(new[] { "115" }, Labels(run.Screen, "CommonHeader/_orb"));
				Assert.Equal(new[] { "115", "000" }, Labels(run.Screen, "_haveCount", "_buyCount"));
			}
		}

		[Fact]
		public void LimitsComeFromWhatIsLeftAndWhatIsHeldAndAnErrorShowsTheServersMessage()
		{
			using (Run run = AtShop(true))
			{
				// Nothing left until the reset: the count stays 0 and the buy button cannot be touched.
				run.Do("tap _itemButton");
				run.Do("tap CategoryD");
				run.Do("tap 111_ShopPanel(Clone)");
				// With nothing left, the limit row shows the reset time instead of a count.
				Assert.Equal(new[] { "リセットまで", "2026-12-02 00:00:00" }, Labels(run.Screen, "_limitTitle", "_limitCount"));
				run.Do("tap CountUp");
				Assert.Equal("000", Detail(run, "_buyCount"));
				run.Do("tap _buyButton");
				Assert.DoesNotContain("購入しますか?", run.Screen);
				// No confirmation popup opened, so the detail is closed through its cancel handler
				// directly.
				run.Do("call ButtonManager.ShopButtonManager.OnItemPurchaseCancel");

				// An unlimited exchange: as many as the materials held pay for (5 / 2).
				run.Do("tap _exchangeButton");
				run.Do("tap CategoryB");
				run.Do("tap CategoryA");
				run.Do("tap 111_ShopPanel(Clone)");
				// Three taps stop at 2, since 5 held pieces pay for two at 2 each; the total then
				// reads 4.
				for (int i = 0; i < 3; i++) run.Do("tap CountUp");
				Assert.Equal(new[] { "光の欠片", "4", "5", "交換個数", "002" }, Labels(run.Screen, "_payItemName", "_totalCount", "_haveCount", "_buyCountTitle", "_buyCount"));
				run.Do("call ButtonManager.ShopButtonManager.OnItemPurchaseCancel");

				run.Do("tap CategoryD");
				run.Do("tap 111_ShopPanel(Clone)");
				run.Do("tap CountUp");
				run.Do("tap _buyButton");
				Assert.Contains("\"交換しますか?\"", run.Screen);
				run.Do("tap 2_PopUp2ChoiceMesh/OKButton");
				run.Frames(5);
				// The server's error text appears in the one-choice popup, and the header keeps
				// 120 orbs.
				Assert.Equal(new[] { "確認", "交換期間が終了しました" }, Labels(run.Screen, "1_PopUp1ChoiceMesh/Background/TitleLabel", "1_PopUp1ChoiceMesh/Background/Label"));
				Assert.Equal(new[] { "120" }, Labels(run.Screen, "CommonHeader/_orb"));
			}
		}

		[Fact]
		public void BuyingOrbsFailsUnpaidAndSendsTheReceiptWhenPaid()
		{
			using (Run run = AtShop())
			{
				run.Do("tap 111_ShopPanel(Clone)");
				// With no payment queued, the purchase is cancelled as unpaid and reported.
				run.Frames(40);
				Assert.Contains("Unity IAP: purchase jp.co.standin.game.orb300 cancelled (unpaid)", run.Host.Reports);
				Assert.Equal(new[] { "オーブ購入", "購入に失敗しました" }, Labels(run.Screen, "Background/TitleLabel", "Background/Label"));
				run.Do("tap 1_PopUp1ChoiceMesh/OKButton");
				// A failed purchase sends no payment request.
				Assert.Empty(run.Sent("user_payment"));

				// Queues a paid result for the next purchase; its Payload must reach the payment
				// request.
				StandIn.Billing.PayNext("{\"Store\":\"AppleAppStore\",\"TransactionID\":\"1000000001\",\"Payload\":\"MIIT-receipt\"}");
				run.Do("tap 111_ShopPanel(Clone)");
				run.Frames(40);
				Assert.Contains("MIIT-receipt", run.Sent("user_payment").Single());
				Assert.Contains("\"購入が完了しました\"", run.Screen);
				// The header goes from 120 to 420 after the paid purchase.
				Assert.Equal(new[] { "420" }, Labels(run.Screen, "CommonHeader/_orb"));
			}
		}

		[Fact]
		public void LeavingGoesBackToTheSceneTheShopCameFrom()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Do("call ButtonManager.MainQuestButtonManager.IconShopButton");
				run.FramesUntilScene("11_Shop");
				run.Do("call ButtonManager.ShopButtonManager.OnBackButton");
				run.FramesUntilScene("03_MainQuest");
				// AtMainQuest already sent one user_quest; coming back from the shop sends no
				// second one.
				Assert.Single(run.Sent("user_quest"));

				run.GoTo("06_Gacha");
				run.Do("call ButtonManager.GachaButtonManager.OpenShopButton");
				run.FramesUntilScene("11_Shop");
				run.Do("tap _itemButton");
				run.Do("tap CategoryB");
				run.Do("tap 111_ShopPanel(Clone)");
				run.Do("tap CountUp");
				run.Do("tap _buyButton");
				run.Do("tap 2_PopUp2ChoiceMesh/OKButton");
				run.Frames(5);
				run.Do("tap 1_PopUp1ChoiceMesh/OKButton");
				run.Do("call ButtonManager.ShopButtonManager.OnBackButton");
				run.FramesUntilScene("06_Gacha");
				// Straight back: the gacha's data took the purchase, no loading.
				Assert.Single(run.Sent("user_gacha"));
				Assert.Equal(new[] { "115" }, Labels(run.Screen, "CommonHeader/_orb"));
			}
		}
	}
}
