// Stand-in for UniWebView, a device webview: nothing is fetched or shown. It records the page it is asked to load
// (reported as "webview load <url>") and, on its next Update, fires OnLoadComplete as for a page that loaded.
// A page's message is sent by the host or a test with UniWebView.ReceiveMessage("scheme://path?a=b") (the player's
// "call UniWebView.ReceiveMessage scheme://path?a=b"): every live webview's OnReceivedMessage gets it. The game's
// src/UniWebView.cs holds the plug-in's helper types (UniWebViewMessage, UniWebViewEdgeInsets) and names the
// component: UniWebView : UniWebViewBase<UniWebView, UniWebViewMessage>.
using System;
using StandIn;
using UnityEngine;

public enum UniWebViewTransitionEdge { None, Top, Left, Bottom, Right }

public class UniWebViewBase<TView, TMessage> : MonoBehaviour where TView : UniWebViewBase<TView, TMessage>
{
	public delegate void LoadCompleteDelegate(TView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(TView webView, TMessage message);

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;

	public string url;
	/// <summary>The page's margins (a UniWebViewEdgeInsets).</summary>
	public object insets;
	public bool backButtonEnable = true;
	public bool autoShowWhenLoadComplete;
	public bool immersiveMode = true;

	bool loading;

	public void Load() { Load(url); }

	public void Load(string aUrl)
	{
		url = aUrl;
		loading = true;
		Engine.Report("webview load " + url);
	}

	public void LoadHTMLString(string htmlString, string baseUrl)
	{
		loading = true;
		Engine.Report("webview html " + htmlString);
	}

	void Update()
	{
		if (!loading) return;
		loading = false;
		if (OnLoadComplete != null) OnLoadComplete((TView)this, true, null);
	}

	public void Show(bool fade, UniWebViewTransitionEdge direction, float duration) { }

	public void Hide(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction = null)
	{
		if (finishAction != null) finishAction();
	}

	public void CleanCache() { }
	public void SetShowSpinnerWhenLoading(bool show) { }
	public void SetTransparentBackground(bool transparent) { }

	/// <summary>A message from the page, e.g. "uniwebview://quest?event_story_id=1", to every live webview: as the
	/// plug-in does, the game's message type is made from the raw text (TMessage's constructor parses it).</summary>
	public static void ReceiveMessage(string rawMessage)
	{
		Engine.Report("webview message " + rawMessage);
		TMessage message = (TMessage)Activator.CreateInstance(typeof(TMessage), rawMessage);
		foreach (TView view in FindObjectsOfType<TView>())
			if (view.OnReceivedMessage != null) view.OnReceivedMessage(view, message);
	}
}
