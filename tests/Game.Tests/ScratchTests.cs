using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class ScratchTests
	{
		readonly ITestOutputHelper o;
		public ScratchTests(ITestOutputHelper o) { this.o = o; }

		[Fact]
		public void Story()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Host.OnReport = s => o.WriteLine("# " + s);
				foreach (Transform t in GameObject.Find("UI Root/MainQuestViewManager/_dungeonSelectPointMaker/_parentObj").transform) o.WriteLine(t.name + " " + t.gameObject.name + " " + t.gameObject.activeSelf);
				o.WriteLine(run.Do("tap 1"));
				run.Frames(60);
				o.WriteLine(run.Screen);
				o.WriteLine(run.Do("tap 1"));
				run.Frames(300);
				o.WriteLine(run.Scene);
			}
		}
	}
}
