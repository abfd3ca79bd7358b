/// <summary>
/// タグ名。
/// </summary>
public class TagManager
{
	// API通信中のローディングアニメーション
	public const string API_LOADING_ANIMATION = "API_LOADING_ANIMATION";
}
