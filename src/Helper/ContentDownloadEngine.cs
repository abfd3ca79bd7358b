/*
 * Downloads content files into a local download folder and keeps, for each file, a cached hash and
 * release id so that unchanged files are skipped. MultipleDownload compares each listed file's
 * local MD5 and cached release id with the server values. It splits the files that need fetching
 * into one or two chunks and runs each chunk on a worker through an asynchronous delegate.
 * StreamLargeFile fetches, writes and verifies each file and updates counters shared under
 * _lockObj. DownloadThreadFinished then decides whether the batch succeeded or failed. Update, on
 * the main thread, turns those counters into progress UI and shows a retry popup when the shared
 * error flag is raised, while TexureLoadSet and DownloadFile handle single files with coroutines
 * instead of threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Collections;
using System.Net.NetworkInformation;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using UnityEngine;
using Api;
using Extention;
using System.Linq;
using Contents = Api.ContentsEntity.Contents;

namespace Helper
{
    /// <summary>
    /// コンテンツをダウンロードさせます
    /// ★複数ファイルダウンロードしか行わないようにしてください。
    /// </summary>
    public sealed class ContentDownloadEngine : SingletonMonoBehaviourFast<ContentDownloadEngine>
    {
        /// <summary>
        /// Parent object of the whole progress display; Update hides it when nothing has been
        /// counted yet or once loading has finished, and shows it while progress is being drawn.
        /// </summary>
        [SerializeField]
        private GameObject _progressObj;

        /// <summary>
        /// プログレスバー
        /// </summary>
        [SerializeField]
        private UISlider progressBar;

        /// <summary>
        /// Shows the percentage text; in the second half of the progress range it shows the
        /// file-check percentage rather than the download percentage.
        /// </summary>
        [SerializeField]
        private UILabel progressLabel;

        /// <summary>
        /// Switched on only while the doubled progress value is between 101 and 200, and switched
        /// off in the first half and in the out-of-range fallback.
        /// </summary>
        [SerializeField]
        private UILabel _fileCheckLabel;
        /// <summary>
        /// ロード終わったか
        /// </summary>
        public static bool _isLoadFin = false;

        /// <summary>
        /// 疎通確認したかどうか
        /// </summary>
        private bool _isFileCheck = false;

        /// <summary>
        /// Progressバーに表示する値
        /// </summary>
        private float _progresValue = 0;

        /// <summary>
        /// ファイル差分チェック数
        /// </summary>
        private int _checkValue = 0;

        /// <summary>
        /// ダウンロード精査されたリスト
        /// </summary>
        private List<Contents> _cacheContentsList;

        /// <summary>
        /// ダウンロードするリストのカウント
        /// </summary>
        private volatile int _downloadListCount = 0;

        /// <summary>
        /// ダウンロードし終わったカウント
        /// </summary>
        private volatile int _currentDownloadCount = 0;

        /// <summary>
        /// エラーが出たフラグ
        /// true時はスレッドを走らせない
        /// </summary>
        private volatile bool _exeptionFlag = false;

        /// <summary>
        /// エラーポップアップ表示フラグ
        /// </summary>
        private volatile bool _displayErrorPopupFlag = false;

        /// <summary>
        /// エラーポップアップ表示フラグ
        /// </summary>
        private volatile bool _displayNetworkPopupFlag = false;

        /// <summary>
        /// 割合
        /// </summary>
        private int _setProgress = 0;

        /// <summary>
        /// Async結果保管用リスト
        /// </summary>
        private List<IAsyncResult> _asyncResultList;

        /// <summary>
        /// スレッドのカウント
        /// 0になったらスレッドが完了したと見る
        /// </summary>
        private volatile int _threadQueueCounter = 0;

        /// <summary>
        /// スレッドを割る数
        /// </summary>
        private readonly int threadSplitCount = 2;

        /// <summary>
        /// HTTPリクエストのタイムアウト(ミリ秒)
        /// </summary>
        private readonly int mHttpRequestTimeout = 15000;

        /// <summary>
        /// HTTPリクエストを送信するUserAgent
        /// </summary>
        private readonly string mHttpRequestUserAgent = string.Empty;

        ///<summary>
        /// Threadが終了したのをチェック
        ///</summary>
        private volatile int _threadCounter = 0;

        ///<summary>
        ///ファイルチェックに失敗したカウント
        ///</summary>
        private volatile int _tryCounter = 0;

        ///<summary>
        ///オートリトライの回数
        ///</summary>
        private volatile int _autoRetry = 0;

        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private object _lockObj = new object();

        /// <summary>
        /// Set by StartTime when the component starts and read by StopTime to format ElapsedTime
        /// when a batch finishes; later batches still measure from this moment unless StartTime is
        /// called again.
        /// </summary>
        public DateTime mStartedDateTime = new DateTime();

        /// <summary>
        /// ロード中表示オブジェクト
        /// </summary>
        private GameObject loadObj;

        /// <summary>
        /// udidを取得
        /// </summary>
        public static string _udid = string.Empty;

        /// <summary>
        /// Resets the counters that worker threads and the completion callback share, starts the
        /// elapsed-time clock and sets process-wide HTTP options before any download runs.
        /// </summary>
        private void Start()
        {
            _currentDownloadCount = 0;
            _tryCounter = 0;
            _autoRetry = 0;
            StartTime();
            // Disabling Nagle sends small request packets immediately instead of batching them,
            // which shortens the wait on each per-file request.
            System.Net.ServicePointManager.UseNagleAlgorithm = false;
            // Raises the per-endpoint connection cap so both worker chunks and other requests to
            // the same host can hold connections at once instead of queueing.
            System.Net.ServicePointManager.DefaultConnectionLimit = 8;
            // Prepared here, before any method below reads or writes the cached hash and
            // release-id entries.
            CacheAssetContentsPrefs.Init();
        }

        /// <summary>
        /// Runs each frame on the main thread and is the only place the UI reacts to state written
        /// by worker threads: it handles the error flag first and otherwise redraws progress from
        /// the shared counters.
        /// </summary>
        private void Update()
        {
            // The flag can be raised by worker threads, the completion callback, sendHttpRequest
            // or MultipleDownload; it is consumed here and cleared in the same frame.
            if (_exeptionFlag)
            {//エラー時には入る
                // The popup is shown only once no worker is running, so a retry cannot start a
                // second batch on top of live threads; if workers remain, the flag is just logged
                // and cleared, and DownloadThreadFinished raises it again when the last worker
                // ends with the counts unmatched.
                if (!_displayNetworkPopupFlag && _threadQueueCounter == 0)
                {
                    // Set before the popup opens so that later frames with the flag raised do not
                    // stack more popups; ReDownload clears it.
                    _displayNetworkPopupFlag = true;
                    HttpIoOrNetworkErrorPopup();
                }
                else if(!_displayNetworkPopupFlag)
                {
                    Debug.Log("displayNetworkPopupFlag : "+_displayNetworkPopupFlag);
                    Debug.Log("Last Thread Counter : " + _threadQueueCounter);
                }

                // Cleared under the same lock that guards the counters; the early return skips
                // progress drawing for this frame.
                lock (_lockObj)
                {
                    _exeptionFlag = false;
                }

                return;
            }

            // Progress is drawn only while a batch is running and the bar is assigned; once
            // _isLoadFin becomes true, the branch below hides the display.
            if(progressBar != null && !_isLoadFin)
            {
            
                // Nothing is drawn until at least one file has been counted, and a zero list count
                // would make the division below meaningless, so both are guarded.
                if (_currentDownloadCount != 0 &&
                _cacheContentsList != null &&
                _downloadListCount > 0)
                {
                    // Fraction of the queued files that have been downloaded and verified, from 0
                    // to 1.
                    _progresValue = (float)_currentDownloadCount / (float)_downloadListCount;
                    // Doubled and scaled to 0..200 so the first half of the batch shows as one bar
                    // and the second half as a separate file-check bar. Example: 3 of 4 files
                    // gives 0.75, hence 150, which the branch below shows as 50% with the check
                    // label on.
                    _setProgress = (int)(_progresValue * 2f * 100f);
                    if(_progresValue < 0)
                    {//初期が約-0.01なので最初だけ表示しない。
                        if(_progressObj.activeSelf)
                        {
                            _progressObj.SetActive(false);
                        }
                        return;
                    }
                    else
                    {
                        if(!_progressObj.activeSelf)
                        {//いるかはわからないけど念の為動いていなかったら動かす。
                            _progressObj.SetActive(true);
                        }

                        if(0 <= _setProgress && _setProgress <= 100)
                        {
                            // In the first half the doubled fraction fills the whole bar; for
                            // example, 1 of 4 files gives 0.25, shown as 50% on a bar at 0.5.
                            progressBar.value = _progresValue * 2;
                            progressLabel.text = _setProgress + "%";
                            _fileCheckLabel.gameObject.SetActive(false);
                        }
                        else if(100  < _setProgress && _setProgress <= 200)
                        {//ファイルチェック
                            if(!_fileCheckLabel.gameObject.activeSelf)
                            {
                                _fileCheckLabel.gameObject.SetActive(true);
                            }

                            // Rebases the second half to 0..100, so 150 becomes 50 and the bar
                            // value 0.5.
                            _checkValue = _setProgress - 100;
                            progressBar.value = _checkValue / 100f;
                            progressLabel.text = _checkValue + "%";
                        }
                        else
                        {
                            // Negative fractions returned earlier, so this is reached only when
                            // the counted files exceed the list count; the bar is then pinned at
                            // full if it had already moved, otherwise the label is hidden.
                            Debug.Log("Progress Bad Parameter !!!! : "+ _setProgress);
                            if(0 < progressBar.value)
                            {
                                progressLabel.text = "100%";
                                progressBar.value = 1;
                                _fileCheckLabel.gameObject.SetActive(false);
                            }
                            else
                            {
                                progressLabel.gameObject.SetActive(false);
                            }
                        }
                    }
                }
                else
                {
                    // With no counted file yet or no current list, the whole display stays hidden.
                    if (_progressObj != null)
                    {
                        _progressObj.SetActive(false);
                    }
                }
            }
            else if(_isLoadFin && _progressObj != null)
            {
                // After loading has finished, the display is hidden every frame, even when the bar
                // is not assigned.
                _progressObj.SetActive(false);
            }
            
        }

        /// <summary>
        /// 複数ファイルのダウンロード関数
        /// </summary>
        /// <param name='content' type='object'>ダウンローするファイルの情報</param>
        public void MultipleDownload(object _list, bool _popupRetry = false)
        {
            // Entry point for a batch. It checks reachability, refuses to start while workers are
            // still running, filters the list down to files that are missing or whose MD5 differs
            // from the server hash, and starts one asynchronous worker per chunk. With nothing
            // left to fetch it sets _isLoadFin at once. The argument must be a List of Contents,
            // otherwise the cast fails.
            _udid = UiidManager.GetUdid();
           
            // Both flags are reset first so Update treats this as a fresh batch even if an earlier
            // one had finished.
            _isFileCheck = false;
            _isLoadFin = false;

            // NetworkCheck sends a blocking HEAD request. On failure the list is kept in
            // _cacheContentsList so ReDownload can retry the same input, and the popup is opened
            // after a short delay rather than through the error flag.
            if (!NetworkCheck())
            {
                _cacheContentsList = (List<Contents>)_list;
                // Setting the popup flag here stops Update from opening a second popup if the
                // error flag is raised before the delayed one appears.
                _displayNetworkPopupFlag = true;
                StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.3f, () =>
                    {
                        HttpIoOrNetworkErrorPopup();
                    }));
                return;
            }

            // A nonzero counter means workers from an earlier call are still running and would
            // share the same counters, so this call is abandoned and the error path in Update
            // takes over.
            if (_threadQueueCounter != 0)
            {
                Debug.Log("Async execute now : "+ _threadQueueCounter);
                _exeptionFlag = true;
                return;
            }

            List<Contents> _contentsList = (List<Contents>)_list;
            List<Contents> _fileCheckList = new List<Contents>();

            // Cleared so that a flag left from an earlier failed batch does not stop the new
            // workers at their first check.
            _exeptionFlag = false;

            if (_contentsList != null)
            {
                string _fullPath = string.Empty;
                string _md5Path = string.Empty;
                string localHash = string.Empty;
                foreach (Contents _contents in _contentsList)
                {
                    // Skipped files are neither queued nor counted, so they do not affect
                    // _downloadListCount or the completion test.
                    if(IsMultipleDownloadIgnore(_contents))
                    {
                        continue;
                    }
                    _fullPath = string.Format("{0}{1}{2}", StreamingAssetsHelper.GetDownLoadPath(), _contents.directory, _contents.file_name);
                    string _saveDir = string.Format("{0}{1}/", StreamingAssetsHelper.GetDownLoadPath(), _contents.directory);
                    // The three checks reject any entry whose directory or file name would resolve
                    // outside the download folder, for example one containing a parent-directory
                    // segment.
                    if (!IsInsideDownloadPath(_saveDir)
                        || !IsInsideDownloadPath(_fullPath)
                        || !IsInsideDownloadPath(Path.Combine(_saveDir, _contents.file_name)))
                    {
                        Debug.LogError("Invalid content path : " + _contents.file_path);
                        continue;
                    }
                    // An existing file is hashed in full on the main thread, so a long list of
                    // large files costs time before any worker starts.
                    if (File.Exists(_fullPath))
                    {
                        _md5Path = string.Format("{0}{1}/", StreamingAssetsHelper.GetDownLoadPath(), _contents.directory);
                        localHash = calcMd5(Path.Combine(_md5Path, _contents.file_name));

                        // The cached release id is stored under file_path. When it differs from
                        // the server's and the hash still matches, only the release changed, so
                        // the cache entries are updated without downloading.
                        if (CacheAssetContentsPrefs.CacheAssetContentsGetString(_contents.file_path) != _contents.release_id)
                        {
                            // A differing hash queues the file whatever the cache says; the
                            // release check only decides whether a matching file gets its cache
                            // entries refreshed.
                            if(localHash != _contents.file_hash)
                            {
                                _fileCheckList.Add(_contents);
                            }
                            else
                            {
                                // Each file has two cache entries: a local path maps to the file's
                                // hash, and file_path maps to its release id. StreamLargeFile and
                                // the single-file methods read the same pair.
                                CacheAssetContentsPrefs.CacheAssetContentsSetString(Path.Combine(_md5Path, _contents.file_name),localHash);
                                CacheAssetContentsPrefs.CacheAssetContentsSetString(_contents.file_path, _contents.release_id);
                            }
                        }
                        else
                        {
                            // When the cached release already matches, the file is still queued if
                            // its content was changed or damaged on disk.
                            if (localHash != _contents.file_hash)
                            {
                                _fileCheckList.Add(_contents);
                            }
                        }
                    }
                    else if(!File.Exists(_fullPath))
                    {
                        _fileCheckList.Add(_contents);
                    }
                }
                // Writes the cache updates made during the scan before any worker starts.
                CacheAssetContentsPrefs.CacheAssetContentsFlush();
            }

            //残りのリストカウント
            Debug.Log(_fileCheckList.Count + " ダウンロード精査されたリスト数 ");

            if(_fileCheckList.Count > 0)
            {
                //残りリスト
                _cacheContentsList = _fileCheckList;
                // Completion target: DownloadThreadFinished ends the batch successfully only when
                // the verified-download count equals this number.
                _downloadListCount = _cacheContentsList.Count;
                //スレッドを投げるために分ける
                List<Dictionary<string, string>> _sendList = new List<Dictionary<string, string>>();
                Dictionary<int, List<Contents>> _splitContentsList = new Dictionary<int, List<Contents>>();
                List<Contents> _threadSendList = new List<Contents>();
                int _sendListCounter = 0;
                int _threadNo = 1;
                // Starts at two chunks; API levels 14 to 16 use one chunk, and every other level
                // ends up with two.
                int _sendMaxCount = threadSplitCount;
				// Reads the Android SDK level through the Android Java bridge.
				int _apiLevel = new AndroidJavaClass ("android.os.Build$VERSION").GetStatic<int> ("SDK_INT");
				if (_apiLevel >= 14 && _apiLevel < 17) {
					_sendMaxCount = 1;
				} else if (_apiLevel >= 17 && _apiLevel < 19) {
					_sendMaxCount = 2;
				} else if (_apiLevel >= 19 && _apiLevel < 21) {
					_sendMaxCount = 2;
				} 

				Debug.Log ("ApiLevel : " + _apiLevel + " ThreadCount : " + _sendMaxCount);

                // Chunk size is the integer quotient, and the last chunk takes the remainder.
                // Example: 5 files and 2 chunks give a size of 2, producing chunks of 2 and 3
                // files.
                int _threadValue = _cacheContentsList.Count / _sendMaxCount;
				// With fewer files than chunks the quotient is 0, which would make the modulo
				// below divide by zero, so the size becomes the whole count; for example, 1 file
				// gives one chunk of 1.
				if (_threadValue == 0) {
					_threadValue = _cacheContentsList.Count;
				}

                for (int i = 0; _cacheContentsList.Count > i; i++)
                {
                    _sendListCounter++;

                    _threadSendList.Add(_cacheContentsList[i]);
                    // A chunk closes when the running count reaches a multiple of the chunk size,
                    // except for the last chunk number, which keeps collecting until the list
                    // ends. Trace for 3 files and 2 chunks: the size is 1, file 1 closes chunk 1,
                    // file 2 hits a multiple but chunk 2 is the last, and file 3 reaches the count
                    // and closes chunk 2 with two files.
                    if (_threadValue <= _sendListCounter && _sendListCounter % _threadValue == 0 && _threadNo != _sendMaxCount)
                    {
                        _splitContentsList.Add(_threadNo, _threadSendList);
                        _threadSendList = new List<Contents>();
                        _threadNo++;
                    }
                    else if(_cacheContentsList.Count == _sendListCounter)
                    {
                        // Closes the final chunk when the list runs out, so each file lands in
                        // exactly one chunk.
                        _splitContentsList.Add(_threadNo, _threadSendList);
                    }
                }

                _asyncResultList = new List<IAsyncResult>();

                foreach(KeyValuePair<int, List<Contents>> _dummyList in _splitContentsList)
                {
                    foreach (Contents _contents in _dummyList.Value)
                    {
                        // Each file becomes a string dictionary with the keys StreamLargeFile
                        // looks up; a missing key there is treated as an error that stops that
                        // worker.
                        _sendList.Add(new Dictionary<string, string>
                        {
                            {"_awsS3Url", string.Format("{0}{1}", ApiData.GetContentsDataURL("API_CONTENTS_REQUEST_URI"),_contents.file_path)},
                            {"dir", string.Format("{0}{1}/", StreamingAssetsHelper.GetDownLoadPath(),_contents.directory)},
                            {"file_name", _contents.file_name},
                            {"releaseId",_contents.release_id},
                            {"versionKey",_contents.file_path},
                            {"hashFile",_contents.file_hash}

                        });

                    }
                    // The worker gets a copy because _sendList is replaced for the next chunk
                    // right afterwards.
                    List<Dictionary<string, string>> _dummySendList = new List<Dictionary<string, string>>();
                    _dummySendList.AddRange(_sendList);
                    // Incremented on the main thread before the call starts; the new value also
                    // serves as the worker's thread number, so workers are numbered from 1.
                    _threadQueueCounter++;
                    ThreadDownloadDelegate _delegate = new ThreadDownloadDelegate(StreamLargeFile);
                    // BeginInvoke runs StreamLargeFile on a thread-pool thread and calls
                    // DownloadThreadFinished on that thread when it returns, whether it ended
                    // normally or by exception.
                    IAsyncResult _asyncResult = _delegate.BeginInvoke(_dummySendList, _threadQueueCounter, DownloadThreadFinished, null);
                    _asyncResultList.Add(_asyncResult);
                    _sendList = new List<Dictionary<string, string>>();
                }

                Debug.Log("Total Thread Count : " + _threadQueueCounter);

            }
            else
            {
                Debug.Log(" 入ってる、次のシーンに飛ぶ。 ");
                // Nothing needs downloading, so the batch counts as finished immediately and no
                // worker starts.
                _isLoadFin = true;
                return;
            }
        }

        /// <summary>
        /// ファイルをHTTPダウンロードしローカルに保存します
        /// </summary>
        /// <param name='_contents'>ダウンロードするファイルの情報</param>
        /// <param name='_threadId'>スレッド番号</param>
        private void StreamLargeFile(List<Dictionary<string, string>> _contents, int _threadId)
        {
            // Runs on a worker thread and processes its chunk in order, stopping at the first
            // failure. Every failure path raises the shared error flag, so the other worker also
            // stops at its next file. For each file it downloads the data, writes it and then
            // verifies the result against the cached hash and release id.
            string _awsS3Url, _dir, _file_name, _releaseId,_versionKey, _hashFile;
            HttpWebResponse _downloadWebResponse = null;
            Stream _responseStream = null;
            byte[] _streamBuffer = null;
            Debug.Log ("StreamLargeFile Thread Start NO." + _threadId);
            Debug.Log(_contents.Count);
            foreach (Dictionary<string, string> _content in _contents)
            {
                // Checked before each file, so a failure in one worker stops the other one too and
                // leaves the remaining files uncounted.
                if(_exeptionFlag)
                {//exceptionあったらスレッド走らせない。
                    Debug.LogError("ThreadId " + _threadId + " / Already Exception at Start");
                    break;
                }

                // Cleared so that a failed lookup cannot reuse values from the previous file.
                _awsS3Url = null;
                _dir = null;
                _file_name = null;
                _releaseId = null;
                _versionKey = null;
                _hashFile = null;

                if (_content.TryGetValue("_awsS3Url",out _awsS3Url)
                    && _content.TryGetValue("dir",out _dir)
                    && _content.TryGetValue("file_name", out _file_name)
                    && _content.TryGetValue("releaseId", out _releaseId)
                    && _content.TryGetValue("versionKey", out _versionKey)
                    && _content.TryGetValue("hashFile", out _hashFile)
                    )
                {
                    // Directory.CreateDirectory leaves an existing folder as it is, so calling it
                    // for a folder that is already there has no effect.
                    if (!File.Exists(_dir))
                    {
                        System.IO.Directory.CreateDirectory(_dir);
                    }

                    string savedFileName = string.Format("{0}", _file_name);
                    _downloadWebResponse = null;
                    _responseStream = null;
                    _streamBuffer = null;

                    try
                    {
                        // The release id is added as a query parameter. sendHttpRequest leaves the
                        // response, or null, in the ref argument and reports network failures only
                        // through the error flag, which is checked after the finally block.
                        sendHttpRequest(ref _downloadWebResponse, _awsS3Url + "?realse_id=" + _releaseId);

                        //以下、応答を受信したときの処理
                        if (_downloadWebResponse.StatusCode == HttpStatusCode.OK)
                        {//ダウンロードしてきて、ローカルに入れる
                            // FileMode.Create creates or truncates the target, so any earlier copy
                            // is replaced from the start.
                            FileStream _destinationFileStream = File.Open(Path.Combine(_dir, savedFileName), FileMode.Create, FileAccess.Write);
                            _responseStream = _downloadWebResponse.GetResponseStream();
                            BinaryReader _binaryReader = new BinaryReader(_responseStream);
                            // The whole body is read into memory, at the length the server
                            // declared, before anything is written to disk.
                            _streamBuffer = _binaryReader.ReadBytes((int)_downloadWebResponse.ContentLength);
                            // WriteFromBytesToFile closes the file stream in every case, and an
                            // empty body raises the error flag.
                            WriteFromBytesToFile(_destinationFileStream, _streamBuffer, Path.Combine(_dir, savedFileName));
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("ThreadId " + _threadId + " / " + e.Message);
                        _exeptionFlag = true; //エラーフラグ
                        // Any exception ends this worker, including the one raised when
                        // sendHttpRequest left no response to read a status from; the finally
                        // block still closes the stream and the response.
                        break;
                    }
                    finally
                    {
                        if (_responseStream != null)
                            _responseStream.Close();
                        if (_downloadWebResponse != null)
                            _downloadWebResponse.Close();
                    }

                    // Catches failures that set the flag without throwing, such as an empty body
                    // or a network error reported by sendHttpRequest.
                    if(_exeptionFlag)
                    {//exceptionあったらスレッド走らせない。
                        Debug.LogError("ThreadId " + _threadId + " / Already Exception at Http After");
                        break;
                    }
                    //md5を確認する
                    //バイナリストリームでいれたので、確認したかったら独自のハッシュ値をとってＣＤＮの:ハッシュと比べて同じか確認。
                    //保存したファイルがあったら
                    if (File.Exists(Path.Combine(_dir, savedFileName)))
                    {//存在したらmd5計算しテキストから取得したハッシュと比較
                    //同じだったら、テキストと取得したリリースIDを保存後、スレッドカウントプラス
                    //違ったらテキストと取得したリリースIDを空にし、リトライカウントプラス

                        if (CacheAssetContentsPrefs.CacheAssetContentsGetString(Path.Combine(_dir, savedFileName)) != null && CacheAssetContentsPrefs.CacheAssetContentsGetString(Path.Combine(_dir, savedFileName)) != string.Empty)
                        {
                            // Reached when a hash is already cached for this path. If a different,
                            // non-empty release id is cached under the version key, the file on
                            // disk is hashed and compared with the server hash.
                            if (_releaseId != CacheAssetContentsPrefs.CacheAssetContentsGetString(_versionKey) && CacheAssetContentsPrefs.CacheAssetContentsGetString(_versionKey) != null && CacheAssetContentsPrefs.CacheAssetContentsGetString(_versionKey) != string.Empty) 
                            {
                                string localHashFile = calcMd5(Path.Combine(_dir, savedFileName));
                                 //新しいリリースID
                                if ( localHashFile != _hashFile)
                                {
                                    
                                    Debug.Log("不整合0");
                                    Debug.LogError("FileName : "+ _file_name);
                                    Debug.LogError("localHash : "+ localHashFile);
                                    Debug.LogError("JsonHash : "+ _hashFile);
                                    
                                    // A mismatch clears both cache entries and counts a retry
                                    // instead of a download, so the batch can no longer reach its
                                    // target and ends in the error path once the last worker
                                    // finishes.
                                    CacheAssetContentsPrefs.CacheAssetContentsSetString(Path.Combine(_dir, savedFileName), string.Empty);
                                    CacheAssetContentsPrefs.CacheAssetContentsSetString(_versionKey, string.Empty);
                                    RetryMultipleDownloadCount();
                                    
                                }
                                else
                                {
                            //サーバーのハッシュより
                                    CacheAssetContentsPrefs.CacheAssetContentsSetString(Path.Combine(_dir, savedFileName), _hashFile);
                                    // Storing the server hash and new release id means the next
                                    // scan in MultipleDownload finds this file current.
                                    CacheAssetContentsPrefs.CacheAssetContentsSetString(_versionKey, _releaseId);
                    
                                    // Only verified files raise the count that
                                    // DownloadThreadFinished compares with the list size.
                                    DownloadCountUp();
                                }
                            }
                            else if (CacheAssetContentsPrefs.CacheAssetContentsGetString(Path.Combine(_dir, savedFileName)) != _hashFile && _releaseId == CacheAssetContentsPrefs.CacheAssetContentsGetString(_versionKey))
                            {
                                // Here the release id matches but the cached hash differs from the
                                // server's, so the entry is treated as inconsistent without
                                // hashing the file.
                                Debug.Log("不整合1");
                                Debug.LogError("FileName : " + _file_name);
                                Debug.LogError("SaveFile : "+  CacheAssetContentsPrefs.CacheAssetContentsGetString(Path.Combine(_dir, savedFileName)));
                                Debug.LogError("JsonHash : "+ _hashFile);
                                CacheAssetContentsPrefs.CacheAssetContentsSetString(Path.Combine(_dir, savedFileName), string.Empty);
                                CacheAssetContentsPrefs.CacheAssetContentsSetString(_versionKey, string.Empty);
                                RetryMultipleDownloadCount();
                            }
                            else
                            {
                                // Remaining case: the cache entries are updated and the file is
                                // counted without computing its MD5.
                                CacheAssetContentsPrefs.CacheAssetContentsSetString(Path.Combine(_dir, savedFileName), _hashFile);
                                CacheAssetContentsPrefs.CacheAssetContentsSetString(_versionKey, _releaseId);

                                DownloadCountUp();
                            }

                        }
                        else
                        {
                            // No hash is cached for this path, so the newly written file is hashed
                            // before it is counted.
                            string localHashFile = calcMd5(Path.Combine(_dir, savedFileName));
                            //新しいリリースID
                            if (localHashFile != _hashFile)
                            {
                                Debug.Log("不整合2");
                                Debug.LogError("FileName : " + _file_name);
                                Debug.LogError("localHash : " + localHashFile);
                                Debug.LogError("JsonHash : " + _hashFile);
                                
                                CacheAssetContentsPrefs.CacheAssetContentsSetString(Path.Combine(_dir, savedFileName), string.Empty);
                                CacheAssetContentsPrefs.CacheAssetContentsSetString(_versionKey, string.Empty);
                                RetryMultipleDownloadCount(); 
                                
                            }
                            else
                            {
                                CacheAssetContentsPrefs.CacheAssetContentsSetString(Path.Combine(_dir, savedFileName), _hashFile);
                                CacheAssetContentsPrefs.CacheAssetContentsSetString(_versionKey, _releaseId);

                                DownloadCountUp();
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("データ渡せてない。");
                    _exeptionFlag = true; //エラーフラグ
                    break;
                }
            }
            // The callback given to BeginInvoke runs after this method returns.
            Debug.Log("StreamLargeFile Thread Finish NO." + _threadId);
        }

        /// <summary>
        /// バイト列をファイルに書き込む
        /// </summary>
        /// <param name='pDestinationFileStream'>書き込み先ファイル名</param>
        /// <param name='pSourceBuffer'>書き込みデータ</param>
        public void WriteFromBytesToFile(FileStream pDestinationFileStream, byte[] pSourceBuffer, string saveFullPath)
        {
            // Writes the downloaded buffer at the start of the stream and trims any old tail if
            // the file was longer. An IOException is only logged and does not raise the error
            // flag, so the verification in StreamLargeFile decides the outcome. The stream is
            // closed in every case.
            try
            {
                Int64 _streamSize = pSourceBuffer.Length;
                Int64 _fileSize = pDestinationFileStream.Length;
                pDestinationFileStream.Seek(0, SeekOrigin.Begin);
                // An empty body counts as a failed download: nothing is written, and the error
                // flag stops the workers.
                if (_streamSize == 0)
                {
                    _exeptionFlag = true;
                }
                else
                {
                    pDestinationFileStream.Write(pSourceBuffer, 0, (int)_streamSize);
                    // Trimming keeps old bytes from staying past the new end; for example, a
                    // 10-byte file rewritten with 6 bytes would otherwise keep 4 old bytes.
                    if (_fileSize > _streamSize)
                    {//ローカルファイルの方が大きかったら調節。
                        pDestinationFileStream.SetLength(_streamSize);
                    }
                }
            }
            catch (IOException error)
            {
                Debug.LogError("IOException:" + error.Message);
            }
            finally
            {
                pDestinationFileStream.Close();
            }
        }

        /// <summary>
        /// ダウンロードスレッドが終了したときの処理
        /// </summary>
        /// <param name='dtAsynResult'>ダウンロード非同期結果のオブジェクト</param>
        private void DownloadThreadFinished(IAsyncResult dtAsynResult)
        {
            // Runs on the worker's thread-pool thread after StreamLargeFile returns. The delegate
            // is recovered from the async result so that EndInvoke can be called, and EndInvoke
            // rethrows any exception StreamLargeFile let escape.
            AsyncResult varAsync = (AsyncResult)dtAsynResult;

            //asyncが何かを取出し、ダウンロードスレッドを生成するのに使用したデリゲートオブジェクトにキャストする
            ThreadDownloadDelegate dt_del = (ThreadDownloadDelegate)varAsync.AsyncDelegate;

            //非同期関数呼出しの終了処理を行い、ダウンロードスレッドの処理が終了したことを通知する
            dt_del.EndInvoke(dtAsynResult);

            //非同期関数の終了状態を確実に渡したら
            if (dtAsynResult.IsCompleted)
            {
                // One fewer running worker; once this reaches 0, Update may show the retry popup.
                _threadQueueCounter--;

                // The batch succeeds only if every queued file was verified; a file counted as a
                // retry, or skipped after an error, keeps the count below the target.
                if (GetDownloadCount() == _downloadListCount)
                {
                    // ElapsedTime measures from the last StartTime call.
                    StopTime();
                    Debug.Log(ElapsedTime + " >>> 経過時間 ");
                    Debug.Log("ALL FInished Downloaded > " + _currentDownloadCount);
                    Debug.Log("ALL FInished File Check Error > " + _tryCounter);
                    // The counters are reset so the next batch starts from zero.
                    _currentDownloadCount = 0;
                    _tryCounter = 0;
                    if (_tryCounter == 0)
                    {
                        // Lets Update hide the progress display, and the flush persists every
                        // verified cache entry.
                        _isLoadFin = true;
                        CacheAssetContentsPrefs.CacheAssetContentsFlush();
                    }
                    else
                    {
                        Debug.Log("Download fix broken");
                        CacheAssetContentsPrefs.CacheAssetContentsFlush();
                        _exeptionFlag = true;
                    }
                }
                else
                {
                    // Only the last worker to finish decides on failure, so a slower worker is not
                    // cut off by a faster one.
                    if(_threadQueueCounter == 0)
                    {
                        Debug.Log("Counter not fix");
                        // If the popup is already showing or the flag is already up, nothing more
                        // is needed; otherwise the flag makes Update offer a retry.
                        if (!_displayErrorPopupFlag && !_exeptionFlag)
                        {
                            Debug.Log("Counter not fix Auto Retry");
                            CacheAssetContentsPrefs.CacheAssetContentsFlush();
                            _exeptionFlag = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// HTTPリクエストを送信し、結果を返却する関数
        /// </summary>
        /// <param name='pDestinationWebResponse'>HTTPレスポンスオブジェクト</param>
        /// <param name='pSourceUrl'>転送元URL</param>
        public void sendHttpRequest(ref HttpWebResponse pDestinationWebResponse, string pSourceUrl)
        {
            // Sends a GET with the configured timeout and user agent and leaves the response in
            // the ref argument. Failures are not thrown: they end with the error flag raised,
            // except that a failure with no response is retried by recursion.
            int _timeout = mHttpRequestTimeout;
            string _userAgent = mHttpRequestUserAgent;
            HttpWebRequest _webRequest = null;

            // pDestinationWebResponse を Close する
            if (pDestinationWebResponse != null)
            {
                // Closing a previous response releases its connection before a new one is
                // requested.
                pDestinationWebResponse.Close();
                pDestinationWebResponse = null;
            }

            // HTTP リクエスト送信
            try
            {
                Uri _uri = new Uri(pSourceUrl);
                //リクエストオブジェクト作成
                _webRequest = (HttpWebRequest)WebRequest.Create(_uri);
                _webRequest.Timeout = _timeout;
                _webRequest.UserAgent = _userAgent;

                // Without an available network interface the request is never sent and the flag is
                // raised; the response stays null, and StreamLargeFile's status check then throws
                // into its catch.
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    //レスポンスオブジェクト作成
                    pDestinationWebResponse = (HttpWebResponse)_webRequest.GetResponse();

                    // A non-OK status without an exception still leaves the response in the
                    // argument, and the caller checks the status.
                    if (pDestinationWebResponse.StatusCode == HttpStatusCode.OK)
                    {
                        return;
                    }
                }
                else
                {
                    Debug.Log("Network disconect");
                    _exeptionFlag = true;
                    return;
                }
            }
            catch (WebException e)
            {
                // A WebException carries a response for HTTP error statuses and null for failures
                // such as timeouts or name-resolution errors.
                pDestinationWebResponse = (HttpWebResponse)e.Response;

                if (pDestinationWebResponse == null)
                {
                    // The retry counter is shared by every request and both workers and is reset
                    // only in Start; each failure without a response adds one, and once it exceeds
                    // 3 the flag is raised instead of retrying.
                    _autoRetry++;
                    Debug.LogError("sendHttpRequest : HttpWebResponse Error {" + e.Message + "}");

                    if (_autoRetry <= 3)
                    {
                        Debug.Log("AutoRetry : " + _autoRetry);
                        // The recursive call fills the same ref argument, so a successful retry
                        // hands its response back to StreamLargeFile.
                        sendHttpRequest(ref pDestinationWebResponse, pSourceUrl);
                    }
                    else
                    {
                        _exeptionFlag = true;
                    }

                    return;
                }
                else
                {
                    // ProtocolError means the server answered with an HTTP error status, which is
                    // logged with its code and description.
                    if (e.Status == WebExceptionStatus.ProtocolError)
                    {
                        HttpWebResponse error = (HttpWebResponse)e.Response;

                        Debug.LogError("DownloadEngine.sendHttpRequest: {" + e.Message + "} pSourceUrl={" + pSourceUrl + "} StatusCode={" + error.StatusCode + "} StatusDescription={" + error.StatusDescription + "}");
                    }
                    else
                    {
                        Debug.LogError("sendHttpRequest: {" + e.Message + "} pSourceUrl={" + pSourceUrl + "} ExceptionStatus = {" + e.Status + "}");
                    }

                    // Every path that has a response object raises the flag, so StreamLargeFile
                    // stops even though a response is returned.
                    _exeptionFlag = true; //エラーフラグ
                }
            }
        }

        /// <summary>
        /// ネットワークチェック
        /// </summary>
        /// <returns><c>true</c>, if check was networked, <c>false</c> otherwise.</returns>
        private bool NetworkCheck()
        {
            // Picks the host from the current environment: product, staging, or otherwise the
            // development domain.
            string _url = string.Empty;

            if(ApiData._env == "product")
            {
                _url = string.Format("http://{0}",SingletonScriptableObject<ApiData>.Instance.PRODUCT_DOMAIN);
            }
            else if(ApiData._env == "staging")
            {
                _url = string.Format("http://{0}", SingletonScriptableObject<ApiData>.Instance.STG_DOMAIN);
            }
            else
            {
                _url = string.Format("http://{0}", SingletonScriptableObject<ApiData>.Instance.DEV_DOMAIN);
            }


            HttpWebRequest _request = null;
            HttpWebResponse _response = null;
            // A HEAD request asks only for headers. Any WebException, including an HTTP error
            // status, counts as unreachable; other exceptions are not caught here.
            try
            {
                //リクエストオブジェクト作成
                _request = (HttpWebRequest)WebRequest.Create(_url);
                _request.Method = "HEAD";

                //レスポンスオブジェクト作成
                _response = (HttpWebResponse)_request.GetResponse();

                Debug.Log("NetworkCheck OK : " + _response.StatusCode);
                return true;
            }
            catch (WebException e)
            {
                Debug.Log("NetworkCheck Error : " + e.Message);
                return false;
            }
            finally
            {
                // The response is closed in every case so its connection is released.
                if (_response != null)
                    _response.Close();
            }
        }

        /// <summary>
        /// Both workers call this at the same time, and volatile alone does not make an increment
        /// atomic, so the update is done under _lockObj.
        /// </summary>
        private void DownloadCountUp()
        {
            lock (_lockObj)
            {
                _currentDownloadCount++;
            }
        }

        /// <summary>
        /// Read under the same lock so the completion test sees a settled value.
        /// </summary>
        private int GetDownloadCount()
        {
            int _getCounter;
            lock (_lockObj)
            {
                _getCounter = _currentDownloadCount;
            }
            return _getCounter;
        }

        /// <summary>
        /// Counts a downloaded file that failed hash verification; a nonzero count keeps the batch
        /// from matching its target.
        /// </summary>
        private void RetryMultipleDownloadCount()
        {
            lock (_lockObj)
            {
                _tryCounter++;
            }
        }

        /// <summary>
        /// Disables input on the camera tagged NguiCamera so the screen behind the popup cannot be
        /// used. It then opens a two-button popup whose buttons call ReDownload or CancelButton on
        /// this object by name.
        /// </summary>
        private void HttpIoOrNetworkErrorPopup()
        {
            //ロード中のui禁止
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;

            NguiPopupHelper _nguiPopupHelper = new NguiPopupHelper();
            // The popup targets this game object with method names, so renaming ReDownload or
            // CancelButton disconnects the buttons.
            _nguiPopupHelper.CommonPopUpHelper("通信エラー", "リトライしますか？", gameObject, gameObject, "ReDownload", "CancelButton"
                                            , "2_PopUp2Choice"
                                            , "O K"
                                            , "キャンセル"
                                            , NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
        }

        /// <summary>
        /// Retry handler: clears the popup flag and the download count, then reruns
        /// MultipleDownload on the last list, which rescans it and fetches only files still missing
        /// or mismatched.
        /// </summary>
        public void ReDownload()
        {
            CriSoundManager.sePlayCue(9106);

            _displayNetworkPopupFlag = false;
            _currentDownloadCount = 0;
            CacheAssetContentsPrefs.CacheAssetContentsFlush();
            MultipleDownload(_cacheContentsList, true);
        }

        public void CancelButton()
        {
            CriSoundManager.sePlayCue(9106);
            // Stores the current scene name and the target scene under the two queue keys before
            // redirecting; IsMultipleDownloadIgnore reads the same after-key.
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "01_Start");
            SceneManager.NextSceneRedirect("01_Start");
        }

        /// <summary>
        /// Set only by StopTime, as hours:minutes:seconds.hundredths; it is null until a batch
        /// finishes.
        /// </summary>
        public string ElapsedTime
        {
            private set;
            get;
        }

        public void StartTime()
        {
            mStartedDateTime = DateTime.Now;
        }

        public void StopTime()
        {
            TimeSpan _ts = DateTime.Now - mStartedDateTime;

            // Example: 1 minute 5.437 seconds is formatted as 00:01:05.43; whole days are not
            // included.
            ElapsedTime = string.Format("{0:00}:{1:00}:{2:00}.{3:00}",
                _ts.Hours,
                _ts.Minutes,
                _ts.Seconds,
                _ts.Milliseconds / 10);
        }

        /// <summary>
        /// パスがダウンロードフォルダ内に収まっているか
        /// </summary>
        private bool IsInsideDownloadPath(string path)
        {
            // Both paths are resolved against the working directory, so segments such as .. are
            // collapsed before the prefix comparison; a directory value that climbs out with ..
            // resolves outside the base and fails.
            string _basePath = Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), StreamingAssetsHelper.GetDownLoadPath()));
            string _targetPath = Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), path));
            // The comparison is ordinal, so letter case must match exactly.
            return _targetPath.StartsWith(_basePath, StringComparison.Ordinal);
        }

        //ファイルハッシュ値計算
        private string calcMd5(string path)
        {
            // Returns the MD5 of the file contents as 32 uppercase hex characters; every
            // comparison with file_hash is an ordinary string comparison, so a lowercase server
            // hash never matches.
            string _md5St;

            //using事で、Closeさせる
            using (FileStream _hashfs = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                //byte[]型のハッシュ値を計算する
                byte[] _bs = MD5.Create().ComputeHash(_hashfs);

                //16進数の文字列に変換する
                _md5St = BitConverter.ToString(_bs).Replace("-", string.Empty);

                _hashfs.Close();
            }
            return _md5St;
        }


        public void TexureLoadSet(string targetId, int type, List<Contents> _contents, GameObject targetObj, string option = "")
        {

            // Finds the entry that matches targetId and type, plus option if given or targetId
            // otherwise. It shows that entry's texture on targetObj's UITexture, from disk when
            // the cache says the file is current, or after downloading it through
            // SaveAndRendering.
            Contents content = new Contents();
            if (option != string.Empty)
            {
                content = ContentsHandler.GetContentsList(targetId, type.ToString(), _contents, option);
            }
            else
            {
                content = ContentsHandler.GetContentsList(targetId, type.ToString(), _contents, targetId);
            }

            string dir;
            Texture2D texture2D;
            string saveHashCheck;
            Texture2D texture2DFixRelease;
            // With no matching entry nothing is loaded, and targetObj keeps its current texture.
            if (content != null)
            {
                string path = string.Format("{0}{1}{2}", StreamingAssetsHelper.GetDownLoadPath(), content.directory, content.file_name);
                dir = string.Format("{0}{1}", StreamingAssetsHelper.GetDownLoadPath(), content.directory);
                // Same containment checks as in MultipleDownload.
                if (!IsInsideDownloadPath(path) || !IsInsideDownloadPath(dir) || !IsInsideDownloadPath(Path.Combine(dir, content.file_name)))
                {
                    Debug.LogError("Invalid content path : " + content.file_path);
                    return;
                }
                if (!File.Exists(dir))
                {
                    System.IO.Directory.CreateDirectory(dir);
                }
                if (File.Exists(path))
                {//あったら
                    // A matching cached release id is trusted without hashing, so this path reads
                    // the file directly.
                    if (CacheAssetContentsPrefs.CacheAssetContentsGetString(content.file_path) == content.release_id)
                    {//cacheのリリースが最新だったら
                        // LoadImage resizes the texture to the decoded image, so the initial 4x4
                        // size is not kept.
                        texture2D = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
                        texture2D.LoadImage(GetBinaryLocalLoad(path));
                        // Passing true as the second argument makes the texture unreadable from
                        // script afterwards, which releases its CPU-side copy.
                        texture2D.Apply(true,true);
                        targetObj.GetComponent<UITexture>().mainTexture = texture2D;
                    }
                    else
                    {//最新じゃなかったら。
                        //差分ファイル確認
                        saveHashCheck = calcMd5(Path.Combine(dir, content.file_name));
                        // The hash differs from the server's, so the file is fetched again; the
                        // loading object is created once and reused while it exists.
                        if (saveHashCheck != content.file_hash)
                        {//差分ファイルがあったらダウンロードしにいく
                            //file_path, director, file_nameを渡してくる
                            if (loadObj == null)
                            {
                                loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
                                loadObj.transform.localPosition = new Vector3(0, -20, 0);
                            }

                            // The download starts half a second later, through a nested coroutine.
                            StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.5f, () =>
                            {
                                StartCoroutine(SaveAndRendering(targetId, type, _contents, content, targetObj, path, option));
                            }));

                        }
                        else
                        {

                            // Same content with a new release: only the cache entries change, and
                            // they are flushed at once because this path runs outside any batch.
                            CacheAssetContentsPrefs.CacheAssetContentsSetString(path, content.file_hash);
                            CacheAssetContentsPrefs.CacheAssetContentsSetString(content.file_path, content.release_id);
                            CacheAssetContentsPrefs.CacheAssetContentsFlush();
                            texture2DFixRelease = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
                            texture2DFixRelease.LoadImage(GetBinaryLocalLoad(path));
                            texture2DFixRelease.Apply(true, true);
                            targetObj.GetComponent<UITexture>().mainTexture = texture2DFixRelease;
                            
                        }
                    }
                }
                else if (!File.Exists(path))
                {//無かったら
                    //ダウンロード処理
                    if (loadObj == null)
                    {
                        loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
                        loadObj.transform.localPosition = new Vector3(0, -20, 0);
                    }

                    StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.5f, () =>
                    {
                        StartCoroutine(SaveAndRendering(targetId, type, _contents, content, targetObj, path, option));
                    }));
                }
            }
        }

        private IEnumerator SaveAndRendering(string targetId, int type, List<Contents> _contents, Contents content, GameObject targetObj, string path, string option = "")
        {

            //ロード中のui禁止
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;

            // Download Resources.
            using (var www = new WWW(
                string.Format("{0}{1}{2}", ApiData.GetContentsDataURL("API_CONTENTS_REQUEST_URI"), content.file_path, "?realse_id=" + content.release_id))
            )

            {
                // Wait for download to complete.
                while (www == null)
                    yield return !(www == null);
                // Yields one frame at a time until the request completes.
                while (!www.isDone)
                    yield return www.isDone;
                // On an error nothing is written and the cache is left unchanged; the loading
                // object is told to remove itself.
                if (!String.IsNullOrEmpty(www.error))
                {
                    loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
                    //ロード中のui再開
                    GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;

                    Debug.LogError(www.error);
                    yield break; // Stop this coroutine
                }

                // Writing and hashing run as a separate coroutine, and the texture below is
                // applied whether or not the hash check there passes.
                StartCoroutine(SavedLocalData(path, www.bytes, content));

                // Waits while targetObj is null, so the texture is applied once the object exists.
                while (targetObj == null)
                    yield return !(targetObj != null);

                // Apply
                targetObj.GetComponent<UITexture>().mainTexture = www.texture;



                yield break;
            }
        }

        public void DownloadFile(string targetId, int type, List<Contents> _contents, string option = "")
        {
            // Uses the same selection and cache rules as TexureLoadSet but only stores the file;
            // nothing is rendered.
            Contents content = new Contents();
            if (option != string.Empty)
            {
                content = ContentsHandler.GetContentsList(targetId, type.ToString(), _contents, option);
            }
            else
            {
                content = ContentsHandler.GetContentsList(targetId, type.ToString(), _contents, targetId);
            }

            string dir;
            string saveHashCheck;
            if (content != null)
            {
                string path = string.Format("{0}{1}{2}", StreamingAssetsHelper.GetDownLoadPath(), content.directory, content.file_name);
                dir = string.Format("{0}{1}", StreamingAssetsHelper.GetDownLoadPath(), content.directory);
                if (!IsInsideDownloadPath(path) || !IsInsideDownloadPath(dir) || !IsInsideDownloadPath(Path.Combine(dir, content.file_name)))
                {
                    Debug.LogError("Invalid content path : " + content.file_path);
                    return;
                }
                if (!File.Exists(dir))
                {
                    System.IO.Directory.CreateDirectory(dir);
                }
                if (File.Exists(path))
                {//あったら
                    // A matching release id leaves the file as it is, without hashing it.
                    if (CacheAssetContentsPrefs.CacheAssetContentsGetString(content.file_path) == content.release_id)
                    {//cacheのリリースが最新だったら 何もしない
                    }
                    else
                    {//最新じゃなかったら。
                        //差分ファイル確認
                        saveHashCheck = calcMd5(Path.Combine(dir, content.file_name));
                        if (saveHashCheck != content.file_hash)
                        {//差分ファイルがあったらダウンロードしにいく
                            //file_path, director, file_nameを渡してくる
                            if (loadObj == null)
                            {
                                loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
                                loadObj.transform.localPosition = new Vector3(0, -20, 0);
                            }
                            StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.5f, () =>
                            {
                                StartCoroutine(DownloadSaveFile(targetId, type, _contents, content, path, option));
                            }));
                        }
                        else
                        {//リリースIDが違うだけだったらそれだけ更新
                            // Same content with a new release: only the two cache entries are
                            // updated and flushed.
                            CacheAssetContentsPrefs.CacheAssetContentsSetString(path, content.file_hash);
                            CacheAssetContentsPrefs.CacheAssetContentsSetString(content.file_path, content.release_id);
                            CacheAssetContentsPrefs.CacheAssetContentsFlush();
                        }
                    }
                }
                else if (!File.Exists(path))
                {//無かったら
                    //ダウンロード処理
                    if (loadObj == null)
                    {
                        loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
                        loadObj.transform.localPosition = new Vector3(0, -20, 0);
                    }
                    StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.5f, () =>
                    {
                        StartCoroutine(DownloadSaveFile(targetId, type, _contents, content, path, option));
                    }));
                }
            }
        }


        private IEnumerator DownloadSaveFile(string targetId, int type, List<Contents> _contents, Contents content, string path, string option = "")
        {
            //ロード中のui禁止
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
            // Download Resources.
            using (var www = new WWW(
                string.Format("{0}{1}{2}", ApiData.GetContentsDataURL("API_CONTENTS_REQUEST_URI"), content.file_path, "?realse_id=" + content.release_id))
            )

            {
                // Wait for download to complete.
                while (www == null)
                    yield return !(www == null);
                while (!www.isDone)
                    yield return www.isDone;
                if (!String.IsNullOrEmpty(www.error))
                {
                    loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
                    //ロード中のui再開
                    GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
                    Debug.LogError(www.error);
                    yield break; // Stop this coroutine
                }

                StartCoroutine(SavedLocalData(path, www.bytes, content));
            }
        }


        private IEnumerator SavedLocalData(string path, byte[] bytes, Contents content)
        {
            // Writes the bytes and checks their MD5 against the server hash. It records or clears
            // the cached pair to match the result, then removes the loading object and enables
            // input again.
            bool _bool = true;

            // WriteAllBytes is synchronous, so the wait loop below normally ends without yielding.
            File.WriteAllBytes(path, bytes);
            while (!File.Exists(path))
                yield return File.Exists(path) == _bool;
            if (calcMd5(path) == content.file_hash)
            {
                CacheAssetContentsPrefs.CacheAssetContentsSetString(path, content.file_hash);
                CacheAssetContentsPrefs.CacheAssetContentsSetString(content.file_path, content.release_id);
                CacheAssetContentsPrefs.CacheAssetContentsFlush();
            }
            else
            {
                // A file that fails the check is deleted and its entries cleared, so the next call
                // finds it missing and downloads it again.
                File.Delete(path);
                CacheAssetContentsPrefs.CacheAssetContentsSetString(path, string.Empty);
                CacheAssetContentsPrefs.CacheAssetContentsSetString(content.file_path, string.Empty);
                CacheAssetContentsPrefs.CacheAssetContentsFlush();
            }

            if (loadObj != null && loadObj.GetComponent<ApiLoadingView>() != null)
            {
                loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            }
            //ロード中のui再開
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
        }

        /// <summary>
        /// .ローカルバイナリロード処理
        /// </summary>
        /// <param name="path">読み込むファイルのパス</param>
        /// <returns>読み込んだlocalのバイナリ</returns>
        private byte[] GetBinaryLocalLoad(string path)
        {//テキスチャー
            BinaryReader _binaryReader;

            // Reads the whole file into memory; the length is cast to int, so only files under 2
            // GB fit.
            FileStream _sourceFileStream = File.Open(path, FileMode.Open);
            _binaryReader = new BinaryReader(_sourceFileStream);

            byte[] _texByte = _binaryReader.ReadBytes((int)_binaryReader.BaseStream.Length);

            // Closing the reader also closes the underlying stream, so the second Close has no
            // further effect.
            _binaryReader.Close();
            _sourceFileStream.Close();
            return _texByte;
        }

        /// <summary>
        /// 強制で無視するリスト
        /// </summary>
        /// <param name="contents"></param>
        /// <returns></returns>
        private bool IsMultipleDownloadIgnore(Contents contents)
        {
            // Returns true only when the queued next scene is one of five named scenes and the
            // directory contains the ignore entry but not the dependency path; in every other case
            // the file stays in the batch.
            bool IsJudgeFlag = false;
            string _dependCheckPath = "co/un/dt/0/"; //強制で音声の1ボイスだけ初期loadが終わってたら強制でもってこれたい。
            List<string> IgnoreList = new List<string>
            {
                "co/un/dt"
            };

            // The pref is read again for each comparison, up to five times per file.
            if (CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY") == "10_Friend"
                || CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY") == "08_Strengthening"
                || CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY") == "05_UserStatus"
                || CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY") == "03_MainQuest"
                || CommonPlayerPrefs.CommonGetString("SCENE_AFTER_QUEUE_SAVE_KEY") == "07_DomesticAffairs")
            {
                foreach (string _dic_path in IgnoreList)
                {
                    // The dependency path is tested first because it contains the ignore entry
                    // itself; in the other order, those directories would be ignored too.
                    if (contents.directory.Contains(_dependCheckPath)) //ifの中にある文字列が含まれているかどうか
                    {
                        IsJudgeFlag = false;
                        break;
                    }
                    else if (contents.directory.Contains(_dic_path)) //ifの中にある文字列が含まれているかどうか
                    {
                        IsJudgeFlag = true;
                        break;
                    }
                }
            }
            return IsJudgeFlag;
        }

        /// <summary>
        /// Matches StreamLargeFile's signature so that a delegate instance can run it through
        /// BeginInvoke and be finished with EndInvoke.
        /// </summary>
        private delegate void ThreadDownloadDelegate(List<Dictionary<string, string>> content, int threadId);

    }

}
