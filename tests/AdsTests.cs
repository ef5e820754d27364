using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests
{
	/// <summary>
	/// The order matters here. The engine is reset before the server starts, and the icon cache is
	/// emptied before the client is made, so the first list press has to download every icon. The
	/// caller owns the returned server and must dispose it.
	/// </summary>
	static (AdServer, csSelriLix) Scene()
	{
		EngineHost.Reset();
		AdServer server = new AdServer();
		server.Start();
		Jobs.AdsClearIconCache(server);
		return (server, Jobs.AdsClient(server, Jobs.AdsAppKey));
	}

	/// <summary>
	/// This is where the client should cache an icon: the bare icon name directly under the
	/// persistent data folder.
	/// </summary>
	static string IconFile(AdServer.Ad ad) { return Path.Combine(Application.persistentDataPath, ad.IconName); }

	[Fact]
	public void Start_ShowsDeviceIdAsUserKey()
	{
		var (server, ads) = Scene();
		using (server)
		{
			Assert.Contains("AndroidId>" + Jobs.AdsDeviceId, EngineHost.GUILabels);
			// Both URLs point at the local test server.
			Assert.StartsWith("http://127.0.0.1:", ads.BaseUrl);
			Assert.StartsWith("http://127.0.0.1:", ads.BaseIconUrl);
			Jobs.AdsPress(Jobs.AdsStartButton);
			Assert.Contains(Jobs.AdsDeviceId + "/" + Jobs.AdsAppKey, server.Starts);
			Assert.Equal("Result>0", Jobs.AdsResult());
		}
	}

	[Fact]
	public void List_ShowsAdsAndCachesIcons()
	{
		var (server, ads) = Scene();
		using (server)
		{
			// The list leaves out the ad whose app key is the client's own, so the expected text
			// is built from the remaining ads in server order.
			var others = server.Ads.Where(a => a.AppKey != Jobs.AdsAppKey).ToList();
			Jobs.AdsPress(Jobs.AdsListButton);
			// The expected text is the count, then one entry per ad with five fields joined by
			// '&', and the entries are joined by '|'. With two other ads it reads
			// Result>2|name&key&icon&intro&reward|name&key&icon&intro&reward.
			Assert.Equal("Result>" + others.Count + "|" + string.Join("|", others.Select(a => a.Name + "&" + a.AppKey + "&" + a.IconName + "&" + a.Introduce + "&" + a.Reward)), Jobs.AdsResult());
			foreach (AdServer.Ad ad in others)
			{
				Assert.Contains(ad.Name, EngineHost.GUILabels);
				Assert.Contains(ad.Introduce, EngineHost.GUILabels);
				Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "AdServer", "Icon", ad.IconName)), File.ReadAllBytes(IconFile(ad)));
			}
			Assert.DoesNotContain(server.Ads.First(a => a.AppKey == Jobs.AdsAppKey).Name, EngineHost.GUILabels);
			// The first press makes exactly one icon request per listed ad.
			Assert.Equal(others.Count, server.IconsServed);

			Jobs.AdsPress(Jobs.AdsListButton);
			Assert.Equal(others.Count, server.IconsServed);	// read from the cache
			Assert.Equal(others.Count, EngineHost.GUILabels.Count(l => l.StartsWith("<")));	// icons drawn
			Assert.Equal(others.Count, EngineHost.GUILabels.Count(l => l == "[" + Jobs.AdsClickButton + "]"));
		}
	}

	[Fact]
	public void List_IconNameWithAFolder_IsCachedInThePersistentFolder()
	{
		var (server, ads) = Scene();
		using (server)
		{
			AdServer.Ad ad = server.Ads.First(a => a.AppKey != Jobs.AdsAppKey);
			string iconName = ad.IconName;
			// A folder is put in front of the icon name. The cached file must still land directly
			// under the persistent folder with the bare name.
			ad.IconName = "art/" + iconName;
			Jobs.AdsPress(Jobs.AdsListButton);
			Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "AdServer", "Icon", iconName)), File.ReadAllBytes(Path.Combine(Application.persistentDataPath, iconName)));
			Assert.Equal(server.Ads.Count - 1, EngineHost.GUILabels.Count(l => l.StartsWith("<")));	// icons drawn
		}
	}

	[Fact]
	public void Click_ReportsAndOpensAppLink()
	{
		var (server, ads) = Scene();
		using (server)
		{
			Jobs.AdsPress(Jobs.AdsListButton);
			Jobs.AdsPress(Jobs.AdsClickButton);
			// Exactly one click is reported. Its destination is whichever ad the client clicked,
			// so the test looks it up instead of fixing it.
			AdServer.Click click = Assert.Single(server.Clicks);
			Assert.Equal(Jobs.AdsDeviceId, click.UserKey);
			Assert.Equal(Jobs.AdsAppKey, click.AppKey);
			AdServer.Ad ad = server.Ads.First(a => a.AppKey == click.DestAppKey);
			Assert.Equal("Result>1|" + ad.AppLink, Jobs.AdsResult());
			Assert.Equal(ad.AppLink, Assert.Single(Application.OpenedURLs));
		}
	}

	[Fact]
	public void ServerStopped_EndsInTheErrorPath()
	{
		var (server, ads) = Scene();
		using (server)
		{
			Jobs.AdsPress(Jobs.AdsListButton);
			string firstAd = server.Ads.First(a => a.AppKey != Jobs.AdsAppKey).Name;
			// After the stop, the next list request fails with a refused connection. The error
			// still comes back as a Result string, and the list shown earlier stays on screen.
			server.Stop();
			Jobs.AdsPress(Jobs.AdsListButton);
			string result = Jobs.AdsResult();
			Assert.StartsWith("Result>", result);
			Assert.Contains("refused", result);
			Assert.Contains(firstAd, EngineHost.GUILabels);	// the list kept
		}
	}
}
