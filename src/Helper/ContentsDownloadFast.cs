/*
 * Downloads listed content files into a local cache folder, splitting the work into batches that
 * run on thread-pool threads, and shows progress on a loading screen. InitializeDownload keeps
 * only entries whose local file is missing or whose stored release id differs, groups them, and
 * hands each group to DownloadThreadLoop through a delegate's BeginInvoke. Each worker fetches its
 * files through sendHttpRequest, writes them, checks MD5 hashes against stored preference values,
 * and raises the shared completed count under mStatusLock. Update runs on the main thread every
 * frame and reads that count and the error flag to move the progress bar, flush the cache
 * preferences once all files are done, or open the retry popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using static Api.ContentsEntity;
using Extention;


namespace Helper {
	public class ContentsDownloadFast : SingletonMonoBehaviourFast<ContentsDownloadFast>{
		/// ダウンロードステータスタイプ
		private enum Status
		{
			Idle, // 通常
			Progress_Checking, // 1 登録されているDL予定DATA数の数量と実際にダウンロードを行う数量の取得
			Progress_StartDownload, // 2 DLを開始
			Progress_Downloading, // 3 DL中
			Finishable, // 4 DL終了
		}
		/// ダウンロードデリゲートタイプ
		private delegate void ThreadDownloadDelegate(List<Dictionary<string,string>> downloadListDictionary);
		/// <summary>
		/// Timeout in milliseconds for each single request attempt; 1,200,000 ms is 20 minutes. It
		/// is applied to every HttpWebRequest built in sendHttpRequest.
		/// </summary>
		const int mHttpRequestTimeout = 1200000; // Http_request TimeOut 
	
		const string mHttpRequestUserAgent = ""; 
		/// <summary>
		/// Guards the status, the error flag and the completed count, which worker threads and
		/// Update both change. DownloadThreadLoop holds it for its whole hash check, so counts and
		/// preference writes from different batches do not interleave.
		/// </summary>
		private object mStatusLock = new object();

		/// <summary>
		/// Serves both as the number of attempts inside sendHttpRequest and as the bound of the
		/// outer loop in DownloadThreadLoop.
		/// </summary>
		const int mHttpRequestTryCount = 4; //リトライ回数
		const int mHttpRequestRetryWaitMsec = 1000; //リトライまでの時間 

		private volatile Status mStatus; // ダウンロードステータス

		private int mDownloadTotalCount; // ダウンロート数カウント : 合計数
		/// <summary>
		/// Raised by workers under mStatusLock only after a file passes verification; Update
		/// compares it with mDownloadTotalCount to detect completion.
		/// </summary>
		private volatile int mDownloadCurrentCount; // ダウンロート数カウント : 現在
		
		const int mBlockSize = 4096; // ダウンロードブロックサイズ
		const int mBeAbortExtraTime = 2000; // ダウンロードを中断するまでの使用時間
		private List<bool> mThreadStatusProgress = new List<bool>();
		private List<bool> mThreadStatusChecking = new List<bool>();
		/// <summary>
		/// Also the number of batches InitializeDownload aims for. InitializeDownload lowers it to
		/// 1 for short lists, and the field keeps that value afterwards.
		/// </summary>
		private int mThreadConcurrencyNum = 8; //並列実行する数値
		private List<Api.ContentsEntity.Contents> _downloadList; //リスト更新
		/// <summary>
		/// 0 means no error, 1 a request or file-write failure, 2 a hash mismatch after download.
		/// Update consumes it and resets it to 0 on the next frame.
		/// </summary>
		private volatile int _exeptionFlag; //通信エラー
		/// <summary>
		/// Update raises it each time it handles an error. While it equals 2, DownloadThreadLoop
		/// counts a downloaded file as done without comparing hashes.
		/// </summary>
		private volatile int _exeptionFlagCount; //通信エラーのカウントフラグ
		[SerializeField] private GameObject progress; //リソース読み込み画面
		[SerializeField] private UISlider progressBar; //プログレスバー
		[SerializeField] private UILabel progressLabel; // %表示を行う文字
		[SerializeField] private UILabel statusLabel;

		[SerializeField] private UICamera _nguiUiMainCamera; // NGUIカメラコンポーネント

		//gamemanager側でDLが終了したかの判定フラグ
		public static bool _isLoadFin = false;
		DateTime mStartedDateTime;

		public string ElapsedTime { get; private set; }


		List<Api.ContentsEntity.Contents> _contentList;

		int setProgress;
		bool _isCachaPrefSave;

		public void StartTime() 
		{
			mStartedDateTime = DateTime.Now;
		}


		public void Stop() 
		{
			// Formats the time since StartTime as hh:mm:ss plus hundredths; for example 75.43
			// seconds gives "00:01:15.43". Only the Hours component is used, so whole days are not
			// shown.
			var ts = DateTime.Now - mStartedDateTime;
			this.ElapsedTime = string.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds,ts.Milliseconds / 10);
		}

		/// <summary>
		/// Unity calls this once when the component starts. It clears the error state and starts
		/// the timer that Stop reads when every file is done.
		/// </summary>
		void Start()
		{
			_isCachaPrefSave = false;
			Debug.Log("ベンチマーク開始");
			StartTime();
			_exeptionFlag = 0;
			_exeptionFlagCount = 0;

			
			// These ServicePointManager settings are process-wide, so they apply to every
			// HttpWebRequest the app makes. The connection limit of 8 matches the default batch
			// count in mThreadConcurrencyNum.
			System.Net.ServicePointManager.UseNagleAlgorithm = true;
			System.Net.ServicePointManager.Expect100Continue = true;
			System.Net.ServicePointManager.CheckCertificateRevocationList = true;
			System.Net.ServicePointManager.DefaultConnectionLimit = 8;
		}


		/// <summary>
		/// Runs every frame under mStatusLock. The checks are ordered so that a lost network takes
		/// precedence over a pending error flag, and both return before progress is drawn. While
		/// the network stays unreachable, the first branch repeats on every frame.
		/// </summary>
		void Update() {
			lock(mStatusLock) {

				if(Application.internetReachability == NetworkReachability.NotReachable) {
					_isLoadFin = false;
					mStatus = Status.Idle;
					_exeptionFlag = 0;
					mDownloadCurrentCount = 0;
					HttpErrorPopup();

					return;
				}
				//ダウンロード失敗時
				if(_exeptionFlag != 0) {
					// Handles a flag set by a worker. Zeroing the current count keeps the
					// completion check below from firing, and _exeptionFlagCount records how many
					// failures were handled.
					_isLoadFin = false;
					mStatus = Status.Idle;
					mDownloadCurrentCount = 0;
					_exeptionFlagCount++;
					//通信不安定
					if(_exeptionFlag == 2) {
						progressBar.value = 0;
						HttpErrorPopup();

					} else if(_exeptionFlag == 1) { //通信失敗画面遷移に関して
						HttpErrorPopup();
					}
					_exeptionFlag = 0;
					return;
				}

				// Completion means the workers' count has reached the total, and both must be
				// non-zero. _isCachaPrefSave lets the preference flush run only once, although
				// this block is entered again on later frames.
				if(mDownloadCurrentCount != 0 && mDownloadTotalCount != 0 && mDownloadCurrentCount == mDownloadTotalCount) {
					_isLoadFin = true;
					Stop();
					if(!_isCachaPrefSave) {
						CacheAssetContentsPrefs.CacheAssetContentsFlush();
					}

					_isCachaPrefSave = true;

					Stop();
					Debug.Log(ElapsedTime + " >>> 経過時間 ");

					if(progress != null) {
						progress.SetActive(false);
					}
				}

				// 現在の状態を見て何かをする
				if(mStatus != Status.Idle && progressBar != null && !_isLoadFin)    {
					// The bar shows the completed fraction; for example 3 of 8 files gives 0.375
					// on the bar and, after truncation to int, "37%" on the label.
					progressBar.value = ((float)mDownloadCurrentCount / (float)mDownloadTotalCount);

					if(progressBar.value < 0 || ((mDownloadCurrentCount == 0 && mDownloadTotalCount == 0) )) { 
						progress.SetActive(false);
					}    else {
						progress.SetActive(true);
					}

					setProgress = (int)(((float)mDownloadCurrentCount / (float)mDownloadTotalCount) * 100); // ProgressBar値を取得

					if(setProgress >= 0 && setProgress <= 100) {
						progressLabel.text = setProgress.ToString() + "%"; // ProgressBarにセット
					}
					// The status label is cleared once more than 1 percent is done, for example
					// from 2 of 100 files onward.
					if(statusLabel != null && ( (int)(((float)mDownloadCurrentCount / (float)mDownloadTotalCount) * 100) > 1)) {
						statusLabel.text = string.Empty;
					}


				}
			} // exit block
		}

		/// <summary>
		/// Filters the list, resets the counters and the per-batch flags, then starts the worker
		/// batches. It returns as soon as they are started, and Update detects completion later.
		/// </summary>
		public void InitializeDownload(List<Api.ContentsEntity.Contents> contentList) {
		        Debug.Log(contentList.Count +" contents count ++++++++++++++++++++++++++++++++++  ");
			_contentList = contentList;
			lock(mStatusLock) {
				mStatus = Status.Progress_Checking;
			}

			// An entry is kept when no file exists at download path + directory + file name, or
			// when IsVersionUp reports that the stored release id for its file_path differs.
			List<Api.ContentsEntity.Contents> newcontentList = new List<Api.ContentsEntity.Contents>();

			string saveFullDownloadFastCachePath;
			if(contentList != null) 
			{
				foreach (Api.ContentsEntity.Contents content in contentList) 
				{ //ローカルパス作成

					saveFullDownloadFastCachePath= string.Format("{0}{1}{2}", StreamingAssetsHelper.GetDownLoadPath(), content.directory, content.file_name); // ローカルパスを作成
					if(File.Exists(saveFullDownloadFastCachePath)) // ファイルが存在すればバージョンを確認
					{
						if(IsVersionUp(content.release_id, content)) 
						{
							newcontentList.Add(content);
						}
					} 
					else if(!File.Exists(saveFullDownloadFastCachePath))
					{
						newcontentList.Add(content);
					}
				}
			}

			_downloadList = newcontentList;

			// With nothing to download, loading is marked finished at once and no batch is
			// started.
			if(newcontentList.Count <= 0) 
			{
				_isLoadFin = true;
				return;
			} 

			// Keeps the per-batch size at least 1. With 5 items and 8 batches, 5 / 8 = 0, and the
			// later division num / runThreadLoopSwhich would throw.
			if(newcontentList.Count < mThreadConcurrencyNum)
			{ 
				mThreadConcurrencyNum = 1;
			}

			//初期化
			mDownloadTotalCount = 0; 
			// Adds one progress flag per intended batch. DownloadThreadFinished removes one flag
			// per finished batch and marks the status Finishable when the list is empty.
			mDownloadCurrentCount = 0;
			mThreadStatusChecking.Clear();
			mThreadStatusProgress.Clear();
			int i; for(i = 0; i < mThreadConcurrencyNum; i++)
			{ //スレッド用フラグ作成 
				mThreadStatusProgress.Add(true);
				mThreadStatusChecking.Add(true);
			}
			
			if(progress != null && !progress.activeSelf)
			{ //ローディング画像表示
				progress.SetActive(true);
			} 
			
			mDownloadTotalCount = newcontentList.Count; // ダウンロード合計数を設定

			// Integer number of items per batch. With 20 items and 8 batches, 20 / 8 = 2, so num /
			// 2 rises by one every two items, and a batch starts each time that value reaches
			// tmpNoThreadThroughCount.
			var runThreadLoopSwhich = newcontentList.Count / mThreadConcurrencyNum; //1スレッドあたりのダウンロード数
			var tmpNoThreadThroughCount = 1; // スレッドスルーカウンター
			var num = 0; // 現在のスレッド数
			List<Dictionary<string,string>> _downloadListDictionary = new List<Dictionary<string, string>>();

			Debug.Log("S3ダウンロード開始 >> Total Donload Count:" + mDownloadTotalCount);

			// Repeats the missing-or-newer check, this time with a path that joins the directory
			// and the file name with "/". num counts every item, including any item the check
			// skips.
			foreach(var content in newcontentList) {
				num++;
				// Downloadを分けるスレッド数の計算を 実行するスレッド数で割る
				var tmpThreadConcurrencyNum = num / runThreadLoopSwhich;

				// 動作可能かのフラグ
				// 動作可能な場合はスレッドに値を渡して動作開始する
				var _isSwitch = false; 

				// コンテキストのデータ分使用するディレクトリを配列から取得して保存する
				// コンテキスト上書き
				var saveFullDirectoryPath = string.Format("{0}{1}",StreamingAssetsHelper.GetDownLoadPath(),content.directory); 

				// ディレクトリが存在しない場合は作成する
				// コンテキストで上書きされて、ディレクトリが違うだけの可能性が高い
				if(!File.Exists(saveFullDirectoryPath)) 
				{ 
					// File.Exists returns false for a directory, so this call is made for every
					// item; Directory.CreateDirectory leaves an existing folder as it is.
					Directory.CreateDirectory(saveFullDirectoryPath);
				}

				// パスの結合
				var saveFullPath = string.Format("{0}/{1}", saveFullDirectoryPath, content.file_name); 
				if(File.Exists(saveFullPath)) 
				{  // ファイルが存在すればバージョンを確認
					if(IsVersionUp(content.release_id, content)) 
					{
						_isSwitch = true;
					}
				} 

				else if(!File.Exists(saveFullPath)) 
				{ // ファイルが存在しなければ処理続行
					_isSwitch = true; 						
				}


				// 動作可能であればスレッドを作成する
				if(_isSwitch) 
				{                        
					// Each queued entry carries the source URL, the target file, the expected MD5,
					// the key under which the release id is stored, and the release id itself.
					// DownloadThreadLoop reads them back by these keys.
					string downloadUrl = string.Format("{0}{1}", ApiData.GetContentsDataURL("API_CONTENTS_REQUEST_URI"), content.file_path); // ダウンロード元URIを組み立て

					_downloadListDictionary.Add(new Dictionary<string, string> {
						{ "DownloadURL" ,downloadUrl},
						{ "LocalDirectoryPath" ,saveFullPath},
						{ "HashFile" ,content.file_hash},
						{ "VersionKey" , content.file_path},
						{ "ReleaseId" , content.release_id}
					});	

					// スレッド起動
					if(tmpThreadConcurrencyNum >= tmpNoThreadThroughCount) {
						// Before the last batch would start, a remainder keeps items accumulating,
						// so every item up to the final one goes into one last batch. In the
						// 20-item example, batches of items 1-2, 3-4 up to 11-12 start, and items
						// 13 to 20 go together when num reaches 20.
						if(tmpNoThreadThroughCount + 1 == mThreadConcurrencyNum) {
							if(newcontentList.Count % mThreadConcurrencyNum != 0 && num < newcontentList.Count) {
								continue;
							}
						}

						tmpNoThreadThroughCount++; 

						// The batch is copied before _downloadListDictionary is cleared, because
						// the worker reads its list on another thread after this loop moves on.
						var _tmpThreadDictionary = new List<Dictionary<string, string>> ();
						_tmpThreadDictionary.AddRange (_downloadListDictionary);

						// 並列処理用カウントを追加して、ダウンロードスレッドを実行する
						ThreadDownloadDelegate thlDlt = new ThreadDownloadDelegate(this.DownloadThreadLoop); 
						System.AsyncCallback callback = new System.AsyncCallback(this.DownloadThreadFinished); 
						// BeginInvoke runs DownloadThreadLoop on a thread-pool thread and calls
						// DownloadThreadFinished when it returns.
						thlDlt.BeginInvoke(_tmpThreadDictionary, callback, null); 
						_downloadListDictionary.Clear ();
					}
				}
			}

			Debug.Log("S3ダウンロード終了");
		}

		/// <summary>
		/// Worker body: for each entry it downloads the file, writes it, then checks the hash and
		/// the stored release id under mStatusLock before counting the file as done. A request that
		/// still fails after sendHttpRequest's own retries returns from the whole method, so later
		/// entries in the same batch are neither fetched nor counted.
		/// </summary>
		private void DownloadThreadLoop(List<Dictionary<string,string>> downloadListDictionary) {
			foreach (Dictionary<string, string> dict in downloadListDictionary) {
				string saveFullPath;
				string downloadUrl;

				dict.TryGetValue("DownloadURL",out downloadUrl);
				dict.TryGetValue("LocalDirectoryPath",out saveFullPath);

				string md5;
				dict.TryGetValue("HashFile",out md5);

				string versionCheckId;
				dict.TryGetValue("VersionKey",out versionCheckId);

				string releaseId;
				dict.TryGetValue("ReleaseId",out releaseId);


				FileStream fileStream = null;
				HttpWebResponse webResponse = null;
				Stream responseStream = null;

				byte[] fileByteDate = null;

				try {
					// sendHttpRequest already retries. This loop breaks on a 200 response or
					// returns on the first failure, so its body runs once.
					for(int i = 1; i <= mHttpRequestTryCount; ++i) {

						if(webResponse != null) {
							webResponse.Close();
							webResponse = null;
						}

						if(responseStream != null) {
							responseStream.Close();
						}

						sendHttpRequest(ref webResponse, downloadUrl);
						if(webResponse == null || webResponse.StatusCode != HttpStatusCode.OK) {
							Debug.LogError(" error http request {save path = " + saveFullPath + "}");
							return;
						} else {
							break;
						}
					}

					if(webResponse.StatusCode == HttpStatusCode.OK) {
						responseStream = webResponse.GetResponseStream();

						BinaryReader br = new BinaryReader(responseStream);
						// The whole body is read into memory in one call, using Content-Length as
						// the size. The finally block writes the bytes to disk.
						fileByteDate = br.ReadBytes((int) (webResponse.ContentLength));

						// FileMode.Create truncates any older copy before the new bytes are
						// written.
						fileStream = new FileStream(saveFullPath, FileMode.Create, FileAccess.Write);
						if(fileByteDate.Length <= 0) {
							fileStream.Close();
						}
					}
				} catch(Exception ex) {
					// Any exception while requesting or reading sets error 1 for Update. The
					// finally block still writes whatever was read and closes the streams.
					lock(mStatusLock) {
						_exeptionFlag = 1; //通信失敗
					}
					Debug.LogError("DownloadEngine.threadLoop: Exception: " + ex.ToString());
				} finally {
					// Runs after success or failure. A zero-length body skips the write, and an
					// IOException here also sets error 1.
					if(fileStream != null) {
						try {
							if(fileByteDate.Length != 0) {
								WriteFromBytesToFile(fileStream, fileByteDate, saveFullPath);
							}
							fileStream.Close();
						} catch(System.IO.IOException ex) {
							_exeptionFlag = 1; //通信失敗
							Debug.LogError(" Fs Exeption " + ex.ToString());
						}
					}

					if(webResponse != null) {
						webResponse.Close();
					}
					if(responseStream != null) {
						responseStream.Close();
					}
				}

				lock(mStatusLock) {
					// Verification runs only when the file exists, so a file that was never
					// created is not counted and the total is not reached. If a hash is stored and
					// a different release id is stored, the file's real MD5 is compared. If a hash
					// is stored and the ids match, the stored hash is compared. If no hash is
					// stored, the real MD5 is compared. A mismatch sets error 2, clears both
					// stored values, clears the loading manager's flag and ends this batch; a
					// match stores the hash and the release id and counts the file.
					if(File.Exists(saveFullPath)) {
						//整合性チェックの順方向
						if(CacheAssetContentsPrefs.CacheAssetContentsGetString(saveFullPath) != null && CacheAssetContentsPrefs.CacheAssetContentsGetString(saveFullPath) != string.Empty) {

							// 整合性の逆方向
							if(_exeptionFlagCount == 2) {
							
								Debug.Log(saveFullPath);

								mDownloadCurrentCount++;

							} else {
						
								Debug.Log(" リリースIDチェック " + releaseId + " == " + CacheAssetContentsPrefs.CacheAssetContentsGetString(versionCheckId));

								if(releaseId != CacheAssetContentsPrefs.CacheAssetContentsGetString(versionCheckId) && CacheAssetContentsPrefs.CacheAssetContentsGetString(versionCheckId) != null && CacheAssetContentsPrefs.CacheAssetContentsGetString(versionCheckId) != string.Empty) {

									if(calcMd5(saveFullPath) != md5) {
										Debug.Log("不整合0");
										Debug.LogError("不整合0:" + calcMd5(saveFullPath) + " == " + md5);
										_exeptionFlag = 2; // setup
										CacheAssetContentsPrefs.CacheAssetContentsSetString(saveFullPath, string.Empty); ///キャッシュをクリア
										CacheAssetContentsPrefs.CacheAssetContentsSetString(versionCheckId, string.Empty);
										LoadingManager._contentsFinishFlag = false;
										return;

									} else {
										CacheAssetContentsPrefs.CacheAssetContentsSetString(saveFullPath, md5);
										CacheAssetContentsPrefs.CacheAssetContentsSetString(versionCheckId, releaseId);

										mDownloadCurrentCount++;
									}
								} else {
									// When the release id is unchanged but the recorded hash
									// differs from the expected one, the file counts as
									// inconsistent; the file itself is not hashed on this path.
									if(CacheAssetContentsPrefs.CacheAssetContentsGetString(saveFullPath) != md5 && releaseId == CacheAssetContentsPrefs.CacheAssetContentsGetString(versionCheckId)) {
										Debug.Log("不整合1");
										Debug.LogError("不整合1:" + CacheAssetContentsPrefs.CacheAssetContentsGetString(saveFullPath) + " == " + md5);
										_exeptionFlag = 2; // setup
										CacheAssetContentsPrefs.CacheAssetContentsSetString(saveFullPath, string.Empty); ///キャッシュをクリア
										CacheAssetContentsPrefs.CacheAssetContentsSetString(versionCheckId, string.Empty);
										LoadingManager._contentsFinishFlag = false;
										return;

									} else {
										CacheAssetContentsPrefs.CacheAssetContentsSetString(saveFullPath, md5);
										CacheAssetContentsPrefs.CacheAssetContentsSetString(versionCheckId, releaseId);
										mDownloadCurrentCount++;
									}
								}
							}
						} else {
							// No hash is stored yet for this path. After two handled errors, the
							// file is counted without hashing.
							if(_exeptionFlagCount == 2) {
								// 整合性の逆方向
								Debug.Log(saveFullPath);

								mDownloadCurrentCount++;
							} else {
								// The expected hash must be upper-case hex without dashes, the
								// form calcMd5 returns, because this is an exact string
								// comparison.
								if(calcMd5(saveFullPath) != md5) {
									Debug.Log("不整合2");
									Debug.LogError(calcMd5(saveFullPath) + " == " + md5);
									_exeptionFlag = 2; // setup
									CacheAssetContentsPrefs.CacheAssetContentsSetString(saveFullPath, string.Empty); ///キャッシュをクリア
									CacheAssetContentsPrefs.CacheAssetContentsSetString(versionCheckId, string.Empty);
									LoadingManager._contentsFinishFlag = false;
									return;

								} else {
									CacheAssetContentsPrefs.CacheAssetContentsSetString(saveFullPath, md5);
									CacheAssetContentsPrefs.CacheAssetContentsSetString(versionCheckId, releaseId);
									mDownloadCurrentCount++;
								}
							}
						}
					}
				}
			} // foreach 
		}

		/// <summary>
		/// Fills pDestinationWebResponse with up to mHttpRequestTryCount attempts, spaced 1000 ms
		/// apart, and stops at the first 200 response. Callers must check the result for null or a
		/// non-OK status themselves. Error 1 is set only when the last attempt throws.
		/// </summary>
		private void sendHttpRequest(ref HttpWebResponse pDestinationWebResponse, string pSourceUrl) {

			int timeOut = mHttpRequestTimeout;
			string userAgent = mHttpRequestUserAgent;
			int tryCount = mHttpRequestTryCount;
			int waitMsec = mHttpRequestRetryWaitMsec;

			Uri uri = new Uri(pSourceUrl);


			// Each attempt builds a new request, because an HttpWebRequest object cannot be sent a
			// second time.
			for(int i = 1; i <= tryCount; ++i) {

				HttpWebRequest request = (HttpWebRequest) WebRequest.Create(uri);
				request.Timeout = timeOut;
				request.UserAgent = userAgent;

				try {
					if(pDestinationWebResponse != null) {
						pDestinationWebResponse.Close();
						pDestinationWebResponse = null;
					}

					// GetResponse throws WebException for error status codes, and the catch logs
					// the server's status. A response that is not 200 but arrives without an
					// exception is closed at the start of the next attempt.
					pDestinationWebResponse = (HttpWebResponse) request.GetResponse();
					if(pDestinationWebResponse.StatusCode == HttpStatusCode.OK) {
						break;
					}
				} catch(WebException e) {
					if(i == tryCount) {
						lock(mStatusLock) {
							_exeptionFlag = 1; //通信失敗
						}
					}

					if(e.Status == WebExceptionStatus.ProtocolError) {
						HttpWebResponse res = (HttpWebResponse) e.Response;
						Debug.LogError("DownloadEngine.sendHttpRequest: {" + e.Message + "} TryCount= {" + i + "} pSourceUrl={" + pSourceUrl + "} StatusCode={" + res.StatusCode + "} StatusDescription={" + res.StatusDescription + "}");
					} else {
						Debug.LogError("sendHttpRequest: {" + e.Message + "} TryCount= {" + i + "} pSourceUrl={" + pSourceUrl + "} ExceptionStatus = {" + e.Status + "}");
					}
					request.Abort();
				}

				// The wait follows every attempt that did not break out, the last one included, so
				// giving up takes 4 × 1000 ms plus the request time.
				Thread.Sleep(waitMsec);
			}
			return;
		}

		//バージョンアップしているか確認
		private bool IsVersionUp(string versionCheckId, Api.ContentsEntity.Contents contentsList) {
			// Returns true when no release id is stored for the content's file_path or when the
			// stored one differs from versionCheckId. A stored value equal to the given release id
			// returns false, and the file is skipped.
			bool isVersionUp = false;

			if(CacheAssetContentsPrefs.CacheAssetContentsGetString (contentsList.file_path) != null) {
				if(versionCheckId != CacheAssetContentsPrefs.CacheAssetContentsGetString (contentsList.file_path)) { //リリースバージョンを取得
					isVersionUp = true;
				}
			} else { // リリースIDがnullはdownload新規
				isVersionUp = true;
			}

			return isVersionUp;
		}

		/// <summary>
		/// Called on a thread-pool thread when a batch's DownloadThreadLoop returns. EndInvoke
		/// rethrows any exception that escaped the worker, and the bookkeeping below is then
		/// skipped.
		/// </summary>
		private void DownloadThreadFinished(IAsyncResult dtAsynResult) {
		
			System.Runtime.Remoting.Messaging.AsyncResult result = (System.Runtime.Remoting.Messaging.AsyncResult)dtAsynResult;
			ThreadDownloadDelegate dl = (ThreadDownloadDelegate)result.AsyncDelegate;

			//非同期実行における処理が完了するのを、スレッドを停止して待つ
			dl.EndInvoke(dtAsynResult);

			lock(mStatusLock) {
				//非同期スレッドのプログレス数を-1
				mThreadStatusProgress.RemoveAt(0);

				//すべてのプログレススレッドが終了しているか確認
				//プログレススレッドが終わってかつ非同期処理が終わったらDLを終了する
				Debug.Log(mThreadStatusProgress.Count +" mThreadStatusProgress == mThreadStatusProgress " +dtAsynResult.IsCompleted );
				// Finishable is set only after every progress flag has been removed. Update judges
				// completion from the counts, not from this status.
				if(mThreadStatusProgress.Count == 0 && dtAsynResult.IsCompleted) {
					mStatus = Status.Finishable;
					Debug.Log(mStatus + " ALL FInished important Check Delete Later ");
				}
			}
		}


		//HTTPエラーの場合の処理
		private void HttpErrorPopup() {
			// The camera component is disabled so the screen behind the popup stops taking input.
			// The popup gets this object and the names of the two handlers below as the targets of
			// its buttons.
			if(_nguiUiMainCamera != null) {
				_nguiUiMainCamera.enabled = false;

				NguiPopupHelper obj = new NguiPopupHelper();
				//NGUIレイヤー処理を行っているモデルの実装を書いているのでここで実装
				obj.CommonPopUpHelper("通信エラー","リトライしますか？",gameObject,gameObject,
					"HttpErrorOkButton","HttpErrorCancelButton","2_PopUp2Choice","O K","キャンセル",NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			}
		}
		/// <summary>
		/// Re-enables the camera, removes the loading animation if an object with that tag exists,
		/// and redirects to the loading scene.
		/// </summary>
		public void HttpErrorOkButton() {
			CriSoundManager.sePlayCue(9105);
			_nguiUiMainCamera.enabled = true;

			if(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null) {
				Destroy(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
			}
			// The two scene keys are read and written back unchanged before the redirect.
			var tmpScene1 = Extention.CommonPlayerPrefs.CommonGetString("SCENE_BEFORE_QUEUE_SAVE_KEY"); //シーン遷移先TAG
			var tmpScene2 = Extention.CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY"); //（移動元…戻った時に戻るシーン）

			Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",tmpScene1);
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY",tmpScene2);

            SceneManager.NextSceneRedirect("99_Loading");
		}
		public void HttpErrorCancelButton() {
			CriSoundManager.sePlayCue(9106);
			SceneManager.NextSceneRedirect("01_Start");
		}





		/// <summary>
		/// Writes the buffer from offset 0 and trims the file if it was longer; a 10-byte file
		/// overwritten with 6 bytes is cut to 6. A zero-length buffer or an IOException sets error
		/// 1 instead.
		/// </summary>
		private void WriteFromBytesToFile(FileStream pDestinationFileStream, byte[] pSourceBuffer, string saveFullPath) {
			try {
				long len = pSourceBuffer.Length;
				long bLen = pDestinationFileStream.Length;
				pDestinationFileStream.Seek(0L, SeekOrigin.Begin);
				if(len <= 0) {
					_exeptionFlag = 1;
				} else {
					pDestinationFileStream.Write(pSourceBuffer, 0, (int)len);
					if(bLen > len) {
						pDestinationFileStream.SetLength(len);
					}
				}
			} catch(System.IO.IOException ex) {
				Debug.LogError("IOException:" + ex.Message);
				_exeptionFlag = 1;
			}
		}

		/// <summary>
		/// Hashes the file with MD5 and lets other readers open it at the same time.
		/// BitConverter.ToString gives "0A-1B-...", and removing the dashes leaves 32 upper-case
		/// hex digits.
		/// </summary>
		private string calcMd5(string path) {
			string md5Ret;
			using(FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)) {
				byte[] barray = System.Security.Cryptography.MD5.Create().ComputeHash(fs);
				md5Ret = BitConverter.ToString(barray).Replace("-", string.Empty);

				fs.Close();
			}
			return md5Ret;
		}
	}
}
