namespace ViewLogic
{
	/// <summary>
	/// コンテンツの種類（TexureLoadSetのtype）
	/// </summary>
	public enum ENUM_DOWNLOADDATA
	{
		CHARACTER = 371,
	}
}
