/*
 * Runs presentation components one by one on small hand-built scenes and prints what they changed.
 * Each job resets the engine before it builds its scene. Most jobs start from EffectUnits, which
 * builds a battle scene, spawns units by prefab name, and runs one frame so their data loads. It
 * then disables each UnitBase, so only the effect under test changes them. Output comes either
 * from watching HP over frames or from sampling state at fixed times around an effect's duration.
 * The effects job runs the listed jobs in order, under a heading each. Private fields of UnitBase
 * and CloseBound are read through reflection.
 */
using System;
using System.Reflection;
using MarchingBytes;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The effects and presentation: each job builds its scene, runs it and prints what changed.
/// </summary>
public static partial class Jobs
{
	[Job("effects")]
	public static void Effects()
	{
		(string name, Action job)[] jobs = { ("dot", Dot), ("buffs", Buffs), ("duration", Duration), ("playone", PlayOne), ("effectobject", EffectObjectJob),
			("closebound", CloseBoundJob), ("trail", Trail), ("particlesize", ParticleSizeJob), ("heroenable", HeroEnable), ("sound", Sound), ("camera", CameraJob) };
		// Runs every job in list order; any exception stops the rest.
		foreach ((string name, Action job) in jobs)
		{
			Console.WriteLine("== " + name);
			job();
		}
	}

	/// <summary>
	/// Two-decimal coordinates, e.g. "(0.4,1,8)".
	/// </summary>
	static string Xyz(Vector3 v) { return "(" + v.x.ToString("0.##") + "," + v.y.ToString("0.##") + "," + v.z.ToString("0.##") + ")"; }

	static string Now() { return Time.time.ToString("0.00") + "s"; }

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		// Zeroed so the child sits at its parent's origin unless moved.
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	/// <summary>
	/// A battle scene with the given units spawned; their data is loaded (one frame), then their own battle
	/// loop is switched off so that only the effect acts on them.
	/// </summary>
	public static UnitBase[] EffectUnits(params (string prefab, Vector3 pos)[] units)
	{
		EngineHost.Reset();
		BattleScene();
		UnitBase[] spawned = new UnitBase[units.Length];
		for (int i = 0; i < units.Length; i++)
		{
			// A name starting "Hero" is a hero id, e.g. "Hero04" gives SpawnHero(4); any other
			// name is an enemy prefab.
			spawned[i] = units[i].prefab.StartsWith("Hero") ? SpawnHero(int.Parse(units[i].prefab.Substring(4)), units[i].pos) : SpawnEnemy(units[i].prefab, units[i].pos);
		}
		// One frame loads the units' data before their UnitBase components are disabled.
		EngineHost.RunFrame();
		foreach (UnitBase u in spawned) u.enabled = false;
		return spawned;
	}

	static string Hp(UnitBase u) { return u.name + " hp " + u._attribute._hp.ToString("0.#") + "/" + u._attribute._totalHp.ToString("0.#"); }

	/// <summary>
	/// Runs the frames and prints each HP change of the units.
	/// </summary>
	static void WatchHp(float seconds, params UnitBase[] units)
	{
		// HP snapshot; only differences from it are printed.
		double[] last = Array.ConvertAll(units, u => u._attribute._hp);
		double end = Time.time + seconds;
		// The 1e-4 margin keeps rounding in Time.time from adding one frame past the end.
		while (Time.time < end - 1e-4)
		{
			EngineHost.RunFrame();
			for (int i = 0; i < units.Length; i++)
			{
				if (units[i]._attribute._hp != last[i])
				{
					// The "+0.#;-0.#" format prints signed changes such as +30 or -12.5.
					Console.WriteLine("  " + Now() + " " + Hp(units[i]) + " (" + (units[i]._attribute._hp - last[i]).ToString("+0.#;-0.#") + ")");
					last[i] = units[i]._attribute._hp;
				}
			}
		}
	}

