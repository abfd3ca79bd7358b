// Stand-in for the game's server: a plain HTTP listener on 127.0.0.1 that answers each API
// request (a JSON body with api_name) from data/<api_name>.json and serves the placeholder files
// under contents/ at /contents/. Not a game server: its only state is what cases say to remember
// (e.g. that the tutorial is done), kept in a small file beside the device's data.
//
// A data file is the reply itself, plus optional rules:
//   "_errors": [ { "when": { "name": "" }, "errorCode": "1000", "errorMsg": "..." } ]
//   "_cases":  [ { "when": { "tutorial_id": "2" }, "tutorial_flag": "1" } ]
//   "_echo":   { "name": "user_info.user_name" }
//   "_set":    [ { "when": { "friend_user_id": "20002" }, "friend_info.name": "ソウタ" } ]
//   "_base":   "user_quest"
// "_base" starts the reply from another data file's reply (without its rules), the file's own
// fields replacing those at the top.
// A rule matches when every field under "when" has that value in the request (a missing field
// counts as ""; no "when" always matches); a field "@name" is matched against what was remembered
// under name. A matching case's "remember": { "name": "value" } is remembered. The first matching error rule is answered instead of
// the data: api_name, the request's user_id, result "0" and the rule's other fields.
// Otherwise a top-level field of the reply that the request also sends takes the request's
// value, and so does each path named under "_echo" (a list on the path means each of its
// items); then the first matching case sets its other fields at the top of the reply, and every
// matching "_set" rule sets each path it names (as "_echo" does) to its value. Each
// object with a file_path gets the file_hash (MD5, upper-case hex) and file_size of
// contents/<file_path>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LitJson;

namespace StandIn
{
	public class GameServer : IDisposable
	{
		readonly string folder;
		HttpListener listener;
		Thread thread;

		public int Port { get; private set; }
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

		/// <summary>Every API request body received, in order.</summary>
		public readonly List<string> Requests = new List<string>();

		readonly string stateFile;
		readonly JsonData remembered;

		/// <param name="port">0 takes a free port; Port tells which once started.</param>
		/// <param name="folder">Holds data/ and contents/; by default the copy beside this assembly.</param>
		/// <param name="stateFile">Where what cases remember is kept; none: kept in memory.</param>
		public GameServer(int port = 0, string folder = null, string stateFile = null)
		{
			Port = port;
			this.folder = folder ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer");
			this.stateFile = stateFile;
			remembered = stateFile != null && File.Exists(stateFile) ? JsonMapper.ToObject(File.ReadAllText(stateFile)) : JsonMapper.ToObject("{}");
		}

		public void Start()
		{
			if (Port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			HttpListener l = listener;
			thread = new Thread(() => Serve(l)) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		public void Stop()
		{
			if (listener != null) listener.Close();
			if (thread != null) thread.Join(2000);
			listener = null;
			thread = null;
		}

		public void Dispose() { Stop(); }

		void Serve(HttpListener l)
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = l.GetContext(); }
				catch (Exception) { return; }
				try { Handle(context); }
				catch (Exception e) { Respond(context, 500, Encoding.UTF8.GetBytes(e.ToString()), "text/plain"); }
			}
		}

		void Handle(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath;
			if (request.HttpMethod == "POST")
			{
				string body;
				using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
				lock (Requests) Requests.Add(body);
				string answer = Answer(body);
				if (answer == null) Respond(context, 404, Encoding.UTF8.GetBytes("no data file for this api_name"), "text/plain");
				else Respond(context, 200, Encoding.UTF8.GetBytes(answer), "application/json");
			}
			else if (path.StartsWith("/contents/"))
			{
				string file = ContentFile(Uri.UnescapeDataString(path.Substring("/contents/".Length)));
				if (File.Exists(file)) Respond(context, 200, File.ReadAllBytes(file), "application/octet-stream");
				else Respond(context, 404, new byte[0], "text/plain");
			}
			else Respond(context, 200, new byte[0], "text/html");
		}

