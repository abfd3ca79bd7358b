namespace Helper
{
	/// <summary>
	/// API に送る platform_id。
	/// </summary>
	public enum PlatformNumber
	{
		Other,
	}
}
