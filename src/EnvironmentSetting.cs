namespace EnvironmentSetting
{
	/// <summary>
	/// The contents of the settings file Resources/EnvironmentSetting.json: the environment, the
	/// platform values and one URL per key. A field name is the key that ApiData.GetDataURL and
	/// the other getters take.
	/// </summary>
	[System.Serializable]
	public class SettingDataContainer
	{
		public string _env;
		public int _subPlatformId;
		public string _bundle;
		public string _payItem;

		public string PRODUCT_DOMAIN;
		public string STG_DOMAIN;
		public string DEV_DOMAIN;

		public string API_DATA_REQUEST_URI;
		public string API_CONTENTS_REQUEST_URI;
		public string API_WEBVIEW_INVITE_URI;
		public string API_WEBVIEW_NEWS_URI;
		public string API_WEBVIEW_HELP_URI;
		public string API_WEBVIEW_EVENT_QUEST_URI;
		public string API_WEBVIEW_EVENT_PAGE_URI;
		public string API_WEBVIEW_BATTLE_ARENA_URI;
		public string API_WEBVIEW_RAID_URI;
		public string API_WEBVIEW_GACHA_DESCRIPTION_URI;
		public string API_WEBVIEW_GACHA_OUT_ITEM_LIST_URI;
		public string API_TORVATRA_PAYMENT_CALLBACK_URI;
		public string API_TORVATRA_PAYMENT_FINISH_URI;
	}
}
