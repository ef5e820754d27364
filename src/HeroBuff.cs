using System;

/// <summary>
/// 영웅 하나가 주는 버프 (basis point). 배열 번호: 0 체력, 1 공격력, 2 치명타 피해, 3 치명타 확률,
/// 6 공격 간격 감소(1000 = 1초), 8 레벨업 비용 할인, 20 보스 체력 감소, 21 일반 적 체력 감소, 22 모든 적 체력 감소.
/// humanValue/noachiaValue/amaneValue 는 그 종족 동료에게, buffValues 는 자신에게, tapValue 는 플레이어 공격과 적 체력에.
/// </summary>
public class HeroBuff
{
	public const int SIZE = 23;
	public const int TAP_FIRST = 20;

	public int race;
	public double[] humanValue = new double[SIZE];
	public double[] noachiaValue = new double[SIZE];
	public double[] amaneValue = new double[SIZE];
	public double[] buffValues = new double[SIZE];
	public double[] tapValue = new double[SIZE];

	/// <summary>
	/// 영웅의 레벨(파티 버프), 장비 옵션, 각성에서 만든다.
	/// </summary>
	public HeroBuff(dataScr data, int idSeq)
	{
		race = (int)data.getGameDataDouble(DATA_TABLE.HEROES, 7, idSeq);
		double lv = data.getUserDataDouble(USER_ROW.HERO, USER_COLUMN.VALUE, idSeq);
		if (data.getUserData(USER_ROW.HERO, USER_COLUMN.ACTIVE, idSeq) != "2" || lv <= 0)
			return;

		// 파티 버프: PARTY_STEP 레벨마다 한 단계
		int partyRace = (int)data.getGameDataDouble(DATA_TABLE.HEROES, 18, idSeq);
		int stat = (int)data.getGameDataDouble(DATA_TABLE.HEROES, 19, idSeq);
		double value = data.getGameDataDouble(DATA_TABLE.HEROES, 20, idSeq) * (1 + Math.Floor(lv / data.getGameDataDouble(DATA_TABLE.HEROES, 21, idSeq)));
		if (stat >= TAP_FIRST || partyRace == 4)
			tapValue[stat] += value;
		else if (partyRace == 0)
		{
			humanValue[stat] += value;
			noachiaValue[stat] += value;
			amaneValue[stat] += value;
		}
		else
			RaceValue(partyRace)[stat] += value;

		// 장비: 영웅의 세 장비, 옵션 값 = 기본 + 레벨당 * 레벨
		for (int k = 1; k <= 3; k++)
		{
			int slot = (idSeq - 1) * 3 + k;
			double itemLv = data.getUserDataDouble(USER_ROW.HERO_EQUIP, USER_COLUMN.VALUE, slot);
			if (itemLv <= 0)
				continue;
			AddOption(data, data.getGameData(DATA_TABLE.EQUIPMENT, 7, slot), data.getGameDataDouble(DATA_TABLE.EQUIPMENT, 8, slot) + data.getGameDataDouble(DATA_TABLE.EQUIPMENT, 9, slot) * itemLv);
			AddOption(data, data.getGameData(DATA_TABLE.EQUIPMENT, 11, slot), data.getGameDataDouble(DATA_TABLE.EQUIPMENT, 12, slot) + data.getGameDataDouble(DATA_TABLE.EQUIPMENT, 13, slot) * itemLv);
		}

		// 각성
		if (data.getUserData(USER_ROW.HERO, USER_COLUMN.VALUE2, idSeq) == "1")
		{
			buffValues[1] += data.getGameDataDouble(DATA_TABLE.HEROES, 29, idSeq);
			buffValues[0] += data.getGameDataDouble(DATA_TABLE.HEROES, 30, idSeq);
		}
	}

	double[] RaceValue(int r)
	{
		return r == 1 ? humanValue : r == 2 ? noachiaValue : amaneValue;
	}

	// EQUIPMENT_OPTION: 4 STATE_NO(배열 번호), 5 TARGET(0 자신, 1 같은 종족 동료)
	void AddOption(dataScr data, string optionId, double value)
	{
		DataTable options = data.getGameDataTable(DATA_TABLE.EQUIPMENT_OPTION);
		foreach (DataRow row in options.Rows)
		{
			if ((string)row[options.Columns[1]] != optionId)
				continue;
			int stat = int.Parse((string)row[options.Columns[4]]);
			if (stat >= TAP_FIRST)
				tapValue[stat] += value;
			else if ((string)row[options.Columns[5]] == "1")
				RaceValue(race)[stat] += value;
			else
				buffValues[stat] += value;
			return;
		}
	}
}