	/// <summary>
	/// DotDamage on an enemy (damage 10% of its HP, every 1 s for 3.5 s), then the heal variant on a wounded hero.
	/// </summary>
	[Job("dot")]
	public static void Dot()
	{
		UnitBase[] u = EffectUnits(("Enemy01", new Vector3(0, 0, 5)), ("Hero01", Vector3.zero));
		UnitBase enemy = u[0], hero = u[1];
		// A quarter of total HP, rounded to one decimal, e.g. 200 HP gives 50.
		double damage = Math.Round(enemy._attribute._totalHp / 4, 1);
		Console.WriteLine("damage over time: " + damage + " (a quarter of its HP) every 1 s for 3.5 s on " + Hp(enemy));
		enemy.gameObject.AddComponent<DotDamage>().Init(enemy, 3.5f, 1f, damage, true);
		// Watches a second past the 3.5 s span, to show when ticks stop and whether the component
		// removes itself.
		WatchHp(4.5f, enemy);
		Console.WriteLine("after: " + Hp(enemy) + ", DotDamage " + (enemy.GetComponent<DotDamage>() != null ? "still on" : "removed"));
		// Half of total HP, then a tenth per tick, e.g. 300 HP starts at 150 and gains +30 per
		// tick.
		hero._attribute._hp = Math.Round(hero._attribute._totalHp / 2);
		double heal = Math.Round(hero._attribute._totalHp / 10);
		Console.WriteLine("heal over time: " + heal + " every 1 s for 3.5 s on " + Hp(hero));
		hero.gameObject.AddComponent<DotDamage>().Init(hero, 3.5f, 1f, heal, false);
		WatchHp(4.5f, hero);
		Console.WriteLine("after: " + Hp(hero) + ", DotDamage " + (hero.GetComponent<DotDamage>() != null ? "still on" : "removed"));
	}

	/// <summary>
	/// The four stat kinds of BuffController on one hero, each 2 s: value before, during and after.
	/// </summary>
	public static float[][] BuffKinds()
	{
		UnitBase hero = EffectUnits(("Hero01", Vector3.zero))[0];
		(int kind, float value, Func<float> read)[] kinds =
		{
			(Constant.Constant.STATUS_CONTROL_TYPE.ATTACK_RATE, 0.5f, () => hero._attribute._attackRate),
			(Constant.Constant.STATUS_CONTROL_TYPE.ATTACK_TERM, -0.3f, () => hero._attribute._attackTerm),
			(Constant.Constant.STATUS_CONTROL_TYPE.DEFENSE_RATE, 0.2f, () => hero._attribute._defenseRate),
			(Constant.Constant.STATUS_CONTROL_TYPE.SKILL_COOL_DOWN, -2f, () => hero._skillAttribute._cool),
		};
		// Row i holds before, during and after for kind i, in the order the kinds are listed.
		float[][] result = new float[kinds.Length][];
		for (int i = 0; i < kinds.Length; i++)
		{
			float before = kinds[i].read();
			// Each buff lasts 2 s. It is read 1 s in and again 2.5 s in, half a second after its
			// span, before the next kind starts on the same hero.
			hero.gameObject.AddComponent<BuffController>().Init(hero, 2f, kinds[i].kind, kinds[i].value);
			EngineHost.Run(1f);
			float during = kinds[i].read();
			EngineHost.Run(1.5f);
			result[i] = new float[] { before, during, kinds[i].read() };
		}
		return result;
	}

	[Job("buffs")]
	public static void Buffs()
	{
		// Labels in the same order as the kinds in BuffKinds.
		string[] names = { "ATTACK_RATE +0.5", "ATTACK_TERM -0.3", "DEFENSE_RATE +0.2", "SKILL_COOL_DOWN -2" };
		float[][] values = BuffKinds();
		for (int i = 0; i < names.Length; i++)
		{
			Console.WriteLine(names[i] + " for 2 s: before " + values[i][0].ToString("0.##") + ", during " + values[i][1].ToString("0.##") + ", after " + values[i][2].ToString("0.##"));
		}
	}

