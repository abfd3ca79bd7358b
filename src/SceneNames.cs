/// <summary>
/// シーン名。
/// </summary>
public class SceneNames
{
	/// <summary>
	/// SceneManager.NextSceneRedirect loads scenes by these names, so each must match a scene in
	/// the build.
	/// </summary>
	public const string tutorialSceneName = "00_Tutorial";
	public const string startSceneName = "01_Start";
	public const string userStatusSceneName = "05_UserStatus";
	/// <summary>
	/// The gacha top scene; the production scene below is a separate scene.
	/// </summary>
	public const string GachaSceneName = "06_Gacha";
	// ガチャ演出
	public const string GachaRequestResultSceneName = "06_GachaProduction";
	public const string strengtheningSceneName = "08_Strengthening";
	public const string loadingSceneName = "99_Loading";
}
