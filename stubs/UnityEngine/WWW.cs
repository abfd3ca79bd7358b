// Stand-in for Unity's WWW: a real HTTP request through System.Net (or a local file for file:// and plain
// paths), made when the object is created, so that runs are repeatable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using StandIn;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public string url { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2) { name = url }; t.LoadImage(bytes); return t; } }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://") || !url.Contains("://")) LoadFile(url.StartsWith("file://") ? url.Substring(7) : url);
				else Request(postData, headers);
			}
			catch (Exception e) { error = e.Message; }
			isDone = true;
			Engine.Trace("WWW " + url + (error == null ? "" : " error: " + error));
		}

		void LoadFile(string path)
		{
			if (!File.Exists(path)) { error = "Couldn't open file " + path; return; }
			bytes = File.ReadAllBytes(path);
		}

		void Request(byte[] postData, Dictionary<string, string> headers)
		{
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
			req.Method = postData == null ? "GET" : "POST";
			req.Timeout = 30000;
			if (headers != null)
				foreach (var h in headers)
				{
					if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) req.ContentType = h.Value;
					else if (string.Equals(h.Key, "User-Agent", StringComparison.OrdinalIgnoreCase)) req.UserAgent = h.Value;
					else req.Headers[h.Key] = h.Value;
				}
			if (postData != null)
			{
				if (req.ContentType == null) req.ContentType = "application/x-www-form-urlencoded";
				using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
			}
			HttpWebResponse resp;
			try { resp = (HttpWebResponse)req.GetResponse(); }
			catch (WebException e)
			{
				resp = e.Response as HttpWebResponse;
				if (resp == null) { error = e.Message; return; }
				error = (int)resp.StatusCode + " " + resp.StatusDescription;
			}
			using (resp)
			{
				foreach (string k in resp.Headers.AllKeys) responseHeaders[k.ToUpperInvariant()] = resp.Headers[k];
				using (Stream s = resp.GetResponseStream())
				using (MemoryStream m = new MemoryStream()) { s.CopyTo(m); bytes = m.ToArray(); }
			}
		}

		public void Dispose() { }
		/// <summary>
		/// Uri.EscapeDataString writes a space as %20, where Unity's EscapeURL writes +;
		/// UnEscapeURL below reads + as a space.
		/// </summary>
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		/// <summary>
		/// The encoding argument is ignored; text is always escaped as UTF-8.
		/// </summary>
		public static string EscapeURL(string s, Encoding e) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace("+", " ")); }
	}
}
