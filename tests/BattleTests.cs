using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// This is read live on every access, so tests keep a snapshot from before acting and compare
	/// against it afterwards.
	/// </summary>
	static double Gold
	{
		get { return MonoSingleton<UserDataManager>.Instance.GetGold(); }
	}

	/// <summary>
	/// Sums the coin values of dead non-player units only, which is what killed enemies should have
	/// paid. For example, two dead enemies worth 3 and 5 give 8, and a dead hero adds nothing.
	/// </summary>
	static double CoinValue(Jobs.BattleWatch w)
	{
		double sum = 0;
		foreach (UnitBase u in w.Units)
			if (!u._attribute._isPlayer && u._attribute.isDie)
				sum += u._attribute._CoinValue;
		return sum;
	}

	// Units stand where they are (speed 0) once started, so a test can place them.
	static void Freeze(params UnitBase[] units)
	{
		foreach (UnitBase u in units)
			u._attribute._moveSpeed = 0f;
	}

	[Fact]
	public void MeleeHeroesWalkHitCastAndTheDeadEnemiesPayTheirCoins()
	{
		EngineHost.Reset();
		Random.InitState(1);
		Jobs.BattleWatch w = Jobs.MeleeBattle();
		w.Quiet = true;
		double gold = Gold;
		// The battle runs for 60 simulated seconds. Two more seconds on the engine clock give
		// coins dropped by the last deaths time to pay before gold is compared.
		w.Run(60f);
		EngineHost.Run(2f);
		Assert.True(w.SideDead(true) || w.SideDead(false));
		Assert.True(w.Hits > 10);
		Assert.Contains(w.Log, l => l.Contains("skill Aldric casts"));
		Assert.Contains(w.Log, l => l.Contains("skill Dagny casts"));
		Assert.Contains(w.Log, l => l.Contains("death Enemy01"));
		Assert.True(CoinValue(w) > 0);
		// The comparison uses six decimal places because the coin values are summed doubles.
		Assert.Equal(gold + CoinValue(w), Gold, 6);
	}

	[Fact]
	public void ACoinPaysItsValueOnceAndADroppedCoinPaysAgain()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		double gold = Gold;
		GameObject coin = MarchingBytes.EasyObjectPool.instance.GetObjectFromPool("Coin", Vector3.zero, Quaternion.identity);
		// With true as the third argument, the coin pays its 25 on its own within five seconds and
		// then goes inactive.
		coin.GetComponent<Item>().Init(Vector3.zero, 25, true);
		EngineHost.Run(5f);
		Assert.Equal(gold + 25, Gold);
		Assert.False(coin.activeSelf);
		// The pool hands out a coin again. This one, made with false, pays only after DroppedItem
		// is called. The total of gold + 35 shows that the second coin paid 10 and the first 25
		// was not paid twice.
		coin = MarchingBytes.EasyObjectPool.instance.GetObjectFromPool("Coin", Vector3.zero, Quaternion.identity);
		coin.GetComponent<Item>().Init(Vector3.zero, 10, false);
		EngineHost.Run(0.5f);
		coin.GetComponent<Item>().DroppedItem();
		EngineHost.Run(3f);
		Assert.Equal(gold + 35, Gold);
	}

	[Fact]
	public void TheArcherShootsArrowsThatHitAndCastsItsSkillWhileRangedEnemiesShootBack()
	{
		EngineHost.Reset();
		Random.InitState(2);
		Jobs.BattleWatch w = Jobs.RangedBattle();
		w.Quiet = true;
		w.Run(60f);
		Assert.Contains(w.Log, l => l.Contains("shot Brenna"));
		Assert.Contains(w.Log, l => l.Contains("shot EnemyArcher01"));
		Assert.Contains(w.Log, l => l.Contains("skill Brenna casts"));
		// Arrows must land more than five times, not merely be fired.
		Assert.True(w.ShotHits > 5);
		Assert.True(w.SideDead(true) || w.SideDead(false));
	}

	[Fact]
	public void TheHealerHealsItsWoundedAllyAndNeverPastTheTotal()
	{
		EngineHost.Reset();
		Random.InitState(3);
		Jobs.BattleWatch w = Jobs.HealBattle();
		w.Quiet = true;
		// One frame runs first so the units are initialised before the ally's health is cut to
		// 80%.
		EngineHost.RunFrame();
		UnitBase ally = w.Units[1];
		ally._attribute._hp = ally._attribute._totalHp * 0.8;
		for (int i = 0; i < 60; i++)
		{
			// The battle runs in one-second steps. Health is checked after every step, so a heal
			// that overshoots the total is caught even if something lowers it again later.
			w.Run(1f, false);
			foreach (UnitBase u in w.Units)
				Assert.True(u._attribute._hp <= u._attribute._totalHp);
		}
		Assert.Contains(w.Log, l => l.Contains("heal Dagny"));
		// Sixty seconds of healing must bring the ally exactly to its total.
		Assert.Equal(ally._attribute._totalHp, ally._attribute._hp);
	}

	[Fact]
	public void ARangedEnemyOnItsWayAsksForAPathAndGetsIt()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		UnitBase hero = Jobs.SpawnHero(1, Vector3.zero);
		UnitBase archer = Jobs.SpawnEnemy("EnemyArcher01", new Vector3(0, 0, 40));
		EngineHost.RunFrame();
		// The hero is frozen after its first frame so that the archer's path target stays in
		// place.
		Freeze(hero);
		// The repath timer fires each second of the walk.
		EngineHost.Run(3f);
		// _vectorPath and _pathRequest are private, so they are read by reflection, and renaming
		// either field breaks this test.
		System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		List<Vector3> path = (List<Vector3>)typeof(UnitBase).GetField("_vectorPath", flags).GetValue(archer);
		Assert.Equal(UNIT_STATE.PATH_MOVE, archer._state);
		// The request flag is back to false once the path has come in.
		Assert.False((bool)typeof(UnitBase).GetField("_pathRequest", flags).GetValue(archer));
		// The path must have two points, and the last one must lie within one unit of the hero
		// (squared distance below 1).
		Assert.Equal(2, path.Count);
		Assert.True((path[1] - hero.transform.position).sqrMagnitude < 1f);
	}

	[Fact]
	public void AllFiveUnitClassesFightUntilOneSideIsDead()
	{
		EngineHost.Reset();
		Random.InitState(4);
		Jobs.BattleWatch w = Jobs.FullBattle();
		w.Quiet = true;
		w.Run(120f);
		Assert.True(w.SideDead(true) || w.SideDead(false));
		Assert.True(w.Shots > 0 && w.Hits > 0 && w.Deaths > 0);
	}

	[Fact]
	public void SetDamageToZeroKillsOnce()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		UnitBase hero = Jobs.SpawnHero(1, new Vector3(0, 0, -30));
		UnitBase enemy = Jobs.SpawnEnemy("Enemy01", new Vector3(0, 0, 30));
		EngineHost.RunFrame();
		Assert.Equal(1, MonoSingleton<UnitManager>.Instance.EnemyCount);
		double gold = Gold;
		// The first call deals the unit's whole health and kills it. The second call, for 100,
		// must change nothing more: health stays at 0 and the enemy count at 0.
		enemy.SetDamage(enemy._attribute._hp, null, Vector3.zero, Constant.ATTACK_DAMAGE_TYPE.NORMAL, 0, 1, 2);
		enemy.SetDamage(100, null, Vector3.zero, Constant.ATTACK_DAMAGE_TYPE.NORMAL, 0, 1, 2);
		Assert.True(enemy._attribute.isDie);
		Assert.Equal(UNIT_STATE.DEATH, enemy._state);
		Assert.Equal(0.0, enemy._attribute._hp);
		Assert.Equal(0, MonoSingleton<UnitManager>.Instance.EnemyCount);
		// Three seconds give the coin time to pay and the body time to be deactivated. With its
		// only enemy gone, the hero goes back to IDLE.
		EngineHost.Run(3f);
		Assert.Equal(gold + enemy._attribute._CoinValue, Gold);
		Assert.False(enemy.gameObject.activeSelf);
		Assert.Equal(UNIT_STATE.IDLE, hero._state);
	}

	[Fact]
	public void DamageShowsOnTheBattlePageAndABossOnTheBossHpLabel()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		// SetWave(1, 10) makes the next spawned enemy a boss, as the check after the first frame
		// confirms.
		Jobs.SetWave(1, 10);
		Jobs.SpawnHero(1, new Vector3(0, 0, -30));
		UnitBase boss = Jobs.SpawnEnemy("Enemy01", new Vector3(0, 0, 30));
		EngineHost.RunFrame();
		Assert.True(boss._attribute.isBoss);
		boss.SetDamage(7, null, Vector3.zero, Constant.ATTACK_DAMAGE_TYPE.NORMAL, 0, 1, 2);
		// The damage label shows the plain amount. The boss label shows the remaining health in
		// GetTextUnit's short form.
		Assert.Equal("7", MonoSingleton<UIBattlePage>.Instance._damageLabel.text);
		Assert.Equal(Constant.Constant.GetTextUnit(boss._attribute._hp, false),
			MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().getResource("LabelBossHp").GetComponent<UILabel>().text);
	}

	[Fact]
	public void SetHealStopsAtTheTotal()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		UnitBase hero = Jobs.SpawnHero(4, Vector3.zero);
		EngineHost.RunFrame();
		double total = hero._attribute._totalHp;
		hero._attribute._hp = total - 10;
		// Health starts at total − 10. Healing 4 gives total − 6, and healing 1000 stops at the
		// total.
		hero.SetHeal(4);
		Assert.Equal(total - 6, hero._attribute._hp);
		hero.SetHeal(1000);
		Assert.Equal(total, hero._attribute._hp);
	}

	[Fact]
	public void EnemyCriticalsFollowTheFormulaRate()
	{
		EngineHost.Reset();
		Random.InitState(5);
		Jobs.BattleScene();
		List<UnitBase> heroes = new List<UnitBase>();
		List<UnitBase> enemies = new List<UnitBase>();
		for (int i = 0; i < 8; i++)
		{
			// The eight hero–enemy pairs stand 30 units apart, so each pair fights only itself.
			heroes.Add(Jobs.SpawnHero(1, new Vector3(i * 30, 0, 0)));
			enemies.Add(Jobs.SpawnEnemy("Enemy01", new Vector3(i * 30, 0, 1)));
			// Enemy skills are turned off so that every health drop comes from a normal attack.
			enemies[i]._attribute._haveSkill = false;
		}
		EngineHost.RunFrame();
		foreach (UnitBase u in heroes)
		{
			// The heroes deal no damage and have 1e9 health, so every pair keeps fighting for all
			// 5000 frames.
			u._attribute._nowAttackPower = 0;
			u._attribute._totalHp = u._attribute._hp = 1e9;
		}
		double power = enemies[0]._attribute.GetEnemyAttackPower();
		int hits = 0, criticals = 0;
		for (int frame = 0; frame < 5000; frame++)
		{
			double[] before = heroes.ConvertAll(u => u._attribute._hp).ToArray();
			EngineHost.RunFrame();
			for (int i = 0; i < heroes.Count; i++)
			{
				double damage = before[i] - heroes[i]._attribute._hp;
				if (damage <= 0) continue;
				hits++;
				// A drop above 1.5 × base power counts as a critical. With power 10, a hit of 16
				// counts and a hit of 15 does not.
				if (damage > power * 1.5) criticals++;
			}
		}
		// The expected rate comes from the FORMULA table, column 1, row 32. The wide band of 0.3×
		// to 2.5× allows for randomness across a few hundred hits.
		double rate = MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.FORMULA, 1, 32);
		Assert.True(hits > 300);
		Assert.InRange((double)criticals / hits, rate * 0.3, rate * 2.5);
	}

	[Fact]
	public void ASkillFiresOncePerCast()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		UnitBase hero = Jobs.SpawnHero(1, Vector3.zero);
		List<UnitBase> enemies = new List<UnitBase>();
		for (int i = 0; i < 3; i++)
		{
			enemies.Add(Jobs.SpawnEnemy("Enemy01", new Vector3(i - 1, 0, 2)));
			enemies[i]._attribute._haveSkill = false;
		}
		EngineHost.RunFrame();
		foreach (UnitBase e in enemies)
			e._attribute._totalHp = e._attribute._hp = 1e6;
		// Setting the elapsed time past the cooldown makes the skill ready on the next frame.
		hero._skillAttribute._flowTime = hero._skillAttribute._cool + 1;
		EngineHost.RunFrame();
		hero.ClickSkillButton();
		EngineHost.RunFrame();
		Assert.Equal(UNIT_STATE.SKILL, hero._state);
		int drops = 0;
		// The loop ends when the SKILL state ends or after 200 frames. Each drop must equal the
		// skill power and the drops must equal the enemy count, so each of the three enemies is
		// struck exactly once.
		for (int frame = 0; frame < 200 && hero._state == UNIT_STATE.SKILL; frame++)
		{
			double[] before = enemies.ConvertAll(u => u._attribute._hp).ToArray();
			EngineHost.RunFrame();
			for (int i = 0; i < enemies.Count; i++)
				if (enemies[i]._attribute._hp < before[i])
				{
					drops++;
					Assert.Equal(hero._skillAttribute._power, before[i] - enemies[i]._attribute._hp, 6);
				}
		}
		Assert.Equal(enemies.Count, drops);
		// After the cast, the skill is no longer enabled.
		Assert.False(hero._skillAttribute._skillEnable);
	}

	[Fact]
	public void AMeleeHerosBuffSkillBuffsItsTarget()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		UnitBase hero = Jobs.SpawnHero(1, Vector3.zero);
		EngineHost.RunFrame();
		// The skill is set to target type 2 with an ATTACK_RATE control of 0.5 for 5 s. The hero's
		// own attack rate rising by 0.5 shows that it is the buffed target.
		hero._skillAttribute._targetType = 2;
		hero._skillAttribute._statusControlType = Constant.Constant.STATUS_CONTROL_TYPE.ATTACK_RATE;
		hero._skillAttribute._statusControlProperty = 0.5f;
		hero._skillAttribute._statusControlTime = 5f;
		hero._skillAttribute._flowTime = hero._skillAttribute._cool + 1;
		double rate = hero._attribute._attackRate;
		EngineHost.RunFrame();
		hero.ClickSkillButton();
		EngineHost.Run(2f);
		Assert.NotNull(hero.GetComponent<BuffController>());
		Assert.Equal(rate + 0.5, hero._attribute._attackRate, 4);
	}

	[Fact]
	public void AnArrowDamagesOnlyTheOpposingLayer()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		UnitBase shooter = Jobs.SpawnHero(1, Vector3.zero);
		UnitBase ally = Jobs.SpawnHero(4, new Vector3(0, 0, 4));
		UnitBase enemy = Jobs.SpawnEnemy("Enemy01", new Vector3(0, 0, 8));
		enemy._attribute._haveSkill = false;
		EngineHost.RunFrame();
		Freeze(shooter, ally, enemy);
		// Health values are taken after freezing, so only the arrow can change them.
		double allyHp = ally._attribute._hp, enemyHp = enemy._attribute._hp;
		EffectAttribute effect = new EffectAttribute { _firingEffectSpeed = 0.5f, _firingMovingType = "STRAIT", _firingVelocityType = "UNIFORM_TYPE",
			_finishEffectPrefab = "ArrowHit", _finishEffectEnd = 0.5f, _finishAudioClip = "null" };
		// The ally stands at z=4, on the line from the shooter to the enemy at z=8. The ally's
		// health staying unchanged shows that the arrow passes through its own side.
		shooter._effectManager.PlayEffect("Arrow", new Vector3(0, 1, 0.5f), enemy, enemy.transform.position + Vector3.up, shooter._attribute, effect,
			1f, Vector3.zero, shooter, "null");
		EngineHost.Run(1f);
		Assert.Equal(allyHp, ally._attribute._hp);
		Assert.True(enemy._attribute._hp < enemyHp);
	}

	[Fact]
	public void ASkillsFallingMagicStrikesItsTargetOnceAndGoesBackToThePool()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		UnitBase caster = Jobs.SpawnHero(1, Vector3.zero);
		UnitBase enemy = Jobs.SpawnEnemy("Enemy01", new Vector3(0, 0, 8));
		enemy._attribute._haveSkill = false;
		EngineHost.RunFrame();
		Freeze(caster, enemy);
		// The enemy gets huge health so the strike cannot kill it and every drop can be counted.
		enemy._attribute._totalHp = enemy._attribute._hp = 1e6;
		EffectAttribute effect = new EffectAttribute { _firingEffectSpeed = 0.5f, _firingMovingType = "NONE", _firingVelocityType = "NONE",
			_finishDelayStart = 0.3f, _finishEffectPrefab = "ArrowHit", _finishEffectEnd = 0.5f, _finishAudioClip = "null" };
		// It waits over the target's head, clear of its body, until its countdown ends.
		caster._effectManager.PlayEffect("MagicBolt", new Vector3(0, 1, 0.5f), enemy, enemy.transform.position, caster._attribute, effect,
			4f, Vector3.zero, caster._skillAttribute, caster.gameObject, "null");
		// The effect is found by name before the loop. After exactly one strike in 150 frames it
		// must be inactive, which means it is back in the pool.
		GameObject magic = GameObject.Find("MagicBolt");
		int drops = 0;
		for (int frame = 0; frame < 150; frame++)
		{
			double hp = enemy._attribute._hp;
			EngineHost.RunFrame();
			if (enemy._attribute._hp < hp)
				drops++;
		}
		Assert.Equal(1, drops);
		Assert.False(magic.activeSelf);
	}

	[Fact]
	public void ARadialArrowStoppedByItsShootersDeathHitsItsTargetOnItsNextStraightShot()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		UnitBase shooter = Jobs.SpawnHero(1, Vector3.zero);
		UnitBase archer = Jobs.SpawnHero(4, new Vector3(4, 0, 0));
		UnitBase enemy = Jobs.SpawnEnemy("Enemy01", new Vector3(4, 0, 8));
		enemy._attribute._haveSkill = false;
		EngineHost.RunFrame();
		Freeze(shooter, archer, enemy);
		EffectAttribute radial = new EffectAttribute { _firingEffectSpeed = 0.4f, _firingMovingType = "RADIAL", _firingVelocityType = "UNIFORM_TYPE",
			_finishEffectPrefab = "ArrowHit", _finishEffectEnd = 0.5f, _finishAudioClip = "null" };
		// A radial arrow with no target is fired backwards (rotation 180 on y). Its shooter is
		// killed 0.2 s later.
		shooter._effectManager.PlayEffect("Arrow", new Vector3(0, 1, -0.5f), null, Vector3.zero, shooter._attribute, radial, 1f, new Vector3(0, 180, 0), shooter, "null");
		EngineHost.Run(0.2f);
		shooter.SetDamage(shooter._attribute._hp, null, Vector3.zero, Constant.ATTACK_DAMAGE_TYPE.NORMAL, 0, 1, 2);
		EffectAttribute strait = new EffectAttribute { _firingEffectSpeed = 0.5f, _firingMovingType = "STRAIT", _firingVelocityType = "UNIFORM_TYPE",
			_finishEffectPrefab = "ArrowHit", _finishEffectEnd = 0.5f, _finishAudioClip = "null" };
		double hp = enemy._attribute._hp;
		// The straight arrow from the other hero aims at the enemy's first position. Damage is
		// still expected, so the arrow must deal it to its target at the end of its path even
		// after the radial arrow was cut short.
		archer._effectManager.PlayEffect("Arrow", new Vector3(4, 1, 0.5f), enemy, enemy.transform.position + Vector3.up, archer._attribute, strait, 1f, Vector3.zero, archer, "null");
		// The target steps aside, so the arrow ends its path without touching it.
		enemy.transform.position = new Vector3(8, 0, 8);
		EngineHost.Run(1.5f);
		Assert.True(enemy._attribute._hp < hp);
	}

	[Fact]
	public void TheHealerPicksTheLowestHealthTroopAndTurnsToTheNextOnceItIsFull()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		UnitBase healer = Jobs.SpawnHero(3, Vector3.zero);
		UnitBase low = Jobs.SpawnHero(1, new Vector3(-3, 0, 0));
		UnitBase high = Jobs.SpawnHero(4, new Vector3(3, 0, 0));
		UnitBase far = Jobs.SpawnEnemy("Enemy01", new Vector3(0, 0, 60));
		EngineHost.RunFrame();
		Freeze(low, high, far);
		low._attribute._hp = low._attribute._totalHp * 0.5;
		high._attribute._hp = high._attribute._totalHp * 0.8;
		// GetTroop(true, 2).FindHealthLowTroop(true, 2) must choose the hero at 50% over the one
		// at 80%.
		Assert.Same(low, MonoSingleton<UnitManager>.Instance.GetTroop(true, 2).FindHealthLowTroop(true, 2).GetTroop());
		double lowHp = low._attribute._hp, highHp = high._attribute._hp;
		EngineHost.Run(3f);
		Assert.True(low._attribute._hp > lowHp);
		Assert.Equal(highHp, high._attribute._hp);
		// Once the first hero is topped up, the healer must turn to the next one within three
		// seconds.
		low._attribute._hp = low._attribute._totalHp;
		EngineHost.Run(3f);
		Assert.True(high._attribute._hp > highHp);
	}

	[Fact]
	public void AGunnersSkillLeavesAnAreaThatTicksItsSkillAmountOnTheEnemiesInside()
	{
		EngineHost.Reset();
		Jobs.BattleScene();
		UnitBase gunner = Jobs.SpawnHero(5, Vector3.zero);
		// Two enemies stand close together at z=8, and the third stands at z=14, outside the area.
		UnitBase[] enemies = { Jobs.SpawnEnemy("Enemy01", new Vector3(0, 0, 8)), Jobs.SpawnEnemy("Enemy01", new Vector3(2, 0, 8)),
			Jobs.SpawnEnemy("Enemy01", new Vector3(0, 0, 14)) };
		foreach (UnitBase e in enemies)
			e._attribute._haveSkill = false;
		EngineHost.RunFrame();
		Freeze(enemies);
		foreach (UnitBase e in enemies)
			e._attribute._totalHp = e._attribute._hp = 1e6;
		// Its arrows deal nothing, so that only the area hurts.
		gunner._attribute._nowAttackPower = 0;
		gunner._skillAttribute._flowTime = gunner._skillAttribute._cool + 1;
		EngineHost.RunFrame();
		gunner.ClickSkillButton();
		EngineHost.Run(5f);
		double tick = gunner._skillAttribute._power;
		Assert.True(tick > 0);
		// Each loss is divided by the tick amount and must come out as 3, 3 and 0: three ticks on
		// each of the two inside and none on the far one. Rounding to six places absorbs
		// floating-point error.
		Assert.Equal(new double[] { 3, 3, 0 }, System.Array.ConvertAll(enemies, e => System.Math.Round((1e6 - e._attribute._hp) / tick, 6)));
	}
}
