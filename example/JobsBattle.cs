/*
 * Builds battle scenes from the game's managers and unit prefabs, spawns heroes and enemies, and
 * runs fights frame by frame under BattleWatch, which logs and counts changes between frames. Each
 * job calls EngineHost.Reset, seeds UnityEngine.Random so its run repeats, and then builds its
 * scene. BattleScene has to come first, because spawning reads hero rows from dataScr and the
 * units use the managers it creates. After the watch stops, most jobs run two more seconds
 * unwatched before printing the summary and the gold. BattleWatch reads private fields of arrows
 * and areas through reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MarchingBytes;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Jobs
{
	/// <summary>
	/// A battle scene: the data managers, the game screen (IngamePanel under a UI root whose first child is
	/// the camera, as Item expects), the unit manager, the effect pool and the sound.
	/// </summary>
	public static void BattleScene()
	{
		// Reset per scene, so enemy names count from #1 in each job.
		_enemyCount = 0;
		LoadData();
		UIIngamePanel panel = StatsScreen();
		GameObject root = new GameObject("UI Root");
		GameObject camera = new GameObject("Camera");
		camera.AddComponent<Camera>();
		// The camera is parented before the panel so that it is the root's child 0.
		camera.transform.SetParent(root.transform);
		panel.transform.SetParent(root.transform);
		new GameObject("UIManager").AddComponent<UIManager>();
		new GameObject("awsScr").AddComponent<awsScr>();
		new GameObject("mainManager").AddComponent<mainManager>();
		new GameObject("SoundManager").AddComponent<SoundManager>();
		new GameObject("UnitManager").AddComponent<UnitManager>();
		new GameObject("EasyObjectPool").AddComponent<EasyObjectPool>();
	}

	/// <summary>
	/// Hero idSeq (unlocked at level 1 if locked) from its prefab Units/&lt;PREFAB&gt;, which carries its skill shape.
	/// </summary>
	public static UnitBase SpawnHero(int idSeq, Vector3 position)
	{
		dataScr data = MonoSingleton<dataScr>.Instance;
		// A hero whose level VALUE is below 1 is set to level 1; a higher level is kept.
		if (data.getUserDataDouble(USER_ROW.HERO, USER_COLUMN.VALUE, idSeq) < 1)
			data.setUserData(USER_ROW.HERO, USER_COLUMN.VALUE, "1", idSeq);
		// ACTIVE is written as "2" on every spawn, whatever it held before.
		data.setUserData(USER_ROW.HERO, USER_COLUMN.ACTIVE, "2", idSeq);
		// Column 5 of the HEROES row gives the prefab name under Resources/Units, and column 1
		// gives the unit's name.
		UnitBase unit = Spawn(data.getGameData(DATA_TABLE.HEROES, 5, idSeq), position, Vector3.forward);
		unit.name = data.getGameData(DATA_TABLE.HEROES, 1, idSeq);
		return unit;
	}

	static int _enemyCount;

	/// <summary>
	/// An enemy from its prefab (Enemy01, EnemyArcher01). HP, attack and gold come from the stage and wave.
	/// </summary>
	public static UnitBase SpawnEnemy(string prefab, Vector3 position)
	{
		UnitBase unit = Spawn(prefab, position, Vector3.back);
		// Names carry a running count, e.g. the third enemy spawned becomes "Enemy01#3", so the
		// log can tell enemies apart.
		unit.name = prefab + "#" + (++_enemyCount);
		return unit;
	}

	static UnitBase Spawn(string prefab, Vector3 position, Vector3 forward)
	{
		// Heroes are spawned facing +z and enemies facing -z. An unknown prefab name makes
		// Resources.Load return null.
		GameObject go = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Units/" + prefab), position, Quaternion.LookRotation(forward));
		return go.GetComponent<UnitBase>();
	}

	/// <summary>
	/// Watches a battle frame by frame and prints what happened: HP lost (hit) or gained (heal), skill casts,
	/// deaths, arrows (shooter, target, from, to, hit or miss), lasting areas, and each second every unit's state and HP.
	/// </summary>
	public class BattleWatch
	{
		/// <summary>
		/// Watched units, in print order; the battle builders add enemies after construction.
		/// </summary>
		public List<UnitBase> Units = new List<UnitBase>();
		public List<string> Log = new List<string>();
		/// <summary>
		/// Running totals for the summary line. ShotHits and Criticals are subsets of Shots.
		/// </summary>
		public int Hits, Heals, Skills, Deaths, Shots, ShotHits, Criticals;
		public bool Quiet;
		/// <summary>
		/// Last seen HP and state per unit. A unit's first Frame only records them, so units added
		/// later report changes from then on.
		/// </summary>
		readonly Dictionary<UnitBase, double> _hp = new Dictionary<UnitBase, double>();
		readonly Dictionary<UnitBase, UNIT_STATE> _state = new Dictionary<UnitBase, UNIT_STATE>();
		/// <summary>
		/// Arrows seen in flight and areas seen active, used to detect when each one appears and
		/// when it leaves.
		/// </summary>
		readonly HashSet<ArrowController> _arrows = new HashSet<ArrowController>();
		readonly HashSet<DurationDamage> _areas = new HashSet<DurationDamage>();
		/// <summary>
		/// Units that lost HP in the current frame; landed arrows are matched against this list.
		/// </summary>
		readonly List<UnitBase> _struck = new List<UnitBase>();
		/// <summary>
		/// Game time at which the next status line is due.
		/// </summary>
		float _nextSecond = 1f;
		/// <summary>
		/// Private fields read by reflection: an arrow's target, shooter and critical flag, and an
		/// area's owner.
		/// </summary>
		static readonly FieldInfo ArrowTarget = typeof(ArrowController).GetField("_target", BindingFlags.NonPublic | BindingFlags.Instance);
		static readonly FieldInfo ArrowOwner = typeof(ArrowController).GetField("_thisUnitBase", BindingFlags.NonPublic | BindingFlags.Instance);
		static readonly FieldInfo AreaOwner = typeof(DurationDamage).GetField("_unitBase", BindingFlags.NonPublic | BindingFlags.Instance);
		static readonly FieldInfo ArrowCritical = typeof(ArrowController).GetField("_critical", BindingFlags.NonPublic | BindingFlags.Instance);

		public BattleWatch(params UnitBase[] units) { Units.AddRange(units); }

		void Print(string line)
		{
			// Every line is stamped with game time, e.g. "12.35s hit ...". Lines always go to Log
			// and reach the console only when Quiet is false.
			string text = Time.time.ToString("0.00") + "s " + line;
			Log.Add(text);
			if (!Quiet) Console.WriteLine(text);
		}

		/// <summary>
		/// Formats HP with at most one decimal, e.g. "120/150.5".
		/// </summary>
		static string Hp(UnitBase u) { return u._attribute._hp.ToString("0.#") + "/" + u._attribute._totalHp.ToString("0.#"); }

		static string At(Vector3 v) { return "(" + v.x.ToString("0.#") + "," + v.z.ToString("0.#") + ")"; }

		public void Frame()
		{
			// _struck holds only this frame's victims.
			_struck.Clear();
			foreach (UnitBase u in Units)
			{
				if (!_hp.ContainsKey(u))
				{
					_hp[u] = u._attribute._hp;
					_state[u] = u._state;
					continue;
				}
				// Any drop counts as a hit and any rise as a heal. A unit both hit and healed in
				// one frame shows only the net change.
				double change = u._attribute._hp - _hp[u];
				if (change < 0) { Hits++; _struck.Add(u); Print("hit " + u.name + " -" + (-change).ToString("0.#") + " HP " + Hp(u)); }
				if (change > 0) { Heals++; Print("heal " + u.name + " +" + change.ToString("0.#") + " HP " + Hp(u)); }
				// State events count only on the frame the state turns into SKILL or DEATH, so a
				// unit that stays in a state is counted once.
				if (u._state != _state[u] && u._state == UNIT_STATE.SKILL) { Skills++; Print("skill " + u.name + " casts"); }
				if (u._state != _state[u] && u._state == UNIT_STATE.DEATH) { Deaths++; Print("death " + u.name); }
				_hp[u] = u._attribute._hp;
				_state[u] = u._state;
			}
			// FindObjectsOfType sees active objects only: an arrow back in the pool has landed.
			List<ArrowController> flying = new List<ArrowController>(Object.FindObjectsOfType<ArrowController>());
			// Walks a copy, because landed arrows are removed from _arrows inside the loop.
			foreach (ArrowController arrow in new List<ArrowController>(_arrows))
			{
				if (flying.Contains(arrow))
					continue;
				_arrows.Remove(arrow);
				// An arrow counts as a hit when a unit that lost HP this frame is within 2.5 units
				// of where it landed, since 6.25 is 2.5 squared. If several qualify, the first in
				// Units order is named.
				UnitBase struck = _struck.Find(u => (u.transform.position - arrow.transform.position).sqrMagnitude < 6.25f);
				if (struck != null) ShotHits++;
				Print("arrow " + (struck != null ? "hit " + struck.name : "missed") + " at " + At(arrow.transform.position));
			}
			// An arrow is new when it is active now and not yet in _arrows; each arrow counts as
			// one shot.
			foreach (ArrowController arrow in flying)
			{
				if (_arrows.Contains(arrow))
					continue;
				UnitBase target = (UnitBase)ArrowTarget.GetValue(arrow), owner = (UnitBase)ArrowOwner.GetValue(arrow);
				bool critical = (bool)ArrowCritical.GetValue(arrow);
				Shots++;
				if (critical) Criticals++;
				_arrows.Add(arrow);
				// A null shooter prints as "?". A null target prints as "none", with the
				// destination shown as "ahead".
				Print("shot " + (owner != null ? owner.name : "?") + " -> " + (target != null ? target.name : "none") + " from " + At(arrow.transform.position)
					+ " to " + (target != null ? At(target.transform.position) : "ahead") + (critical ? " critical" : ""));
			}
			// A lasting area (DurationDamage) from its start until it is back in the pool.
			List<DurationDamage> areas = new List<DurationDamage>(Object.FindObjectsOfType<DurationDamage>());
			// HashSet.Add is true only for an area not seen before, so each area's start prints
			// once.
			foreach (DurationDamage area in areas)
				if (_areas.Add(area))
					Print("area " + ((UnitBase)AreaOwner.GetValue(area)).name + " at " + At(area.transform.position));
			foreach (DurationDamage area in new List<DurationDamage>(_areas))
			{
				if (areas.Contains(area))
					continue;
				_areas.Remove(area);
				Print("area ends at " + At(area.transform.position));
			}
			// _nextSecond moves by exactly 1. After a long frame the missed lines come one per
			// frame and none are skipped.
			if (Time.time >= _nextSecond)
			{
				_nextSecond += 1f;
				List<string> parts = new List<string>();
				foreach (UnitBase u in Units)
					parts.Add(u.name + " " + u._state + " " + Hp(u));
				Print("| " + string.Join(" | ", parts));
			}
		}

		/// <summary>
		/// True when every unit of the asked side is dead. Units of the other side pass the test,
		/// so a side with no units also counts as dead.
		/// </summary>
		public bool SideDead(bool isPlayer)
		{
			return Units.TrueForAll(u => u._attribute._isPlayer != isPlayer || u._attribute.isDie);
		}

		/// <summary>
		/// Runs up to seconds while the player presses each ready hero's skill button; with untilOver, stops
		/// 3 s after one side is dead.
		/// </summary>
		public void Run(float seconds, bool untilOver = true)
		{
			float end = Time.time + seconds;
			float over = -1f;
			// Stops at the time limit or, once over is set, at that time, whichever comes first.
			while (Time.time < end && (over < 0 || Time.time < over))
			{
				bool fighting = !SideDead(true) && !SideDead(false);
				// While both sides live, every living player hero with a skill that is enabled and
				// not already casting gets its button pressed. A HealerHero keeps being pressed
				// after the fight too.
				foreach (UnitBase u in Units)
					if ((fighting || u is HealerHero) && u._attribute._isPlayer && !u._attribute.isDie && u._skillAttribute != null && u._skillAttribute._skillEnable && u._state != UNIT_STATE.SKILL)
						u.ClickSkillButton();
				EngineHost.RunFrame();
				Frame();
				// over is set only once, 3 s after the first frame on which a side is dead.
				if (untilOver && over < 0 && !fighting)
					over = Time.time + 3f;
			}
		}
	}

	static void PrintGold(string title)
	{
		// Prints the stored gold beside the LabelGold text, so the value and the screen can be
		// compared.
		Console.WriteLine(title + ": gold " + MonoSingleton<UserDataManager>.Instance.GetGold()
			+ " (label " + MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().getResource("LabelGold").GetComponent<UILabel>().text + ")");
	}

	static void PrintEnd(BattleWatch w)
	{
		Console.WriteLine("end: hits " + w.Hits + ", heals " + w.Heals + ", skills " + w.Skills + ", deaths " + w.Deaths
			+ ", shots " + w.Shots + " (" + w.ShotHits + " hit, " + w.Criticals + " critical)"
			+ ", heroes " + (w.SideDead(true) ? "dead" : "alive") + ", enemies " + (w.SideDead(false) ? "dead" : "alive")
			+ ", damage label " + MonoSingleton<UIBattlePage>.Instance._damageLabel.text);
	}

	/// <summary>
	/// The stage and wave the enemies' stats come from (as StageManager keeps them).
	/// </summary>
	public static void SetWave(int stage, int wave)
	{
		// Stage and wave are both kept in index 1 of their user-data rows.
		MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.STAGE, USER_COLUMN.VALUE, stage.ToString(), 1);
		MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.WAVE, USER_COLUMN.VALUE, wave.ToString(), 1);
	}

	public static BattleWatch MeleeBattle()
	{
		BattleScene();
		// Set before the enemies spawn, since their HP, attack and gold are taken from stage and
		// wave.
		SetWave(4, 1);
		// Two heroes at x -1 and 1. Five enemies stand 14 units ahead, 1.5 apart: -3 + 4 * 1.5
		// puts the last one at x 3.
		BattleWatch w = new BattleWatch(SpawnHero(1, new Vector3(-1, 0, 0)), SpawnHero(4, new Vector3(1, 0, 0)));
		for (int i = 0; i < 5; i++)
			w.Units.Add(SpawnEnemy("Enemy01", new Vector3(-3 + i * 1.5f, 0, 14)));
		return w;
	}

	[Job("battle-melee")]
	public static void BattleMelee()
	{
		EngineHost.Reset();
		// Each battle job uses its own fixed seed, so critical rolls and other random results
		// repeat between runs.
		UnityEngine.Random.InitState(1);
		BattleWatch w = MeleeBattle();
		PrintGold("start");
		w.Run(60f);
		// Two unwatched seconds let dropped coins land before the gold is printed.
		EngineHost.Run(2f);
		PrintEnd(w);
		PrintGold("after the coins landed");
	}

	[Job("coin")]
	public static void Coin()
	{
		EngineHost.Reset();
		UnityEngine.Random.InitState(1);
		BattleScene();
		PrintGold("start");
		GameObject coin = EasyObjectPool.instance.GetObjectFromPool("Coin", new Vector3(0, 0, 10), Quaternion.identity);
		// The third argument marks the coin as final or not. The job prints gold after each kind
		// lands to show how each one is counted.
		coin.GetComponent<Item>().Init(coin.transform.position, 25, true);
		EngineHost.Run(0.4f);
		// Position after 0.4 s, then activeness after 2 more seconds, to show the scatter and
		// whether the coin went back to the pool.
		Console.WriteLine("coin scattered to " + coin.transform.position);
		EngineHost.Run(2f);
		Console.WriteLine("coin back in the pool: " + !coin.activeSelf);
		PrintGold("final coin of 25 landed");
		coin = EasyObjectPool.instance.GetObjectFromPool("Coin", new Vector3(0, 0, 10), Quaternion.identity);
		coin.GetComponent<Item>().Init(coin.transform.position, 10, false);
		EngineHost.Run(2f);
		PrintGold("non-final coin of 10 landed");
		coin = EasyObjectPool.instance.GetObjectFromPool("Coin", new Vector3(0, 0, 10), Quaternion.identity);
		coin.GetComponent<Item>().Init(coin.transform.position, 10, false);
		EngineHost.Run(0.5f);
		// DroppedItem is called 0.5 s after Init, unlike the two earlier coins, which were left to
		// land on their own.
		coin.GetComponent<Item>().DroppedItem();
		EngineHost.Run(2f);
		PrintGold("dropped coin of 10 landed");
	}

	public static BattleWatch RangedBattle()
	{
		BattleScene();
		BattleWatch w = new BattleWatch(SpawnHero(2, new Vector3(0, 0, 0)));
		for (int i = 0; i < 3; i++)
			w.Units.Add(SpawnEnemy("Enemy01", new Vector3(-4 + i * 4, 0, 18)));
		for (int i = 0; i < 3; i++)
			w.Units.Add(SpawnEnemy("EnemyArcher01", new Vector3(-6 + i * 6, 0, 24)));
		return w;
	}

	[Job("battle-ranged")]
	public static void BattleRanged()
	{
		EngineHost.Reset();
		UnityEngine.Random.InitState(2);
		BattleWatch w = RangedBattle();
		PrintGold("start");
		w.Run(60f);
		EngineHost.Run(2f);
		PrintEnd(w);
		PrintGold("after the coins landed");
	}

	public static BattleWatch HealBattle()
	{
		BattleScene();
		BattleWatch w = new BattleWatch(SpawnHero(3, new Vector3(0, 0, -4)), SpawnHero(4, new Vector3(0, 0, 0)));
		for (int i = 0; i < 4; i++)
			w.Units.Add(SpawnEnemy("Enemy01", new Vector3(-3 + i * 2, 0, 10)));
		return w;
	}

	[Job("battle-heal")]
	public static void BattleHeal()
	{
		EngineHost.Reset();
		UnityEngine.Random.InitState(3);
		BattleWatch w = HealBattle();
		EngineHost.RunFrame();
		UnitBase wounded = w.Units[1];
		// Runs after one frame has passed; hero 4, the second unit, then starts at 80% of its
		// total HP, e.g. 400 of 500.
		wounded._attribute._hp = wounded._attribute._totalHp * 0.8;
		Console.WriteLine(wounded.name + " starts wounded: HP " + wounded._attribute._hp + "/" + wounded._attribute._totalHp);
		w.Run(60f);
		Console.WriteLine("battle over; the healer goes on healing");
		// With untilOver false, all 45 s run whatever state the sides are in.
		w.Run(45f, false);
		PrintEnd(w);
		PrintGold("after the coins landed");
	}

	public static BattleWatch FullBattle()
	{
		BattleScene();
		SetWave(8, 1);
		// Five heroes in three rows; four melee enemies and two archers follow at stage 8.
		BattleWatch w = new BattleWatch(SpawnHero(1, new Vector3(-2, 0, 0)), SpawnHero(4, new Vector3(2, 0, 0)),
			SpawnHero(2, new Vector3(-1, 0, -4)), SpawnHero(3, new Vector3(1, 0, -4)), SpawnHero(5, new Vector3(0, 0, -6)));
		for (int i = 0; i < 4; i++)
			w.Units.Add(SpawnEnemy("Enemy01", new Vector3(-3 + i * 2, 0, 14)));
		w.Units.Add(SpawnEnemy("EnemyArcher01", new Vector3(-2, 0, 20)));
		w.Units.Add(SpawnEnemy("EnemyArcher01", new Vector3(2, 0, 20)));
		return w;
	}

	[Job("battle")]
	public static void Battle()
	{
		EngineHost.Reset();
		UnityEngine.Random.InitState(4);
		BattleWatch w = FullBattle();
		PrintGold("start");
		w.Run(120f);
		Console.WriteLine("battle over; the healer goes on healing");
		// Sixty more unconditional seconds after the fight, so healing on the survivors is logged.
		w.Run(60f, false);
		PrintEnd(w);
		PrintGold("after the coins landed");
	}
}
