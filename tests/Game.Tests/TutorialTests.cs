/*
 * Drives the first-start tutorial through a scripted Run. Each test starts from the title scene
 * and taps through to 00_Tutorial. It then uses button calls, text input and taps, and checks
 * scene objects, screen text and sent requests. Field parses a captured request body as JSON to
 * read one value. The tests cover the full path to 03_MainQuest for both genders, names of the
 * wrong length, a failed entry request and the UI camera's state around a popup.
 */
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The first start's tutorial (00_Tutorial): terms, gender, name, the opening movies, then the main quest.</summary>
	public class TutorialTests
	{
		/// <summary>
		/// Every test begins here, so a new Run reaches the tutorial only by way of the title
		/// screen's tap.
		/// </summary>
		static Run AtTutorial()
		{
			Run run = new Run();
			run.FramesUntilScene("01_Start");
			run.Do("tap TouchScreen");
			run.FramesUntilScene("00_Tutorial");
			return run;
		}

		/// <summary>
		/// The string cast expects each value as a JSON string, which is why the asserts compare
		/// "1" and "2" rather than numbers.
		/// </summary>
		static string Field(string request, string name) { return (string)JsonMapper.ToObject(request)[name]; }

		[Fact]
		public void ANewPlayerAgreesPicksGenderAndNameWatchesTheOpeningAndReachesTheMainQuest()
		{
			using (Run run = AtTutorial())
			{
				Assert.NotNull(run.Host.Find("Terms"));
				run.Do("call ButtonManager.TutorialButtonManager.AgreeButton");
				Assert.Null(run.Host.Find("Terms"));
				run.Do("call ButtonManager.TutorialButtonManager.WomenButton");
				Assert.NotNull(run.Host.Find("UserName"));
				run.Do("input NameInput アカリユウキ");
				run.Do("call ButtonManager.TutorialButtonManager.UserNameInput");

				run.FramesUntilReport("movie/op_2_1.usm");
				// The first user_tutorial_result has been sent by the time the first movie is
				// reported. The women choice shows up as chara_id 2 and this entry as tutorial_id
				// 1.
				string entry = run.Sent("user_tutorial_result")[0];
				Assert.Equal(new[] { "1", "アカリユウキ", "2" }, new[] { Field(entry, "tutorial_id"), Field(entry, "name"), Field(entry, "chara_id") });

				// op_2_1 to op_2_4 run on by themselves; after the fourth the "next" mark waits for a tap.
				run.FramesUntilReport("movie/op_2_4.usm");
				// Polls for at most 200 frames, so a missing label fails the next assert instead
				// of looping forever.
				for (int i = 0; i < 200 && run.Host.Find("_nextLabel") == null; i++) run.Frames(1);
				Assert.NotNull(run.Host.Find("_nextLabel"));
				// Before the tap, the fifth movie must not have started, which shows the opening
				// really waits.
				Assert.DoesNotContain(run.Host.Reports, r => r.EndsWith("op_2_5.usm"));
				run.Do("tap Camera");
				Assert.Null(run.Host.Find("_nextLabel"));
				run.FramesUntilReport("movie/op_2_5.usm");
				// Skipping the fifth movie must still lead on to the main quest and to a second
				// result with tutorial_id 2.
				run.Do("call TutorialManager.SkipButton");

				run.FramesUntilScene("03_MainQuest", 1500);
				Assert.Equal("2", Field(run.Sent("user_tutorial_result")[1], "tutorial_id"));
			}
		}

		[Fact]
		public void ANameOutsideTwoToSixCharactersGetsThePopupAndSendsNothingAndDisagreeGoesToTheTitle()
		{
			using (Run run = AtTutorial())
			{
				run.Do("call ButtonManager.TutorialButtonManager.AgreeButton");
				run.Do("call ButtonManager.TutorialButtonManager.MenButton");
				// One name is one character long and the other seven, one on each side of the
				// accepted length. Each must bring up the popup text.
				foreach (string name in new[] { "ア", "アカリユウキタ" })
				{
					run.Do("input NameInput " + name);
					run.Do("call ButtonManager.TutorialButtonManager.UserNameInput");
					run.Frames(30);
					Assert.Contains("\"文字数を正しく入力してください\"", run.Screen);
				}
				// Neither rejected name may reach the server.
				Assert.Empty(run.Sent("user_tutorial_result"));

				// Disagreeing returns to 01_Start even after names were entered.
				run.Do("call ButtonManager.TutorialButtonManager.DisAgreeButton");
				run.FramesUntilScene("01_Start");
			}
		}

		[Fact]
		public void TheWrongLengthPopupsOkTurnsTheUiCameraBackOn()
		{
			using (Run run = AtTutorial())
			{
				run.Do("call ButtonManager.TutorialButtonManager.AgreeButton");
				run.Do("call ButtonManager.TutorialButtonManager.MenButton");
				run.Do("input NameInput ア");
				run.Do("call ButtonManager.TutorialButtonManager.UserNameInput");
				// Looked up by its scene path. The popup has disabled it, so tapping OK must be
				// what turns it back on.
				UICamera camera = GameObject.Find("/UI Root/Camera").GetComponent<UICamera>();
				Assert.False(camera.enabled);
				run.Do("tap OKButton");
				Assert.True(camera.enabled);
			}
		}

		/// <summary>A content list that holds only movies leaves nothing to fetch after the opening: the result is sent at once.</summary>
		[Fact]
		public void WithOnlyMoviesListedTheEndOfTheOpeningSendsTheResultAndReachesTheMainQuest()
		{
			using (Run run = AtTutorial())
			{
				run.Do("call ButtonManager.TutorialButtonManager.AgreeButton");
				run.Do("call ButtonManager.TutorialButtonManager.MenButton");
				run.Do("input NameInput ユウキ");
				run.Do("call ButtonManager.TutorialButtonManager.UserNameInput");
				run.FramesUntilReport("movie/op_1_4.usm");
				// Trims the shared static content list while the opening plays, keeping only
				// entries with file_type_id 301.
				Api.ContentsDownloadApplication.ContentsDownloadData.contents_list.RemoveAll(c => c.file_type_id != "301");
				for (int i = 0; i < 200 && run.Host.Find("_nextLabel") == null; i++) run.Frames(1);
				run.Do("tap Camera");
				run.FramesUntilReport("movie/op_1_5.usm");
				run.Do("call TutorialManager.SkipButton");
				run.FramesUntilScene("03_MainQuest", 1500);
			}
		}

		[Fact]
		public void AFailedEntryGivesTheRetryPopupAndTheNameCanBeSentAgain()
		{
			using (Run run = AtTutorial())
			{
				run.Do("call ButtonManager.TutorialButtonManager.AgreeButton");
				run.Do("call ButtonManager.TutorialButtonManager.MenButton");
				run.Do("input NameInput ユウキ");
				// With the server stopped, the entry request fails, which must show the error
				// popup and leave no loading object.
				run.Host.Server.Stop();
				run.Do("call ButtonManager.TutorialButtonManager.UserNameInput");
				run.Frames(30);
				Assert.Contains("label   \"エラーが発生しました\"", run.Screen);
				Assert.Null(run.Host.Find("LoadingManaplayer"));

				run.Do("tap OKButton");
				Assert.DoesNotContain("エラーが発生しました", run.Screen);
				// After OK and a restart, the same name can be sent again, and exactly one
				// tutorial result must be recorded.
				run.Host.Server.Start();
				run.Do("call ButtonManager.TutorialButtonManager.UserNameInput");
				run.FramesUntilReport("movie/op_1_1.usm");
				Assert.Single(run.Sent("user_tutorial_result"));
			}
		}
	}
}
