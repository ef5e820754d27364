using System;

/// <summary>
/// 가진 유물들의 옵션 합 (basis point, 10000 = +100%).
/// 능력치 배열은 [1] 모든 종족, [종족+1] 그 종족; 적 체력 감소와 영웅 최대 레벨은 [0].
/// </summary>
public class RelicOption
{
	// RELICS 의 옵션 종류 (OPTn_KIND)
	public const int ATTACK = 1, HP = 2, LV_GOLD = 3, CRI = 4, CRI_RATE = 5, ALL_ENEMY_HP = 6, BOSS_ENEMY_HP = 7, NORMAL_ENEMY_HP = 8, MAX_LV = 9;

	public double[] _Attack = new double[5];
	public double[] _Hp = new double[5];
	public double[] _LvGold = new double[5];
	public double[] _Cri = new double[5];
	public double[] _Crirate = new double[5];
	public double[] _AllEnemyHp = new double[1];
	public double[] _BossEnemyHp = new double[1];
	public double[] _NormalEnemyHp = new double[1];
	public double[] _MaxLv = new double[1];

	/// <summary>
	/// 플레이어 데이터에서 가진 유물(ACTIVE "2")의 옵션을 다시 더한다.
	/// </summary>
	public void Refresh(dataScr data)
	{
		foreach (double[] a in new double[][] { _Attack, _Hp, _LvGold, _Cri, _Crirate, _AllEnemyHp, _BossEnemyHp, _NormalEnemyHp, _MaxLv })
			Array.Clear(a, 0, a.Length);
		for (int i = 1; i <= data.getGameDataTable(DATA_TABLE.RELICS).Rows.Count; i++)
		{
			if (data.getUserData(USER_ROW.RELICS, USER_COLUMN.ACTIVE, i) != "2")
				continue;
			RelicBuff buff = new RelicBuff(data, i);
			Add(buff.item_1_kind, buff.race, buff.item_1_opt_realValues);
			Add(buff.item_2_kind, buff.race, buff.item_2_opt_realValues);
		}
	}

	void Add(int kind, int race, double value)
	{
		switch (kind)
		{
		case ATTACK: _Attack[race + 1] += value; break;
		case HP: _Hp[race + 1] += value; break;
		case LV_GOLD: _LvGold[race + 1] += value; break;
		case CRI: _Cri[race + 1] += value; break;
		case CRI_RATE: _Crirate[race + 1] += value; break;
		case ALL_ENEMY_HP: _AllEnemyHp[0] += value; break;
		case BOSS_ENEMY_HP: _BossEnemyHp[0] += value; break;
		case NORMAL_ENEMY_HP: _NormalEnemyHp[0] += value; break;
		case MAX_LV: _MaxLv[0] += value; break;
		}
	}
}
