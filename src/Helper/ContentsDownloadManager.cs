/*
 * Downloads content files into the local download folder in pages of four entries, driven from
 * Update. DownLoadContentLogic resets the shared counters, asks GetMaxDownloadCount how many
 * entries need fetching, and arms paging. An entry needs fetching when its file is missing, fails
 * its MD5 check, or carries a release id different from the cached one. Update then starts one
 * WwwLoad coroutine per such entry on the current page, and moves to the next page once every
 * started request has finished. Each finished download caches its release id and advances the
 * progress display, and the one that reaches the expected count sets _isLoadFin. Lost
 * connectivity, a request error or a timeout shows a retry popup, and its OK button restarts the
 * whole pass on the same list.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Api;
using UnityEngine;
using Extention;

namespace Helper
{
	/// <summary>
	/// Contents(音声ファイルなど)ダウンロードクラス
	/// </summary>
	public class ContentsDownloadManager : SingletonMonoBehaviourFast<ContentsDownloadManager> {

        /// <summary>
        /// Root object of the progress display; it is activated when a pass has at least one file
        /// to fetch.
        /// </summary>
        [SerializeField]
        private GameObject progress;

        /// <summary>
        /// Bar and percentage label are reset to zero at each start and only move forward as
        /// downloads finish.
        /// </summary>
        [SerializeField]
        private UISlider progressBar;

        [SerializeField]
        private UILabel progressLabel;

        [SerializeField]
        private UILabel statusLabel;

        /// <summary>
        /// Event camera that is disabled while the error popup is up and re-enabled by the popup's
        /// buttons.
        /// </summary>
        [SerializeField]
        private UICamera _nguiUiMainCamera;
        #region 変数
        /// <summary>
        /// 読み込みの最大数字
        /// </summary>
        private int LIMIT_COUNT = 4;

        /// <summary>
        /// _timeoutStartFlag keeps WaitForTimeout to one run per pass. _timeoutFlag, once set by
        /// the timeout or by lost connectivity, stops Update from starting pages and makes new
        /// WwwLoad calls exit at once.
        /// </summary>
        private bool _timeoutStartFlag = false;
        private bool _timeoutFlag = false;

        /// <summary>
        /// _contentSumCount counts entries visited across all pages; _contentMaxPage is the page
        /// count set in DownLoadContentLogic.
        /// </summary>
        private int _contentSumCount = 0;
        private int _contentMaxPage;

        /// <summary>
        /// _timeoutLimit is in seconds; _contentPage counts from 1.
        /// </summary>
        private int _timeoutLimit = 15;
        private int _contentPage = 1;

        /// <summary>
        /// True while the current page still has to be started; Update clears it as soon as that
        /// page's requests are issued.
        /// </summary>
        private bool _downloadStart;

        /// <summary>
        /// _downloadMaxCount is the number of files this pass must fetch. _requestCount and
        /// _downloadCount count started and finished requests, and paging waits for the two to be
        /// equal.
        /// </summary>
        private int _downloadMaxCount;
        private int _downloadCount = 0;
        private int _requestCount = 0;

        /// <summary>
        /// Entry currently examined in Update's loop; each coroutine receives its entry as its own
        /// parameter, so reassigning this field does not affect running downloads.
        /// </summary>
        private Api.ContentsEntity.Contents _content;

        private List<ContentsEntity.Contents> _downloadList;
		/// <summary>
		/// Public and static, so it is readable without the instance. It is set true when nothing
		/// needs downloading or when the last expected download completes, and reset at each start.
		/// </summary>
		public static bool _isLoadFin = false;

		#endregion


		/// <summary>
		/// Counts the entries a pass will fetch. An entry is skipped if its path resolves outside
		/// the download root. Otherwise it counts once if its file is absent, its MD5 differs from
		/// file_hash, or its cached release id differs. Example: one missing file, one with a bad
		/// hash and one intact and current file give 2. A null list gives 0.
		/// </summary>
		private int GetMaxDownloadCount(List<ContentsEntity.Contents> contentList)
        {
            int downloadMaxCount = 0;
            if (contentList != null)
            {
                string filePath;

                foreach (ContentsEntity.Contents contents in contentList)
                {
                    filePath = string.Format("{0}{1}{2}", StreamingAssetsHelper.GetDownLoadPath(), contents.directory, contents.file_name);
                    if (!IsInsideDownloadPath(filePath))
                    {
                        continue;
                    }
                    if (File.Exists(filePath))
                    {
                        //ファイルの整合性チェック
                        if (calcMd5(filePath) != contents.file_hash)
                        {
                            downloadMaxCount++;
                        }
                        else if (IsVersionUp(contents.release_id, contents))
                        {
                            downloadMaxCount++;
                        }
                    }

                    // Runs after the existence branch; the two tests exclude each other, so no
                    // entry is counted twice.
                    if (!File.Exists(filePath))
                    {
                        downloadMaxCount++;
                    }
                }
            }
            return downloadMaxCount;
        }

        /// <summary>
        /// Starts a pass over contentList. Counters and both timeout flags are reset first, so a
        /// retry begins cleanly. If nothing needs fetching, _isLoadFin is set at once and no paging
        /// is armed.
        /// </summary>
        public void DownLoadContentLogic(List<ContentsEntity.Contents> contentList)
        {
            _isLoadFin = false;
            _downloadCount = 0;
            _requestCount = 0;
            _downloadStart = false;
            _timeoutStartFlag = false;
            _timeoutFlag = false;

            if (progressBar != null && progressLabel != null)
            {
                progressLabel.text = "0%";
                progressBar.value = 0;
            }

            _downloadMaxCount = GetMaxDownloadCount(contentList);
            if (_downloadMaxCount == 0)
            {
                _isLoadFin = true;
                return;
            }
            if (contentList != null)
            {
                if (progress != null && progress.activeSelf == false)
                {
                    progress.SetActive(true);
                }
                _downloadStart = true;
                _downloadList = contentList;
                _contentSumCount = 0;
                _contentPage = 1;
                // Pages of four: 10 entries give 10 / 4 + 1 = 3 pages (indices 0-3, 4-7, 8-9). 8
                // entries also give 3 pages, and the third covers no entries, so Update passes
                // through it without issuing requests.
                _contentMaxPage = _downloadList.Count / LIMIT_COUNT + 1;

                Debug.Log("ダウンロード数:" + _downloadMaxCount + "分割数:" + _contentMaxPage);
            }
        }

		/// <summary>
		/// Runs the paging loop every frame. Connectivity is only checked while a page is waiting
		/// to start. The page block requests entries at indices (page-1)*4 up to page*4, clamped to
		/// the list length. The last block advances to the next page once started and finished
		/// requests are equal, which happens in the same frame when a page issued none.
		/// </summary>
		private void Update()
		{
            if (_downloadStart == true && _timeoutFlag != true && Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("通信がなくったよー");
                _timeoutStartFlag = true;
                _timeoutFlag = true;
                HttpErrorPopup();
                return;
            }

            if (_downloadStart == true && _downloadList != null && _timeoutFlag != true && _contentSumCount <= _downloadList.Count && _contentPage <= _contentMaxPage)
            {
                // Cleared before issuing, so each page is started only once.
                _downloadStart = false;
                int limitMin = (_contentPage - 1) * LIMIT_COUNT;
                int limitMax = _contentPage * LIMIT_COUNT;
                
                if(_downloadList.Count < limitMax)
                {
                    limitMax = _downloadList.Count;
                }
                bool downLodadFlag = false;
                for (int i = limitMin; i < limitMax; i++)
                {
                    _contentSumCount++;
					_content = _downloadList [i];

					downLodadFlag = false;
					string dirPath = string.Format (
						"{0}{1}"
						, StreamingAssetsHelper.GetDownLoadPath ()
						, _content.directory
					);
					string filePath = string.Format ("{0}/{1}", dirPath, _content.file_name);
					// Entries whose folder or file resolves outside the download root are logged
					// and skipped without a request, and they add nothing to _requestCount.
					if (!IsInsideDownloadPath (dirPath) || !IsInsideDownloadPath (filePath)) {
						Debug.LogError ("Invalid content path : " + filePath);
						continue;
					}

					// CreateDirectory also creates missing parent folders and returns without
					// error when the folder already exists.
					if (!File.Exists (dirPath)) {
						Directory.CreateDirectory (dirPath);
					}

					if (File.Exists (filePath))
                    {
                        // Either a changed release id or an MD5 mismatch forces an existing file
                        // to be fetched again.
                        if (IsVersionUp(_content.release_id, _downloadList[i]))
                        {
                            downLodadFlag = true;
                        }
                        if (calcMd5(filePath) != _content.file_hash) {
                            downLodadFlag = true;
                        }
                    } 
					else if (!File.Exists (filePath)) {
                        downLodadFlag = true;
					}

					if (downLodadFlag) {
                        string requestUrl = string.Format("{0}{1}", ApiData.GetContentsDataURL("API_CONTENTS_REQUEST_URI"), _content.file_path);

                        // Counted before the coroutine starts, so the paging check sees the
                        // pending request.
                        _requestCount++;
                        Debug.Log("実行数" + _requestCount);
						StartCoroutine (WwwLoad (requestUrl, filePath, _downloadMaxCount, _contentSumCount,_content));
					}
				}
            }

            if (_downloadStart == false && _downloadList != null && (_requestCount == _downloadCount) && _contentPage < _contentMaxPage)
            {
                _contentPage++;
                _downloadStart = true;
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form and adds a trailing separator before the prefix
        /// test. With a root of /data/dl/, the path /data/dl/a/b passes but /data/dl2/x does not.
        /// An empty root resolves against the current directory, and any exception during
        /// resolution yields false.
        /// </summary>
        private static bool IsInsideDownloadPath(string path)
        {
            try
            {
                string basePath = StreamingAssetsHelper.GetDownLoadPath();
                string baseFull = WithTrailingSeparator(Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath));
                string targetFull = WithTrailingSeparator(Path.GetFullPath(path));
                return targetFull.StartsWith(baseFull, System.StringComparison.Ordinal);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Appends the platform separator unless the path already ends with either separator
        /// character.
        /// </summary>
        private static string WithTrailingSeparator(string path)
        {
            if (path.EndsWith(Path.DirectorySeparatorChar.ToString()) || path.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                return path;
            }
            return path + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// True only when a release id is cached under the entry's file_path and it differs from
        /// versionCheckId. An entry that was never cached is not treated as a version change.
        /// </summary>
        private static bool IsVersionUp(string versionCheckId, ContentsEntity.Contents contentsList)
        {
            bool result = false;
            if (CacheAssetContentsPrefs.CacheAssetContentsGetString(contentsList.file_path) != null && versionCheckId != CacheAssetContentsPrefs.CacheAssetContentsGetString(contentsList.file_path))
            {
                result = true;
            }
            return result;
        }

		/// <summary>
		/// Downloads one file to savePath, and exits at once after a timeout. On success it writes
		/// the bytes, and an empty body or empty saved file restarts the request in a new
		/// coroutine. It then counts the download, caches the release id and updates progress. A
		/// request error shows the retry popup instead.
		/// </summary>
		private IEnumerator WwwLoad(string url,string savePath,int maxLoadCount,int requestNo
            ,ContentsEntity.Contents cInfo){
            if (_timeoutFlag)
            {
                yield break;
            }
			
            WWW www = new WWW (url);
            yield return www;
			if (string.IsNullOrEmpty (www.error)) {
                while (!www.isDone)
                {
                    yield return www.isDone;
                }
                // FileMode.Create truncates any older copy of the file.
                FileStream fs = new FileStream (savePath, FileMode.Create, FileAccess.Write);
                if (www.bytes.Length != 0)
                {
                    fs.Write(www.bytes, 0, www.bytes.Length);
                    fs.Close();
                }
                else
                {
                    //ファイルが除名の場合の処理
                    File.Delete(savePath);
                    fs.Close();

                    Debug.Log("Retry : " + url);
                    // An empty body restarts the same request. The first such retry in a pass also
                    // starts the timeout watcher, and this is the only place WaitForTimeout is
                    // started.
                    StartCoroutine(this.WwwLoad(url, savePath, maxLoadCount, requestNo, cInfo));

					//リトライ判定をタイムアウトを通さない
					if (_timeoutStartFlag == false) {
						_timeoutStartFlag = true;
						StartCoroutine(this.WaitForTimeout ());
					}
					yield break;
				}

				// Waits one frame at a time until the saved file is visible.
				while (File.Exists (savePath) != true){
					yield return File.Exists (savePath);
				}
				//空のファイルの時
				FileInfo fInfo = new System.IO.FileInfo(savePath);

				// A zero-length saved file also restarts the request, but does not arm the
				// timeout.
				if (fInfo.Length == 0){
					//再度リクエストさせる
					Debug.Log("broken file :" + fInfo.Length.ToString() + "file name :" + cInfo.org_name);
					StartCoroutine(this.WwwLoad(url, savePath, maxLoadCount, requestNo, cInfo));
					yield break;
				}

                _downloadCount++;

                // Caching the release id here is what IsVersionUp compares against in later
                // passes.
                CacheAssetContentsPrefs.CacheAssetContentsSetString(cInfo.file_path, cInfo.release_id);

                if (progressBar != null && _timeoutFlag != true)
                {
                    // Ratio of finished to expected downloads, capped at 1: 3 of 8 gives a bar
                    // value of 0.375 and a label of 37%.
                    float barInt = (float)_downloadCount / (float)maxLoadCount;
                    if(1.0f < barInt)
                    {
                        barInt = 1.0f;
                    }
                    progressBar.value = barInt;
                    int labelInt = (int)(((float)_downloadCount / (float)maxLoadCount) * 100);
                    if (100 < labelInt)
                    {
                        labelInt = 100;
                    }
                    progressLabel.text = labelInt + "%";
                    // The status text is cleared once the request reports more than 1 percent
                    // progress.
                    if (null != statusLabel && 1 < (int)(www.progress * 100))
                    {
                        statusLabel.text = string.Empty;
                    }
                }
				
				// Only the download that reaches the expected count sets _isLoadFin and flushes
				// the cached release ids.
				if (_downloadMaxCount == _downloadCount) {
					_isLoadFin = true;
					CacheAssetContentsPrefs.CacheAssetContentsFlush ();
					yield break;
				}
			} else {
				DownloadRetry (www.error);
				yield break;
			}
			yield return www;
		}

		/// <summary>
		/// The message is not used; every request error leads to the same retry popup.
		/// </summary>
		private void DownloadRetry(string errorMsg){
			HttpErrorPopup();
		}

		/// <summary>
		/// After _timeoutLimit seconds, unless the pass has finished, sets _timeoutFlag and shows
		/// the retry popup. The flag halts paging and new requests.
		/// </summary>
		private IEnumerator WaitForTimeout()
        {
            yield return new WaitForSeconds(_timeoutLimit);
            if (_isLoadFin)
            {
                yield break;
            }
            _timeoutFlag = true;
            Debug.Log("タイムアウトしたよー");
            HttpErrorPopup();
        }

		/// <summary>
		/// Disables the NGUI event camera so the screen behind stops taking input. It then builds a
		/// two-choice popup whose buttons call HttpErrorOkButton or HttpErrorCancelButton on this
		/// object by name. Nothing is shown when the camera reference is missing.
		/// </summary>
		private void HttpErrorPopup(){
			if (_nguiUiMainCamera != null) {
				_nguiUiMainCamera.enabled = false;
				//別クラスからポップアップ表示呼び出しポップアップ生成側はコルーチンや待機処理を入れるとおかしくなるので注意
				var popup = new NguiPopupHelper ();
				popup.CommonPopUpHelper ("通信エラー", "リトライしますか？", this.gameObject, this.gameObject, "HttpErrorOkButton", "HttpErrorCancelButton", "2_PopUp2Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			}
		}

        //通信エラー時ポップアップOKボタンメソッド
        public void HttpErrorOkButton()
        {
            // Plays the button sound, re-enables input and removes any loading animation. It then
            // restarts the pass on the same list; files already fetched with a matching hash and
            // release id are not counted again.
            CriSoundManager.sePlayCue(9105);
            _nguiUiMainCamera.enabled = true;
            if (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null)
            {
                Destroy(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
            }
			DownLoadContentLogic(_downloadList);
        }
        //通信エラー時ポップアップキャンセルボタンメソッド
        public void HttpErrorCancelButton()
        {
			// Abandons the download and loads the start scene.
			CriSoundManager.sePlayCue(9106);
            SceneManager.NextSceneRedirect("01_Start");
        }

        /// <summary>
        /// Same restart as the OK button, followed by removal of the common popup.
        /// </summary>
        private void ErrorButton()
        {
            if (_nguiUiMainCamera != null)
            {
                _nguiUiMainCamera.enabled = true;
            }
            DownLoadContentLogic(_downloadList);
            NguiPopupHelper popup = new NguiPopupHelper();
            popup.CommonPopUpDestroy();
        }

        /// <summary>
        /// Returns the file's MD5 as uppercase hex without dashes. Callers compare it with
        /// file_hash by plain string equality, so the stored hash must use the same form to match.
        /// </summary>
        private string calcMd5(string filename)
        {
            var md5 = new MD5CryptoServiceProvider();
            var fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            var bs = md5.ComputeHash(fs);
            var result = System.BitConverter.ToString(bs).Replace("-", "");
            fs.Close();
            return result;
        }
    }
}
