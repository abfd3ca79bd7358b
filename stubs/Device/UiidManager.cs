// Stand-in for the native device-id plug-in (UiidManager): the identifiers a phone gives an app. This install
// has one id, generated on first ask and kept in a file in the device's data folder (it outlives the app's
// own data and prefs, as a keychain entry does).
using System;
using System.IO;
using StandIn;

public static class UiidManager
{
	static string IdFile { get { return Path.Combine(Engine.DataFolder, "device-id"); } }

	static string InstallId()
	{
		if (File.Exists(IdFile)) return File.ReadAllText(IdFile).Trim();
		string id = Guid.NewGuid().ToString().ToUpperInvariant();
		Directory.CreateDirectory(Engine.DataFolder);
		File.WriteAllText(IdFile, id);
		return id;
	}

	public static string GetUiid(string bundle) { return InstallId(); }
	public static string GetIdfv() { return InstallId(); }
	public static string GetUdid() { return InstallId(); }
	public static string GetUuid() { return InstallId(); }
	/// <summary>Phones no longer give apps the MAC address; they answer this fixed value.</summary>
	public static string GetMacAddress() { return "02:00:00:00:00:00"; }
}
