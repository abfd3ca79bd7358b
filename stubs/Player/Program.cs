// The player's start: one run of the game on this machine, driven by typed commands (see Host).
using System;
using System.IO;
using StandIn;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Environment.GetEnvironmentVariable("PLAYER_DATA") ?? ".player-data";
			Directory.CreateDirectory(data);
			// The log stays open to the end of the process: the game's download threads may still write to it.
			StreamWriter log = new StreamWriter(Path.Combine(data, "player.log"), true) { AutoFlush = true };
			using (Host host = new Host(data, log, s => Console.WriteLine("# " + s)))
			{
				Console.WriteLine("server on port " + host.Server.Port + "; scene " + Engine.LoadedScene);
				string line;
				while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
				{
					string output = host.Execute(line);
					if (output.Length > 0) Console.WriteLine(output);
				}
			}
			return 0;
		}
	}
}
