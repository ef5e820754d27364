using System;
using UnityEngine;

/// <summary>
/// 게임 공식. 상수는 FORMULA 테이블(행마다 하나, 값은 1열), 영웅/유물/퀘스트 값은 각 테이블에서.
/// </summary>
public class BasicCalculator : MonoSingleton<BasicCalculator>
{
	// FORMULA 행
	const int HERO_AP_GROWTH = 1, HERO_COST_GROWTH = 2, ENEMY_HP_BASE = 3, ENEMY_HP_GROWTH = 4, ENEMY_HP_WAVE = 5,
		BOSS_HP_MUL = 6, ENEMY_AP_BASE = 7, ENEMY_AP_GROWTH = 8, BOSS_AP_MUL = 9, ENEMY_GOLD_BASE = 10,
		ENEMY_GOLD_GROWTH = 11, BOSS_GOLD_MUL = 12, GOLD_MONSTER_HP_MUL = 13, GOLD_MONSTER_GOLD_MUL = 14,
		RELIC_COST_GROWTH = 16, WAVE_COUNT = 60;

	double F(int row)
	{
		return MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.FORMULA, 1, row);
	}

	double Hero(int column, int idSeq)
	{
		return MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.HEROES, column, idSeq);
	}

	/// <summary>
	/// 영웅 공격력: BASE_ATK * lv * HERO_AP_GROWTH^(lv-1). 0레벨(없는 영웅)은 0.
	/// </summary>
	public double GetHeroAP(int idSeq, int lv)
	{
		if (lv <= 0)
			return 0.0;
		return Hero(9, idSeq) * lv * Math.Pow(F(HERO_AP_GROWTH), lv - 1);
	}

	/// <summary>
	/// lv 에서 lv+1 로 올리는 골드: BASE_COST * HERO_COST_GROWTH^lv. 0레벨은 영웅을 얻는 값(UNLOCK_GOLD).
	/// </summary>
	public double GetHeroCost(int idSeq, int lv)
	{
		if (lv <= 0)
			return Hero(16, idSeq);
		return Math.Floor(Hero(17, idSeq) * Math.Pow(F(HERO_COST_GROWTH), lv));
	}

	/// <summary>
	/// 적 체력: 스테이지마다 곱으로, 웨이브마다 조금씩, 마지막 웨이브(보스)는 BOSS_HP_MUL 배.
	/// </summary>
	public double GetEnemyHP(double stage, double wave)
	{
		double hp = F(ENEMY_HP_BASE) * Math.Pow(F(ENEMY_HP_GROWTH), stage - 1) * (1 + F(ENEMY_HP_WAVE) * (wave - 1));
		if (wave == F(WAVE_COUNT))
			hp *= F(BOSS_HP_MUL);
		return Math.Floor(hp);
	}

	public double EnemyAPIncreaseCalculator(int stage, bool boss)
	{
		return Math.Floor(F(ENEMY_AP_BASE) * Math.Pow(F(ENEMY_AP_GROWTH), stage - 1) * (boss ? F(BOSS_AP_MUL) : 1));
	}

	/// <summary>
	/// 적 하나의 골드 (보스 웨이브는 BOSS_GOLD_MUL 배).
	/// </summary>
	public double GetEnemyGold(double stage, double wave)
	{
		return Math.Floor(F(ENEMY_GOLD_BASE) * Math.Pow(F(ENEMY_GOLD_GROWTH), stage - 1) * (wave == F(WAVE_COUNT) ? F(BOSS_GOLD_MUL) : 1));
	}

	public double GetGoldEnemyReward(double stage, double wave)
	{
		return GetEnemyGold(stage, wave) * F(GOLD_MONSTER_GOLD_MUL);
	}

	public double GetGoldEnemyHP(double stage, double wave)
	{
		return Math.Floor(GetEnemyHP(stage, wave) * F(GOLD_MONSTER_HP_MUL));
	}

	/// <summary>
	/// 각성 단계 (HERO VALUE2).
	/// </summary>
	public string GetHeroTransLv(int heroId)
	{
		return ((int)MonoSingleton<dataScr>.Instance.getUserDataDouble(USER_ROW.HERO, USER_COLUMN.VALUE2, heroId)).ToString();
	}

	/// <summary>
	/// 유물이 올려 주는 영웅 최대 레벨의 합.
	/// </summary>
	public int GetHeroAddMaxLvValue()
	{
		return (int)(MonoSingleton<dataScr>.Instance.relicOption._MaxLv[0] / 100);
	}

	/// <summary>
	/// 유물을 lv 에서 한 단계 올리는 가넷: COST_BASE * RELIC_COST_GROWTH^(lv-1).
	/// </summary>
	public double GetRelicCost(int idSeq, double lv)
	{
		return Math.Floor(MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.RELICS, 14, idSeq) * Math.Pow(F(RELIC_COST_GROWTH), Math.Max(0.0, lv - 1)));
	}

	/// <summary>
	/// 각성한 영웅의 테두리 색 (HEROES RIM_COLOR, 16진수 RRGGBB).
	/// </summary>
	public Color GetHeroRimColor(int idSeq)
	{
		int rgb = Convert.ToInt32(MonoSingleton<dataScr>.Instance.getGameData(DATA_TABLE.HEROES, 28, idSeq), 16);
		return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, 1f);
	}

	// 자동 퀘스트 (QUEST: 2 ICON, 3 NAME_K, 5 HERO, 6 COST_TYPE, 7 COST)

	public int GetEnabledAutoQuest(int questId)
	{
		return (int)MonoSingleton<dataScr>.Instance.getUserDataDouble(USER_ROW.AUTO_QUEST, USER_COLUMN.VALUE, questId);
	}

	/// <summary>
	/// 퀘스트 레벨 = 맡은 영웅의 레벨 (0 이면 아직 열리지 않음).
	/// </summary>
	public int GetCurrentQuestLV(int questId)
	{
		int hero = (int)MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.QUEST, 5, questId);
		return (int)MonoSingleton<dataScr>.Instance.getUserDataDouble(USER_ROW.HERO, USER_COLUMN.VALUE, hero);
	}

	public string GetQuestIcon(int questId)
	{
		return MonoSingleton<dataScr>.Instance.getGameData(DATA_TABLE.QUEST, 2, questId);
	}

	public string GetQuestName(int questId)
	{
		return MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.QUEST, 3, questId);
	}

	public string GetAutoQuestCostType(int questId)
	{
		return MonoSingleton<dataScr>.Instance.getGameData(DATA_TABLE.QUEST, 6, questId);
	}

	public double GetAutoQuestCost(int questId)
	{
		return MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.QUEST, 7, questId);
	}

	public void EnableAutoQuest(int questId)
	{
		MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.AUTO_QUEST, USER_COLUMN.VALUE, "1", questId);
	}
}
