/*
 * Opens and closes the news, help, invite, event-quest and event-page webview panels set in the
 * Inspector, remembering which one was opened last in _webviewType. Each Open method records the
 * type, centres the close button at (0, -220), hides the back button and activates its panel; the
 * two event panels are also initialised. CloseWebview and Close both act only on the panel named
 * by _webviewType, hiding it and destroying its loading object when there is one. Only
 * CloseWebview also notifies MainQuestButtonManager. GoBackWebview and ButtonPossition handle
 * in-page back navigation and the button layout that goes with it.
 */
using UnityEngine;
using ButtonManager;

namespace ViewLogic
{
    /// <summary>
    /// WebViewの処理を行うクラス
    /// 配下のクラスに処理を委譲する
    /// </summary>
    public class QuestWebview : SingletonMonoBehaviourFast<QuestWebview>
    {
        /// <summary>
        /// NewsWebviewPanel
        /// </summary>
        [SerializeField]
        private GameObject _newsWebview;

        /// <summary>
        /// HelpWebviewPanel
        /// </summary>
        [SerializeField]
        private GameObject _helpWebview;

        /// <summary>
        /// MenuInviteWebviewPanel
        /// </summary>
        [SerializeField]
        private GameObject _inviteWebview;

        /// <summary>
        /// EventQuestWebviewPanel
        /// </summary>
        [SerializeField]
        private GameObject _eventQuestWebview;

        /// <summary>
        /// EventPageWebviewPanel
        /// </summary>
        [SerializeField]
        private GameObject _eventPageWebview;

        /// <summary>
        /// WebviewCloseButton
        /// </summary>
        [SerializeField]
        private GameObject _closeButton;

        /// <summary>
        /// WebviewBackButton
        /// </summary>
        [SerializeField]
        private GameObject _backButton;


        /// <summary>
        /// お知らせWebviewであるかのフラグ
        /// </summary>
        private bool _firstFlag;

        /// <summary>
        /// 表示中のWebviewの種類
        /// </summary>
        private int _webviewType;

        /// <summary>
        /// Webviewの種類一覧
        /// </summary>
        public enum WebviewType
        {
            /// <summary>
            /// The int values 0 to 4 are what _webviewType stores. Because that field starts at 0,
            /// a close call made before any Open acts on the news panel.
            /// </summary>
            WEBVIEW_NEWS,
            WEBVIEW_HELP,
            WEBVIEW_INVITE,
            WEBVIEW_EVENT_QUEST,
            WEBVIEW_EVENT_PAGE,
        }

        /// <summary>
        /// [NewsWebview]番処理を開始する
        /// </summary>
        /// <param name="firstFlag">お知らせWebviewであるかのフラグ。</param>
        public void OpenNewsWebview(bool firstFlag = false)
        {
            // The flag is overwritten on every news open (false when omitted). It is read only
            // when the news panel closes, to choose AnnounceFirstViewHide over
            // AnnounceCloseButton.
            _firstFlag = firstFlag;
            _webviewType = (int)WebviewType.WEBVIEW_NEWS;

            // Every Open method applies this same layout, with the close button centred and the
            // back button hidden, whatever the previous panel left.
            _closeButton.transform.localPosition = new Vector3(0, -220, 0);
            _backButton.SetActive(false);

            _newsWebview.SetActive(true);
        }

        /// <summary>
        /// [HelpWebview]番処理を開始する
        /// </summary>
        public void OpenHelpWebview()
        {
            // Opening another panel replaces _webviewType without closing the one recorded before,
            // so later close and back calls reach only this one.
            _webviewType = (int)WebviewType.WEBVIEW_HELP;

            _closeButton.transform.localPosition = new Vector3(0, -220, 0);
            _backButton.SetActive(false);

            _helpWebview.SetActive(true);
        }

        /// <summary>
        /// [MenuInviteWebview]番処理を開始する
        /// </summary>
        public void OpenInviteWebview()
        {
            _webviewType = (int)WebviewType.WEBVIEW_INVITE;

            _closeButton.transform.localPosition = new Vector3(0, -220, 0);
            _backButton.SetActive(false);

            _inviteWebview.SetActive(true);
        }

        /// <summary>
        /// [EventQuestWebview]番処理を開始する
        /// </summary>
        public void OpenEventQuestWebview()
        {
            _webviewType = (int)WebviewType.WEBVIEW_EVENT_QUEST;

            _closeButton.transform.localPosition = new Vector3(0, -220, 0);
            _backButton.SetActive(false);

            _eventQuestWebview.SetActive(true);
            // The panel is activated first and then initialised through its EventQuestWebview
            // component; the event page follows the same order.
            _eventQuestWebview.GetComponent<EventQuestWebview>().Init();
        }

        /// <summary>
        /// [EventPageWebview]番処理を開始する
        /// </summary>
        public void OpenEventPageWebview()
        {
            _webviewType = (int)WebviewType.WEBVIEW_EVENT_PAGE;

            _closeButton.transform.localPosition = new Vector3(0, -220, 0);
            _backButton.SetActive(false);

            _eventPageWebview.SetActive(true);
            _eventPageWebview.GetComponent<EventPageWebview>().Init();
        }