	/// <summary>
	/// A hero's DurationDamage area (radius 3, every 1 s, limit 3 s) at (0,0,4): two enemies inside, one outside,
	/// and an ally hero inside.
	/// </summary>
	public static UnitBase[] DurationScene()
	{
		UnitBase[] u = EffectUnits(("Hero01", Vector3.zero), ("Hero04", new Vector3(1, 0, 4)),
			("Enemy01", new Vector3(0, 0, 5)), ("Enemy01", new Vector3(-2, 0, 4)), ("Enemy01", new Vector3(0, 0, 9)));
		for (int i = 2; i < u.Length; i++)
		{
			// Enemies get total and current HP of ten times the caster's skill power, the per-tick
			// damage the Duration job prints, so a few ticks leave them alive.
			u[i]._attribute._totalHp = u[i]._attribute._hp = 10 * u[0]._skillAttribute._power;
		}
		GameObject area = new GameObject("DurationArea");
		area.transform.position = new Vector3(0, 0, 4);
		// The particle child exists before DurationDamage is added.
		Child(area, "Particle").AddComponent<ParticleSystem>();
		// The owner is hero 1 at the origin. Hero04 stands inside the area at (1,0,4) to show how
		// the area treats an ally.
		area.AddComponent<DurationDamage>().Init(3f, 1f, 3f, u[0]);
		return u;
	}

	[Job("duration")]
	public static void Duration()
	{
		UnitBase[] u = DurationScene();
		Console.WriteLine("area of " + u[0].name + " at (0,0,4), radius 3, every 1 s until 3 s; tick damage "
			+ u[0]._skillAttribute._power.ToString("0.#"));
		foreach (UnitBase unit in u) Console.WriteLine("  " + Hp(unit) + " at " + Xyz(unit.transform.position) + (unit._attribute._isPlayer ? " (ally)" : ""));
		// All five units are watched, so ticks on the ally or on the enemy outside would also
		// print.
		WatchHp(4f, u);
		foreach (UnitBase unit in u) Console.WriteLine("after: " + Hp(unit));
	}

	/// <summary>
	/// The unit's private list of registered effects, read by RegisteredEffects.
	/// </summary>
	static readonly FieldInfo EffectObjList = typeof(UnitBase).GetField("_effectObj", BindingFlags.NonPublic | BindingFlags.Instance);

	/// <summary>
	/// The effects the unit has registered (PushEffectObj, not yet popped).
	/// </summary>
	public static int RegisteredEffects(UnitBase unit)
	{
		// Cast to IList so the count can be read without knowing the element type.
		return ((System.Collections.IList)EffectObjList.GetValue(unit)).Count;
	}

	static string PoolState(GameObject fx)
	{
		// The true argument also finds particle systems on inactive children.
		ParticleSystem ps = fx.GetComponentInChildren<ParticleSystem>(true);
		return fx.name + (fx.activeSelf ? " active" : " inactive") + ", parent " + (fx.transform.parent != null ? fx.transform.parent.name : "none")
			+ ", particles " + (ps.isPlaying ? "playing" : "stopped");
	}

	[Job("playone")]
	public static void PlayOne()
	{
		UnitBase hero = EffectUnits(("Hero01", Vector3.zero))[0];
		EasyObjectPool pool = EasyObjectPool.instance;
		GameObject fx = pool.GetObjectFromPool("Slash", new Vector3(0, 1, 2), Quaternion.identity);
		// One frame runs between taking the effect from the pool and Play.
		EngineHost.RunFrame();
		fx.GetComponent<PlayOneEffect>().Play(1f);
		Console.WriteLine(Now() + " Play(1): " + PoolState(fx));
		// Checked at 0.9 s and 1.1 s, just before and just after the 1 s play time.
		EngineHost.Run(0.9f);
		Console.WriteLine(Now() + " " + PoolState(fx));
		EngineHost.Run(0.2f);
		Console.WriteLine(Now() + " " + PoolState(fx));

		fx = pool.GetObjectFromPool("Slash", hero.transform.position, Quaternion.identity);
		fx.transform.SetParent(hero.transform);
		// Parented to the hero and played with it, so the count of effects registered with the
		// unit is shown before and after the effect's time ends.
		fx.GetComponent<PlayOneEffect>().Play(1f, hero);
		Console.WriteLine(Now() + " Play(1, " + hero.name + "): " + PoolState(fx) + "; effects registered with the unit: " + RegisteredEffects(hero));
		EngineHost.Run(1.1f);
		Console.WriteLine(Now() + " " + PoolState(fx) + "; effects registered with the unit: " + RegisteredEffects(hero));

		// A fresh 5 s effect for each stop call, checked right away, so the two stop methods can
		// be compared.
		foreach (string stop in new string[] { "StopEffect", "AllStop" })
		{
			fx = pool.GetObjectFromPool("Slash", Vector3.zero, Quaternion.identity);
			fx.GetComponent<PlayOneEffect>().Play(5f);
			Console.WriteLine(Now() + " Play(5): " + PoolState(fx));
			if (stop == "StopEffect") fx.GetComponent<PlayOneEffect>().StopEffect(); else fx.GetComponent<PlayOneEffect>().AllStop();
			Console.WriteLine(Now() + " " + stop + "(): " + PoolState(fx));
		}
	}

