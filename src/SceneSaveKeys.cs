/// <summary>
/// シーン遷移の保存キー（CommonKey と同じキー）。
/// </summary>
public class SceneSaveKeys
{
	/// <summary>
	/// Each key's text equals the constant's name; keep both in step with CommonKey.
	/// </summary>
	public const string SCENE_BEFORE_QUEUE_SAVE_KEY = "SCENE_BEFORE_QUEUE_SAVE_KEY";
	public const string SCENE_AFTER_QUEUE_SAVE_KEY = "SCENE_AFTER_QUEUE_SAVE_KEY";
}
