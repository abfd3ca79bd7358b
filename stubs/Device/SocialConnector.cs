// Stand-in for the SocialConnector plug-in (the phone's share sheet): the shared message is recorded.
using StandIn;

public static class SocialConnector
{
	public static void Share(string text, string url, string textureUrl)
	{
		Engine.Report("Share: " + text + " " + url);
	}
}
