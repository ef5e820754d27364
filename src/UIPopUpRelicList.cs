/*
 * Runs a popup that offers relics in six slots and is paid for with garnet. SetChild builds the
 * RelicPopUpChild references and gives each slot a buy handler. SetRelicInfo fills the slots from
 * a StrRelicInfo array and decides whether the refresh button works, and KeepRelicCount locks or
 * unlocks each slot against the current garnet balance. SetRefreshTime counts down a refresh timer
 * held in user data and frees the refresh button at zero. Within this class SetChild is reached
 * only from SetRefreshTime, so that call must come before the other methods use _relicPopUpChild.
 */
using System;
using System.Text;
using UnityEngine;


// Token: 0x020000C2 RID: 194
[AddComponentMenu("2D Toolkit/UI/UIInventory")]
public class UIPopUpRelicList : MonoSingleton<UIPopUpRelicList>
{
	// Token: 0x0600058F RID: 1423 RVA: 0x000482D8 File Offset: 0x000464D8
	public void SetRemainTime(float time)
	{
		// A value of zero or less makes SetRefreshTime return early and stop counting; a positive
		// value lets it resume, rereading the real time from user data.
		this._remainTime = time;
	}

	/// <summary>
	/// Returns the in-memory countdown, which SetRemainTime can change without touching the saved
	/// value.
	/// </summary>
	public float GerRemainTime()
	{
		return this._remainTime;
	}

	// Token: 0x06000593 RID: 1427 RVA: 0x00048304 File Offset: 0x00046504
	public RelicPopUpChild GetRelicPopUpChild()
	{
		// Null until SetChild has run.
		return this._relicPopUpChild;
	}

	// Token: 0x06000598 RID: 1432 RVA: 0x000487A4 File Offset: 0x000469A4
	public void ZeroRelic()
	{
		// Switches off each slot's whole row (the cover's grandparent) and disables the refresh
		// button, turning on the button's fourth child as disableRefreshButton does.
		for (int i = 0; i < this._strRelicInfo.Length; i++)
		{
			this._relicPopUpChild._relic[i]._gameObjectCover.transform.parent.transform.parent.transform.gameObject.SetActive(false);
		}
		this._relicPopUpChild._gameObjectButton.GetComponent<Collider>().enabled = false;
		this._relicPopUpChild._gameObjectButton.transform.GetChild(3).gameObject.SetActive(true);
	}

