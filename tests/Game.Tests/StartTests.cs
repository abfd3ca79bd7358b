using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The program's start: the player loads 99_Loading, whose LoadingManager does the first-start set-up.</summary>
	public class StartTests
	{
		[Fact]
		public void FirstStartSetsUpTheDeviceServicesAndFrameRate()
		{
			using (Run run = new Run())
			{
				Assert.Equal("99_Loading", run.Scene);
				Assert.Equal(30, Application.targetFrameRate);
				Assert.Contains("GCM: setting 1", run.Host.Reports);
				Assert.Contains("GCM: registered", run.Host.Reports);
				Assert.NotNull(GameObject.Find("/InAppPurchase"));
				Assert.Equal("", PlayerPrefs.GetString("SCENE_AFTER_QUEUE_SAVE_KEY", null));
			}
		}
	}
}