	/// <summary>
	/// An EffectObject flying from the caster's weapon bone at (0.4,1,0) to a target at (0,0,8) in 1 s
	/// (arc top 3, hit height 1, explosion delay 0.2): samples of its position until it is gone.
	/// </summary>
	public static Vector3[] FlyEffect(MOVE_TYPE move, VELOCITY_TYPE velocity, bool print)
	{
		GameObject caster = new GameObject("Caster");
		GameObject weapon = Child(caster, "Effect_Weapon");
		// The caster is at the origin, so the weapon's world position is also (0.4,1,0).
		weapon.transform.localPosition = new Vector3(0.4f, 1f, 0f);
		GameObject fx = new GameObject("Fx_" + move + "_" + velocity);
		fx.transform.position = weapon.transform.position;
		fx.AddComponent<EffectObject>().Init(caster, weapon.transform, new Vector3(0, 0, 8), 1f, 3f, 0.2f, velocity, move, 1f);
		Vector3[] samples = new Vector3[5];
		for (int i = 0; i < 5; i++)
		{
			// Five samples 0.25 s apart cover 1.25 s, past the 1 s flight. A destroyed fx compares
			// equal to null through Unity's operator, and its sample gets NaN in x.
			EngineHost.Run(0.25f);
			samples[i] = fx != null ? fx.transform.position : new Vector3(float.NaN, 0, 0);
			if (print) Console.WriteLine("  " + Now() + " " + (fx != null ? Xyz(samples[i]) : "gone"));
		}
		// The extra 0.3 s lets the destroy complete before the next flight starts.
		Object.Destroy(caster);
		EngineHost.Run(0.3f);
		return samples;
	}

	[Job("effectobject")]
	public static void EffectObjectJob()
	{
		EngineHost.Reset();
		GameObject spark = new GameObject("Spark");
		// Checked at 0.9 s and 1.1 s, around the 1 s lifetime.
		spark.AddComponent<EffectObject>().Init(1f);
		EngineHost.Run(0.9f);
		Console.WriteLine("Init(1): at " + Now() + " " + (spark != null ? "present" : "gone"));
		EngineHost.Run(0.2f);
		Console.WriteLine("Init(1): at " + Now() + " " + (spark != null ? "present" : "gone"));
		foreach ((MOVE_TYPE m, VELOCITY_TYPE v) in new (MOVE_TYPE, VELOCITY_TYPE)[] {
			(MOVE_TYPE.STRAIT, VELOCITY_TYPE.UNIFORM_TYPE), (MOVE_TYPE.STRAIT, VELOCITY_TYPE.ACCELERATION_TYPE),
			(MOVE_TYPE.CURVE, VELOCITY_TYPE.UNIFORM_TYPE), (MOVE_TYPE.CURVE, VELOCITY_TYPE.ACCELERATION_TYPE),
			(MOVE_TYPE.RADIAL, VELOCITY_TYPE.UNIFORM_TYPE), (MOVE_TYPE.NONE, VELOCITY_TYPE.NONE) })
		{
			// Hit height 1 lifts the (0,0,8) target to the printed (0,1,8).
			Console.WriteLine(m + " " + v + " from (0.4,1,0) to (0,1,8) in 1 s:");
			FlyEffect(m, v, true);
		}
	}

	static readonly FieldInfo BoundArrived = typeof(CloseBound).GetField("_unitArrived", BindingFlags.NonPublic | BindingFlags.Instance);

