using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The common UI: the confirm popup, the HTTP error popup, the header and the footer.</summary>
	public class CommonUiTests
	{
		/// <summary>The title's cache-delete confirm: cancel closes it; OK deletes the downloaded data and the cache
		/// record and goes through 99_Loading back to the title.</summary>
		[Fact]
		public void ConfirmPopupRunsTheNamedHandlersForOkAndCancel()
		{
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				string file = Path.Combine(run.DataFolder, "Library", "Data", "image", "1.png");
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, "x");
				Extention.CacheAssetContentsPrefs.CacheAssetContentsSetString("Data/image/1.png", "1");

				run.Do("tap _cacheDeleteButton");
				Assert.Contains("label   \"キャッシュ削除\"  NGUI_COMMON_POPUP/Camera/2_PopUp2Choice/Background/TitleLabel", run.Screen);
				Assert.Contains("label   \"削除しますか？\"", run.Screen);
				run.Do("tap NGButton");
				Assert.DoesNotContain("削除しますか？", run.Screen);
				Assert.True(File.Exists(file));

				run.Do("tap _cacheDeleteButton");
				run.Do("tap OKButton");
				run.Frames(10);
				Assert.Equal(new[] { "scene 99_Loading", "scene 01_Start" }, run.Host.Reports.FindAll(r => r.StartsWith("scene ")).GetRange(2, 2));
				Assert.Equal("01_Start", run.Scene);
				Assert.False(File.Exists(file));
				Assert.True(Directory.Exists(Path.Combine(run.DataFolder, "Library", "android")));
				Assert.Null(Extention.CacheAssetContentsPrefs.CacheAssetContentsGetString("Data/image/1.png"));
			}
		}

		/// <summary>A choice's cancel and OK hide it as they send their message, so a later tap finds no stale button:
		/// the items list's sale confirm, then its done message, send the sale once.</summary>
		[Fact]
		public void AChoiceHidesOnCancelAndOkSoALaterTapSendsNothingAgain()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Do("call ButtonManager.MainQuestButtonManager.ItemListViewOpen");
				run.Frames(10);
				run.Do("tap 1");
				run.Do("tap CountUp");
				run.Do("call ViewLogic.QuestMyItemListView.MaterialSellConfirm");
				run.Do("tap NGButton");
				Assert.DoesNotContain("売却してよろしいですか？", run.Screen);

				run.Do("call ViewLogic.QuestMyItemListView.MaterialSellConfirm");
				run.Do("tap OKButton");
				run.Frames(20);
				Assert.DoesNotContain("売却してよろしいですか？", run.Screen);
				Assert.Contains("label   \"売却完了しました\"  NGUI_COMMON_POPUP/Camera/1_PopUp1Choice/Background/Label", run.Screen);
				run.Do("tap OKButton");
				Assert.DoesNotContain("売却完了しました", run.Screen);
				Assert.Equal("no active object named OKButton", run.Do("tap OKButton"));
				run.Frames(20);
				Assert.Single(run.Sent("user_material_sell"));
			}
		}

		/// <summary>The arena start that the server refuses: the popup shows the server's message; the popup's
		/// own OK closes it, the loading scene's OK sends again, retry loads 99_Loading again, cancel goes to the title.</summary>
		[Fact]
		public void HttpErrorPopupClosesRetriesAndCancelsToTheTitle()
		{
			using (Run run = Run.AtMainQuest("\"arena_stamina\":\"0\""))
			{
				run.Do("call ButtonManager.MainQuestButtonManager.IconBattleArenaButton");
				run.FramesUntilScene("12_BattleArena", 2000);
				run.Do("call ViewLogic.BattleArenaView.OnBattleStart");
				run.Frames(10);
				Assert.Contains("label   \"アリーナのスタミナが足りません\"", run.Screen);

				run.Do("call ButtonManager.PopupButtonManager.HttpErrorOkButton");
				run.Frames(1);
				Assert.Null(GameObject.Find("NGUI_COMMON_POPUP"));
				Assert.True(GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled);

				run.Do("call LoadingManager.HttpErrorOkButton");
				run.Frames(10);
				Assert.Equal(2, run.Sent("user_event_quest_start").Count);
				Assert.Contains("アリーナのスタミナが足りません", run.Screen);

				int loads = run.Host.Reports.FindAll(r => r == "scene 99_Loading").Count;
				run.Do("call ButtonManager.PopupButtonManager.HttpErrorRedirectOkButton");
				run.Frames(10);
				Assert.Equal(loads + 1, run.Host.Reports.FindAll(r => r == "scene 99_Loading").Count);
				Assert.Equal(3, run.Sent("user_event_quest_start").Count);

				run.Do("tap NGButton");
				run.FramesUntilScene("01_Start");
			}
		}

		/// <summary>The header shows the server's user info on the map and on the gacha screen, which the footer
		/// reaches through 99_Loading and the gacha API.</summary>
		[Fact]
		public void FooterGoesThroughLoadingAndEachScreenShowsTheHeader()
		{
			using (Run run = Run.AtMainQuest())
			{
				AssertHeader(run.Screen, "UI Root/Header");
				run.Do("tap Footer/06_Gacha");
				Assert.Equal("06_Gacha", Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY"));
				run.Frames(1);
				Assert.Equal("99_Loading", run.Scene);
				run.FramesUntilScene("06_Gacha", 2000);
				Assert.Single(run.Sent("user_gacha"));
				AssertHeader(run.Screen, "UI Root/CommonHeader");
			}
		}

		static void AssertHeader(string screen, string header)
		{
			Assert.Contains("label   \"12\"  " + header + "/_userLv", screen);
			Assert.Contains("label   \"ユウキ\"  " + header + "/_nickName", screen);
			Assert.Contains("label   \"52000\"  " + header + "/_gold", screen);
			Assert.Contains("label   \"120\"  " + header + "/_orb", screen);
		}
	}
}
