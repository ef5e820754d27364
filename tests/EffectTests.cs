/*
 * Covers the effect components attached to units and objects that Jobs helpers build: damage and
 * heal over time, buffs, area damage, pooled one-shot effects, flying effect paths, proximity
 * bounds, trails, particle sizing, hero unlock and transcend displays, sound calls and camera
 * letterboxing. Time passes only through EngineHost.Run and RunFrame. Timing checks therefore sit
 * just before and just after a deadline, for example 0.9 s and then 0.2 s more around a one-second
 * effect. A pooled effect counts as returned when it is inactive and parented under EasyObjectPool
 * again.
 */
using System.Linq;
using MarchingBytes;
using UnityEngine;
using Xunit;

public class EffectTests
{
	[Fact]
	public void DotDamageHitsEachTermThenStopsAndHealVariantHeals()
	{
		EngineHost.Reset();
		UnitBase[] u = Jobs.EffectUnits(("Enemy01", new Vector3(0, 0, 5)), ("Hero01", Vector3.zero));
		UnitAttribute enemy = u[0]._attribute, hero = u[1]._attribute;
		double start = enemy._hp;
		// With these arguments the enemy loses 2 by 1.1 s and 6 in total by 4.5 s, which is three
		// ticks. After that the component has removed itself.
		u[0].gameObject.AddComponent<DotDamage>().Init(u[0], 3.5f, 1f, 2, true);
		EngineHost.Run(1.1f);
		Assert.Equal(start - 2, enemy._hp, 5);
		EngineHost.Run(3.4f);
		Assert.Equal(start - 6, enemy._hp, 5);
		Assert.Null(u[0].GetComponent<DotDamage>());
		hero._hp = 50;
		// With false the effect heals instead: from 50, three ticks of 10 give 80.
		u[1].gameObject.AddComponent<DotDamage>().Init(u[1], 3.5f, 1f, 10, false);
		EngineHost.Run(4.5f);
		Assert.Equal(80, hero._hp, 5);
	}

	[Fact]
	public void EachBuffKindChangesItsStatAndGivesItBack()
	{
		EngineHost.Reset();
		// For each kind, BuffKinds gives the stat before, during and after a buff. rise holds the
		// expected change during it, for example +0.5 for the first kind, and the after value must
		// equal the before value.
		float[][] values = Jobs.BuffKinds();
		float[] rise = { 0.5f, -0.3f, 0.2f, -2f };
		for (int i = 0; i < rise.Length; i++)
		{
			Assert.Equal(values[i][0] + rise[i], values[i][1], 4);
			Assert.Equal(values[i][0], values[i][2], 4);
		}
		UnitBase hero = Jobs.EffectUnits(("Hero01", Vector3.zero))[0];
		float cool = hero._skillAttribute._cool;
		// SKILL_ENERGY_UP with 3 for 2 s raises the cooldown by 3 at 1 s and restores it by 2.5 s.
		hero.gameObject.AddComponent<BuffController>().Init(hero, 2f, Constant.Constant.STATUS_CONTROL_TYPE.SKILL_ENERGY_UP, 3f);
		EngineHost.Run(1f);
		Assert.Equal(cool + 3, hero._skillAttribute._cool, 4);
		EngineHost.Run(1.5f);
		Assert.Equal(cool, hero._skillAttribute._cool, 4);
	}

	[Fact]
	public void DurationDamageTicksOnOpposingUnitsInsideOnly()
	{
		EngineHost.Reset();
		UnitBase[] u = Jobs.DurationScene();
		double[] before = u.Select(x => x._attribute._hp).ToArray();
		double tick = u[0]._skillAttribute._power;
		EngineHost.Run(4f);
		// Each unit's loss is counted in ticks. Units 2 and 3 each take three ticks in 4 s, and
		// the others take none.
		double[] lost = u.Select((x, i) => System.Math.Round((before[i] - x._attribute._hp) / tick, 6)).ToArray();
		Assert.Equal(new double[] { 0, 0, 3, 3, 0 }, lost);
	}

