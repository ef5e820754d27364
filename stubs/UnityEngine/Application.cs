// Stands in for part of the Unity engine: Application (paths, language, URLs, quit).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static readonly List<string> OpenedURLs = new List<string>();

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "idlebattle-persistent")).FullName.TrimEnd('/', '\\'); }
		}

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static void OpenURL(string url)
		{
			// Unlike Unity, no browser opens; the URL is only printed and recorded.
			Console.WriteLine("OpenURL: " + url);
			OpenedURLs.Add(url);
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
		}
	}
}
