using UnityEngine;

/// <summary>
/// シーン遷移。名前のシーンを読み込み、以後 Application.loadedLevelName がその名前を返す。
/// </summary>
public class SceneManager
{
	public static void NextSceneRedirect(string sceneName)
	{
		Application.LoadLevel(sceneName);
	}
}
