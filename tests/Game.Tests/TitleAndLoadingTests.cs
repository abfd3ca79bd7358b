using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using Helper;
using UnityEngine;
using Xunit;
using Contents = Api.ContentsEntity.Contents;

namespace Game.Tests
{
	/// <summary>The title, the loading scene's routes and the content download.</summary>
	public class TitleAndLoadingTests
	{
		[Fact]
		public void StartFromTheTitleGoesToTheTutorialOrDownloadsAndGoesToTheMap()
		{
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				run.Do("tap TouchScreen");
				run.FramesUntilScene("00_Tutorial");
				Assert.Single(run.Sent("user_tutorial_load"));
				Assert.Empty(run.Sent("contents_download"));
			}
			using (Run run = Run.AtMainQuest())
			{
				Assert.Single(run.Sent("contents_download"));
				Assert.True(File.Exists(Path.Combine(run.DataFolder, "Library", "Data", "movie", "op_1_1.usm")));
				Assert.Equal("1", Extention.CacheAssetContentsPrefs.CacheAssetContentsGetString("Data/movie/op_1_1.usm"));
				Assert.Single(run.Sent("user_quest"));
			}
		}

		/// <summary>Each destination key sends its scene's API first and opens the scene; the title sends a player
		/// whose answer has the gacha flag to the gacha alone.</summary>
		[Fact]
		public void EachLoadingRouteSendsItsApiAndOpensItsScene()
		{
			using (Run run = Run.AtMainQuest())
			{
				string[,] routes = {
					{ "02_StoryBoard", "user_quest_facechat" }, { "03_QuestDungeon", "user_quest_start" },
					{ "05_UserStatus", "user_status" }, { "06_Gacha", "user_gacha" }, { "06_GachaProduction", "user_gacha_exec" },
					{ "07_DomesticAffairs", "user_grow" }, { "08_Strengthening", "user_strength" }, { "09_RaidBoss", "user_raid" },
					{ "10_Friend", "user_friend" }, { "12_BattleArena", "user_battle_arena" }, { "13_ScratchBoard", "user_board" },
					{ "03_MainQuest", "user_quest" } };
				for (int i = 0; i < routes.GetLength(0); i++)
				{
					int sent = run.Host.Server.Requests.Count;
					run.GoTo(routes[i, 0]);
					Assert.Contains("\"api_name\":\"" + routes[i, 1] + "\"", run.Host.Server.Requests[sent]);
				}
				int before = run.Host.Server.Requests.Count;
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "12_ArenaStart");
				SceneManager.NextSceneRedirect("99_Loading");
				run.Frames(1);
				run.FramesUntilScene("04_Battle", 2000);
				Assert.Contains("\"api_name\":\"user_event_quest_start\"", run.Host.Server.Requests[before]);
			}
			using (Run run = new Run(true, "\"gacha\":\"1\""))
			{
				run.FramesUntilScene("01_Start");
				run.Do("tap TouchScreen");
				run.FramesUntilScene("06_Gacha", 2000);
				Assert.Empty(run.Sent("user_quest"));
			}
		}

		/// <summary>A file whose md5 is not the listed one is not counted: the download does not finish and the
		/// retry popup comes up; its OK downloads the file again. A matching file is recorded with its release.</summary>
		[Fact]
		public void AFileWhoseMd5DiffersCountsAsAnErrorAndTheRetryDownloadsItAgain()
		{
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				ContentDownloadEngine.Instance.MultipleDownload(new List<Contents> { Image("1.png", ServedMd5("1.png")), Image("2.png", "0") });
				WaitFor(run, () => GameObject.Find("NGUI_COMMON_POPUP") != null);
				Assert.Contains("label   \"リトライしますか？\"", run.Screen);
				Assert.False(ContentDownloadEngine._isLoadFin);
				Assert.Equal("1", Extention.CacheAssetContentsPrefs.CacheAssetContentsGetString("Data/image/1.png"));
				Assert.Equal("", Extention.CacheAssetContentsPrefs.CacheAssetContentsGetString("Data/image/2.png"));

				string bad = Path.Combine(run.DataFolder, "Library", "Data", "image", "2.png");
				File.Delete(bad);
				run.Do("tap OKButton");
				WaitFor(run, () => File.Exists(bad));
				Assert.False(ContentDownloadEngine._isLoadFin);
			}
		}

		/// <summary>A download started while the server cannot be reached gets the retry popup; its OK downloads the listed file.</summary>
		[Fact]
		public void ADownloadStartedWithoutNetworkDownloadsItsFilesOnRetry()
		{
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				run.Host.Server.Stop();
				ContentDownloadEngine.Instance.MultipleDownload(new List<Contents> { Image("1.png", ServedMd5("1.png")) });
				WaitFor(run, () => GameObject.Find("NGUI_COMMON_POPUP") != null);
				run.Host.Server.Start();
				run.Do("tap OKButton");
				WaitFor(run, () => ContentDownloadEngine._isLoadFin);
				Assert.True(File.Exists(Path.Combine(run.DataFolder, "Library", "Data", "image", "1.png")));
			}
		}

		/// <summary>The content download of ContentsDownloadManager: a stored file whose md5 is wrong and whose release is
		/// older is downloaded once and counted once, so the download finishes.</summary>
		[Fact]
		public void TheContentsDownloadManagerFetchesAStaleBrokenFileOnceAndFinishes()
		{
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				byte[] served = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer", "contents", "Data", "image", "1.png"));
				string stored = Path.Combine(run.DataFolder, "Library", "Data", "image", "1.png");
				Directory.CreateDirectory(Path.GetDirectoryName(stored));
				File.WriteAllText(stored, "x");
				Extention.CacheAssetContentsPrefs.CacheAssetContentsSetString("Data/image/1.png", "0");
				Manager().DownLoadContentLogic(new List<Contents> { Image("1.png", ServedMd5("1.png")) });
				WaitFor(run, () => ContentsDownloadManager._isLoadFin);
				Assert.Equal(served, File.ReadAllBytes(stored));
				Assert.Equal("1", Extention.CacheAssetContentsPrefs.CacheAssetContentsGetString("Data/image/1.png"));
			}
		}

		/// <summary>A request of ContentsDownloadManager that the server answers with an error saves and records nothing
		/// and gets the retry popup.</summary>
		[Fact]
		public void TheContentsDownloadManagerOffersARetryWhenARequestFails()
		{
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				Manager().DownLoadContentLogic(new List<Contents> { Image("none.png", "0") });
				WaitFor(run, () => GameObject.Find("NGUI_COMMON_POPUP") != null);
				Assert.Contains("label   \"リトライしますか？\"", run.Screen);
				Assert.False(ContentsDownloadManager._isLoadFin);
				Assert.False(File.Exists(Path.Combine(run.DataFolder, "Library", "Data", "image", "none.png")));
				Assert.Null(Extention.CacheAssetContentsPrefs.CacheAssetContentsGetString("Data/image/none.png"));
			}
		}

		/// <summary>A file of ContentsDownloadManager that the server first sends empty is asked for again and counted
		/// once: the download finishes only when every page's files are stored, and the retry's timeout brings up no
		/// error popup after it.</summary>
		[Fact]
		public void TheContentsDownloadManagerCountsAFileSentEmptyOnceAndFinishesWithoutATimeout()
		{
			string late = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer", "contents", "Data", "image", "late.png");
			using (Run run = new Run())
				try
				{
					run.FramesUntilScene("01_Start");
					File.WriteAllBytes(late, new byte[0]);
					List<Contents> list = new List<Contents> { Image("late.png", "0"), Image("1.png", "0"), Image("2.png", "0"), Image("3.png", "0"), Image("bg_home.png", "0") };
					Manager().DownLoadContentLogic(list);
					run.Frames(1);
					File.WriteAllText(late, "late");
					WaitFor(run, () => ContentsDownloadManager._isLoadFin);
					Assert.All(list, c => Assert.True(File.Exists(Path.Combine(run.DataFolder, "Library", "Data", "image", c.file_name))));
					run.Frames(16 * 30);
					Assert.Null(GameObject.Find("NGUI_COMMON_POPUP"));
				}
				finally { File.Delete(late); }
		}

		/// <summary>A ContentsDownloadManager whose page waits while the network is down brings up the retry popup once,
		/// not at every frame, and downloads nothing; its OK brings it up once more while the network is still down, and
		/// downloads once the network is back.</summary>
		[Fact]
		public void TheContentsDownloadManagerOffersARetryOnceWhileTheNetworkIsDown()
		{
			using (Run run = new Run())
				try
				{
					run.FramesUntilScene("01_Start");
					Application.internetReachability = NetworkReachability.NotReachable;
					Manager().DownLoadContentLogic(new List<Contents> { Image("1.png", "0") });
					run.Frames(30);
					Assert.Equal(1, Logged(run, "通信がなくったよー"));
					Assert.False(File.Exists(Path.Combine(run.DataFolder, "Library", "Data", "image", "1.png")));
					run.Do("tap OKButton");
					run.Frames(30);
					Assert.Equal(2, Logged(run, "通信がなくったよー"));
					Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
					run.Do("tap OKButton");
					WaitFor(run, () => ContentsDownloadManager._isLoadFin);
					Assert.True(File.Exists(Path.Combine(run.DataFolder, "Library", "Data", "image", "1.png")));
				}
				finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		/// <summary>The md5 of an image as the server stand-in serves it.</summary>
		static string ServedMd5(string image)
		{
			byte[] served = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer", "contents", "Data", "image", image));
			return BitConverter.ToString(MD5.Create().ComputeHash(served)).Replace("-", "");
		}

		/// <summary>How many lines of the run's log (Debug.Log) read so.</summary>
		static int Logged(Run run, string line)
		{
			using (StreamReader reader = new StreamReader(new FileStream(Path.Combine(run.DataFolder, "log.txt"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				return Array.FindAll(reader.ReadToEnd().Split('\n'), l => l.TrimEnd('\r') == line).Length;
		}

		/// <summary>A ContentsDownloadManager as a scene holds it, with its progress bar, labels and UI camera.</summary>
		static ContentsDownloadManager Manager()
		{
			ContentsDownloadManager manager = new GameObject("ContentsDownloadManager").AddComponent<ContentsDownloadManager>();
			StandIn.Engine.FillFields(manager, 1);
			return manager;
		}

		static Contents Image(string name, string md5)
		{
			return new Contents { file_type_id = "363", release_id = "1", org_name = name, file_name = name, directory = "Data/image/", file_path = "Data/image/" + name, file_hash = md5 };
		}

		/// <summary>Runs frames, letting the download threads work between them, until the condition holds.</summary>
		static void WaitFor(Run run, Func<bool> condition)
		{
			for (int i = 0; i < 1000 && !condition(); i++) { run.Frames(1); Thread.Sleep(5); }
			Assert.True(condition());
		}

		[Fact]
		public void HelpAndMaintenancePagesOpenAndClose()
		{
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				run.Do("call ButtonManager.StartButtonManager.MenuHelpButton");
				Assert.NotNull(GameObject.Find("/UI Root/ButtonManager/_infoWebview"));
				run.Do("tap TouchScreen");
				run.Frames(30);
				Assert.Equal("01_Start", run.Scene);
				Assert.Equal(new[] { "webview load " + run.Host.Server.Url + "webview/help?user_id=10001" }, run.Host.Reports.FindAll(r => r.StartsWith("webview load ")));
				Assert.DoesNotContain(run.Host.Reports, r => r.StartsWith("! "));
				run.Do("call ButtonManager.StartButtonManager.HelpCloseButton");
				Assert.Null(GameObject.Find("/UI Root/ButtonManager/_infoWebview"));

				// What a maintenance answer would set: nothing in src/ sets it.
				ViewLogic.StartView.isMaintenance = true;
				run.Frames(1);
				Assert.NotNull(GameObject.Find("/UI Root/StartView/_MaintenanceWebview"));
				run.Do("call ButtonManager.StartButtonManager.MaintenanceCloseButton");
				run.Frames(1);
				Assert.Equal("99_Loading", run.Scene);
				Assert.Equal("01_Start", Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY"));
			}
		}

		/// <summary>An empty mail field gets the code's popup and sends nothing; a passcode is issued and the mail
		/// kept; the takeover stores the other account's id, wipes the data folder and shows the completion popup.</summary>
		[Fact]
		public void DataTransferIssuesAPasscodeAndTakesOverAnotherAccount()
		{
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				string old = Path.Combine(run.DataFolder, "Library", "Data", "image", "1.png");
				Directory.CreateDirectory(Path.GetDirectoryName(old));
				File.WriteAllText(old, "x");
				run.Do("call ButtonManager.StartButtonManager.UserTransfertSwitchPanelButton");
				run.Do("call ButtonManager.StartButtonManager.PasswordIssueButton");
				Assert.Contains("label   \"入力項目が不足しています\"", run.Screen);
				Assert.Empty(run.Sent("user_data_send_pass"));
				run.Do("tap OKButton");

				run.Do("input _mailAddressIssue player@example.com");
				run.Do("call ButtonManager.StartButtonManager.PasswordIssueButton");
				run.Frames(2);
				Assert.Contains("label   \"パスコードを発行しました\"", run.Screen);
				Assert.Equal("player@example.com", Extention.CommonPlayerPrefs.CommonGetString("mail"));
				run.Do("tap OKButton");

				run.Do("input _mailAddressTakeover player@example.com");
				run.Do("input _passwordTakeover 1234");
				run.Do("call ButtonManager.StartButtonManager.DataTransferFixButton");
				run.Frames(1);
				Assert.Contains("label   \"データ引き継ぎが完了しました\"", run.Screen);
				run.Frames(10);
				Assert.Equal("01_Start", run.Scene);
				Assert.False(File.Exists(old));
				Assert.True(Directory.Exists(Path.GetDirectoryName(Path.GetDirectoryName(old))));
				Assert.Equal("20002", new AES256Cipher().AES_decrypt(Extention.CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d"), ""));
			}
			// A new install that has downloaded nothing yet takes over an account too.
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				run.Do("input _mailAddressTakeover player@example.com");
				run.Do("input _passwordTakeover 1234");
				run.Do("call ButtonManager.StartButtonManager.DataTransferFixButton");
				run.Frames(10);
				Assert.Equal("20002", new AES256Cipher().AES_decrypt(Extention.CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d"), ""));
			}
		}
	}
}
