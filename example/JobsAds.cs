/*
 * Drives the csSelriLix ad client through a scripted session against a local AdServer. Each step
 * presses one of the client's OnGUI buttons, runs engine frames until no web request is in flight,
 * and prints the newest "Result>" label beside what the server recorded. AdsClient must run before
 * any press: it sets the device id, the AppKey and the URLs, then settles the first frames.
 * AdsRunOtherGame hides the current client while a second client with another app key reports a
 * start, then brings the first one back. The Ads job runs list, click, install and reward checks
 * in that order and stops the server last.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public static partial class Jobs
{
	// csSelriLix's OnGUI buttons
	public const string AdsStartButton = "프로그램시작\nGet_GameStart";
	public const string AdsListButton = "리스트\n(GetList)";
	public const string AdsReward0Button = "광고진행체크\nRewardCheck(0)";
	public const string AdsReward1Button = "광고진행완료\nRewardCheck(1)";
	public const string AdsGameFeedButton = "게임정보\nGameFeed('5 Level Up')";
	public const string AdsRankingButton = "랭킹정보\nRankingFeed(100)";
	public const string AdsClickButton = "Click";

	public const string AdsAppKey = "APP1001";			// this game's key at the ad server (ads.txt)
	public const string AdsDeviceId = "5e0d2b7a91c4f368";	// the device's android_id

	/// <summary>Runs frames until the web requests are answered and their coroutines have gone on.</summary>
	public static void AdsSettle()
	{
		// The wall-clock cap of 10 seconds ends the loop even if some request stays in flight.
		DateTime limit = DateTime.Now.AddSeconds(10);
		// Needs three frames in a row with nothing in flight, because a coroutine resumed by an
		// answer may send another request a frame later. Any frame with a request pending sets the
		// count back to 0.
		for (int quiet = 0; quiet < 3 && DateTime.Now < limit; )
		{
			EngineHost.RunFrame();
			quiet = WWW.InFlight == 0 ? quiet + 1 : 0;
			// Sleeps only while requests are pending; quiet frames run back to back.
			if (quiet == 0)
				Thread.Sleep(1);
		}
	}

	/// <summary>The scene object with csSelriLix, set as a scene would: the game's AppKey, the server address.</summary>
	public static csSelriLix AdsClient(AdServer server, string appKey)
	{
		// Set before the component is created, so any android id it reads is this one.
		AndroidJavaClass.androidId = AdsDeviceId;
		csSelriLix ads = new GameObject("Selrilix").AddComponent<csSelriLix>();
		// AppKey and the URLs are set after AddComponent but before any settled frame runs, the
		// way scene fields would be.
		ads.AppKey = appKey;
		ads.BaseUrl = server.BaseUrl;
		ads.BaseIconUrl = server.BaseIconUrl;
		AdsSettle();
		return ads;
	}

	public static void AdsPress(string button)
	{
		EngineHost.PressGUIButton(button);
		AdsSettle();
	}

	/// <summary>
	/// Null when no label starts with "Result&gt;", for example before any press.
	/// </summary>
	public static string AdsResult() { return EngineHost.GUILabels.LastOrDefault(l => l.StartsWith("Result>")); }

	/// <summary>The player leaves this game, installs and starts another one whose client reports the
	/// start (with the same device id), and comes back. Returns that client's result label.</summary>
	public static string AdsRunOtherGame(csSelriLix ads, AdServer server, string appKey)
	{
		// Deactivating the first client leaves only the other client's buttons on screen for the
		// start press.
		ads.gameObject.SetActive(false);
		csSelriLix other = AdsClient(server, appKey);
		AdsPress(AdsStartButton);
		// Read before the other client is destroyed, while its label is still the one shown.
		string result = AdsResult();
		UnityEngine.Object.Destroy(other.gameObject);
		ads.gameObject.SetActive(true);
		// Lets the reactivated client run its frames before the caller presses anything.
		AdsSettle();
		return result;
	}

	/// <summary>A fresh install: no icon cached yet.</summary>
	public static void AdsClearIconCache(AdServer server)
	{
		// File.Delete does nothing for a file that is not there, so this also works when nothing
		// is cached.
		foreach (AdServer.Ad ad in server.Ads)
			File.Delete(Path.Combine(Application.persistentDataPath, ad.IconName));
	}

	static void AdsStep(string title, string button)
	{
		// Newlines in the caption become spaces, so each step prints on one line.
		Console.WriteLine("-- " + title + ": press [" + button.Replace("\n", " ") + "]");
		AdsPress(button);
		Console.WriteLine("   " + AdsResult());
	}

	[Job("ads")]
	public static void Ads()
	{
		EngineHost.Reset();
		using (AdServer server = new AdServer())
		{
			server.Start();
			AdsClearIconCache(server);
			Console.WriteLine("ad server stand-in at " + server.BaseUrl + " with " + server.Ads.Count + " ads");
			csSelriLix ads = AdsClient(server, AdsAppKey);
			Console.WriteLine("screen: " + string.Join(" | ", EngineHost.GUILabels.Select(l => l.Replace("\n", " "))));

			AdsStep("Start", AdsStartButton);
			Console.WriteLine("   server: started " + string.Join(", ", server.Starts));

			AdsStep("List", AdsListButton);
			PrintAdsScreen(server);
			AdsStep("List again", AdsListButton);
			PrintAdsScreen(server);

			AdsStep("Click on the first ad", AdsClickButton);
			foreach (AdServer.Click c in server.Clicks)
				Console.WriteLine("   server: click by " + c.UserKey + " in " + c.AppKey + " on " + c.DestAppKey);
			// Runs before the clicked game reports its start, for comparison with the check that
			// follows it.
			AdsStep("Reward check 0 before the clicked game is installed", AdsReward0Button);

			// Uses the destination of the first click, so the click step must have produced at
			// least one click.
			Console.WriteLine("-- the clicked game " + server.Clicks[0].DestAppKey + " is installed and started on the device");
			Console.WriteLine("   its " + AdsRunOtherGame(ads, server, server.Clicks[0].DestAppKey));

			AdsStep("Reward check 0", AdsReward0Button);
			AdsStep("Reward check 1", AdsReward1Button);
			AdsStep("Reward check 1 again (paid already)", AdsReward1Button);

			AdsStep("Game feed", AdsGameFeedButton);
			AdsStep("Ranking feed", AdsRankingButton);
			foreach (AdServer.Feed f in server.Feeds)
				Console.WriteLine("   server: " + f.Page + " from " + f.UserKey + " in " + f.AppKey + ": " + f.Content);

			server.Stop();
			// The server is already stopped, so this prints whatever result the client shows when
			// no answer comes.
			AdsStep("List with the server stopped", AdsListButton);
		}
	}

	static void PrintAdsScreen(AdServer server)
	{
		var labels = EngineHost.GUILabels;
		// Ad rows follow the result label. With no result label, FindIndex gives -1, first becomes
		// 0, and rows are read from the top.
		int first = labels.FindIndex(l => l.StartsWith("Result>")) + 1;
		// Trace: labels [Result>, A, a, Click, <i, B, b, Click] give first 1. Ad A sees "<i" at
		// index 4 and moves i to 2, then to 5. Ad B has no index 8, so it has no icon, and the
		// loop ends at 8.
		for (int i = first; i + 2 < labels.Count; i += 3)	// Name, Introduce, [Click], <icon> if loaded
		{
			bool icon = i + 3 < labels.Count && labels[i + 3].StartsWith("<");
			Console.WriteLine("   ad: " + labels[i] + " - " + labels[i + 1] + " " + labels[i + 2] + (icon ? " (icon shown)" : " (no icon)"));
			i += icon ? 1 : 0;
		}
		// Ads that carry this game's own AppKey are left out of the icon report.
		foreach (AdServer.Ad ad in server.Ads.Where(a => a.AppKey != AdsAppKey))
		{
			string file = Path.Combine(Application.persistentDataPath, ad.IconName);
			Console.WriteLine("   icon " + ad.IconName + (File.Exists(file) ? " cached, " + new FileInfo(file).Length + " bytes" : " not cached"));
		}
		// Printed after each List press, so the counts from the first and the second list can be
		// compared.
		Console.WriteLine("   server: icons served " + server.IconsServed);
	}
}