	/// <summary>
	/// A CloseBound on the unit (collider radius 2 asked), moved to the position: its radius, whether an
	/// opposing unit is inside, and the enemies it lists (player side only).
	/// </summary>
	public static (float radius, bool arrived, int listed) Bound(UnitBase unit, Vector3 position)
	{
		GameObject go = new GameObject("CloseBound_" + unit.name);
		go.AddComponent<SphereCollider>();
		CloseBound bound = go.AddComponent<CloseBound>();
		// Radius 2 is requested, and the returned radius is read back from the collider after
		// Init, so any change CloseBound makes shows up.
		bound.Init(unit, 2f, unit._attribute._isPlayer, 0);
		bound.SetPosition(position);
		// -1 stands for a null rangeOfEnemy, so it is not confused with an empty one.
		return (go.GetComponent<SphereCollider>().radius, (bool)BoundArrived.GetValue(bound), bound.rangeOfEnemy != null ? bound.rangeOfEnemy.Length : -1);
	}

	public static UnitBase[] BoundScene()
	{
		return EffectUnits(("Hero01", Vector3.zero), ("Hero02", new Vector3(2, 0, 0)), ("Enemy01", new Vector3(0, 0, 4)), ("Enemy01", new Vector3(1, 0, 6)));
	}

	[Job("closebound")]
	public static void CloseBoundJob()
	{
		UnitBase[] u = BoundScene();
		Console.WriteLine("enemies at (0,0,4) and (1,0,6); heroes " + u[0].name + " (" + u[0]._attribute._class + ") at (0,0,0), "
			+ u[1].name + " (" + u[1]._attribute._class + ") at (2,0,0)");
		// Hero 1 at its spot and 2.5 ahead, hero 2 at its spot, and the first enemy at its spot
		// and pulled back to z 1.5.
		foreach ((UnitBase unit, Vector3 pos) in new (UnitBase, Vector3)[] {
			(u[0], Vector3.zero), (u[0], new Vector3(0, 0, 2.5f)), (u[1], new Vector3(2, 0, 0)), (u[2], new Vector3(0, 0, 4)), (u[2], new Vector3(0, 0, 1.5f)) })
		{
			var bound = Bound(unit, pos);
			Console.WriteLine("  " + unit.name + " bound at " + Xyz(pos) + ": radius " + bound.radius + ", opposing unit inside " + bound.arrived
				+ (unit._attribute._isPlayer ? ", rangeOfEnemy " + bound.listed : ""));
		}
	}

	/// <summary>
	/// A hero body with the weapon trail (Basic/Effect_Weapon), the aura (Fx_Aura) if asked, and PlayerTrailEffect.
	/// </summary>
	public static PlayerTrailEffect TrailHero(bool aura = true)
	{
		EngineHost.Reset();
		GameObject hero = new GameObject("Hero");
		// Builds the Basic/Effect_Weapon path that Trail later finds by name.
		Child(Child(hero, "Basic"), "Effect_Weapon").AddComponent<ParticleSystem>();
		if (aura) Child(hero, "Fx_Aura").AddComponent<ParticleSystem>();
		PlayerTrailEffect trail = hero.AddComponent<PlayerTrailEffect>();
		// One frame lets PlayerTrailEffect's Start run before the trail is used.
		EngineHost.RunFrame();
		return trail;
	}

	[Job("trail")]
	public static void Trail()
	{
		PlayerTrailEffect trail = TrailHero();
		GameObject weapon = trail.transform.Find("Basic/Effect_Weapon").gameObject;
		ParticleSystem aura = trail.transform.Find("Fx_Aura").GetComponent<ParticleSystem>();
		Console.WriteLine("after Start: Effect_Weapon " + (weapon.activeSelf ? "on" : "off"));
		trail.StartTrail();
		Console.WriteLine("StartTrail: Effect_Weapon " + (weapon.activeSelf ? "on" : "off"));
		trail.StartTrail();
		Console.WriteLine("StartTrail again (restarts): Effect_Weapon " + (weapon.activeSelf ? "on" : "off"));
		trail.EndTrail();
		Console.WriteLine("EndTrail: Effect_Weapon " + (weapon.activeSelf ? "on" : "off"));
		Console.WriteLine("aura maxParticles " + aura.maxParticles);
		// The aura's maxParticles is printed before and after, to show what SetParticleCount(30)
		// changes.
		trail.SetParticleCount(30);
		Console.WriteLine("SetParticleCount(30): aura maxParticles " + aura.maxParticles);
	}

