/*
 * Static front for one PrefsFile. Init forces a reread even when PlayerPrefs is unchanged, and any
 * getter also rereads once the stored string has changed.
 */
namespace Extention
{
	/// <summary>
	/// ダウンロード済みコンテンツの記録（ファイルパス → リリースID、保存パス → MD5）。
	/// Init で読み込み、Set はメモリに置き、Flush で保存する。無いキーは null。
	/// </summary>
	public static class CacheAssetContentsPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("CacheAssetContentsPrefs");

		public static void Init()
		{
			_file.Read();
		}

		public static string CacheAssetContentsGetString(string key)
		{
			return _file.GetString(key);
		}

		public static void CacheAssetContentsSetString(string key, string value)
		{
			_file.SetString(key, value);
		}

		public static void CacheAssetContentsFlush()
		{
			_file.Flush();
		}

		// キャッシュ削除時に記録をすべて消す
		public static void CacheAssetContentsFileDelete()
		{
			// This also empties the in-memory values, so entries that were set but not flushed are
			// lost too.
			_file.Delete();
		}
	}
}
