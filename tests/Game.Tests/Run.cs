using System;
using System.IO;
using Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>One run of the game through the player (scene table, frames, taps) with the game server's
	/// stand-in in-process, on a new install's empty data folder.</summary>
	public sealed class Run : IDisposable
	{
		public Host Host { get; private set; }
		public readonly string DataFolder;
		readonly TextWriter log;

		/// <param name="tutorialDone">The server remembers that this player finished the tutorial.</param>
		/// <param name="remembered">More of what the server remembers of this player, e.g. "\"login_bonus\":\"1\"".</param>
		public Run(bool tutorialDone = false, string remembered = null)
		{
			DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataFolder);
			if (tutorialDone) File.WriteAllText(Path.Combine(DataFolder, "server-state.json"), "{\"tutorial\":\"3\"" + (remembered == null ? "" : "," + remembered) + "}");
			log = new StreamWriter(Path.Combine(DataFolder, "log.txt")) { AutoFlush = true };
			Host = new Host(DataFolder, log);
		}

		/// <summary>Ends this start of the program and starts it again on the same device's data (a second start).</summary>
		public void Restart()
		{
			Host.Dispose();
			Host = new Host(DataFolder, log);
		}

		/// <summary>A player whose tutorial is done starts the game from the title and reaches the main quest.</summary>
		public static Run AtMainQuest(string remembered = null)
		{
			Run run = new Run(true, remembered);
			run.FramesUntilScene("01_Start");
			run.Do("tap TouchScreen");
			run.FramesUntilScene("03_MainQuest", 2000);
			return run;
		}

		/// <summary>Goes to a scene as the footer and menu buttons do: through 99_Loading, which calls the scene's API.</summary>
		public void GoTo(string scene)
		{
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Scene);
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", scene);
			SceneManager.NextSceneRedirect("99_Loading");
			FramesUntilScene(scene, 2000);
		}

		/// <summary>The requests the game sent with that api_name, newest last.</summary>
		public System.Collections.Generic.List<string> Sent(string apiName)
		{
			return Host.Server.Requests.FindAll(r => r.Contains("\"api_name\":\"" + apiName + "\""));
		}

		public string Do(string command) { return Host.Execute(command); }
		public void Frames(int n) { Host.Frames(n); }
		public string Scene { get { return StandIn.Engine.LoadedScene; } }
		public string Screen { get { return Host.Screen(); } }

		/// <summary>Runs frames until the scene is the one named, or fails after the given number.</summary>
		public void FramesUntilScene(string scene, int max = 600)
		{
			for (int i = 0; i < max && Scene != scene; i++) Host.Frames(1);
			Assert.Equal(scene, Scene);
		}

		/// <summary>Runs frames until a stand-in reports a line ending so (a movie file that starts playing), or fails.</summary>
		public void FramesUntilReport(string end, int max = 1500)
		{
			for (int i = 0; i < max && !Host.Reports.Exists(r => r.EndsWith(end)); i++) Host.Frames(1);
			Assert.Contains(Host.Reports, r => r.EndsWith(end));
		}

		public void Dispose()
		{
			Host.Dispose();
			try { Directory.Delete(DataFolder, true); } catch (IOException) { }
		}
	}
}
