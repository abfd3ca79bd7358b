/// <summary>
/// CRI規定の拡張子のファイルタイプID (ContentsHandler.GetContentsListと同じ)
/// </summary>
public enum ContentsFileType
{
    acb = 371,
}
