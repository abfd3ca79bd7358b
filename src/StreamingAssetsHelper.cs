using UnityEngine;

/// <summary>
/// パスを一括管理　※ 3.7 から.
/// </summary>
public class StreamingAssetsHelper : MonoBehaviour {

    /// <summary>
    /// Gets the streaming path.
    /// </summary>
    /// <returns>The streaming path.</returns>
    public static string GetStreamingPath(bool isRead = false)
    {
        string path = string.Empty;

        path = Application.persistentDataPath + "/../Library/Assets";

        if (isRead)
        {
            path = "file://" + path;
        }

        return path;
    }

    public static string GetDownLoadPath()
    {
        string path = string.Empty;

        // Ends with a slash, unlike GetStreamingPath.
        path = Application.persistentDataPath + "/../Library/";
        return path;
    }
	
}
