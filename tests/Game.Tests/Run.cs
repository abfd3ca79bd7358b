using System;
using System.IO;
using System.Reflection;
using Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>One run of the game through the player (scene table, frames, taps) with the game server's
	/// stand-in in-process, on a new install's empty data folder.</summary>
	public sealed class Run : IDisposable
	{
		public readonly Host Host;
		public readonly string DataFolder;

		/// <param name="tutorialDone">The server remembers that this player finished the tutorial.</param>
		public Run(bool tutorialDone = false)
		{
			NewProcess();
			DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataFolder);
			if (tutorialDone) File.WriteAllText(Path.Combine(DataFolder, "server-state.json"), "{\"tutorial\":\"3\"}");
			Host = new Host(DataFolder, new StreamWriter(Path.Combine(DataFolder, "log.txt")) { AutoFlush = true });
		}

		/// <summary>Each run is a new start of the app: the game's static fields (kept between runs in this test
		/// process) go back to their defaults and their initializers run again.</summary>
		static void NewProcess()
		{
			const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			Type[] types = Array.FindAll(typeof(LoadingManager).Assembly.GetTypes(), t => !t.ContainsGenericParameters);
			foreach (Type t in types)
				foreach (FieldInfo f in t.GetFields(Static))
					if (!f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			foreach (Type t in types)
				if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
		}

		/// <summary>A player whose tutorial is done starts the game from the title and reaches the main quest.</summary>
		public static Run AtMainQuest()
		{
			Run run = new Run(true);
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

		public void Dispose()
		{
			Host.Dispose();
			try { Directory.Delete(DataFolder, true); } catch (IOException) { }
		}
	}
}
