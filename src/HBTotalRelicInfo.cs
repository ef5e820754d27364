using UnityEngine;


// Token: 0x0200014E RID: 334
[AddComponentMenu("2D Toolkit/UI/HBTotalRelicInfo")]
public class HBTotalRelicInfo : MonoSingleton<HBTotalRelicInfo>
{
	// Token: 0x06000958 RID: 2392 RVA: 0x0006B460 File Offset: 0x00069660
	public void SetTotalRelicInfo()
	{
		this.TotalRelicInfoObjSwitch();
		this.totalRelicLv = (double)MonoSingleton<BasicCalculator>.Instance.GetHeroAddMaxLvValue();
		this.totalRelicInfo.text = string.Concat(new object[]
		{
			"Total Relics ",
			this.GetCurrentRelicNum(),
			" / Total Lv ",
			this.totalRelicLv
		});
		this.rebirthInfo.text = "Total Rebirth : " + MonoSingleton<dataScr>.Instance.getUserData(USER_ROW.PRESTIGE, USER_COLUMN.VALUE, 1);
		this.heroMaxLvInfo.text = "+ " + this.totalRelicLv + " Heroes Max Lv";
		this.garnetInfo.text = global::Constant.Constant.GetTextUnit(MonoSingleton<UserDataManager>.Instance.getGarnet(), false);
	}

	// Token: 0x06000959 RID: 2393 RVA: 0x0006B524 File Offset: 0x00069724
	public int GetCurrentRelicNum()
	{
		int relicCount = 0;
		// Relic ids are one-based in user data, so row i is read as id i+1. Any nonzero level
		// counts as owned.
		for (int i = 0; i < MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.RELICS).Rows.Count; i++)
		{
			if (MonoSingleton<dataScr>.Instance.getUserDataDouble(USER_ROW.RELICS, USER_COLUMN.VALUE, i + 1) != 0.0)
			{
				relicCount++;
			}
		}
		return relicCount;
	}

	// Token: 0x0600095A RID: 2394 RVA: 0x0006B579 File Offset: 0x00069779
	public void TotalRelicInfoObjSwitch()
	{
		// The panel is only shown once at least one relic is owned.
		base.gameObject.SetActive(this.GetCurrentRelicNum() != 0);
	}

	// Token: 0x04001161 RID: 4449
	public UILabel totalRelicInfo;

	// Token: 0x04001162 RID: 4450
	public UILabel rebirthInfo;

	// Token: 0x04001163 RID: 4451
	public UILabel heroMaxLvInfo;

	// Token: 0x04001164 RID: 4452
	public UILabel garnetInfo;

	// Token: 0x04001165 RID: 4453
	private double totalRelicLv;
}
