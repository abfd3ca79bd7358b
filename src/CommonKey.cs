/// <summary>
/// 共通の保存キー。99_Loading はこの二つで遷移元と遷移先を知る。
/// </summary>
public class CommonKey
{
	/// <summary>
	/// Changing either string loses the entry saved under the old one.
	/// </summary>
	public const string SCENE_BEFORE_QUEUE_SAVE_KEY = "SCENE_BEFORE_QUEUE_SAVE_KEY";
	public const string SCENE_AFTER_QUEUE_SAVE_KEY = "SCENE_AFTER_QUEUE_SAVE_KEY";
}
