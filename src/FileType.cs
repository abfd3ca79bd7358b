/// <summary>
/// ストーリー（フェイスチャット）素材のファイルタイプID
/// </summary>
public enum FileType
{
	MOVIE_TYPE = 311,	// ストーリー動画（.usm）
}
