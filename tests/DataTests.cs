/*
 * Checks the data layer. This covers reading dataScr cells and running queries, per-player user
 * data that starts from new-player values, gold and jewel handling in UserDataManager,
 * BasicCalculator formulas, and unit attributes built from level, relics and wave. Each test
 * resets the engine first, then calls Jobs.LoadData, or Jobs.BattleScene when it needs live unit
 * attributes. Expected numbers are the ones in the loaded tables.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests
{
	static dataScr Data
	{
		get { return MonoSingleton<dataScr>.Instance; }
	}

	[Fact]
	public void CellReadTakesColumnThenOneBasedRow()
	{
		EngineHost.Reset();
		Jobs.LoadData();
		// HEROES has 12 rows. Cells are read column first with a 1-based row, so column 1, row 2
		// of HEROES is "Brenna".
		Assert.Equal(12, Data.getGameDataTable(DATA_TABLE.HEROES).Rows.Count);
		Assert.Equal("Brenna", Data.getGameData(DATA_TABLE.HEROES, 1, 2));
		Assert.Equal("Brenna", Data.getGameData(DATA_TABLE.EQUIPMENT, 3, 5));
		Assert.Equal(30.0, Data.getGameDataDouble(DATA_TABLE.FORMULA, 1, 53));
		// DATA_TABLE_STRING maps a table index to its name, for example 2 to HEROES and 11 to
		// EQUIPMENT_OPTION.
		Assert.Equal("HEROES", Data.DATA_TABLE_STRING[2]);
		Assert.Equal("EQUIPMENT_OPTION", Data.DATA_TABLE_STRING[11]);
	}

	[Fact]
	public void QueryRunsOnTheTablesAndKeysRowsByColumnName()
	{
		EngineHost.Reset();
		Jobs.LoadData();
		DataTable options = Data.getGameDataTable(DATA_TABLE.EQUIPMENT_OPTION);
		// The query is built from the table's own column names. Rows come back keyed by column
		// name, as the TryGetValue on Columns[4] shows.
		List<DataRow> rows = Data.getGameDataQuery("select * from " + Data.DATA_TABLE_STRING[11] + " where " + options.Columns[1] + "='2' or " + options.Columns[1] + "='5'");
		Assert.Equal(2, rows.Count);
		object state;
		Assert.True(rows[1].TryGetValue(options.Columns[4], out state));
		Assert.Equal("6", state.ToString());
		Assert.Equal("Aldric", Data.getGameDataQuery("select NAME from HEROES where ICON='Icon_Hero01'")[0]["NAME"]);
	}

	[Fact]
	public void UserDataStartsAsANewPlayerAndKeepsWhatIsSet()
	{
		EngineHost.Reset();
		Jobs.LoadData();
		// A new player has ACTIVE 2 for hero 1 and 0 for hero 2, and starts at stage 1.
		Assert.Equal("2", Data.getUserData(USER_ROW.HERO, USER_COLUMN.ACTIVE, 1));
		Assert.Equal("0", Data.getUserData(USER_ROW.HERO, USER_COLUMN.ACTIVE, 2));
		Assert.Equal("1", Data.getUserData(USER_ROW.STAGE, USER_COLUMN.VALUE));
		Assert.Equal(1003.0, Data.getUserDataDouble(USER_ROW.HERO_EQUIP, USER_COLUMN.VALUE2, 3));
		// Setting VALUE2 of hero 4 leaves its VALUE column at 0.
		Data.setUserData(USER_ROW.HERO, USER_COLUMN.VALUE2, "1", 4);
		Assert.Equal("1", Data.getUserData(USER_ROW.HERO, USER_COLUMN.VALUE2, 4));
		Assert.Equal("0", Data.getUserData(USER_ROW.HERO, USER_COLUMN.VALUE, 4));

		// A new dataScr starts again from the new player's data.
		EngineHost.Reset();
		Jobs.LoadData();
		Assert.Equal("0", Data.getUserData(USER_ROW.HERO, USER_COLUMN.VALUE2, 4));
	}

	[Fact]
	public void CurrenciesGoUpAndDownAndJewelsAreNotSpentWhenShort()
	{
		EngineHost.Reset();
		Jobs.LoadData();
		UserDataManager user = MonoSingleton<UserDataManager>.Instance;
		// Gold starts at 1000: adding 500 and spending 300 gives 1200.
		user.addGold(500, true, 0, 0.0, false);
		user.useGold(300);
		Assert.Equal(1200.0, user.GetGold());
		double spent = -1;
		// The callback receives the amount spent. With 100 jewels, spending 30 passes 30 and
		// leaves 70. Asking for 100 with only 70 passes 0 and leaves 70 untouched.
		user.useJewel(30, (topaz, temp) => spent = topaz, null);
		Assert.Equal(30.0, spent);
		Assert.Equal(70, user.GetJewel());
		user.useJewel(100, (topaz, temp) => spent = topaz, null);
		Assert.Equal(0.0, spent);
		Assert.Equal(70, user.GetJewel());
	}

	[Fact]
	public void GetTextUnitShortensWithUnits()
	{
		// GetTextUnit(999.7) shows 999, a whole number rounded down. Larger values get a unit and
		// at most two decimals, cut off rather than rounded: 2,256,000 shows as 2.25M. 1e15 shows
		// as 1aa, and true keeps 12.5 as it is.
		Assert.Equal("999", Constant.Constant.GetTextUnit(999.7));
		Assert.Equal("1.5K", Constant.Constant.GetTextUnit(1500, false));
		Assert.Equal("2.25M", Constant.Constant.GetTextUnit(2256000, false));
		Assert.Equal("3B", Constant.Constant.GetTextUnit(3e9, false));
		Assert.Equal("1aa", Constant.Constant.GetTextUnit(1e15, false));
		Assert.Equal("12.5", Constant.Constant.GetTextUnit(12.5, true));
		// GetSpace turns the escaped \s and \n into a space and a newline.
		Assert.Equal("a b\nc", Constant.Constant.GetSpace("a\\sb\\nc"));
	}

	[Fact]
	public void FormulasGrowWithLevelAndStage()
	{
		EngineHost.Reset();
		Jobs.LoadData();
		BasicCalculator calc = MonoSingleton<BasicCalculator>.Instance;
		// Hero 1 has attack 10 at level 1, and going from level 10 to 11 raises attack by more
		// than 10%.
		Assert.Equal(10.0, calc.GetHeroAP(1, 1));
		Assert.True(calc.GetHeroAP(1, 11) > calc.GetHeroAP(1, 10) * 1.1);
		Assert.True(calc.GetHeroCost(1, 11) > calc.GetHeroCost(1, 10));
		// Cost's growth from level 1 to level 10 must exceed a tenth of attack's growth over the
		// same levels.
		Assert.True(calc.GetHeroCost(1, 10) / calc.GetHeroCost(1, 1) > calc.GetHeroAP(1, 10) / calc.GetHeroAP(1, 1) / 10);
		Assert.True(calc.GetEnemyHP(4, 1) > calc.GetEnemyHP(3, 1));
		// Stepping the second argument from 9 to 10 must multiply enemy health by more than five.
		Assert.True(calc.GetEnemyHP(3, 10) > calc.GetEnemyHP(3, 9) * 5);
		Assert.True(calc.EnemyAPIncreaseCalculator(3, true) > calc.EnemyAPIncreaseCalculator(3, false));
	}

	[Fact]
	public void StatsComeFromLevelRelicsAndWave()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		// StatsHero returns hero 1's live attributes. Setting its level in user data and then
		// calling updateUnitPower changes them.
		UnitAttribute hero = Jobs.StatsHero(1);
		double level1 = hero._nowAttackPower;
		Data.setUserData(USER_ROW.HERO, USER_COLUMN.VALUE, "10", 1);
		MonoSingleton<UserDataManager>.Instance.updateUnitPower(0, false);
		Assert.True(hero._nowAttackPower > level1 * 10);
		// Hero 1 gives humans +1% attack per 10 levels (one step from level 0): +2% at level 10.
		Assert.Equal(hero.power0 * 1.02, hero._nowAttackPower, 6);
		Assert.Equal(hero._nextLvUpCost, MonoSingleton<BasicCalculator>.Instance.GetHeroCost(1, 10));
		// Relic 1 adds +2.5% attack to every race.
		Jobs.OwnRelic(1);
		MonoSingleton<UserDataManager>.Instance.updateUnitPower(0, true);
		// Applying both bonuses one after the other would give 1.02 × 1.025 = 1.0455. The expected
		// 1.045 at six places shows that the 2% and 2.5% are added instead.
		Assert.Equal(hero.power0 * 1.045, hero._nowAttackPower, 6);

		UnitAttribute normal = Jobs.StatsEnemy(3, 2);
		UnitAttribute boss = Jobs.StatsEnemy(3, 10);
		Assert.True(boss.isBoss && !normal.isBoss);
		Assert.True(boss._totalHp > normal._totalHp && boss._CoinValue > normal._CoinValue);
		double hp = normal._totalHp;
		// Relic 7 cuts enemy health: after setReEnemyHp the total is the old total divided by
		// 1.02.
		Jobs.OwnRelic(7);
		normal.setReEnemyHp();
		Assert.Equal(hp / 1.02, normal._totalHp, 6);

		int criticals = 0;
		for (int i = 0; i < 4000; i++)
		{
			hero.GetAttackPower();
			if (hero._isCritical)
				criticals++;
		}
		// There are 4000 draws, so criticals / 40 is a percentage, and it must lie within 3 points
		// of _nowCriticalRate.
		Assert.InRange(criticals / 40.0, hero._nowCriticalRate - 3, hero._nowCriticalRate + 3);
	}

	[Fact]
	public void AnAttackBuffCountsOnce()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		UnitAttribute hero = Jobs.StatsHero(1);
		double plain = hero._nowAttackPower;
		// An attack buff of 20 is set by hand and the critical rate is zeroed so GetAttackPower is
		// fixed. With power0 = 100 the expected result is plain + 20, with the 20% counted once.
		hero._isAttackBuff = true;
		hero._attackBuff = 20;
		MonoSingleton<UserDataManager>.Instance.updateUnitPower(0, false);
		hero._nowCriticalRate = 0;
		Assert.Equal(plain + hero.power0 * 0.2, hero.GetAttackPower(), 6);
	}

	[Fact]
	public void ReEnemyHpAppliesEachCutOnceAndKeepsTheHealthRate()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		Jobs.OwnRelic(7);
		UnitAttribute enemy = Jobs.StatsEnemy(3, 2);
		double total = enemy._totalHp;
		// The relic's cut is already in SetEnemyHp's total.
		enemy.setReEnemyHp();
		Assert.Equal(total, enemy._totalHp, 6);
		// Halving current health and applying the cut again must keep both the total and the 50%
		// ratio.
		enemy._hp = total / 2;
		enemy.setReEnemyHp();
		Assert.Equal(total, enemy._totalHp, 6);
		Assert.Equal(total / 2, enemy._hp, 6);
	}

	[Fact]
	public void MatchEffectReadsTheEffectColumnOfEachTable()
	{
		EngineHost.Reset();
		Jobs.LoadData();
		MatchData match = new MatchData();
		// MatchEffect reads each table's effect column. For NONE, the first element is an empty
		// string.
		Assert.Equal("Hero03", match.MatchEffect(DATA_TABLE.HEROES, 3)[0]);
		Assert.Equal("Aldric", match.MatchEffect(DATA_TABLE.EQUIPMENT, 2)[0]);
		Assert.Equal(string.Empty, match.MatchEffect(DATA_TABLE.NONE, 1)[0]);
	}

	[Fact]
	public void LanguagePicksFontAndTexts()
	{
		EngineHost.Reset();
		// The system language is set before loading, so both the font and the language texts
		// follow it. The same SYSTEM cell gives Korean text here and "Language" under English.
		Application.systemLanguage = SystemLanguage.Korean;
		Jobs.LoadData();
		new GameObject("UILanguageManager").AddComponent<UILanguageManager>();
		Assert.Equal(Constant.Constant.KOREAN_FONT, UILanguageManager.GetFont());
		Assert.Equal("언어", Data.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 16));

		EngineHost.Reset();
		Application.systemLanguage = SystemLanguage.English;
		Jobs.LoadData();
		new GameObject("UILanguageManager").AddComponent<UILanguageManager>();
		GameObject root = new GameObject("Root");
		GameObject child = new GameObject("Label");
		child.transform.SetParent(root.transform);
		UILabel label = child.AddComponent<UILabel>();
		// ChangeFont starts at the root and reaches the child label, giving it the English font.
		Constant.Constant.ChangeFont(root);
		Assert.Equal(Constant.Constant.ENGLISH_FONT, label.fontName);
		Assert.Equal("Language", Data.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 16));
	}
}
