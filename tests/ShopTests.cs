/*
 * Tests for spending in-game currencies: relic slots bought with garnet, boxes opened with jewels,
 * rebirth and hero awakening buttons, auto-quest purchases and the transcend step indicator. Each
 * test sets balances and stored rows through Jobs helpers or dataScr.setUserData, acts through
 * clicks or public methods, and then reads back the stored user data, the UserDataManager balances
 * and the labels in the popup. A relic in slot n is stored at RELICS row n + 1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Shorthand for the stored game and user data singleton.
	/// </summary>
	static dataScr Data { get { return MonoSingleton<dataScr>.Instance; } }
	/// <summary>
	/// Shorthand for the singleton that holds balances and the relic grid.
	/// </summary>
	static UserDataManager User { get { return MonoSingleton<UserDataManager>.Instance; } }

	/// <summary>
	/// Returns whether the Cover object over a relic slot's button is active.
	/// </summary>
	static bool Covered(UIPopUpRelicList popup, int slot)
	{
		return popup.transform.Find("SpriteRelicList" + slot + "/Button/Cover").gameObject.activeSelf;
	}

	[Fact]
	public void Relics_BuyingASlotOwnsTheRelicAndSpendsItsPrice()
	{
		// The scene starts with 30 garnet. Buying slot 1 costs 15 (30 → 15) and marks row 2 as
		// active "2" with value "1".
		UIPopUpRelicList popup = Jobs.RelicScene(6, 30, 10);
		Assert.Equal("Silver Shield", popup.transform.Find("SpriteRelicList1/LabelRelicName").GetComponent<UILabel>().text);
		Assert.True(Covered(popup, 5));
		Assert.False(Covered(popup, 4));
		EngineHost.Click(Jobs.RelicButton(popup, 1));
		Assert.Equal("2", Data.getUserData(USER_ROW.RELICS, USER_COLUMN.ACTIVE, 2));
		Assert.Equal("1", Data.getUserData(USER_ROW.RELICS, USER_COLUMN.VALUE, 2));
		Assert.Equal(15, User.getGarnet());
		Assert.Equal("15", popup.transform.Find("LabelRelicCount").GetComponent<UILabel>().text);
		// The bought relic adds 300 to the HP option at index 1, and it becomes the only cell in
		// the user's relic grid.
		Assert.Equal(300, Data.relicOption._Hp[1]);
		Assert.Equal(1, User.relicGrid.MaxCellData);
		Assert.StartsWith("Icon_Relic02 Silver Shield", Jobs.Cells(User.relicGrid));
		// Slot 4 was open before the purchase and is covered after it.
		Assert.True(Covered(popup, 4));
	}

	[Fact]
	public void Relics_FewerRelicsThanSlots_HidesTheFillerAndStillUnlocks()
	{
		// With four relics in six slots, slots 4 and 5 are hidden.
		UIPopUpRelicList popup = Jobs.RelicScene(4, 30, 10);
		Assert.False(popup.transform.Find("SpriteRelicList4").gameObject.activeSelf);
		Assert.False(popup.transform.Find("SpriteRelicList5").gameObject.activeSelf);
		// Slot 0 costs 10 here (30 → 20), and its row is 1.
		EngineHost.Click(Jobs.RelicButton(popup, 0));
		Assert.Equal("2", Data.getUserData(USER_ROW.RELICS, USER_COLUMN.ACTIVE, 1));
		Assert.Equal(20, User.getGarnet());
		Assert.True(Covered(popup, 0));
		Assert.False(Covered(popup, 2));
		Assert.True(Covered(popup, 3));
	}

	[Fact]
	public void Relics_TooLittleGarnet_SpendsNothing()
	{
		UIPopUpRelicList popup = Jobs.RelicScene(6, 30, 10);
		// Slot 5 costs more than the 30 garnet on hand. Its row stays "0", the balance is
		// unchanged and no relic is added.
		EngineHost.Click(Jobs.RelicButton(popup, 5));
		Assert.Equal("0", Data.getUserData(USER_ROW.RELICS, USER_COLUMN.ACTIVE, 6));
		Assert.Equal(30, User.getGarnet());
		Assert.Equal(0, User.relicGrid.MaxCellData);
	}

	[Fact]
	public void Relics_ABoughtRelicCannotBeBoughtAgain()
	{
		// Starting from 100 garnet, a second click on the same slot is refused: only 10 is spent
		// and only one relic is owned.
		UIPopUpRelicList popup = Jobs.RelicScene(6, 100, 10);
		EngineHost.Click(Jobs.RelicButton(popup, 0));
		EngineHost.Click(Jobs.RelicButton(popup, 0));
		Assert.Equal(90, User.getGarnet());
		Assert.Equal(1, User.relicGrid.MaxCellData);
		Assert.True(Covered(popup, 0));
	}

	[Fact]
	public void Relics_RefreshTimerReachingZeroFreesTheButton()
	{
		UIPopUpRelicList popup = Jobs.RelicScene(6, 30, 10);
		GameObject button = popup.transform.Find("RefreshButton").gameObject;
		// The refresh button starts disabled. With 599 passed in, the label reads 00:01 and the
		// button is still disabled.
		Assert.False(button.GetComponent<Collider>().enabled);
		popup.SetRefreshTime(599f);
		Assert.Equal("00:01", popup.transform.Find("LabelRefreshTime").GetComponent<UILabel>().text);
		Assert.False(button.GetComponent<Collider>().enabled);
		// Passing 1 switches the button to FREE, enables its collider and removes its cover.
		popup.SetRefreshTime(1f);
		Assert.Equal("FREE", button.transform.Find("Label").GetComponent<UILabel>().text);
		Assert.True(button.GetComponent<Collider>().enabled);
		Assert.False(button.transform.Find("Cover").gameObject.activeSelf);
	}

	[Fact]
	public void Relics_CloseShrinksAndShowsTheTotals()
	{
		UIPopUpRelicList popup = Jobs.RelicScene(6, 30, 10);
		EngineHost.Click(Jobs.RelicButton(popup, 0));
		popup.Close();
		EngineHost.Run(0.3f);
		Assert.False(popup.gameObject.activeSelf);
		GameObject total = MonoSingleton<HBTotalRelicInfo>.Instance.gameObject;
		// After one purchase at 10 garnet, the totals show one relic at total level 0 and 20
		// garnet left.
		Assert.Equal("Total Relics 1 / Total Lv 0", total.transform.Find("LabelTotal").GetComponent<UILabel>().text);
		Assert.Equal("20", total.transform.Find("LabelGarnet").GetComponent<UILabel>().text);
	}

	[Fact]
	public void Box_OpeningSpendsJewelsAndUpgradesOneItem()
	{
		UIPopUpOpenBox box = Jobs.BoxScene(100);
		// The normal box costs 30 jewels (100 → 70), and the same 30 is added to TOTAL_TOPAZ_USE.
		box.ClicPopUpkNormalBox();
		EngineHost.Click(Jobs.BoxButton(box));
		Assert.Equal(70, User.GetJewel());
		Assert.Equal("30", Data.getUserData(USER_ROW.TOTAL_TOPAZ_USE, USER_COLUMN.VALUE, 1));
		// Exactly one of the 36 hero equipment rows goes from level 0 to 1. The result label names
		// that item from column 6 of the equipment table, with a colour tag in front.
		int[] upgraded = Enumerable.Range(1, 36).Where(i => Data.getUserData(USER_ROW.HERO_EQUIP, USER_COLUMN.VALUE, i) == "1").ToArray();
		Assert.Single(upgraded);
		Assert.Equal("Lv.0 -> Lv.1", box.transform.Find("PanelAfterBox/PanelResult/LabelLv").GetComponent<UILabel>().text);
		Assert.Equal("[00FFFF]" + Data.getGameData(DATA_TABLE.EQUIPMENT, 6, upgraded[0]), box.transform.Find("PanelAfterBox/LabelIItemName").GetComponent<UILabel>().text);
	}

	[Fact]
	public void Box_TooFewJewels_SpendsNothingAndTheButtonStaysDisabled()
	{
		UIPopUpOpenBox box = Jobs.BoxScene(20);
		box.ClicPopUpkNormalBox();
		// With 20 jewels the button is covered and uses the btn_s_3 pressed sprite, and a click
		// spends nothing.
		Assert.True(Jobs.BoxButton(box).transform.Find("Cover").gameObject.activeSelf);
		Assert.Equal("btn_s_3", Jobs.BoxButton(box).GetComponent<UIButton>().pressedSprite);
		EngineHost.Click(Jobs.BoxButton(box));
		Assert.Equal(20, User.GetJewel());
		Assert.Equal("0", Data.getUserData(USER_ROW.TOTAL_TOPAZ_USE, USER_COLUMN.VALUE, 1));
	}

	[Fact]
	public void Rebirth_ButtonsFollowTheLevelAndTheJewels()
	{
		UIPopUpPlayerRebirth rebirth = Jobs.RebirthScene();
		Transform t = rebirth.transform;
		// At level 29 the single upgrade button is disabled. With 50 jewels the double button is
		// enabled and shows twice the last value: 3800 × 2 = 7600, displayed as 7.6K.
		Data.setUserData(USER_ROW.LV, USER_COLUMN.VALUE, "29", 1);
		Jobs.UIBalance(USER_ROW.JEWEL, 50);
		rebirth.SetLabel("info", "1500", "2000", "300", "3800");
		Assert.False(t.Find("UpGradeButton").GetComponent<Collider>().enabled);
		Assert.True(t.Find("DoubleUpGradeButton").GetComponent<Collider>().enabled);
		Assert.Equal("7.6K", t.Find("DoubleUpGradeButton/Label_Reward").GetComponent<UILabel>().text);
		// At level 30 the single button enables. At 49 jewels the double button disables and its
		// icon switches to the off sprite.
		Data.setUserData(USER_ROW.LV, USER_COLUMN.VALUE, "30", 1);
		Jobs.UIBalance(USER_ROW.JEWEL, 49);
		rebirth.SetLabel("info", "1500", "2000", "300", "3800");
		Assert.True(t.Find("UpGradeButton").GetComponent<Collider>().enabled);
		Assert.False(t.Find("DoubleUpGradeButton").GetComponent<Collider>().enabled);
		Assert.Equal("x2_off 1", t.Find("DoubleUpGradeButton/Sprite_x2Icon").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void HeroInfo_LocksPassivesAboveTheLevelAndAwakeningSpendsGold()
	{
		UIPopUpHeroInfo info = Jobs.HeroInfoScene();
		Jobs.UIBalance(USER_ROW.GOLD, 6000000);
		// At hero level 120, passive 4 is unlocked and passive 5 is still locked.
		info.SetHeroInfo(Jobs.HeroTexts(1, 120), 120, 1, "Human");
		Assert.False(info.transform.Find("tab2Parent/LabelPassiveSkill_4/Icon/Lock").gameObject.activeSelf);
		Assert.True(info.transform.Find("tab2Parent/LabelPassiveSkill_5/Icon/Lock").gameObject.activeSelf);
		Assert.Equal("Aldric", info.transform.Find("basicParent/LabelHeroName").GetComponent<UILabel>().text);
		// Awakening costs 5,000,000 gold (6,000,000 → 1,000,000). It sets the hero's VALUE2 to
		// "1", and the troop's material rim power becomes 6.
		EngineHost.Click(info.transform.Find("TransButton").gameObject);
		Assert.Equal(1000000, User.GetGold());
		Assert.Equal("1", Data.getUserData(USER_ROW.HERO, USER_COLUMN.VALUE2, 1));
		Assert.Equal("1001", Data.getUserData(USER_ROW.HERO, USER_COLUMN.VALUE, 1));
		Assert.Equal(6f, MonoSingleton<UnitManager>.Instance.GetTroop(true, 0).GetTroop().GetComponentInChildren<SkinnedMeshRenderer>().material.GetFloat("_RimPower"));
	}

	[Fact]
	public void AutoQuest_BuyingSpendsGoldAndOffersTheNext()
	{
		HBAutoQuestManager m = Jobs.AutoQuestScene();
		// Storing value "1" for hero row 2 and running one frame makes the first quest available.
		Data.setUserData(USER_ROW.HERO, USER_COLUMN.VALUE, "1", 2);
		EngineHost.RunFrame();
		Assert.Equal("Aldric Errand", m.labelQuestName.text);
		// Buying leaves 800 gold, stores quest 1 as "1" and moves the label on to the next quest.
		EngineHost.Click(m.button[0]);
		Assert.Equal(800, User.GetGold());
		Assert.Equal("1", Data.getUserData(USER_ROW.AUTO_QUEST, USER_COLUMN.VALUE, 1));
		Assert.Equal("Brenna Errand", m.labelQuestName.text);
	}

	[Fact]
	public void AutoQuest_TooLittleGold_SpendsNothing()
	{
		HBAutoQuestManager m = Jobs.AutoQuestScene();
		// With 150 gold, the buy button's collider is disabled and the third button object is
		// shown. Calling PurchaseAutoQuest directly still spends nothing.
		Jobs.UIBalance(USER_ROW.GOLD, 150);
		EngineHost.RunFrame();
		Assert.False(m.button[0].GetComponent<Collider>().enabled);
		Assert.True(m.button[2].activeSelf);
		m.PurchaseAutoQuest();
		Assert.Equal(150, User.GetGold());
		Assert.Equal("0", Data.getUserData(USER_ROW.AUTO_QUEST, USER_COLUMN.VALUE, 1));
	}

	[Fact]
	public void Trans_ShowsOnlyTheStepOfTheTranscendLevel()
	{
		HBTransStepIndicator step = Jobs.TransScene();
		// Hero 4's stored transcend value is 2, so only the third of the five step objects is
		// active.
		Data.setUserData(USER_ROW.HERO, USER_COLUMN.VALUE2, "2", 4);
		step.SetTransLv("4");
		Assert.Equal(new[] { false, false, true, false, false }, step.transLvObjs.Select(o => o.activeSelf).ToArray());
	}
}
