using System;
using UnityEngine;

public static partial class Jobs
{
	/// <summary>
	/// Hero 1 on the field; a BuffController raises its attack rate for 3 s. Returns the attack rate
	/// before, during and after.
	/// </summary>
	public static double[] BuffAttackRate(float rise)
	{
		EngineHost.Reset();
		BattleScene();
		UnitBase hero = SpawnHero(1, Vector3.zero);
		EngineHost.Run(0.1f);
		double before = hero._attribute._attackRate;
		hero.gameObject.AddComponent<BuffController>().Init(hero, 3f, Constant.Constant.STATUS_CONTROL_TYPE.ATTACK_RATE, rise);
		EngineHost.Run(1f);
		double during = hero._attribute._attackRate;
		EngineHost.Run(2.5f);
		return new double[] { before, during, hero._attribute._attackRate };
	}

	[Job("buff")]
	public static void Buff()
	{
		double[] rate = BuffAttackRate(0.5f);
		Console.WriteLine("attack rate before: " + rate[0]);
		Console.WriteLine("attack rate during the 3 s buff (+0.5): " + rate[1]);
		Console.WriteLine("attack rate after: " + rate[2]);
	}
}
