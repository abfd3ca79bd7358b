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
		public readonly Host Host;
		public readonly string DataFolder;

		public Run()
		{
			DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Host = new Host(DataFolder);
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