	[Fact]
	public void PlayOneEffectReturnsToThePoolAfterItsTimeOrAtOnceWhenStopped()
	{
		EngineHost.Reset();
		UnitBase hero = Jobs.EffectUnits(("Hero01", Vector3.zero))[0];
		GameObject fx = EasyObjectPool.instance.GetObjectFromPool("Slash", Vector3.zero, Quaternion.identity);
		PlayOneEffect effect = fx.GetComponent<PlayOneEffect>();
		// Playing with a unit registers the effect on that unit. After 1 s the effect is inactive,
		// back under the pool, its particles stopped and its registration removed.
		effect.Play(1f, hero);
		Assert.True(fx.GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.Equal(1, Jobs.RegisteredEffects(hero));
		EngineHost.Run(0.9f);
		Assert.True(fx.activeSelf);
		EngineHost.Run(0.2f);
		Assert.False(fx.activeSelf);
		Assert.Equal(EasyObjectPool.instance.transform, fx.transform.parent);
		Assert.False(fx.GetComponentInChildren<ParticleSystem>(true).isPlaying);
		Assert.Equal(0, Jobs.RegisteredEffects(hero));
		fx = EasyObjectPool.instance.GetObjectFromPool("Slash", Vector3.zero, Quaternion.identity);
		// StopEffect and AllStop both deactivate the effect at once instead of waiting out the 5
		// s.
		fx.GetComponent<PlayOneEffect>().Play(5f);
		fx.GetComponent<PlayOneEffect>().StopEffect();
		Assert.False(fx.activeSelf);
		fx = EasyObjectPool.instance.GetObjectFromPool("Slash", Vector3.zero, Quaternion.identity);
		fx.GetComponent<PlayOneEffect>().Play(5f);
		fx.GetComponent<PlayOneEffect>().AllStop();
		Assert.False(fx.activeSelf);
	}

	[Fact]
	public void PlayOneEffectPlayedAgainRunsItsFullNewTime()
	{
		EngineHost.Reset();
		UnitBase hero = Jobs.EffectUnits(("Hero01", Vector3.zero))[0];
		// The three kinds are Play alone, Play with a unit, and HitPlay with a unit. Playing again
		// at 0.5 s restarts the one-second time, so the effect is still active at 1.1 s and gone
		// by 1.6 s. Only Play with a unit leaves it registered meanwhile.
		for (int kind = 0; kind < 3; kind++)
		{
			GameObject fx = EasyObjectPool.instance.GetObjectFromPool("Slash", Vector3.zero, Quaternion.identity);
			PlayOneEffect effect = fx.GetComponent<PlayOneEffect>();
			for (int n = 0; n < 2; n++)
			{
				if (kind == 0) effect.Play(1f); else if (kind == 1) effect.Play(1f, hero); else effect.HitPlay(1f, hero);
				EngineHost.Run(0.5f);
			}
			EngineHost.Run(0.1f);
			Assert.True(fx.activeSelf);
			Assert.Equal(kind == 1 ? 1 : 0, Jobs.RegisteredEffects(hero));
			EngineHost.Run(0.5f);
			Assert.False(fx.activeSelf);
			Assert.Equal(0, Jobs.RegisteredEffects(hero));
		}
	}

	[Fact]
	public void EffectObjectIsRemovedAfterItsTimeAndFliesToTheTarget()
	{
		EngineHost.Reset();
		GameObject spark = new GameObject("Spark");
		// EffectObject removes its object after 1 s, and the engine's null comparison then returns
		// true.
		spark.AddComponent<EffectObject>().Init(1f);
		EngineHost.Run(0.9f);
		Assert.True(spark != null);
		EngineHost.Run(0.2f);
		Assert.True(spark == null);
		// With uniform speed, sample 1 is near z=4 of an 8-unit flight, while acceleration keeps
		// it near z=2. Sample 3 reaches z=8 at y=1, a curve lifts sample 1 to about y=2.8, and the
		// later samples of these flights are NaN.
		Vector3[] linear = Jobs.FlyEffect(MOVE_TYPE.STRAIT, VELOCITY_TYPE.UNIFORM_TYPE, false);
		Vector3[] eased = Jobs.FlyEffect(MOVE_TYPE.STRAIT, VELOCITY_TYPE.ACCELERATION_TYPE, false);
		Vector3[] curve = Jobs.FlyEffect(MOVE_TYPE.CURVE, VELOCITY_TYPE.UNIFORM_TYPE, false);
		Assert.InRange(linear[1].z, 3.8f, 4.4f);
		Assert.InRange(eased[1].z, 1.8f, 2.4f);
		Assert.Equal(8f, linear[3].z, 3);
		Assert.Equal(1f, linear[3].y, 3);
		Assert.True(float.IsNaN(linear[4].x));
		Assert.InRange(curve[1].y, 2.5f, 3.1f);
		Assert.True(float.IsNaN(curve[3].x));
	}

	[Fact]
	public void CloseBoundSeesOpposingUnitsInsideItsRadius()
	{
		EngineHost.Reset();
		UnitBase[] u = Jobs.BoundScene();
		// Bound returns a radius, an arrived flag and a count. Unit 0 has radius 2 and gets 0 at
		// the origin and 1 at z=2.5.
		Assert.Equal((2f, false, 0), Jobs.Bound(u[0], Vector3.zero));
		Assert.Equal((2f, true, 1), Jobs.Bound(u[0], new Vector3(0, 0, 2.5f)));
		Assert.Equal(5f, Jobs.Bound(u[1], new Vector3(2, 0, 0)).radius);
		Assert.True(Jobs.Bound(u[1], new Vector3(2, 0, 0)).arrived);
		// Unit 2 counts as arrived at z=1.5 but not at z=4.
		Assert.False(Jobs.Bound(u[2], new Vector3(0, 0, 4)).arrived);
		Assert.True(Jobs.Bound(u[2], new Vector3(0, 0, 1.5f)).arrived);
	}

	[Fact]
	public void PlayerTrailSwitchesTheWeaponTrailAndSetsTheAuraLimit()
	{
		EngineHost.Reset();
		PlayerTrailEffect trail = Jobs.TrailHero();
		GameObject weapon = trail.transform.Find("Basic/Effect_Weapon").gameObject;
		Assert.False(weapon.activeSelf);
		trail.StartTrail();
		Assert.True(weapon.activeSelf);
		trail.EndTrail();
		Assert.False(weapon.activeSelf);
		trail.SetParticleCount(30);
		Assert.Equal(30, trail.transform.Find("Fx_Aura").GetComponent<ParticleSystem>().maxParticles);
		// A hero built with false must also accept SetParticleCount without throwing.
		Jobs.TrailHero(false).SetParticleCount(30);
	}

	[Fact]
	public void ParticleSizeScalesChildrenAndStartSizes()
	{
		EngineHost.Reset();
		// Size 2 scales the direct child to 2, leaves the grandchild at 1 and doubles each start
		// size. Size 0 leaves the scale at 1 and the start sizes at their base values of 1, 0.5
		// and 0.2.
		GameObject root = Jobs.SizedEffect(2f);
		Assert.Equal(new Vector3(2, 2, 2), root.transform.Find("Glow").localScale);
		Assert.Equal(Vector3.one, root.transform.Find("Glow/Spark").localScale);
		Assert.Equal(new float[] { 2f, 1f, 0.4f }, root.GetComponentsInChildren<ParticleSystem>().Select(p => p.startSize).ToArray());
		root = Jobs.SizedEffect(0f);
		Assert.Equal(Vector3.one, root.transform.Find("Glow").localScale);
		Assert.Equal(new float[] { 1f, 0.5f, 0.2f }, root.GetComponentsInChildren<ParticleSystem>().Select(p => p.startSize).ToArray());
	}

	[Fact]
	public void HeroEnableShowsTheHeroThenHidesAndTranscendShowsForThreeSeconds()
	{
		EngineHost.Reset();
		HeroesEnableEffect effect = Jobs.HeroEnableScene();
		EngineHost.RunFrame();
		Assert.False(effect.heroesEnableEffectPrefab.activeSelf);
		// Hero 3 shows texture hero03 and reads its name and race at index 2, so those arrays are
		// indexed by hero number minus one.
		effect.PlayToHeroEnableEffect(3);
		Assert.Equal("hero03", effect.heroUITextures[1].mainTexture.name);
		Assert.Equal(effect.heroesName[2], effect.heroNameLabel[1].text);
		Assert.Equal(effect.heroesRaceName[2], effect.heroNameLabel[0].text);
		// A short run comes first because the display turns on during a later frame. It hides
		// again after about 2 s.
		EngineHost.Run(0.02f);
		Assert.True(effect.heroesEnableEffectPrefab.activeSelf);
		EngineHost.Run(2.1f);
		Assert.False(effect.heroesEnableEffectPrefab.activeSelf);
		// Transcend(5, 2) fills slot index 1, leaves slot 0 off, and stays visible for 3 s.
		effect.PlayToHeroTranscendEffect(5, 2);
		GameObject trans = effect.transcendEffect[1].transcendPrefab;
		Assert.Equal("hero05", effect.transcendEffect[1].charaterTextures[0].mainTexture.name);
		EngineHost.Run(0.02f);
		Assert.True(trans.activeSelf);
		Assert.False(effect.transcendEffect[0].transcendPrefab.activeSelf);
		EngineHost.Run(3.1f);
		Assert.False(trans.activeSelf);
	}

	[Fact]
	public void HeroEnableAndTranscendEachHideWhenTheOtherStartsMeanwhile()
	{
		EngineHost.Reset();
		HeroesEnableEffect effect = Jobs.HeroEnableScene();
		GameObject trans = effect.transcendEffect[1].transcendPrefab;
		EngineHost.RunFrame();
		effect.PlayToHeroEnableEffect(3);
		EngineHost.Run(1f);
		// Starting the transcend hides the running enable display. Starting enable again hides the
		// transcend, and both are off after 2.1 s.
		effect.PlayToHeroTranscendEffect(5, 2);
		EngineHost.Run(1.1f);
		Assert.False(effect.heroesEnableEffectPrefab.activeSelf);
		Assert.True(trans.activeSelf);
		effect.PlayToHeroEnableEffect(4);
		EngineHost.Run(2.1f);
		Assert.False(trans.activeSelf);
		Assert.False(effect.heroesEnableEffectPrefab.activeSelf);
	}

	[Fact]
	public void SoundManagerPlaysSystemEffectAndLoopClips()
	{
		EngineHost.Reset();
		// SoundCalls returns one line per call. A clip name of "null" plays nothing, and the BGM
		// plays looped.
		Assert.Equal(new string[] {
			"PlaySystemSound(clickCoin): PlayOneShot clickCoin",
			"PlayEffectSound(\"tapAttack\"): PlayOneShot tapAttack",
			"PlayEffectSound(\"null\"): nothing played",
			"PlayEffectSound(clip endSkill2): PlayOneShot endSkill2",
			"LoopPlaySound(mainBGM): Play mainBGM (loop True)" }, Jobs.SoundCalls());
	}

	[Fact]
	public void CameraAspectLetterboxesToSixteenByNine()
	{
		EngineHost.Reset();
		// At 1024×768 (4:3), the view gets full width and height 0.75, with y offset 0.125 for the
		// bars. At 2560×1080, which is wider than 16:9, it gets width 0.75 with x offset 0.125.
		Rect r = Jobs.AspectRect(1024, 768);
		Assert.Equal(new float[] { 0f, 0.125f, 1f, 0.75f }, new float[] { r.x, r.y, r.width, r.height }, new Near());
		r = Jobs.AspectRect(2560, 1080);
		Assert.Equal(new float[] { 0.125f, 0f, 0.75f, 1f }, new float[] { r.x, r.y, r.width, r.height }, new Near());
	}

	/// <summary>
	/// Treats floats as equal within 1e-4. GetHashCode returns 0, so every value falls into one
	/// bucket and Equals decides.
	/// </summary>
	class Near : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 1e-4f; }
		public int GetHashCode(float f) { return 0; }
	}
}