	// Token: 0x06000599 RID: 1433 RVA: 0x00048840 File Offset: 0x00046A40
	public void SetRefreshTime(float time)
	{
		// Builds the references on the first call.
		if (this._relicPopUpChild == null)
		{
			this.SetChild();
		}
		// A countdown already at zero is neither reduced nor saved again.
		if (this._remainTime <= 0f)
		{
			return;
		}
		// While the timer runs, the refresh button's label shows the price from the formula table.
		base.transform.FindChild("RefreshButton").transform.GetChild(1).GetComponent<UILabel>().text = MonoSingleton<dataScr>.Instance.getGameData(DATA_TABLE.FORMULA, 1, 54);
		// On first use (ACTIVE "0") the countdown is marked active and seeded from the formula
		// table, so later calls continue from the stored value.
		if (MonoSingleton<dataScr>.Instance.getUserData(USER_ROW.CATALOG_REFRESHTIME, USER_COLUMN.ACTIVE, 1) == "0")
		{
			MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.CATALOG_REFRESHTIME, USER_COLUMN.ACTIVE, "1", 1);
			MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.CATALOG_REFRESHTIME, USER_COLUMN.VALUE, MonoSingleton<dataScr>.Instance.getGameData(DATA_TABLE.FORMULA, 1, 56), 1);
		}
		// The stored value is the source: a stored 300 with time 0.5 saves 299.5; float.Parse
		// throws on non-numeric text.
		this._remainTime = float.Parse(MonoSingleton<dataScr>.Instance.getUserData(USER_ROW.CATALOG_REFRESHTIME, USER_COLUMN.VALUE, 1));
		this._remainTime -= time;
		MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.CATALOG_REFRESHTIME, USER_COLUMN.VALUE, this._remainTime.ToString(), 1);
		this.SetLabelTimer(this._remainTime);
		// Past zero the in-memory value is clamped to 0 while the saved value may stay negative;
		// the label reads "FREE" and the button is enabled.
		if (this._remainTime <= 0f)
		{
			Debug.Log("free");
			this._remainTime = 0f;
			this._relicPopUpChild._gameObjectButton.transform.GetChild(1).GetComponent<UILabel>().text = "FREE";
			this._relicPopUpChild._gameObjectButton.GetComponent<Collider>().enabled = true;
			this._relicPopUpChild._gameObjectButton.transform.GetChild(3).gameObject.SetActive(false);
		}
	}

	// Token: 0x0600059A RID: 1434 RVA: 0x000489DC File Offset: 0x00046BDC
	public void disableRefreshButton()
	{
		// Collider off and fourth child on, the same state as the blocked branches of
		// SetRelicInfo.
		this._relicPopUpChild._gameObjectButton.GetComponent<Collider>().enabled = false;
		this._relicPopUpChild._gameObjectButton.transform.GetChild(3).gameObject.SetActive(true);
	}

	// Token: 0x0600059C RID: 1436 RVA: 0x00048A3C File Offset: 0x00046C3C
	public void SetRelicInfo(StrRelicInfo[] strRelicInfo, int relicCount, int totalRelicCount)
	{
		// Kept for KeepRelicCount and the buy handlers, which pass them back in.
		this.remainCount = relicCount;
		this.totalRemainCount = totalRelicCount;
		this.SetLabelTimer(this._remainTime);
		// With the timer at zero the button needs only some offers; with time left it also needs
		// jewels at least the refresh price, so 50 jewels against a price of 100 leaves it
		// disabled.
		if (this._remainTime <= 0f)
		{
			if (strRelicInfo.Length == 0)
			{
				this._relicPopUpChild._gameObjectButton.GetComponent<Collider>().enabled = false;
				this._relicPopUpChild._gameObjectButton.transform.GetChild(3).gameObject.SetActive(true);
			}
			else
			{
				this._relicPopUpChild._gameObjectButton.GetComponent<Collider>().enabled = true;
				this._relicPopUpChild._gameObjectButton.transform.GetChild(3).gameObject.SetActive(false);
			}
		}
		else if (MonoSingleton<UserDataManager>.Instance.GetJewel() < MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.FORMULA, 1, 54) || strRelicInfo.Length == 0)
		{
			this._relicPopUpChild._gameObjectButton.GetComponent<Collider>().enabled = false;
			this._relicPopUpChild._gameObjectButton.transform.GetChild(3).gameObject.SetActive(true);
		}
		else
		{
			this._relicPopUpChild._gameObjectButton.GetComponent<Collider>().enabled = true;
			this._relicPopUpChild._gameObjectButton.transform.GetChild(3).gameObject.SetActive(false);
		}
		// The array is stored by reference, so the buy handler's cost edits also show in the
		// caller's array.
		this._strRelicInfo = strRelicInfo;
		// Loops to relicCount, not to the array length; slots beyond the array get a fixed filler
		// text.
		for (int i = 0; i < relicCount; i++)
		{
			if (i < strRelicInfo.Length)
			{
				this._relicPopUpChild._relic[i]._spriteIconSpriteName.spriteName = strRelicInfo[i]._iconSpriteName;
				// _needUpgradeValue must parse as a number, or double.Parse throws.
				this._relicPopUpChild._relic[i]._labelNeedUpgradeValue.text = global::Constant.Constant.GetTextUnit(double.Parse(strRelicInfo[i]._needUpgradeValue), false);
				// The option value and its text are joined with no separator.
				this._relicPopUpChild._relic[i]._labelRelicItemInfo_1.text = strRelicInfo[i]._valueOption_1 + strRelicInfo[i]._relicItemInfo_1;
				this._relicPopUpChild._relic[i]._labelRelicItemInfo_2.text = strRelicInfo[i]._valueOption_2 + strRelicInfo[i]._relicItemInfo_2;
				this._relicPopUpChild._relic[i]._labelRelicName.text = strRelicInfo[i]._relicName;
			}
			else
			{
				this._relicPopUpChild._relic[i]._spriteIconSpriteName.spriteName = "11";
				this._relicPopUpChild._relic[i]._labelNeedUpgradeValue.text = "11";
				this._relicPopUpChild._relic[i]._labelRelicItemInfo_1.text = "11";
				this._relicPopUpChild._relic[i]._labelRelicItemInfo_2.text = "11";
				this._relicPopUpChild._relic[i]._labelRelicName.text = "11";
			}
		}
	}

	// Token: 0x0600060D RID: 1549 RVA: 0x00049D24 File Offset: 0x00047F24
	public void initTopazValue()
	{
		Debug.Log("init topaz value");
		// Resets only the price label, leaving the timer and the button state alone.
		base.transform.FindChild("RefreshButton").transform.GetChild(1).GetComponent<UILabel>().text = MonoSingleton<dataScr>.Instance.getGameData(DATA_TABLE.FORMULA, 1, 54);
	}

	// Token: 0x060005A8 RID: 1448 RVA: 0x00049038 File Offset: 0x00047238
	protected void SetChild()
	{
		this._relicPopUpChild = new RelicPopUpChild();
		this._relicPopUpChild._labelRelicCount = base.transform.FindChild("LabelRelicCount").GetComponent<UILabel>();
		this._relicPopUpChild._labelRefreshTime = base.transform.FindChild("LabelRefreshTime").GetComponent<UILabel>();
		this._relicPopUpChild._gameObjectButton = base.transform.FindChild("RefreshButton").gameObject;
		// Slots are found as SpriteRelicList0 to SpriteRelicList5, each with children in a fixed
		// order: icon, cost, button, two option lines, name.
		for (int i = 0; i < 6; i++)
		{
			this._relicPopUpChild._relic[i] = new RelicList();
			this._relicPopUpChild._relic[i]._spriteIconSpriteName = base.transform.FindChild("SpriteRelicList" + i).GetChild(0).GetComponent<UISprite>();
			this._relicPopUpChild._relic[i]._labelNeedUpgradeValue = base.transform.FindChild("SpriteRelicList" + i).GetChild(1).GetComponent<UILabel>();
			this._relicPopUpChild._relic[i]._buttonScript = base.transform.FindChild("SpriteRelicList" + i).GetChild(2).GetComponent<UIButton>();
			this._relicPopUpChild._relic[i]._labelRelicItemInfo_1 = base.transform.FindChild("SpriteRelicList" + i).GetChild(3).GetComponent<UILabel>();
			this._relicPopUpChild._relic[i]._labelRelicItemInfo_2 = base.transform.FindChild("SpriteRelicList" + i).GetChild(4).GetComponent<UILabel>();
			this._relicPopUpChild._relic[i]._labelRelicName = base.transform.FindChild("SpriteRelicList" + i).GetChild(5).GetComponent<UILabel>();
			// The cover is the button's second child; ZeroRelic and KeepRelicCount reach the whole
			// row through its parent's parent.
			this._relicPopUpChild._relic[i]._gameObjectCover = base.transform.FindChild("SpriteRelicList" + i).GetChild(2).transform.GetChild(1).gameObject;
			this._relicPopUpChild._relic[i]._gameObjectCover.transform.parent.gameObject.GetComponent<UIButton>().disabledSprite = null;
			this._relicPopUpChild._relic[i]._buttonCollider = base.transform.FindChild("SpriteRelicList" + i).GetChild(2).GetComponent<Collider>();
			// Each handler gets its slot as the string i.ToString() and parses it back, so slot
			// matches the clicked row.
			this._relicPopUpChild._relic[i]._buttonScript.onClick.Add(new EventDelegate(delegate(string s)
			{
				int slot = int.Parse(s);
				int relicLevel = int.Parse(MonoSingleton<dataScr>.Instance.getUserData(USER_ROW.RELICS, USER_COLUMN.VALUE, this._strRelicInfo[slot].idSeqCode));
				// Unlock price is the buff's itemCostUnlock times a formula multiplier, e.g. 200 ×
				// 1.5 = 300; buffs are indexed from idSeqCode - 1, user rows by idSeqCode.
				double unlockCost = MonoSingleton<UserDataManager>.Instance.GetRelicBuff(this._strRelicInfo[slot].idSeqCode - 1).itemCostUnlock * MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.FORMULA, 1, 57);
				this._strRelicInfo[slot]._LvCost = unlockCost.ToString();
				this._strRelicInfo[slot]._needUpgradeValue = unlockCost.ToString();
				// ACTIVE "2" is the value KeepRelicCount checks to keep this slot locked; the
				// level is set to 1 before the buff is applied.
				MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.RELICS, USER_COLUMN.ACTIVE, "2", this._strRelicInfo[slot].idSeqCode);
				MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.RELICS, USER_COLUMN.VALUE, "1", this._strRelicInfo[slot].idSeqCode);
				MonoSingleton<UserDataManager>.Instance.SetRelicBuff(this._strRelicInfo[slot].idSeqCode);
				// The new cell takes index MaxCellData, after the existing cells, with cost
				// computed for the new level.
				itemCellData itemCellData = new itemCellData();
				itemCellData.Index = MonoSingleton<UserDataManager>.Instance.relicGrid.MaxCellData;
				itemCellData.Id = this._strRelicInfo[slot].idSeqCode.ToString();
				itemCellData.name = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.RELICS, 6, this._strRelicInfo[slot].idSeqCode);
				itemCellData.imgName = MonoSingleton<dataScr>.Instance.getGameData(DATA_TABLE.RELICS, 2, this._strRelicInfo[slot].idSeqCode);
				itemCellData.level = MonoSingleton<dataScr>.Instance.getUserDataDouble(USER_ROW.RELICS, USER_COLUMN.VALUE, this._strRelicInfo[slot].idSeqCode).ToString();
				itemCellData.cost = new string[1];
				itemCellData.cost[0] = MonoSingleton<BasicCalculator>.Instance.GetRelicCost(this._strRelicInfo[slot].idSeqCode, double.Parse(itemCellData.level)).ToString();
				itemCellData.desc = new string[2];
				// Each line is the option value divided by 100, left out when that gives zero,
				// then the option text: 250 gives "2.5" followed by the text.
				itemCellData.desc[0] = new StringBuilder(((MonoSingleton<UserDataManager>.Instance.GetRelicBuff(this._strRelicInfo[slot].idSeqCode - 1).item_1_opt_realValues / 100f != 0f) ? (MonoSingleton<UserDataManager>.Instance.GetRelicBuff(this._strRelicInfo[slot].idSeqCode - 1).item_1_opt_realValues / 100f).ToString() : string.Empty)).Append(MonoSingleton<UserDataManager>.Instance.GetRelicBuff(this._strRelicInfo[slot].idSeqCode - 1).item_1_opt_strings.ToString()).ToString();
				itemCellData.desc[1] = new StringBuilder(((MonoSingleton<UserDataManager>.Instance.GetRelicBuff(this._strRelicInfo[slot].idSeqCode - 1).item_2_opt_realValues / 100f != 0f) ? (MonoSingleton<UserDataManager>.Instance.GetRelicBuff(this._strRelicInfo[slot].idSeqCode - 1).item_2_opt_realValues / 100f).ToString() : string.Empty)).Append(MonoSingleton<UserDataManager>.Instance.GetRelicBuff(this._strRelicInfo[slot].idSeqCode - 1).item_2_opt_strings.ToString()).ToString();
				itemCellData.grid = MonoSingleton<UserDataManager>.Instance.relicGrid;
				MonoSingleton<UserDataManager>.Instance.relicGrid.AddItem(itemCellData, true);
				MonoSingleton<UserDataManager>.Instance.relicGrid.UpdateAllCellData();
				// Scrolls to the new cell only when the grid holds more than three.
				if (MonoSingleton<UserDataManager>.Instance.relicGrid.MaxCellData > 3)
				{
					MonoSingleton<UserDataManager>.Instance.relicGrid.SetPostion(MonoSingleton<UserDataManager>.Instance.relicGrid.MaxCellData);
				}
				MonoSingleton<UserDataManager>.Instance.updateUnitPower(0, true);
				// Locks the slot at once so it can't be bought twice.
				this._relicPopUpChild._relic[slot]._gameObjectCover.SetActive(true);
				this._relicPopUpChild._relic[slot]._buttonCollider.enabled = false;
				// Garnet is spent after the grid and power updates, then the balance label is
				// redrawn from the new total.
				MonoSingleton<UserDataManager>.Instance.useGarnet(unlockCost);
				this._relicPopUpChild._labelRelicCount.text = global::Constant.Constant.GetTextUnit(MonoSingleton<UserDataManager>.Instance.getGarnet(), false);
				// Rerunning SetRelicInfo and KeepRelicCount redoes every slot and button state
				// with the lower count and new balance.
				this.totalRemainCount--;
				this.SetRelicInfo(this._strRelicInfo, this.remainCount, this.totalRemainCount);
				this.KeepRelicCount();
			}, i.ToString()));
		}
		// The root's fourth child is a caption filled from language data through GetSpace.
		base.transform.GetChild(3).GetComponent<UILabel>().text = global::Constant.Constant.GetSpace(MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 34));
		base.transform.Find("Label_InfoText").gameObject.GetComponent<UILabel>().text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.STATUS, 3, 224);
	}

	// Token: 0x0600060A RID: 1546 RVA: 0x00049C9C File Offset: 0x00047E9C
	public void Close()
	{
		// iTween's oncomplete calls deactivate after the 0.2 second shrink.
		iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
		{
			"scale",
			Vector3.zero,
			"time",
			0.2f,
			"oncomplete",
			"deactivate"
		}));
		// Refreshes the relic summary as the popup closes; that call also hides the summary when
		// no relics are owned.
		MonoSingleton<HBTotalRelicInfo>.Instance.SetTotalRelicInfo();
	}

	// Token: 0x0600060B RID: 1547 RVA: 0x00049D09 File Offset: 0x00047F09
	public void deactivate()
	{
		base.gameObject.SetActive(false);
	}

	// Token: 0x0600060C RID: 1548 RVA: 0x00049D18 File Offset: 0x00047F18
	public void KeepRelicCount()
	{
		// The balance is read once and used for the label and every slot check.
		double garnet = MonoSingleton<UserDataManager>.Instance.getGarnet();
		this._relicPopUpChild._labelRelicCount.text = global::Constant.Constant.GetTextUnit(garnet, false);
		for (int i = 0; i < 6; i++)
		{
			// Slots at or beyond remainCount, or past the end of _strRelicInfo (filler), are hidden
			// by switching off their whole row, two levels above the button.
			if (this.remainCount < i + 1 || this._strRelicInfo.Length < i + 1)
			{
				this._relicPopUpChild._relic[i]._gameObjectCover.transform.parent.transform.parent.transform.gameObject.SetActive(false);
			}
			else
			{
				double cost = double.Parse(this._strRelicInfo[i]._needUpgradeValue);
				// Affordable when garnet is at least the cost: 300 garnet against a cost of 300
				// unlocks the slot.
				if (garnet >= cost)
				{
					this._relicPopUpChild._relic[i]._gameObjectCover.SetActive(false);
					this._relicPopUpChild._relic[i]._buttonCollider.enabled = true;
				}
				else
				{
					this._relicPopUpChild._relic[i]._gameObjectCover.SetActive(true);
					this._relicPopUpChild._relic[i]._buttonCollider.enabled = false;
				}
				// A relic already bought stays locked even when affordable, overriding the check
				// above.
				if (MonoSingleton<dataScr>.Instance.getUserData(USER_ROW.RELICS, USER_COLUMN.ACTIVE, this._strRelicInfo[i].idSeqCode) == "2")
				{
					this._relicPopUpChild._relic[i]._gameObjectCover.SetActive(true);
					this._relicPopUpChild._relic[i]._buttonCollider.enabled = false;
				}
			}
		}
		// Fewer than six offers left in total disables refresh whatever the timer says.
		if (this.totalRemainCount < 6)
		{
			this.disableRefreshButton();
		}
		// When the count differs from the RELICS table's row count, the relic panel's first
		// grandchild is switched off; nothing here turns it back on.
		if (this.totalRemainCount != MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.RELICS).Rows.Count)
		{
			MonoSingleton<UIBottomMenu>.Instance.getRelicPanel().gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
		}
	}

	// Token: 0x06000622 RID: 1570 RVA: 0x0004B1C0 File Offset: 0x000493C0
	private void SetLabelTimer(float time)
	{
		// Splits seconds into whole minutes and a float remainder, padding each to two digits: 125
		// gives "02:05", and 125.5 gives "02:05.5".
		int minutes = (int)time / 60;
		float seconds = time % 60f;
		if (minutes > 9)
		{
			if (seconds > 9f)
			{
				this._relicPopUpChild._labelRefreshTime.text = minutes.ToString() + ":" + seconds.ToString();
			}
			else
			{
				this._relicPopUpChild._labelRefreshTime.text = minutes.ToString() + ":0" + seconds.ToString();
			}
		}
		else if (seconds > 9f)
		{
			this._relicPopUpChild._labelRefreshTime.text = "0" + minutes.ToString() + ":" + seconds.ToString();
		}
		else
		{
			this._relicPopUpChild._labelRefreshTime.text = "0" + minutes.ToString() + ":0" + seconds.ToString();
		}
	}

	// Token: 0x040007CD RID: 1997
	private RelicPopUpChild _relicPopUpChild;

	// Token: 0x040007D2 RID: 2002
	private StrRelicInfo[] _strRelicInfo = new StrRelicInfo[6];

	// Token: 0x040007D3 RID: 2003
	public float _remainTime = 1f;

	// Token: 0x040007DC RID: 2012
	private int remainCount;

	// Token: 0x040007DD RID: 2013
	private int totalRemainCount;

	// Token: 0x04000B2E RID: 2862
	private System.Timers.Timer dd;
}
