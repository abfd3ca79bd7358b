/// <summary>
/// サウンド(.acb/.awb)を含むコンテンツのファイルタイプID
/// </summary>
public enum CONTENT_ID
{
    /// <summary>
    /// Same value as EnumContentsIndex.MainQuestDownload (321).
    /// </summary>
    STREAMING_SE = 321,
    STREAMING_QUEST = 322,
    STREAMING_SKILL = 323,
    STREAMING_GACHA = 341,
}