        /// <summary>
        /// [ボタン・DragModal]クローズ処理を行う処理
        /// </summary>
        public void CloseWebview()
        {
            // Hides the recorded panel, reports the close to the matching MainQuestButtonManager
            // method, then destroys its loading object if one is set; the invite case skips that
            // last step.
            switch (_webviewType)
            {
                case (int)WebviewType.WEBVIEW_NEWS:
                    _newsWebview.SetActive(false);
                    // _firstFlag picks between the two announce callbacks, so it must reflect how
                    // the news panel was last opened.
                    if (_firstFlag)
                    {
                        MainQuestButtonManager.Instance.AnnounceFirstViewHide();
                    }
                    else
                    {
                        MainQuestButtonManager.Instance.AnnounceCloseButton();
                    }

                    if (_newsWebview.GetComponent<NewsWebview>().loadingObj != null)
                    {
                        GameObject.Destroy(_newsWebview.GetComponent<NewsWebview>().loadingObj);
                    }
                    break;
                case (int)WebviewType.WEBVIEW_HELP:
                    _helpWebview.SetActive(false);
                    MainQuestButtonManager.Instance.HelpCloseButton();
                    if (_helpWebview.GetComponent<HelpWebview>().loadingObj != null)
                    {
                        GameObject.Destroy(_helpWebview.GetComponent<HelpWebview>().loadingObj);
                    }
                    break;
                case (int)WebviewType.WEBVIEW_INVITE:
                    _inviteWebview.SetActive(false);
                    MainQuestButtonManager.Instance.MenuInviteInputCloseButton();
                    break;
                case (int)WebviewType.WEBVIEW_EVENT_QUEST:
                    _eventQuestWebview.SetActive(false);
                    MainQuestButtonManager.Instance.EventQuestDetailCloseButton();
                    if (_eventQuestWebview.GetComponent<EventQuestWebview>().loadingObj != null)
                    {
                        GameObject.Destroy(_eventQuestWebview.GetComponent<EventQuestWebview>().loadingObj);
                    }
                    break;
                case (int)WebviewType.WEBVIEW_EVENT_PAGE:
                    _eventPageWebview.SetActive(false);
                    MainQuestButtonManager.Instance.EventPageCloseButton();
                    if (_eventPageWebview.GetComponent<EventPageWebview>().loadingObj != null)
                    {
                        GameObject.Destroy(_eventPageWebview.GetComponent<EventPageWebview>().loadingObj);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Webviewを停止する処理（App終了時・共通処理）
        /// </summary>
        public void Close()
        {
            // Same hiding and loading-object cleanup as CloseWebview, but with no
            // MainQuestButtonManager callback.
            switch (_webviewType)
            {
                case (int)WebviewType.WEBVIEW_NEWS:
                    _newsWebview.SetActive(false);
                    if (_newsWebview.GetComponent<NewsWebview>().loadingObj != null)
                    {
                        GameObject.Destroy(_newsWebview.GetComponent<NewsWebview>().loadingObj);
                    }
                    break;
                case (int)WebviewType.WEBVIEW_HELP:
                    _helpWebview.SetActive(false);
                    if (_helpWebview.GetComponent<HelpWebview>().loadingObj != null)
                    {
                        GameObject.Destroy(_helpWebview.GetComponent<HelpWebview>().loadingObj);
                    }
                    break;
                case (int)WebviewType.WEBVIEW_INVITE:
                    _inviteWebview.SetActive(false);
                    break;
                case (int)WebviewType.WEBVIEW_EVENT_QUEST:
                    _eventQuestWebview.SetActive(false);
                    if (_eventQuestWebview.GetComponent<EventQuestWebview>().loadingObj != null)
                    {
                        GameObject.Destroy(_eventQuestWebview.GetComponent<EventQuestWebview>().loadingObj);
                    }
                    break;
                case (int)WebviewType.WEBVIEW_EVENT_PAGE:
                    _eventPageWebview.SetActive(false);
                    if (_eventPageWebview.GetComponent<EventPageWebview>().loadingObj != null)
                    {
                        GameObject.Destroy(_eventPageWebview.GetComponent<EventPageWebview>().loadingObj);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// [ボタン]戻る処理。
        /// </summary>
        public void GoBackWebview()
        {
            // Only the news and help panels are told to go back; the other types ignore the call.
            switch (_webviewType)
            {
                case (int)WebviewType.WEBVIEW_NEWS:
                    _newsWebview.GetComponent<NewsWebview>().OnGoBack();
                    break;
                case (int)WebviewType.WEBVIEW_HELP:
                    _helpWebview.GetComponent<HelpWebview>().OnGoBack();
                    break;
                case (int)WebviewType.WEBVIEW_INVITE:

                    break;
                case (int)WebviewType.WEBVIEW_EVENT_QUEST:

                    break;
                case (int)WebviewType.WEBVIEW_EVENT_PAGE:

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 戻るボタンの配置変更処理
        /// </summary>
        /// <param name="isGoBack">Bool値で戻るボタンの配置したい場所を判定</param>
        public void ButtonPossition(bool isGoBack)
        {
            // true moves the close button 50 units right and shows the back button; false restores
            // the layout the Open methods use.
            if (isGoBack)
            {
                _closeButton.transform.localPosition = new Vector3(50, -220, 0);
                _backButton.SetActive(true);
            }
            else
            {
                _closeButton.transform.localPosition = new Vector3(0, -220, 0);
                _backButton.SetActive(false);
            }
        }
    }
}
