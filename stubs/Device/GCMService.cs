// Stand-in for the push plug-in (GCMService, Google Cloud Messaging). Registration gives this install a
// registration id, kept in a file in the device's data folder; until then the id is empty.
using System;
using System.IO;
using StandIn;

public static class GCMService
{
	static string IdFile { get { return Path.Combine(Engine.DataFolder, "gcm-registration-id"); } }

	public static void Setting(int subPlatformId) { Engine.Report("GCM: setting " + subPlatformId); }

	public static string GetRegistrationId() { return File.Exists(IdFile) ? File.ReadAllText(IdFile).Trim() : string.Empty; }

	public static void Registration()
	{
		Directory.CreateDirectory(Engine.DataFolder);
		File.WriteAllText(IdFile, Guid.NewGuid().ToString("N"));
		Engine.Report("GCM: registered");
	}
}
