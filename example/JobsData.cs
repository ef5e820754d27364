/*
 * Creates the game's data managers and a minimal screen of UILabels, then reads back hero stats,
 * enemy stats, relic buffs, effect texts and localized labels and prints them. Stats needs the
 * managers from BattleScene. After it writes user data directly, it calls updateUnitPower so the
 * hero's attribute is refreshed. It also rolls GetAttackPower ten thousand times to compare the
 * share of critical hits with the stated rate. Match and Language need only LoadData. Language
 * resets the engine for each language, so every load starts from scratch.
 */
using System;
using UnityEngine;

public static partial class Jobs
{
	/// <summary>
	/// The data managers a scene holds: dataScr (its Awake loads the tables and a new player's data),
	/// UserDataManager, BasicCalculator, heroInfo.
	/// </summary>
	public static void LoadData()
	{
		// dataScr is created first, so its Awake has loaded the tables before the other managers
		// are added.
		new GameObject("dataScr").AddComponent<dataScr>();
		new GameObject("UserDataManager").AddComponent<UserDataManager>();
		new GameObject("BasicCalculator").AddComponent<BasicCalculator>();
		new GameObject("heroInfo").AddComponent<heroInfo>();
	}

	/// <summary>
	/// The game screen's panel with the labels the stats read back: boss HP, the currencies, the
	/// DPS label per hero (UISkillAndState) and the damage label (UIBattlePage).
	/// </summary>
	public static UIIngamePanel StatsScreen()
	{
		GameObject panel = new GameObject("IngamePanel");
		// These child names are the ones looked up on the panel, e.g. getResource("LabelGold").
		// effectParent stays a plain object, and the others each get a UILabel.
		foreach (string name in new string[] { "LabelBoss", "LabelBossHp", "effectParent", "LabelGold", "LabelJewel", "LabelGarnet" })
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(panel.transform);
			if (name != "effectParent")
				child.AddComponent<UILabel>();
		}
		// UIIngamePanel is added only after its children exist.
		UIIngamePanel ingame = panel.AddComponent<UIIngamePanel>();
		GameObject states = new GameObject("SkillAndState");
		// Twelve labels, Dps0 to Dps11, exist before UISkillAndState is added; the Stats job reads
		// _dpsLabels[0] for hero 1.
		for (int i = 0; i < 12; i++)
		{
			GameObject label = new GameObject("Dps" + i);
			label.transform.SetParent(states.transform);
			label.AddComponent<UILabel>();
		}
		states.AddComponent<UISkillAndState>();
		GameObject battle = new GameObject("BattlePage");
		// The damage label is BattlePage's first child, and it is the one given the UILabel.
		new GameObject("Damage").transform.SetParent(battle.transform);
		battle.transform.GetChild(0).gameObject.AddComponent<UILabel>();
		battle.AddComponent<UIBattlePage>();
		return ingame;
	}

	/// <summary>
	/// Hero idSeq standing on the field of a battle scene (BattleScene): its unit joins its troop in
	/// the UnitManager at its first frame, where updateUnitPower finds it.
	/// </summary>
	public static UnitAttribute StatsHero(int idSeq)
	{
		UnitBase unit = SpawnHero(idSeq, Vector3.zero);
		// One frame lets the unit join its troop before its attribute is returned.
		EngineHost.RunFrame();
		return unit._attribute;
	}

	/// <summary>
	/// Owns relic idSeq as UIPopUpRelicList does (ACTIVE "2", level 1) and rebuilds the relic buffs.
	/// </summary>
	public static void OwnRelic(int idSeq)
	{
		// ACTIVE and VALUE are written before SetRelicBuff, so the rebuild sees the relic as owned
		// at level 1.
		MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.RELICS, USER_COLUMN.ACTIVE, "2", idSeq);
		MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.RELICS, USER_COLUMN.VALUE, "1", idSeq);
		MonoSingleton<UserDataManager>.Instance.SetRelicBuff(idSeq);
	}

	/// <summary>
	/// An enemy's stats at a stage and wave (UnitAttribute.SetEnemyHp).
	/// </summary>
	public static UnitAttribute StatsEnemy(int stage, int wave)
	{
		// Same index-1 rows as SetWave. A bare UnitAttribute is then filled by SetEnemyHp, without
		// spawning any unit.
		MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.STAGE, USER_COLUMN.VALUE, stage.ToString(), 1);
		MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.WAVE, USER_COLUMN.VALUE, wave.ToString(), 1);
		UnitAttribute enemy = new UnitAttribute();
		enemy.SetEnemyHp();
		return enemy;
	}

	static void PrintHero(string title, UnitAttribute a)
	{
		Console.WriteLine(title + ": attack " + a._nowAttackPower.ToString("0.##") + ", HP " + a._totalHp.ToString("0.##")
			+ ", critical power x" + a._nowCriticalPower.ToString("0.###") + ", critical rate " + a._nowCriticalRate.ToString("0.##") + "%"
			+ ", attack delay " + a._attackTerm.ToString("0.##") + "s, next attack " + a._nextAttackPower.ToString("0.##")
			+ ", level-up cost " + a._nextLvUpCost.ToString("0.##"));
	}

	static void PrintEnemy(string title, UnitAttribute e)
	{
		Console.WriteLine(title + ": HP " + e._totalHp.ToString("0.##") + ", attack " + e._nowAttackPower + ", gold " + e._CoinValue
			+ (e.isBoss ? ", boss" : "") + ", boss HP label " + MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().getResource("LabelBossHp").GetComponent<UILabel>().text);
	}

	[Job("stats")]
	public static void Stats()
	{
		EngineHost.Reset();
		BattleScene();
		UnitAttribute hero = StatsHero(1);
		dataScr data = MonoSingleton<dataScr>.Instance;
		Console.WriteLine("hero 1 " + data.getGameData(DATA_TABLE.HEROES, 1, 1) + " (" + hero._class + ")");
		PrintHero("level 1", hero);
		// Level 10 is written straight into user data. updateUnitPower(0, false) is called so
		// PrintHero shows the new level's values on the same attribute object.
		data.setUserData(USER_ROW.HERO, USER_COLUMN.VALUE, "10", 1);
		MonoSingleton<UserDataManager>.Instance.updateUnitPower(0, false);
		PrintHero("level 10", hero);
		Console.WriteLine("DPS label of hero 1: " + MonoSingleton<UISkillAndState>.Instance._dpsLabels[0].text);
		OwnRelic(1);
		MonoSingleton<UserDataManager>.Instance.updateUnitPower(0, true);
		// Buff values are divided by 100 for printing, e.g. a stored 1500 prints as +15, followed
		// by its option text.
		Console.WriteLine("relic 1 owned: " + data.getLanguageGameData(DATA_TABLE.RELICS, 6, 1) + " +"
			+ MonoSingleton<UserDataManager>.Instance.GetRelicBuff(0).item_1_opt_realValues / 100f + MonoSingleton<UserDataManager>.Instance.GetRelicBuff(0).item_1_opt_strings
			+ ", +" + MonoSingleton<UserDataManager>.Instance.GetRelicBuff(0).item_2_opt_realValues / 100f + MonoSingleton<UserDataManager>.Instance.GetRelicBuff(0).item_2_opt_strings);
		PrintHero("level 10 with relic", hero);

		UnitAttribute enemy = StatsEnemy(3, 2);
		PrintEnemy("enemy stage 3 wave 2", enemy);
		PrintEnemy("enemy stage 3 wave 10", StatsEnemy(3, 10));
		OwnRelic(7);
		Console.WriteLine("relic 7 owned: " + data.getLanguageGameData(DATA_TABLE.RELICS, 6, 7) + " (all enemies' HP -" + data.relicOption._AllEnemyHp[0] / 100 + "%)");
		// Recomputes the first enemy after relic 7 is owned, so both stage 3 wave 2 lines can be
		// compared.
		enemy.setReEnemyHp();
		PrintEnemy("enemy stage 3 wave 2 after setReEnemyHp", enemy);
		Console.WriteLine("damage label: " + MonoSingleton<UIBattlePage>.Instance._damageLabel.text);

		// Each GetAttackPower call sets _isCritical. The last normal power and the last critical
		// power are kept, and e.g. 1234 criticals print as 12.34%.
		int rolls = 10000, criticals = 0;
		double normal = 0, critical = 0;
		for (int i = 0; i < rolls; i++)
		{
			double power = hero.GetAttackPower();
			if (hero._isCritical)
			{
				criticals++;
				critical = power;
			}
			else
				normal = power;
		}
		Console.WriteLine("GetAttackPower x" + rolls + ": " + criticals + " criticals (" + (100.0 * criticals / rolls).ToString("0.##") + "%, rate "
			+ hero._nowCriticalRate.ToString("0.##") + "%), normal hit " + normal.ToString("0.##") + ", critical hit " + critical.ToString("0.##"));
	}

	[Job("match")]
	public static void Match()
	{
		EngineHost.Reset();
		LoadData();
		MatchData match = new MatchData();
		// Table rows are numbered from 1, so the loop runs up to Rows.Count inclusive.
		for (int i = 1; i <= MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.HEROES).Rows.Count; i++)
			Console.WriteLine("HEROES row " + i + ": " + match.MatchEffect(DATA_TABLE.HEROES, i)[0]);
		for (int i = 1; i <= 3; i++)
			Console.WriteLine("EQUIPMENT row " + i + ": " + match.MatchEffect(DATA_TABLE.EQUIPMENT, i)[0]);
		// Quotes make an empty result visible.
		Console.WriteLine("NONE row 1: \"" + match.MatchEffect(DATA_TABLE.NONE, 1)[0] + "\"");
	}

	[Job("language")]
	public static void Language()
	{
		foreach (SystemLanguage language in new SystemLanguage[] { SystemLanguage.Korean, SystemLanguage.English })
		{
			EngineHost.Reset();
			// Set after Reset and before the managers exist, so everything loads for that
			// language.
			Application.systemLanguage = language;
			LoadData();
			new GameObject("UILanguageManager").AddComponent<UILanguageManager>();
			GameObject grid = new GameObject("Grid");
			GameObject cell = new GameObject("Cell");
			cell.transform.SetParent(grid.transform);
			UILabel label = cell.AddComponent<UILabel>();
			// Row 16, column 3 of the SYSTEM table, passed through GetSpace, becomes the label's
			// text.
			label.text = Constant.Constant.GetSpace(MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 16));
			// Called on the grid parent, so the font change must reach the child cell's label.
			Constant.Constant.ChangeFont(grid);
			Console.WriteLine(language + ": font " + UILanguageManager.GetFont() + ", IS_KOREA " + PlayerPrefs.GetInt(Constant.Constant.IS_KOREA)
				+ ", label \"" + label.text + "\" in " + label.fontName);
		}
	}
}
