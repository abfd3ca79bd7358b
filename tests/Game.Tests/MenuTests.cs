/*
 * Exercises the main quest menu's pages through a Run that starts at 03_MainQuest. Button calls a
 * MainQuestButtonManager method and waits ten frames. A panel's own buttons are called as view
 * methods, and list rows and popups are tapped by path. Assertions read screen lines of the form
 * quoted label, then object path; they also read the request bodies recorded per API and the
 * host's reports. Each test builds its own Run. Within a test, a popup's OK must close it before
 * the next action, or that action's result would be hidden behind it.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The main quest menu's jobs: its buttons are MainQuestButtonManager's methods, the panels' own buttons
	/// their views' methods (a button's delegate, as the player's call does); list rows and popups are tapped.</summary>
	public class MenuTests
	{
		/// <summary>
		/// The ten frames give the opened panel time to build and fill in before the test reads the
		/// screen.
		/// </summary>
		static void Button(Run run, string method) { run.Do("call ButtonManager.MainQuestButtonManager." + method); run.Frames(10); }

		[Fact]
		public void PresentsPageAndAreReceivedOneAndAllOnThePage()
		{
			using (Run run = Run.AtMainQuest())
			{
				Button(run, "IconMenuButton");
				Button(run, "MenuPresentButton");
				// The presents span two pages, and the notice entry appears only on the first.
				Assert.Contains("\"1 / 2\"", run.Screen);
				Assert.Contains("お知らせ", run.Screen);
				run.Do("call ViewLogic.PresentListView.NextButton");
				run.Frames(2);
				Assert.Contains("\"2 / 2\"", run.Screen);
				Assert.DoesNotContain("お知らせ", run.Screen);
				run.Do("call ViewLogic.PresentListView.BackButton");
				run.Frames(2);

				// Receiving one row sends only that row's gift id.
				run.Do("tap 1/ReciveButton");
				run.Frames(10);
				Assert.Contains("\"gift_ids\":\"1\"", run.Sent("user_gift_get")[0]);
				Assert.Contains("プレゼントを受取りました", run.Screen);
				// The header shows 125 orbs after receiving.
				Assert.Contains("\"125\"  UI Root/Header/_orb", run.Screen);
				// The list shrinks to a single page, and row 3 still remains on it.
				Assert.Contains("\"1 / 1\"", run.Screen);
				Assert.Contains("Grid/3/_title", run.Screen);

				run.Do("tap OKButton");
				// Receive-all sends the remaining ids joined by commas, "2,3", which leaves the
				// list at 0 / 0 with its empty message.
				run.Do("call ViewLogic.PresentListView.ReciveAllButton");
				run.Frames(10);
				Assert.Contains("\"gift_ids\":\"2,3\"", run.Sent("user_gift_get")[1]);
				Assert.Contains("\"0 / 0\"", run.Screen);
				Assert.Contains("プレゼントがありません", run.Screen);
			}
		}

		[Fact]
		public void SerialCodeIsSentForTheRewardAndAnEmptyOrUsedOneIsNot()
		{
			using (Run run = Run.AtMainQuest())
			{
				Button(run, "IconMenuButton");
				Button(run, "MenuSerialCodeButton");
				Assert.Contains("名前1", run.Screen);
				// With no code entered, the prompt asks for one and nothing is sent.
				run.Do("tap 1/SendButton");
				Assert.Contains("シリアルコードを入力してください", run.Screen);
				Assert.Empty(run.Sent("user_serial_entry"));

				run.Do("tap OKButton");
				// The server rejects "USED0000" as already used, so no reward message appears.
				run.Do("input 1/_serialCode USED0000");
				run.Do("tap 1/SendButton");
				run.Frames(10);
				Assert.Contains("このシリアルコードは使用済みです", run.Screen);
				Assert.DoesNotContain("報酬を受取りました", run.Screen);

				run.Do("tap OKButton");
				run.Do("input 1/_serialCode ABCD1234");
				run.Do("tap 1/SendButton");
				run.Frames(10);
				// Index 1 is used because the rejected code was sent first. The accepted request
				// carries the serial's id together with the code.
				Assert.Contains("\"serial_id\":\"1\",\"serial_code\":\"ABCD1234\"", run.Sent("user_serial_entry")[1]);
				Assert.Contains("報酬を受取りました", run.Screen);
				run.Do("tap OKButton");
				// Accepting a reward reloads the main quest through 99_Loading.
				run.FramesUntilScene("99_Loading");
				run.FramesUntilScene("03_MainQuest");
			}
		}

		[Fact]
		public void OptionsShowTheAccountAndANameOfTwoToSixCharactersIsSent()
		{
			using (Run run = Run.AtMainQuest())
			{
				Button(run, "IconMenuButton");
				Button(run, "MenuOptionButton");
				Assert.Contains("\"ユウキ\"  UI Root/Camera/_option/_userName", run.Screen);
				Assert.Contains("\"AB12CD34\"  UI Root/Camera/_option/_inviteCode", run.Screen);

				// One character is too short and seven is too long. Both show the length error and
				// send nothing.
				foreach (string wrong in new[] { "ア", "アイウエオカキ" })
				{
					run.Do("input _option/_userName " + wrong);
					Button(run, "UserNameChangeButton");
					Assert.Contains("文字数を正しく入力してください", run.Screen);
				}
				Assert.Empty(run.Sent("user_name_update"));

				// Six characters, the upper bound, is accepted, and the header takes the new name.
				run.Do("input _option/_userName ハナコハナコ");
				Button(run, "UserNameChangeButton");
				Assert.Single(run.Sent("user_name_update"));
				Assert.Contains("名前の登録が完了しました", run.Screen);
				Assert.Contains("\"ハナコハナコ\"  UI Root/Header/_nickName", run.Screen);
			}
		}

		/// <summary>A name of the wrong length: the popup's OK gives the screen its input back.</summary>
		[Fact]
		public void AWrongLengthNamesPopupOkGivesTheInputBack()
		{
			using (Run run = Run.AtMainQuest())
			{
				Button(run, "IconMenuButton");
				Button(run, "MenuOptionButton");
				run.Do("input _option/_userName ア");
				Button(run, "UserNameChangeButton");
				run.Do("tap OKButton");
				// The length popup turns the NGUI camera off. Its OK must turn it back on, or the
				// option screen would take no more input.
				Assert.True(GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled);
			}
		}

		[Fact]
		public void MailForDataTransferIsRegistered()
		{
			using (Run run = Run.AtMainQuest())
			{
				Button(run, "IconMenuButton");
				Button(run, "MenuOptionButton");
				// With the mail field empty, only the missing-input message appears and no request
				// is made.
				Button(run, "DataTakeOverButton");
				Assert.Contains("入力項目が不足しています", run.Screen);
				Assert.Empty(run.Sent("user_data_entry"));

				run.Do("input _option/_mailAddress hanako@example.com");
				Button(run, "DataTakeOverButton");
				Assert.Contains("\"mail\":\"hanako@example.com\"", run.Sent("user_data_entry")[0]);
				Assert.Contains("メールアドレスの登録が完了しました", run.Screen);
				// The registered mail is also saved locally under the "mail" key.
				Assert.Equal("hanako@example.com", Extention.CommonPlayerPrefs.CommonGetString("mail"));
			}
		}

		[Fact]
		public void MyItemsPageShowDetailAndSellMaterialsByTheCount()
		{
			using (Run run = Run.AtMainQuest())
			{
				Button(run, "ItemListViewOpen");
				// The materials span two pages, and the second page includes row 17's count.
				Assert.Contains("\"1/2\"", run.Screen);
				run.Do("call ViewLogic.QuestMyItemListView.RightPagerButton");
				Assert.Contains("\"2/2\"", run.Screen);
				Assert.Contains("Child0/17/Count", run.Screen);
				run.Do("call ViewLogic.QuestMyItemListView.LeftPagerButton");

				run.Do("tap 1");
				Assert.Contains("\"光の欠片\"", run.Screen);
				Assert.Contains("\"5個\"", run.Screen);
				// Up, up, then down leaves a count of 1. The count is zero-padded to four digits,
				// and the total is 1 × 100 = 100G.
				run.Do("tap CountUp");
				run.Do("tap CountUp");
				run.Do("tap CountDown");
				Assert.Contains("\"0001\"", run.Screen);
				Assert.Contains("\"100G\"  UI Root/ButtonManager/_myItemList/_itemDetail/_priceTotal", run.Screen);

				run.Do("call ViewLogic.QuestMyItemListView.MaterialSellConfirm");
				run.Do("tap OKButton");
				run.Frames(20);
				// The sell count is sent as the same padded text shown on screen.
				Assert.Contains("\"material_id\":\"1\",\"sell_count\":\"0001\"", run.Sent("user_material_sell")[0]);
				Assert.Contains("売却完了しました", run.Screen);
				// After the sale, the count resets to 0000.
				Assert.Contains("\"0000\"", run.Screen);

				run.Do("call ViewLogic.QuestMyItemListView.TabItemListButton");
				Assert.Contains("\"1/1\"", run.Screen);
				run.Do("tap 1");
				Assert.Contains("\"スタミナ回復薬\"", run.Screen);
				Assert.Contains("\"3個\"", run.Screen);
			}
		}

		/// <summary>The count stays within 0 and what is owned, and a material of no price cannot be sold.</summary>
		[Fact]
		public void SellCountStaysWithinTheOwnedAndPricedMaterials()
		{
			using (Run run = Run.AtMainQuest())
			{
				Button(run, "ItemListViewOpen");
				run.Do("tap 1");
				// Down at 0 keeps the count at 0. Six ups stop at the 5 owned, for a total of 5 ×
				// 100 = 500G.
				run.Do("tap CountDown");
				Assert.Contains("\"0000\"", run.Screen);
				for (int i = 0; i < 6; i++) run.Do("tap CountUp");
				Assert.Contains("\"0005\"", run.Screen);
				Assert.Contains("\"500G\"  UI Root/ButtonManager/_myItemList/_itemDetail/_priceTotal", run.Screen);

				run.Do("call ViewLogic.QuestMyItemListView.ItemDetaiBackButton");
				// Material 2 has no price, so it shows as not sellable and CountUp leaves its
				// count at 0000.
				run.Do("tap 2");
				Assert.Contains("\"売却不可\"", run.Screen);
				run.Do("tap CountUp");
				Assert.Contains("\"0000\"", run.Screen);
			}
		}

		/// <summary>An item whose effect is still on gets error 1000; its OK sends the use again to override.</summary>
		[Fact]
		public void ItemInUseIsOverriddenAfterErrorThousand()
		{
			using (Run run = Run.AtMainQuest())
			{
				Button(run, "ItemListViewOpen");
				run.Do("call ViewLogic.QuestMyItemListView.TabItemListButton");
				run.Do("tap 1");
				run.Do("call ViewLogic.QuestMyItemListView.UserItemUseButton");
				run.Do("tap OKButton");
				run.Frames(10);
				// The first use is sent with the flag at 0 (the key is spelled as it stands). The
				// server answers with error 1000, which shows the override prompt instead of the
				// success message.
				Assert.Contains("\"orverride_flag\":\"0\"", run.Sent("user_item_use")[0]);
				Assert.Contains("上書きしてよろしいですか", run.Screen);
				Assert.DoesNotContain("アイテムを使用しました", run.Screen);

				// OK on the override prompt resends the use with the flag at 1, and this time the
				// item is used.
				run.Do("tap OKButton");
				run.Frames(10);
				Assert.Contains("\"orverride_flag\":\"1\"", run.Sent("user_item_use")[1]);
				Assert.Contains("アイテムを使用しました", run.Screen);
			}
		}

		/// <summary>Error 1000's prompt, on the items list and on an event's ticket, is not covered by a loading overlay.</summary>
		[Fact]
		public void AnItemInUsePromptLeavesNoLoadingOverlay()
		{
			using (Run run = Run.AtMainQuest())
			{
				Button(run, "ItemListViewOpen");
				run.Do("call ViewLogic.QuestMyItemListView.TabItemListButton");
				run.Do("tap 1");
				run.Do("call ViewLogic.QuestMyItemListView.UserItemUseButton");
				run.Do("tap OKButton");
				run.Frames(10);
				Assert.Contains("上書きしてよろしいですか", run.Screen);
				// No object tagged as the API loading animation may remain while the prompt is up.
				Assert.Null(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
				run.Do("tap NGButton");

				run.Do("call ButtonManager.MainQuestButtonManager.ItemListViewClose");
				// EventButton is called with a false argument, as its delegate passes it.
				run.Do("call ButtonManager.MainQuestButtonManager.EventButton false");
				run.Do("call EventQuestCategoryView.OnWeeklyButton");
				run.Frames(1);
				// Row 3 of the weekly list opens the ticket view, whose OK uses a ticket that the
				// server reports as still in use.
				run.Do("tap Child0/3");
				run.Do("call EventQuestTicketView.OkButton");
				run.Frames(30);
				Assert.Contains("魔神の招待状は使用中です", run.Screen);
				Assert.Null(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
			}
		}

		[Fact]
		public void FollowerBonusShowsItsTextAndRefreshesTheHeader()
		{
			using (Run run = Run.AtMainQuest())
			{
				// The bonus adds 1000 gold, and the header reads 53000 afterwards.
				Button(run, "FollowerGoldButton");
				Assert.Single(run.Sent("user_follower_bonus"));
				Assert.Contains("1000ゴールドを獲得しました", run.Screen);
				Assert.Contains("\"53000\"  UI Root/Header/_gold", run.Screen);

				run.Do("tap OKButton");
				// A second press sends no further request and shows the bonus info panel instead.
				Button(run, "FollowerGoldButton");
				Assert.Single(run.Sent("user_follower_bonus"));
				Assert.NotNull(run.Host.Find("Camera/_followBonusInfo"));
			}
		}

		[Fact]
		public void WebPagesOpenWithThePlayersIdsAndClose()
		{
			using (Run run = Run.AtMainQuest())
			{
				// The expected page paths follow the server's base URL plus "webview/".
				string url = run.Host.Server.Url + "webview/";
				Button(run, "IconMenuButton");
				foreach (string open in new[] { "IconAnnounceButton", "MenuHelpButton", "MenuInviteInputButton" })
				{
					// Each page is opened from the menu and closed again. Closing removes the
					// webview and returns to the menu list.
					Button(run, open);
					run.Do("call ViewLogic.QuestWebview.CloseWebview");
					Assert.Null(run.Host.Find("Camera/_questWebview"));
					Assert.NotNull(run.Host.Find("Camera/_menuList"));
				}
				Button(run, "CloseMenuButton");
				Button(run, "EventPageButton");
				run.Do("call ViewLogic.QuestWebview.CloseWebview");
				Assert.Null(run.Host.Find("Camera/_questWebview"));
				run.Do("call ButtonManager.MainQuestButtonManager.EventButton false");
				run.Do("tap 1");
				Button(run, "EventQuestDetailButton");
				run.Do("call ViewLogic.QuestWebview.CloseWebview");
				Assert.Null(run.Host.Find("Camera/_questWebview"));
				// Each load report starts with "webview load ", which is 13 characters, followed
				// by the base URL. Cutting both leaves, for example, "news?user_id=10001". The
				// order follows the order in which the pages were opened.
				Assert.Equal(new[] { "news?user_id=10001", "help?user_id=10001", "invite?user_id=10001", "event_page?user_id=10001", "event_quest?user_id=10001&event_story_id=1" },
					run.Host.Reports.FindAll(r => r.StartsWith("webview load ")).ConvertAll(r => r.Substring(13 + url.Length)));
			}
		}

		[Fact]
		public void GameSettingsAreSavedAndReadBackOnTheNextVisit()
		{
			using (Run run = Run.AtMainQuest())
			{
				Button(run, "IconMenuButton");
				Button(run, "MenuGameSettingButton");
				// Each input sets a slider's value before the view applies and saves the settings.
				run.Do("input _bgmVolume 0.5");
				run.Do("input _seVolume 0.25");
				run.Do("input _qualityValue 0.3");
				run.Do("call ViewLogic.GameSettingView.UpdateQualitySetting");
				run.Do("call ViewLogic.GameSettingView.VolumeAdjustSet");
				// An input of 0.3 snaps to the 0.25 step, and the quality level becomes 2.
				Assert.Equal(2, QualitySettings.GetQualityLevel());
				Button(run, "MenuGameSettingCloseButton");

				// The restart goes back through 01_Start, so the sliders can only show what was
				// saved.
				run.Restart();
				run.FramesUntilScene("01_Start");
				run.Do("tap TouchScreen");
				run.FramesUntilScene("03_MainQuest", 2000);
				Button(run, "IconMenuButton");
				Button(run, "MenuGameSettingButton");
				Assert.Equal(0.5f, Slider(run, "_bgmVolume"));
				Assert.Equal(0.25f, Slider(run, "_seVolume"));
				// Quality reads back as the snapped 0.25, not the 0.3 that was typed.
				Assert.Equal(0.25f, Slider(run, "_qualityValue"));
			}
		}

		/// <summary>
		/// Returns the UISlider value on the object that the host finds by name.
		/// </summary>
		static float Slider(Run run, string name) { return run.Host.Find(name).GetComponent<UISlider>().value; }

		/// <summary>The quality slider snaps to five steps; 0.375 and 0.625 go to the lower one.</summary>
		[Fact]
		public void QualitySliderSnapsToFiveSteps()
		{
			using (Run run = Run.AtMainQuest())
			{
				Button(run, "IconMenuButton");
				Button(run, "MenuGameSettingButton");
				// Each pair is an input and its expected snapped step. For example, 0.7 goes to
				// 0.75, and the ties at 0.375 and 0.625 go to the lower step.
				foreach (float[] step in new[] { new[] { 0.1f, 0f }, new[] { 0.375f, 0.25f }, new[] { 0.625f, 0.5f }, new[] { 0.7f, 0.75f }, new[] { 0.9f, 1f } })
				{
					// The invariant culture keeps a dot as the decimal mark whatever the machine's
					// locale.
					run.Do("input _qualityValue " + step[0].ToString(System.Globalization.CultureInfo.InvariantCulture));
					run.Do("call ViewLogic.GameSettingView.UpdateQualitySetting");
					Assert.Equal(step[1], Slider(run, "_qualityValue"));
				}
			}
		}

		[Fact]
		public void FriendInviteShowsTheCodeAndSharesTheMessage()
		{
			using (Run run = Run.AtMainQuest())
			{
				Button(run, "IconMenuButton");
				Button(run, "MenuFriendInviteButton");
				// The page shows the player's own invite code and an invite count of 2.
				Assert.Contains("\"AB12CD34\"  UI Root/Camera/_friendInvite/_selfInviteCode", run.Screen);
				Assert.Contains("\"2\"  UI Root/Camera/_friendInvite/_inviteCount", run.Screen);
				foreach (string share in new[] { "MailerOpenButton", "LineOpenButton", "TwitterOpenButton", "FacebookOpenButton" })
					run.Do("call ViewLogic.FriendInviteView." + share);
				// Subject and body are URL-escaped, as the reports carry them.
				string title = WWW.EscapeURL("名前1"), body = WWW.EscapeURL("説明テキスト");
				Assert.Contains("open url mailto:?subject=" + title + "&body=" + body, run.Host.Reports);
				Assert.Contains("open url http://line.naver.jp/R/msg/text/?" + body, run.Host.Reports);
				// The Twitter and Facebook buttons both report the same Share line, so it appears
				// exactly twice.
				Assert.Equal(2, run.Host.Reports.FindAll(r => r == "Share: " + title + " " + body).Count);
			}
		}
	}
}
