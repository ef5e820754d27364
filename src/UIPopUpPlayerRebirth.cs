/*
 * Shows a rebirth popup. Its labels and buttons are found under its own transform, and it displays
 * bonus figures passed in as strings. It enables the plain and the doubled rebirth buttons by
 * comparing the player's level and jewel count with values from the formula table. SetChild runs
 * in Awake and again from SetLabel whenever the label references are still null, so SetLabel can
 * be called before the object has woken. Close shrinks the popup to zero scale over 0.2 seconds
 * with iTween, which then calls deactivate to switch it off.
 */
using System;
using UnityEngine;


// Token: 0x020000DF RID: 223
[AddComponentMenu("2D Toolkit/UI/UIPopUpPlayerRebirth")]
public class UIPopUpPlayerRebirth : MonoSingleton<UIPopUpPlayerRebirth>
{
	// Token: 0x060006A2 RID: 1698 RVA: 0x0004E6E3 File Offset: 0x0004C8E3
	private void Awake()
	{
		// Caches every child reference as soon as the object wakes.
		this.SetChild();
	}

	// Token: 0x060006A3 RID: 1699 RVA: 0x0004E6EC File Offset: 0x0004C8EC
	private void SetChild()
	{
		// Each lookup is by exact child name; if a child is missing, FindChild returns null and
		// the chained GetComponent throws.
		this._labelLanguageInfo = base.transform.FindChild("LabelInfo").GetComponent<UILabel>();
		this._labelplayBonus = base.transform.FindChild("LabelPlayer_Bonus").GetComponent<UILabel>();
		this._labelheroesBonus = base.transform.FindChild("LabelHeroes_Bonus").GetComponent<UILabel>();
		this._labelstageBonus = base.transform.FindChild("LabelStage_Bonus").GetComponent<UILabel>();
		this._labeltotal = base.transform.FindChild("LabelTotal").GetComponent<UILabel>();
		this._upgradeButton = base.transform.FindChild("UpGradeButton").GetComponent<UIButton>();
		this._doubleUpgradeButton = base.transform.FindChild("DoubleUpGradeButton").GetComponent<UIButton>();
		// The cost label, reward label and x2 icon sit under the double button, not under the
		// popup root.
		this._labelCostValue = this._doubleUpgradeButton.gameObject.transform.FindChild("Label_Cost").GetComponent<UILabel>();
		this._labelRewardValue = this._doubleUpgradeButton.gameObject.transform.FindChild("Label_Reward").GetComponent<UILabel>();
		this._doubleIcon = this._doubleUpgradeButton.gameObject.transform.FindChild("Sprite_x2Icon").GetComponent<UISprite>();
	}

	// Token: 0x060006A4 RID: 1700 RVA: 0x0004E8AF File Offset: 0x0004CAAF
	public void rebirthActive(bool isRebirth)
	{
		// When isRebirth is true the plain button's collider is turned off; a later SetLabel call
		// sets that collider again from the level check, whatever this flag holds.
		this.rebirth = isRebirth;
		this._upgradeButton.GetComponent<BoxCollider>().enabled = !isRebirth;
	}

