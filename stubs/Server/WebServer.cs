// Stand-in for the game's web server scripts (the game POSTs its forms to them through WWW):
//   getNews.php            answers the news it holds: <new><text/><date/><link/><image/></new>..., the last is the latest
//   saveTutorialDone.php   records that a player (myform_userID) finished a tutorial (myform_tutorialID)
//   getClassification.php  answers a player's rank (myform_userID): <points/><games/><level/>
// The news comes from a file given at the start (or the one below); ranks from lines "userID points games level".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class WebServer
{
	public string news = "<new><text>Welcome to Draconian Wars!</text><date>2013-01-01</date><link>http://www.draconianwars.example/</link><image></image></new>";
	public readonly Dictionary<string, string> ranks = new Dictionary<string, string>();
	public const string startingRank = "<points>1000</points><games>0</games><level>1</level>";
	/// <summary>What the scripts recorded: "tutorial done: userID tutorialID".</summary>
	public readonly List<string> records = new List<string>();
	public Action<string> log = s => { };

	HttpListener listener;

	public void loadRanks(IEnumerable<string> lines)
	{
		foreach (string line in lines) {
			string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (f.Length == 4) ranks[f[0]] = "<points>" + f[1] + "</points><games>" + f[2] + "</games><level>" + f[3] + "</level>";
		}
	}

	public int Start(int port)
	{
		if (port == 0) {
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(run) { IsBackground = true, Name = "WebServer" }.Start();
		return port;
	}

	void run()
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try { context = listener.GetContext(); } catch (Exception) { return; }
			Dictionary<string, string> form = new Dictionary<string, string>();
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			foreach (string pair in body.Split('&').Where(p => p.Contains("="))) {
				string[] kv = pair.Split('=');
				form[WebUtility.UrlDecode(kv[0])] = WebUtility.UrlDecode(kv[1]);
			}
			string script = context.Request.Url.AbsolutePath, answer = null, user;
			form.TryGetValue("myform_userID", out user);
			if (script.EndsWith("/getNews.php")) {
				answer = news;
			} else if (script.EndsWith("/saveTutorialDone.php")) {
				string tutorial;
				form.TryGetValue("myform_tutorialID", out tutorial);
				string record = "tutorial done: " + user + " " + tutorial;
				lock (records) records.Add(record);
				log(record);
				answer = "OK";
			} else if (script.EndsWith("/getClassification.php")) {
				lock (ranks) if (user == null || !ranks.TryGetValue(user, out answer)) answer = startingRank;
			}
			context.Response.StatusCode = answer == null ? 404 : 200;
			byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "not found");
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	public void Stop() { listener.Close(); }
}
