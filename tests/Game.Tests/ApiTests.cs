/*
 * Each test opens a Run, moves it frame by frame to a scene, and checks what was sent through
 * Run.Sent, what PlayerPrefs holds and the device-id file in the run's data folder. Restart keeps
 * that folder and the prefs, so a second start sees what the first one stored.
 */
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The API layer on the first start: the device registration (user_device), the user id kept
	/// encrypted on the device, and the fields every request carries.</summary>
	public class ApiTests
	{
		/// <summary>
		/// PlayerPrefs key under which the game keeps the user id; the test reads the stored text
		/// raw and then decrypts it.
		/// </summary>
		const string UserIdKey = "531vvvf8z2d1dfd67d4ddg92470eg27d";

		[Fact]
		public void FirstLaunchRegistersTheDeviceKeepsTheUserIdEncryptedAndReachesTheTitle()
		{
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				JsonData sent = JsonMapper.ToObject(Assert.Single(run.Sent("user_device")));
				// The uiid sent is exactly the text of the device-id file in the run's data
				// folder.
				Assert.Equal(File.ReadAllText(Path.Combine(run.DataFolder, "device-id")), (string)sent["uiid"]);
				string stored = PlayerPrefs.GetString(UserIdKey);
				Assert.NotEqual("10001", stored);
				// The stored text is not the plain id, yet AES_decrypt turns it back into 10001.
				Assert.Equal("10001", new AES256Cipher().AES_decrypt(stored, ""));
			}
		}

		[Fact]
		public void AnErrorReplyToTheDeviceRegistrationOpensTheRetryPopupAndOkRetries()
		{
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				// With the device-id file emptied, the registration after the restart fails, so
				// the start stays at 99_Loading with the error popup.
				File.WriteAllText(Path.Combine(run.DataFolder, "device-id"), "");
				run.Restart();
				run.Frames(60);
				Assert.Equal("99_Loading", run.Scene);
				Assert.Contains("label   \"通信エラー\"", run.Screen);
				Assert.Contains("label   \"リトライしますか？\"", run.Screen);

				// A device id is written back before OK, so the retried registration succeeds and
				// makes the second user_device request counted below.
				File.WriteAllText(Path.Combine(run.DataFolder, "device-id"), "DEVICE-2");
				run.Do("tap OKButton");
				run.FramesUntilScene("01_Start");
				Assert.Equal(2, run.Sent("user_device").Count);
			}
		}

		[Fact]
		public void OnASecondStartRequestsCarryTheStoredUserIdAndTheAppsVersionAndPlatformIds()
		{
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				run.Restart();
				run.FramesUntilScene("01_Start");
				run.Do("tap TouchScreen");
				run.Frames(30);
				JsonData sent = JsonMapper.ToObject(Assert.Single(run.Sent("user_tutorial_load")));
				Assert.Equal("10001", (string)sent["user_id"]);
				Assert.Equal(Application.version, (string)sent["version"]);
				Assert.Equal(((int)Helper.PlatformNumber.Other).ToString(), (string)sent["platform_id"]);
				Assert.Equal("1", (string)sent["sub_platform_id"]);
				Assert.Equal("json", (string)sent["request_format"]);
			}
		}
	}
}
