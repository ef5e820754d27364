/*
 * Reads one relic's race, unlock cost and two option values from the RELICS table, scaled by the
 * player's relic level, plus each option's display name.
 */
using System;

/// <summary>
/// 유물 하나의 값: 얻는 가격과 현재 레벨(없으면 1레벨)의 두 옵션. 옵션 값은 100분의 1 단위(250 = 2.5).
/// </summary>
public class RelicBuff
{
	public int race;
	public double itemCostUnlock;
	public int item_1_kind;
	public float item_1_opt_realValues;
	public string item_1_opt_strings;
	public int item_2_kind;
	public float item_2_opt_realValues;
	public string item_2_opt_strings;

	public RelicBuff(dataScr data, int idSeq)
	{
		// A level of zero or below, as for an unowned relic, counts as level 1.
		double lv = Math.Max(1.0, data.getUserDataDouble(USER_ROW.RELICS, USER_COLUMN.VALUE, idSeq));
		race = (int)data.getGameDataDouble(DATA_TABLE.RELICS, 4, idSeq);
		itemCostUnlock = data.getGameDataDouble(DATA_TABLE.RELICS, 5, idSeq);
		item_1_kind = (int)data.getGameDataDouble(DATA_TABLE.RELICS, 8, idSeq);
		// The value grows linearly from level 1, e.g. base 250 and step 50 at level 3 give 250 +
		// 50 * 2 = 350.
		item_1_opt_realValues = (float)(data.getGameDataDouble(DATA_TABLE.RELICS, 9, idSeq) + data.getGameDataDouble(DATA_TABLE.RELICS, 10, idSeq) * (lv - 1));
		// Option names are in STATUS rows 100 above the option kind.
		item_1_opt_strings = data.getLanguageGameData(DATA_TABLE.STATUS, 3, 100 + item_1_kind);
		item_2_kind = (int)data.getGameDataDouble(DATA_TABLE.RELICS, 11, idSeq);
		item_2_opt_realValues = (float)(data.getGameDataDouble(DATA_TABLE.RELICS, 12, idSeq) + data.getGameDataDouble(DATA_TABLE.RELICS, 13, idSeq) * (lv - 1));
		item_2_opt_strings = data.getLanguageGameData(DATA_TABLE.STATUS, 3, 100 + item_2_kind);
	}
}
