using System;
using UnityEngine;

/// <summary>
/// 영웅과 플레이어의 능력치 (테이블 + 플레이어 데이터 + 버프).
/// </summary>
public class heroInfo : MonoSingleton<heroInfo>
{
	// FORMULA 행: 플레이어(터치) 공격력
	const int PLAYER_AP_BASE = 17, PLAYER_AP_GROWTH = 18;

	/// <summary>
	/// 영웅 idSeq 의 능력치. kind: HERO 영웅 버프만, RELIC 유물만, ALL 둘 다.
	/// ATTACK_DELAY 는 초 (HEROES ATTACK_DELAY - 장비의 공격 간격 감소).
	/// </summary>
	public double getHeroState(int idSeq, ADD_KIND kind, BUFF_STATE state, UnitAttribute attr)
	{
		dataScr data = MonoSingleton<dataScr>.Instance;
		HeroBuff buff = MonoSingleton<UserDataManager>.Instance.GetHeroBuff(idSeq - 1);
		RelicOption relic = data.relicOption;
		bool withHero = kind != ADD_KIND.RELIC;
		bool withRelic = kind != ADD_KIND.HERO;
		switch (state)
		{
		case BUFF_STATE.ATTACK:
			double ap = MonoSingleton<BasicCalculator>.Instance.GetHeroAP(idSeq, (int)data.getUserDataDouble(USER_ROW.HERO, USER_COLUMN.VALUE, idSeq));
			return ap * (1 + ((withHero ? buff.buffValues[1] : 0) + (withRelic ? relic._Attack[1] + relic._Attack[buff.race + 1] : 0)) * 0.0001);
		case BUFF_STATE.HP:
			double hp = data.getGameDataDouble(DATA_TABLE.HEROES, 10, idSeq);
			return hp * (1 + ((withHero ? buff.buffValues[0] : 0) + (withRelic ? relic._Hp[1] + relic._Hp[buff.race + 1] : 0)) * 0.0001);
		default:
			return data.getGameDataDouble(DATA_TABLE.HEROES, 13, idSeq) - (withHero ? buff.buffValues[6] / 1000.0 : 0);
		}
	}

	/// <summary>
	/// 플레이어(터치) 공격력: PLAYER_AP_BASE * lv * PLAYER_AP_GROWTH^(lv-1), lv 0 은 지금 레벨.
	/// 영웅이 주는 터치 공격(tapValue[1])과 모든 종족 유물 공격력이 더해진다.
	/// </summary>
	public double getPlayerAttack(int lv, ADD_KIND kind)
	{
		dataScr data = MonoSingleton<dataScr>.Instance;
		if (lv <= 0)
			lv = (int)data.getUserDataDouble(USER_ROW.LV, USER_COLUMN.VALUE, 1);
		double attack = data.getGameDataDouble(DATA_TABLE.FORMULA, 1, PLAYER_AP_BASE) * lv * Math.Pow(data.getGameDataDouble(DATA_TABLE.FORMULA, 1, PLAYER_AP_GROWTH), lv - 1);
		double bonus = 0.0;
		if (kind != ADD_KIND.RELIC)
		{
			for (int i = 0; i < data.getGameDataTable(DATA_TABLE.HEROES).Rows.Count; i++)
				bonus += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).tapValue[1];
		}
		if (kind != ADD_KIND.HERO)
			bonus += data.relicOption._Attack[1];
		return Math.Floor(attack * (1 + bonus * 0.0001));
	}
}
