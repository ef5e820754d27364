// Stands in for the cross-promotion ad server that csSelriLix talks to: its Client/*.aspx pages and its
// Icon/ folder, served by an HttpListener on 127.0.0.1. Ads come from AdServer/ads.txt; starts, clicks,
// rewards and feeds are kept in memory. Replies use the client's format: "0" or a result, '|' between
// records, '&' between an ad's fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class AdServer : IDisposable
{
	public class Ad { public string Name, AppKey, IconName, Introduce, AppLink; public int Reward; }
	public class Click { public string UserKey, AppKey, DestAppKey; public bool Installed, Rewarded; }
	public class Feed { public string Page, UserKey, AppKey, Content; }

	public readonly List<Ad> Ads = new List<Ad>();
	public readonly List<Click> Clicks = new List<Click>();
	public readonly List<Feed> Feeds = new List<Feed>();
	public readonly HashSet<string> Starts = new HashSet<string>();	// "UserKey/AppKey"
	public int IconsServed;
	public int Port;

	public string BaseUrl => "http://127.0.0.1:" + Port + "/Client/";
	public string BaseIconUrl => "http://127.0.0.1:" + Port + "/Icon";

	static readonly string[] Pages = { "GetList", "GameStart", "Click", "RewardCheck", "GameFeed", "RankingFeed" };
	readonly string _dir;
	HttpListener _listener;

	public AdServer(string dir = null)
	{
		_dir = dir ?? Path.Combine(AppContext.BaseDirectory, "AdServer");
		foreach (string line in File.ReadAllLines(Path.Combine(_dir, "ads.txt")).Skip(1))
		{
			string[] f = line.Split(',');
			if (f.Length == 6)
				Ads.Add(new Ad { Name = f[0], AppKey = f[1], IconName = f[2], Introduce = f[3], Reward = int.Parse(f[4]), AppLink = f[5] });
		}
	}

	/// <summary>Listens on 127.0.0.1:port (0: a free port) and returns at once.</summary>
	public void Start(int port = 0)
	{
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Port = port;
		_listener = new HttpListener();
		_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		_listener.Start();
		_ = Serve(_listener);
	}

	public void Stop()
	{
		_listener?.Close();
		_listener = null;
	}

	public void Dispose() { Stop(); }

	async Task Serve(HttpListener listener)
	{
		while (true)
		{
			HttpListenerContext ctx;
			try { ctx = await listener.GetContextAsync(); }
			catch (Exception) { return; }	// stopped
			byte[] body;
			int status = 200;
			string path = ctx.Request.Url.AbsolutePath;
			if (path.StartsWith("/Icon/"))
			{
				string file = Path.Combine(_dir, "Icon", Path.GetFileName(WebUtility.UrlDecode(path.Substring(6))));
				body = File.Exists(file) ? File.ReadAllBytes(file) : null;
				lock (this) IconsServed += body != null ? 1 : 0;
			}
			else
			{
				string form = new StreamReader(ctx.Request.InputStream).ReadToEnd();
				var fields = form.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('='))
					.ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
				string reply;
				lock (this) reply = Answer(path, fields);
				body = reply == null ? null : Encoding.UTF8.GetBytes(reply);
			}
			if (body == null)
			{
				status = 404;
				body = Encoding.UTF8.GetBytes("Not Found");
			}
			ctx.Response.StatusCode = status;
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}
	}

	string Answer(string path, Dictionary<string, string> form)
	{
		string page = Pages.FirstOrDefault(p => path == "/Client/" + p + ".aspx");
		form.TryGetValue("UserKey", out string user);
		form.TryGetValue("AppKey", out string app);
		if (page == null)
			return null;
		if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(app))
			return "0";
		switch (page)
		{
			case "GetList":
				{
					// every ad but the asking game's own
					var ads = Ads.Where(a => a.AppKey != app).Select(a => a.Name + "&" + a.AppKey + "&" + a.IconName + "&" + a.Introduce + "&" + a.Reward).ToList();
					return ads.Count == 0 ? "0" : ads.Count + "|" + string.Join("|", ads);
				}
			case "GameStart":
				{
					// a first start of a game this device clicked an ad for is an install
					Starts.Add(user + "/" + app);
					var installs = Clicks.Where(c => c.UserKey == user && c.DestAppKey == app && !c.Installed).ToList();
					installs.ForEach(c => c.Installed = true);
					return installs.Count.ToString();
				}
			case "Click":
				{
					form.TryGetValue("DestAppKey", out string dest);
					Ad ad = Ads.FirstOrDefault(a => a.AppKey == dest);
					if (ad == null)
						return "0";
					if (!Clicks.Any(c => c.UserKey == user && c.AppKey == app && c.DestAppKey == dest))
						Clicks.Add(new Click { UserKey = user, AppKey = app, DestAppKey = dest });
					return "1|" + ad.AppLink;
				}
			case "RewardCheck":
				{
					// 0: is a reward due (installed, not paid)?  1: pay it
					form.TryGetValue("RewardClear", out string clear);
					var due = Clicks.Where(c => c.UserKey == user && c.AppKey == app && c.Installed && !c.Rewarded).ToList();
					if (due.Count == 0)
						return "0";
					if (clear == "1")
						due.ForEach(c => c.Rewarded = true);
					return due.Count + "|" + due.Sum(c => Ads.First(a => a.AppKey == c.DestAppKey).Reward);
				}
			case "GameFeed":
				{
					form.TryGetValue("GameFeed", out string content);
					Feeds.Add(new Feed { Page = page, UserKey = user, AppKey = app, Content = content });
					return "1|" + Feeds.Count(f => f.Page == page && f.UserKey == user && f.AppKey == app);
				}
			case "RankingFeed":
				{
					// the reply is the device's rank by best score in that game
					form.TryGetValue("RankingFeed", out string content);
					if (!int.TryParse(content, out _))
						return "0";
					Feeds.Add(new Feed { Page = page, UserKey = user, AppKey = app, Content = content });
					var best = Feeds.Where(f => f.Page == page && f.AppKey == app).GroupBy(f => f.UserKey)
						.ToDictionary(g => g.Key, g => g.Max(f => int.Parse(f.Content)));
					return "1|" + (1 + best.Values.Count(v => v > best[user]));
				}
			default:
				return null;
		}
	}
}