	/// <summary>
	/// An effect root (a particle system of start size 1) with a child (scale 1, start size 0.5) and a
	/// grandchild (scale 1, start size 0.2), after particleSize.Start with the size.
	/// </summary>
	public static GameObject SizedEffect(float size)
	{
		EngineHost.Reset();
		GameObject root = new GameObject("Fx");
		root.AddComponent<ParticleSystem>();
		GameObject glow = Child(root, "Glow");
		// The root keeps the default start size; the child and the grandchild get 0.5 and 0.2.
		glow.AddComponent<ParticleSystem>().startSize = 0.5f;
		Child(glow, "Spark").AddComponent<ParticleSystem>().startSize = 0.2f;
		// size is set before the frame runs, so particleSize.Start sees it.
		root.AddComponent<particleSize>().size = size;
		EngineHost.RunFrame();
		return root;
	}

	[Job("particlesize")]
	public static void ParticleSizeJob()
	{
		// Size 2 and size 0 are each run on a new scene.
		foreach (float size in new float[] { 2f, 0f })
		{
			GameObject root = SizedEffect(size);
			Console.WriteLine("size " + size + ":");
			foreach (ParticleSystem ps in root.GetComponentsInChildren<ParticleSystem>())
			{
				Console.WriteLine("  " + ps.name + " localScale " + Xyz(ps.transform.localScale) + ", startSize " + ps.startSize.ToString("0.##"));
			}
		}
	}

