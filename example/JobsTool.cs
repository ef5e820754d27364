/*
 * Builds an effect-tool scene, loads named entries from the effect CSV into the tool, presses its
 * OnGUI buttons, and records which effects appear, disappear and play sounds. EffectToolJob ties
 * it together: it snapshots the CSV text, builds the scene with ToolScene, and loads each entry
 * with ToolSearch. It then drives frames through ToolPress and ToolWatch, and prints file rows
 * with PrintRows before restoring the snapshot. ToolRows, PrintRows and the backup all read the
 * same ToolDataFile path, so they see whatever SaveEffectData and DeleteEffectData wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The effect preview tool: EffectTool on its preview prefabs, its OnGUI buttons, and the
/// search, save and delete of DATA_EFFECT.csv rows (the copy beside the program, put back at the end).
/// </summary>
public static partial class Jobs
{
	public static string ToolDataFile { get { return Application.dataPath + "/Resources/GameData/DATA_EFFECT.csv"; } }

	/// <summary>
	/// The tool scene: a main camera and EffectTool with what its inspector holds (preview prefabs, positions,
	/// volume, phase targets: firing and finish on the enemy).
	/// </summary>
	public static EffectTool ToolScene()
	{
		EngineHost.Reset();
		new GameObject("Main Camera").AddComponent<Camera>();
		GameObject go = new GameObject("EffectTool");
		// In Unity, Awake on a component added to an inactive object waits until activation, so
		// every field below is set before the tool's startup code runs at SetActive(true).
		go.SetActive(false);
		EffectTool tool = go.AddComponent<EffectTool>();
		tool._prefabPlayer = Resources.Load<GameObject>("Prefabs/Tool/Player");
		tool._prefabEnemy = Resources.Load<GameObject>("Prefabs/Tool/Enemy");
		tool._playerPos = Vector3.zero;
		// Places the enemy six units along z from the player at the origin.
		tool._enemyPos = new Vector3(0, 0, 6);
		tool._soundVolume = 1f;
		tool._ready = new EffectTool.AttributeReady();
		tool._firing = new EffectTool.AttributeFiring { _effectTarget = EFFECT_TARGET.ENEMY };
		tool._finish = new EffectTool.AttributeFinish { _effectTarget = EFFECT_TARGET.ENEMY };
		tool._keep = new EffectTool.AttributeFinish();
		go.SetActive(true);
		return tool;
	}

	/// <summary>
	/// Runs the frames and records (and prints) the effects the tool spawns, where they end, and the sounds.
	/// </summary>
	public class ToolWatch
	{
		public List<string> Spawned = new List<string>();
		public List<string> Log = new List<string>();
		public bool Quiet;
		/// <summary>
		/// Keeps each tracked effect's last name and position, because a destroyed effect can no
		/// longer be read, yet the gone line still needs both.
		/// </summary>
		readonly Dictionary<EffectObject, (string name, Vector3 pos)> _live = new Dictionary<EffectObject, (string, Vector3)>();

		// Effects already in the scene are not new.
		public ToolWatch()
		{
			// Seeding with the effects already present keeps them from being reported as spawned.
			foreach (EffectObject e in Object.FindObjectsOfType<EffectObject>()) _live[e] = (e.name, e.transform.position);
		}

		void Print(string line)
		{
			Log.Add(line);
			if (!Quiet) Console.WriteLine("  " + Now() + " " + line);
		}

		public void Run(float seconds)
		{
			// The 1e-4 margin in the loop test stops float rounding of Time.time from running one
			// extra frame past the requested time.
			double end = Time.time + seconds;
			// Clearing the shared played list first means only sounds from this run are printed.
			AudioSource.Played.Clear();
			while (Time.time < end - 1e-4)
			{
				EngineHost.RunFrame();
				foreach (string sound in AudioSource.Played) Print("sound " + sound);
				AudioSource.Played.Clear();
				// Iterates a copy of the keys because the loop removes and reassigns entries, and
				// changing a dictionary while enumerating it throws.
				foreach (EffectObject e in _live.Keys.ToArray())
				{
					// Unity's overloaded == reports a destroyed object as null, which is how a
					// finished effect is detected.
					if (e == null)
					{
						Print("gone " + _live[e].name + " at " + Xyz(_live[e].pos));
						_live.Remove(e);
					}
					else _live[e] = (_live[e].name, e.transform.position);
				}
				// New effects are collected after the update pass, so one created and destroyed
				// within the same frame is never logged.
				foreach (EffectObject e in Object.FindObjectsOfType<EffectObject>())
				{
					if (_live.ContainsKey(e)) continue;
					_live[e] = (e.name, e.transform.position);
					Spawned.Add(e.name);
					Print("spawned " + e.name + " at " + Xyz(e.transform.position) + ", parent " + (e.transform.parent != null ? e.transform.parent.name : "none"));
				}
			}
		}
	}

	/// <summary>
	/// Presses an OnGUI button of the tool and watches for the given time.
	/// </summary>
	public static ToolWatch ToolPress(string button, float seconds, bool quiet = false)
	{
		// Quiet only silences the console; Log and Spawned still fill.
		ToolWatch w = new ToolWatch { Quiet = quiet };
		if (!quiet) Console.WriteLine("press [" + button + "]:");
		EngineHost.PressGUIButton(button);
		w.Run(seconds);
		return w;
	}

	/// <summary>
	/// Yields "off" for a phase that does not play; otherwise it gives the prefab name, or "none",
	/// followed by the phase details.
	/// </summary>
	static string Phase(bool isPlay, GameObject prefab, string rest)
	{
		return isPlay ? "on, prefab " + (prefab != null ? prefab.name : "none") + ", " + rest : "off";
	}

	public static void ToolSearch(EffectTool tool, string name)
	{
		tool._searchEffectName = name;
		// GetSearch loads the entry named by _searchEffectName into the tool's fields, which the
		// lines below print.
		tool.GetSearch();
		Console.WriteLine("GetSearch " + name + ": " + tool._attackType + " " + tool._unitType);
		Console.WriteLine("  READY  " + Phase(tool._ready._isPlay, tool._ready._effectPrefab, "start " + tool._ready._effectStart + ", end " + tool._ready._effectEnd
			+ ", firing at " + tool._ready._firingTime + ", " + tool._ready._effectPosition + ", clip " + (tool._ready._audioClip != null ? tool._ready._audioClip.name : "none")));
		Console.WriteLine("  FIRING " + Phase(tool._firing._isPlay, tool._firing._effectPrefab, "start " + tool._firing._effectStart + ", speed " + tool._firing._effectSpeed
			+ ", delay " + tool._firing._expDelay + ", high " + tool._firing._highPosY + ", " + tool._firing._movingType + " " + tool._firing._velocityType
			+ " " + tool._firing._effectEquipType + ", " + tool._firing._effectPosition + ", clip " + (tool._firing._audioClip != null ? tool._firing._audioClip.name : "none")));
		Console.WriteLine("  FINISH " + Phase(tool._finish._isPlay, tool._finish._effectPrefab, "delay " + tool._finish._delayStart + ", end " + tool._finish._effectEnd
			+ ", " + tool._finish._effectPosition + ", clip " + (tool._finish._audioClip != null ? tool._finish._audioClip.name : "none")));
		Console.WriteLine("  KEEP   " + Phase(tool._keep._isPlay, tool._keep._effectPrefab, "end " + tool._keep._effectEnd + ", " + tool._keep._effectPosition));
	}

	/// <summary>
	/// The rows of the tool's data file whose first cell is the name.
	/// </summary>
	public static string[] ToolRows(string name)
	{
		// Splits on plain commas and reads the file fresh on every call, so it reflects the latest
		// save or delete.
		return File.ReadAllLines(ToolDataFile).Where(l => l.Split(',')[0] == name).ToArray();
	}

	static void PrintRows(EffectTool tool, string what, string name)
	{
		string[] rows = ToolRows(name);
		// Subtracting one leaves the first line out of the row count.
		Console.WriteLine(what + ": file has " + (File.ReadAllLines(ToolDataFile).Length - 1) + " rows, effect list " + tool._effectList.Count
			+ (tool._effectList.Contains(name) ? " (with " : " (without ") + name + ")");
		foreach (string row in rows) Console.WriteLine("  " + row);
	}

	[Job("effecttool")]
	public static void EffectToolJob()
	{
		// The whole file is restored in the finally block, so the save and delete steps never
		// leave the CSV changed, even when an exception escapes.
		string saved = File.ReadAllText(ToolDataFile);
		try
		{
			EffectTool tool = ToolScene();
			Console.WriteLine("effect list (" + tool._effectList.Count + "): " + string.Join(" ", tool._effectList));
			Console.WriteLine("player at " + Xyz(tool._player.transform.position) + ", enemy at " + Xyz(tool._enemy.transform.position) + ", time scale " + Time.timeScale);
			ToolSearch(tool, "Tool01_skill");
			ToolPress("공격", 4f);
			Console.WriteLine("player at " + Xyz(tool._player.transform.position));
			// Each phase button gets its own press and 2.5-second watch, so its effects are logged
			// separately.
			foreach (string phase in new string[] { "READY", "FIRING", "FINISH", "KEEP" })
			{
				ToolPress(phase, 2.5f);
			}
			ToolSearch(tool, "Hero02_attack1");
			ToolPress("공격", 2f);
			ToolSearch(tool, "Hero02_skill");
			ToolPress("RADIAR", 1f);

			// Reloading Tool01_skill resets the fields before they are saved under the new name
			// Tool02_skill; the second save reuses that name after changing finish end and keep.
			ToolSearch(tool, "Tool01_skill");
			tool._effectName = "Tool02_skill";
			tool.SaveEffectData();
			PrintRows(tool, "SaveEffectData (new name Tool02_skill)", "Tool02_skill");
			tool._finish._effectEnd = 2f;
			tool._keep._isPlay = false;
			tool.SaveEffectData();
			PrintRows(tool, "SaveEffectData (Tool02_skill again, finish end 2, keep off)", "Tool02_skill");
			tool.DeleteEffectData();
			PrintRows(tool, "DeleteEffectData (Tool02_skill)", "Tool02_skill");
		}
		finally
		{
			File.WriteAllText(ToolDataFile, saved);
		}
	}
}