	// Token: 0x060006A5 RID: 1701 RVA: 0x0004E8D0 File Offset: 0x0004CAD0
	public void SetLabel(string info, string playBonus, string heroesBonus, string stageBonus, string total)
	{
		// _labelLanguageInfo stands in for all references, since SetChild assigns them together.
		if (this._labelLanguageInfo == null)
		{
			this.SetChild();
		}
		this._labelLanguageInfo.text = info;
		this._labelplayBonus.text = global::Constant.Constant.GetTextUnit(Convert.ToDouble(playBonus), false);
		this._labelheroesBonus.text = global::Constant.Constant.GetTextUnit(Convert.ToDouble(heroesBonus), false);
		this._labelstageBonus.text = global::Constant.Constant.GetTextUnit(Convert.ToDouble(stageBonus), false);
		this._labeltotal.text = global::Constant.Constant.GetTextUnit(Convert.ToDouble(total), false);
		// Each value label's first child is its caption, taken from SYSTEM language data and
		// followed by " : ".
		this._labelplayBonus.transform.GetChild(0).GetComponent<UILabel>().text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 2) + " : ";
		this._labelheroesBonus.transform.GetChild(0).GetComponent<UILabel>().text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 3) + " : ";
		this._labelstageBonus.transform.GetChild(0).GetComponent<UILabel>().text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 4) + " : ";
		this._labeltotal.transform.GetChild(0).GetComponent<UILabel>().text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 5) + " : ";
		// The plain button is clickable only when the user's level value is at least the formula
		// threshold; its sprite switches between _activeButton and _hideButton to match.
		if (MonoSingleton<dataScr>.Instance.getUserDataDouble(USER_ROW.LV, USER_COLUMN.VALUE, 1) >= MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.FORMULA, 1, 59))
		{
			this._upgradeButton.GetComponent<BoxCollider>().enabled = true;
			this._upgradeButton.normalSprite = this._activeButton;
		}
		else
		{
			this._upgradeButton.GetComponent<BoxCollider>().enabled = false;
			this._upgradeButton.normalSprite = this._hideButton;
		}
		// The doubled rebirth is affordable when jewels are at least this cost, so an equal amount
		// enables the button and sets the x2 icon to its on sprite.
		double doubleCost = MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.FORMULA, 1, 43);
		if (MonoSingleton<UserDataManager>.Instance.GetJewel() >= doubleCost)
		{
			this._doubleUpgradeButton.GetComponent<BoxCollider>().enabled = true;
			this._doubleUpgradeButton.normalSprite = this._activeButton;
			this._doubleIcon.spriteName = "x2_on";
		}
		else
		{
			this._doubleUpgradeButton.GetComponent<BoxCollider>().enabled = false;
			this._doubleUpgradeButton.normalSprite = this._hideButton;
			this._doubleIcon.spriteName = "x2_off 1";
		}
		// The cost is shown with plain ToString, not unit-formatted like the other values.
		this._labelCostValue.text = doubleCost.ToString();
		// The reward is twice the total: a total of "1500" displays the formatted text for 3000.
		double doubleReward = Convert.ToDouble(total);
		doubleReward *= 2.0;
		this._labelRewardValue.text = global::Constant.Constant.GetTextUnit(doubleReward, false);
	}

	// Token: 0x060006A6 RID: 1702 RVA: 0x0004EBBC File Offset: 0x0004CDBC
	public void Close()
	{
		// When the 0.2 second scale-down finishes, iTween's oncomplete sends "deactivate" to this
		// object, so that method must keep its exact name.
		iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
		{
			"scale",
			Vector3.zero,
			"time",
			0.2f,
			"oncomplete",
			"deactivate"
		}));
	}

	// Token: 0x060006A7 RID: 1703 RVA: 0x0004EC29 File Offset: 0x0004CE29
	protected void deactivate()
	{
		// Only deactivates; the scale is left at zero.
		base.gameObject.SetActive(false);
	}

	// Token: 0x04000A33 RID: 2611
	private UILabel _labelLanguageInfo;

	// Token: 0x04000A34 RID: 2612
	private UILabel _labelplayBonus;

	// Token: 0x04000A35 RID: 2613
	private UILabel _labelheroesBonus;

	// Token: 0x04000A36 RID: 2614
	private UILabel _labelstageBonus;

	// Token: 0x04000A37 RID: 2615
	private UILabel _labeltotal;

	// Token: 0x04000A38 RID: 2616
	private UIButton _upgradeButton;

	// Token: 0x04000A39 RID: 2617
	private UIButton _doubleUpgradeButton;

	// Token: 0x04000A3A RID: 2618
	private UILabel _labelCostValue;

	// Token: 0x04000A3B RID: 2619
	private UILabel _labelRewardValue;

	// Token: 0x04000A3C RID: 2620
	private UISprite _doubleIcon;

	// Token: 0x04000A3D RID: 2621
	private bool rebirth;

	// Token: 0x04000A3E RID: 2622
	protected string _hideButton = "btn_b_3";

	// Token: 0x04000A3F RID: 2623
	protected string _activeButton = "btn_b_1";
}