		static void Respond(HttpListenerContext context, int status, byte[] body, string type)
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = type;
			context.Response.ContentLength64 = body.Length;
			if (context.Request.HttpMethod != "HEAD") context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		/// <summary>The reply to one request body, or null when no data file holds its api_name.</summary>
		public string Answer(string body)
		{
			JsonData request = JsonMapper.ToObject(body);
			string apiName = Value(request, "api_name");
			JsonData answer = Load(apiName);
			if (answer == null) return null;
			JsonData errors = Take(answer, "_errors", "[]"), cases = Take(answer, "_cases", "[]"), echo = Take(answer, "_echo", "{}"), set = Take(answer, "_set", "[]");
			foreach (JsonData rule in errors)
				if (Matches(rule, request)) return ErrorReply(apiName, rule, request).ToJson();

			foreach (string key in new List<string>(answer.Keys))
				if (request.ContainsKey(key) && (answer[key] == null || !(answer[key].IsArray || answer[key].IsObject))) answer[key] = Value(request, key);
			foreach (string field in echo.Keys)
				if (request.ContainsKey(field)) EchoPath(answer, ((string)echo[field]).Split('.'), 0, Value(request, field));
			foreach (JsonData rule in cases)
				if (Matches(rule, request))
				{
					foreach (string key in rule.Keys)
						if (key == "remember") Remember(rule[key]);
						else if (key != "when") answer[key] = rule[key];
					break;
				}
			foreach (JsonData rule in set)
				if (Matches(rule, request))
					foreach (string path in rule.Keys)
						if (path != "when") EchoPath(answer, path.Split('.'), 0, (string)rule[path]);
			FillContents(answer);
			return answer.ToJson();
		}

		JsonData Load(string name)
		{
			string file = Path.Combine(Path.Combine(folder, "data"), name + ".json");
			if (name == "" || !File.Exists(file)) return null;
			JsonData data = JsonMapper.ToObject(File.ReadAllText(file));
			if (!data.ContainsKey("_base")) return data;
			JsonData reply = Load((string)data["_base"]);
			foreach (string rule in new[] { "_errors", "_cases", "_echo", "_set" }) Take(reply, rule, "[]");
			foreach (string key in data.Keys)
				if (key != "_base") reply[key] = data[key];
			return reply;
		}

		bool Matches(JsonData rule, JsonData request)
		{
			if (!rule.ContainsKey("when")) return true;
			foreach (string field in rule["when"].Keys)
			{
				string have = field.StartsWith("@") ? Value(remembered, field.Substring(1)) : Value(request, field);
				if (have != (string)rule["when"][field]) return false;
			}
			return true;
		}

		void Remember(JsonData values)
		{
			lock (remembered)
			{
				foreach (string key in values.Keys) remembered[key] = (string)values[key];
				if (stateFile != null) File.WriteAllText(stateFile, remembered.ToJson());
			}
		}

		static JsonData ErrorReply(string apiName, JsonData rule, JsonData request)
		{
			JsonData reply = new JsonData();
			reply["api_name"] = apiName;
			reply["user_id"] = Value(request, "user_id");
			reply["result"] = "0";
			foreach (string key in rule.Keys)
				if (key != "when") reply[key] = rule[key];
			return reply;
		}

		static JsonData Take(JsonData answer, string key, string empty)
		{
			if (!answer.ContainsKey(key)) return JsonMapper.ToObject(empty);
			JsonData value = answer[key];
			answer.Remove(key);
			return value;
		}

		static void EchoPath(JsonData node, string[] path, int i, string value)
		{
			if (node == null) return;
			if (node.IsArray)
			{
				foreach (JsonData item in node) EchoPath(item, path, i, value);
			}
			else if (node.IsObject && node.ContainsKey(path[i]))
			{
				if (i == path.Length - 1) node[path[i]] = value;
				else EchoPath(node[path[i]], path, i + 1, value);
			}
		}

		void FillContents(JsonData node)
		{
			if (node == null) return;
			if (node.IsArray)
			{
				foreach (JsonData item in node) FillContents(item);
			}
			else if (node.IsObject)
			{
				if (node.ContainsKey("file_path") && node["file_path"] != null && node["file_path"].IsString)
				{
					string file = ContentFile(Uri.UnescapeDataString((string)node["file_path"]));
					if (File.Exists(file))
					{
						byte[] bytes = File.ReadAllBytes(file);
						using (MD5 md5 = MD5.Create()) node["file_hash"] = BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", "");
						node["file_size"] = bytes.Length.ToString();
					}
				}
				foreach (string key in new List<string>(node.Keys)) FillContents(node[key]);
			}
		}

		string ContentFile(string relative)
		{
			return Path.Combine(Path.Combine(folder, "contents"), relative);
		}

		static string Value(JsonData request, string field)
		{
			return request.ContainsKey(field) && request[field] != null ? request[field].ToString() : "";
		}
	}
}