	/// <summary>
	/// HeroesEnableEffect as the scene holds it: the unlock effect (two textures, two labels), the hero
	/// textures (Textures/Heroes) and names (HEROES table), four transcend effects.
	/// </summary>
	public static HeroesEnableEffect HeroEnableScene()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("HeroesEnableEffect");
		// Kept inactive while its fields are filled. Unity does not run Awake on a component of an
		// inactive object until it is activated.
		go.SetActive(false);
		HeroesEnableEffect effect = go.AddComponent<HeroesEnableEffect>();
		effect.heroesEnableEffectPrefab = Child(go, "UnlockFx");
		effect.heroUITextures = new UITexture[2];
		effect.heroNameLabel = new UILabel[2];
		for (int i = 0; i < 2; i++)
		{
			effect.heroUITextures[i] = Child(effect.heroesEnableEffectPrefab, "Texture" + i).AddComponent<UITexture>();
			effect.heroNameLabel[i] = Child(effect.heroesEnableEffectPrefab, "Label" + i).AddComponent<UILabel>();
		}
		// Rows are looked up by id strings "1" to "12", in the RACE_NAME and NAME columns.
		CsvData heroes = new CsvData(Resources.Load<TextAsset>("GameData/HEROES").text);
		effect.heroesTextures = new Texture[12];
		effect.heroesRaceName = new string[12];
		effect.heroesName = new string[12];
		for (int i = 0; i < 12; i++)
		{
			// The "00" format gives names hero01 to hero12.
			effect.heroesTextures[i] = Resources.Load<Texture>("Textures/Heroes/hero" + (i + 1).ToString("00"));
			effect.heroesRaceName[i] = heroes.GetString((i + 1).ToString(), "RACE_NAME");
			effect.heroesName[i] = heroes.GetString((i + 1).ToString(), "NAME");
		}
		for (int i = 0; i < 4; i++)
		{
			GameObject fx = Child(go, "TranscendFx" + (i + 1));
			// Each transcend effect gets one child UITexture, which Shown reads.
			effect.transcendEffect[i] = new HeroesTranscendEffect { transcendPrefab = fx, charaterTextures = new UITexture[] { Child(fx, "Texture").AddComponent<UITexture>() } };
		}
		go.SetActive(true);
		return effect;
	}

	static string Shown(GameObject go)
	{
		// The true argument also finds the texture while its object is hidden.
		UITexture tex = go.GetComponentInChildren<UITexture>(true);
		return go.name + (go.activeSelf ? " shown" : " hidden") + " (texture " + (tex.mainTexture != null ? tex.mainTexture.name : "none") + ")";
	}

	[Job("heroenable")]
	public static void HeroEnable()
	{
		HeroesEnableEffect effect = HeroEnableScene();
		EngineHost.RunFrame();
		Console.WriteLine("start: " + Shown(effect.heroesEnableEffectPrefab) + ", transcend effects "
			+ string.Join(", ", Array.ConvertAll(effect.transcendEffect, t => t.transcendPrefab.activeSelf ? "shown" : "hidden")));
		effect.PlayToHeroEnableEffect(3);
		Console.WriteLine(Now() + " PlayToHeroEnableEffect(3): labels \"" + effect.heroNameLabel[0].text + "\", \"" + effect.heroNameLabel[1].text + "\"; " + Shown(effect.heroesEnableEffectPrefab));
		// The waits add up to 0.02, 1.92 and 2.12 s after the call.
		foreach (float wait in new float[] { 0.02f, 1.9f, 0.2f })
		{
			EngineHost.Run(wait);
			Console.WriteLine(Now() + " " + Shown(effect.heroesEnableEffectPrefab));
		}
		// The job then watches transcendEffect[1], at 0.02, 2.92 and 3.12 s after the call.
		effect.PlayToHeroTranscendEffect(5, 2);
		GameObject trans = effect.transcendEffect[1].transcendPrefab;
		Console.WriteLine(Now() + " PlayToHeroTranscendEffect(5, 2): " + Shown(trans));
		foreach (float wait in new float[] { 0.02f, 2.9f, 0.2f })
		{
			EngineHost.Run(wait);
			Console.WriteLine(Now() + " " + Shown(trans));
		}
	}

	/// <summary>
	/// SoundManager (with mainManager) and the calls of the sound job; returns what its AudioSource played.
	/// </summary>
	public static string[] SoundCalls()
	{
		EngineHost.Reset();
		new GameObject("mainManager").AddComponent<mainManager>();
		SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
		AudioSource.Played.Clear();
		(string call, Action act)[] calls =
		{
			("PlaySystemSound(clickCoin)", () => sound.PlaySystemSound(sound._soundList._clickCoin)),
			("PlayEffectSound(\"tapAttack\")", () => sound.PlayEffectSound("tapAttack")),
			("PlayEffectSound(\"null\")", () => sound.PlayEffectSound("null")),
			("PlayEffectSound(clip endSkill2)", () => sound.PlayEffectSound(Resources.Load<AudioClip>("Sound/Effect/endSkill2"))),
			("LoopPlaySound(mainBGM)", () => sound.LoopPlaySound(sound._soundList._bgm)),
		};
		string[] result = new string[calls.Length];
		for (int i = 0; i < calls.Length; i++)
		{
			// Cleared before each call, so each result lists only what that call played.
			AudioSource.Played.Clear();
			calls[i].act();
			result[i] = calls[i].call + ": " + (AudioSource.Played.Count > 0 ? string.Join(", ", AudioSource.Played) : "nothing played");
		}
		// The loop flag is added to the last line, the LoopPlaySound call.
		result[result.Length - 1] += " (loop " + sound.GetComponent<AudioSource>().loop + ")";
		return result;
	}

	[Job("sound")]
	public static void Sound()
	{
		foreach (string line in SoundCalls()) Console.WriteLine(line);
	}

	/// <summary>
	/// The camera rect that cameraAspect sets on a screen of the given size.
	/// </summary>
	public static Rect AspectRect(int width, int height)
	{
		EngineHost.Reset();
		// Screen size is set before the camera is made and the frame runs, so cameraAspect sees
		// it.
		Screen.width = width;
		Screen.height = height;
		GameObject go = new GameObject("Main Camera");
		Camera camera = go.AddComponent<Camera>();
		go.AddComponent<cameraAspect>();
		EngineHost.RunFrame();
		return camera.rect;
	}

	[Job("camera")]
	public static void CameraJob()
	{
		// Screens of 16:9, 4:3 and 64:27 aspect.
		foreach ((int w, int h) in new (int, int)[] { (1280, 720), (1024, 768), (2560, 1080) })
		{
			Rect r = AspectRect(w, h);
			Console.WriteLine("screen " + w + "x" + h + ": camera rect x " + r.x.ToString("0.###") + ", y " + r.y.ToString("0.###")
				+ ", width " + r.width.ToString("0.###") + ", height " + r.height.ToString("0.###"));
		}
	}
}
