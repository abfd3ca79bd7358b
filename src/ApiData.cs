using UnityEngine;
using EnvironmentSetting;

/// <summary>
/// 接続先と環境の設定。値は Resources の設定ファイル（EnvironmentSetting.json）から読む。
/// </summary>
public class ApiData : SingletonScriptableObject<ApiData>
{
	public enum AscOrDesc : int {
		Asc = 0,
		Desc = 1,
	}

	private static TextAsset _settingText;
	private static SettingDataContainer _setting;

	public static string _env { get { return Setting()._env; } }
	public static int _subPlatformId { get { return Setting()._subPlatformId; } }
	public static string _bundle { get { return Setting()._bundle; } }
	public static string _payItem { get { return Setting()._payItem; } }

	public string PRODUCT_DOMAIN { get { return Setting().PRODUCT_DOMAIN; } }
	public string STG_DOMAIN { get { return Setting().STG_DOMAIN; } }
	public string DEV_DOMAIN { get { return Setting().DEV_DOMAIN; } }

	/// <summary>
	/// APIのURL。key は SettingDataContainer の項目名、設定にないときは null。
	/// </summary>
	public static string GetDataURL(string key)
	{
		var field = typeof(SettingDataContainer).GetField(key);
		return (field == null) ? null : field.GetValue(Setting()) as string;
	}

	/// <summary>
	/// ダウンロードするコンテンツの置き場所のURL
	/// </summary>
	public static string GetContentsDataURL(string key)
	{
		return GetDataURL(key);
	}

	/// <summary>
	/// Webviewで開くページのURL
	/// </summary>
	public static string GetWebviewDataURL(string key)
	{
		return GetDataURL(key);
	}

	/// <summary>
	/// The settings file is read again whenever Resources hands out another asset for it.
	/// </summary>
	private static SettingDataContainer Setting()
	{
		TextAsset text = Resources.Load<TextAsset>("EnvironmentSetting");
		if (!ReferenceEquals(text, _settingText))
		{
			_settingText = text;
			_setting = Helper.StringLib.JsonToObject<SettingDataContainer>(text.text);
		}
		return _setting;
	}
}
