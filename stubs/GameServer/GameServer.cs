// Stand-in for the game's server: a plain HTTP server on 127.0.0.1 (a free port) serving a data
// folder. GET or POST /server/api/<name> answers <data>/api/<name>.json; any other path is a
// download from <data>/downloads/, where <path>.unity3d is sent as a zip of the folder <path>/ (the
// AssetBundle stand-in). Each API request is recorded with its form fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class GameServer : IDisposable
{
	private readonly HttpListener listener_ = new HttpListener();
	private readonly string data_;

	/// <summary>The API requests served: the API name, then its form fields.</summary>
	public readonly List<KeyValuePair<string, Dictionary<string, string>>> Requests = new List<KeyValuePair<string, Dictionary<string, string>>>();

	/// <summary>host:port, as the game's Configs.setup takes it.</summary>
	public string Host { get; private set; }

	/// <summary>The data folder that ships with the stand-in.</summary>
	public static string DefaultData { get { return Path.Combine(AppContext.BaseDirectory, "GameServer", "data"); } }

	public static GameServer Start(string dataFolder = null) { return new GameServer(dataFolder ?? DefaultData); }

	private GameServer(string dataFolder)
	{
		data_ = dataFolder;
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Host = "127.0.0.1:" + port;
		listener_.Prefixes.Add("http://" + Host + "/");
		listener_.Start();
		Task.Run(serve);
	}

	private async Task serve()
	{
		while (listener_.IsListening) {
			HttpListenerContext ctx;
			try { ctx = await listener_.GetContextAsync(); } catch (Exception) { return; }
			try { answer(ctx); } catch (Exception) { ctx.Response.StatusCode = 500; }
			ctx.Response.Close();
		}
	}

	private void answer(HttpListenerContext ctx)
	{
		string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
		byte[] body = null;
		if (path.StartsWith("server/api/")) {
			string name = path.Substring("server/api/".Length);
			var form = new Dictionary<string, string>();
			if (ctx.Request.HasEntityBody) {
				string text = new StreamReader(ctx.Request.InputStream).ReadToEnd();
				foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
					string[] kv = pair.Split('=', 2);
					form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
				}
			}
			lock (Requests) Requests.Add(new KeyValuePair<string, Dictionary<string, string>>(name, form));
			string file = Path.Combine(data_, "api", name + ".json");
			if (File.Exists(file)) body = File.ReadAllBytes(file);
		} else {
			string file = Path.Combine(data_, "downloads", path);
			string folder = Path.ChangeExtension(file, null);
			if (File.Exists(file)) body = File.ReadAllBytes(file);
			else if (path.EndsWith(".unity3d") && Directory.Exists(folder)) body = zip(folder);
		}
		if (body == null) { ctx.Response.StatusCode = 404; body = Encoding.UTF8.GetBytes("not found"); }
		ctx.Response.OutputStream.Write(body, 0, body.Length);
	}

	private static byte[] zip(string folder)
	{
		var m = new MemoryStream();
		using (var archive = new ZipArchive(m, ZipArchiveMode.Create, true))
			foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
				archive.CreateEntryFromFile(f, Path.GetRelativePath(folder, f).Replace('\\', '/'));
		return m.ToArray();
	}

	public void Dispose() { listener_.Close(); }
}
