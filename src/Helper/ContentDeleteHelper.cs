/*
 * Deletes each listed content file under the download folder and blanks its two cache records, one
 * keyed by the full local path and one by the content's file_path. The records are flushed once,
 * after the whole list is processed.
 */
using System.Collections.Generic;
using System.IO;
using Extention;
using Contents = Api.ContentsEntity.Contents;

namespace Helper
{
	/// <summary>
	/// サーバーが不要と返したコンテンツ（contents_delete_list）を端末から消す。
	/// ダウンロードの記録も消すので、また要る時はダウンロードし直す。
	/// </summary>
	public class ContentDeleteHelper
	{
		public static void ContentDelete(List<Contents> deleteList)
		{
			string basePath = Path.GetFullPath(StreamingAssetsHelper.GetDownLoadPath());
			foreach (Contents content in deleteList)
			{
				string path = string.Format("{0}{1}{2}", StreamingAssetsHelper.GetDownLoadPath(), content.directory, content.file_name);
				// ダウンロードフォルダの外は消さない
				if (!Path.GetFullPath(path).StartsWith(basePath))
				{
					// An entry that resolves outside the base, for example through ".." in
					// directory, is skipped and its records are kept.
					continue;
				}
				if (File.Exists(path))
				{
					File.Delete(path);
				}
				CacheAssetContentsPrefs.CacheAssetContentsSetString(path, string.Empty);
				CacheAssetContentsPrefs.CacheAssetContentsSetString(content.file_path, string.Empty);
			}
			CacheAssetContentsPrefs.CacheAssetContentsFlush();
		}
	}
}
