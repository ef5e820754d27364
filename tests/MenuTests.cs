/*
 * Scene-level checks for the in-game UI: the bottom menu, the trophy and effect lists, the options
 * popup, the utility popups and the base panel component. Each test builds its scene through a
 * Jobs helper, drives the UI through its public click and set methods, and advances engine time
 * with EngineHost.Run before checking anything that animates. The singletons UserDataManager and
 * dataScr hold the stored player data and the in-game panel that several tests read back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void BottomMenu_OpensOnePanel_AndClosesThemAll()
	{
		// Opening panel 1 sets three things at once: that panel is the open one, the skill bar is
		// hidden, and the effect parent moves to y = -120.
		UIBottomMenu menu = Jobs.MenuScene();
		GameObject effects = MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().getResource("effectParent");
		menu.SetVisiblePanel(1, false);
		Assert.Equal("PanelHeroUpGrade", Jobs.OpenPanels(menu));
		Assert.False(menu.transform.Find("PanelSkill_State/SkillBar").gameObject.activeSelf);
		Assert.Equal(-120f, effects.transform.localPosition.y);
		// Calling SetVisiblePanel with the same index a second time closes the panel instead of
		// reopening it.
		menu.SetVisiblePanel(1, false);
		Assert.Equal("none", Jobs.OpenPanels(menu));
		// After opening panel 5 and then panel 4, no panel is reported open.
		menu.SetVisiblePanel(5, false);
		menu.SetVisiblePanel(4, false);
		Assert.Equal("none", Jobs.OpenPanels(menu));
		menu.SetVisiblePanel(2, false);
		// The relic button's On marker is switched on by hand, so the test can check that
		// ClickCloseButton turns it off.
		menu.transform.Find("PanelBottomButton/ButtonRelic/On").gameObject.SetActive(true);
		menu.ClickCloseButton();
		Assert.Equal("none", Jobs.OpenPanels(menu));
		Assert.False(menu.transform.Find("PanelBottomButton/ButtonRelic/On").gameObject.activeSelf);
		// After everything closes, the effect parent moves down to y = -560.
		Assert.Equal(-560f, effects.transform.localPosition.y);
		menu.SetVisiblePanel(3, false);
		// Two calls in a row with no other change return false and then true, so each result
		// depends on the call before it.
		Assert.False(menu.GetInVisiblePanel());
		Assert.True(menu.GetInVisiblePanel());
	}

	[Fact]
	public void Trophies_ListEveryAchievementAtItsNextTier()
	{
		UIPopUpTrophyList list = Jobs.TrophyScene();
		// Achievement 1 is stored at value 2 before the list opens, and the list shows each entry
		// at its next tier.
		MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.ACHIEVE, USER_COLUMN.VALUE, "2", 1);
		list.ClickTrophyButton();
		Assert.Equal("Icon_Trophy01 Stage Breaker, level 100, cost 30, Reach stage", Jobs.Cell(list.transform.Find("FirstCell").GetComponent<itemCell>()));
		// The grid holds one cell fewer than there are achievements.
		Assert.Equal(MonoSingleton<dataScr>.Instance.achieveList.Count - 1, list.trophyGrid.MaxCellData);
		Assert.StartsWith("Icon_Trophy02 Hunter, level ", Jobs.Cells(list.trophyGrid));
		list.Close();
		// Closing animates, so the popup is only inactive after 0.3 seconds of engine time.
		EngineHost.Run(0.3f);
		Assert.False(list.gameObject.activeSelf);
	}

	[Fact]
	public void EffectList_ShowsRemainingTimesAndDropsExpiredEffects()
	{
		UIPopUpEffectList list = Jobs.EffectScene();
		list.ClickEffectButton();
		// Three effects are active at the start, and one of them shows an attack multiplier of 2.
		Assert.Equal(3, list.effectGrid.MaxCellData);
		string cells = Jobs.Cells(list.effectGrid);
		Assert.Contains("Buff_Attack Effect_Attack, 2 ", cells);
		Assert.Contains("Attack x2", cells);
		// After 60 seconds one effect has run out. On the next open the grid shrinks to two cells
		// and the gold effect indicator on the in-game panel is hidden.
		EngineHost.Run(60f);
		list.ClickEffectButton();
		Assert.Equal(2, list.effectGrid.MaxCellData);
		Assert.False(MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().getResource("Effect_Gold").activeSelf);
	}

	[Fact]
	public void Options_LanguageSwitchesAndCouponNeedsSignIn()
	{
		UIOption option = Jobs.OptionScene();
		UIIngamePanel panel = MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel();
		Assert.Equal("Sound", option.transform.Find("Entry1/Label").GetComponent<UILabel>().text);
		// After the language switch and 0.3 seconds, the stored flag reads 0. The boss label is
		// relabelled and uses the Korean font, and the options popup closes itself.
		option.ClickLanguage();
		EngineHost.Run(0.3f);
		Assert.Equal(0, PlayerPrefs.GetInt(Constant.Constant.IS_KOREA));
		Assert.Equal("보스", panel.getResource("LabelBoss").GetComponent<UILabel>().text);
		Assert.Equal(Constant.Constant.KOREAN_FONT, panel.getResource("LabelBoss").GetComponent<UILabel>().fontName);
		Assert.False(option.gameObject.activeSelf);
		GameObject coupon = panel.getResource("Coupon");
		// With no identity set, ClickCoupon opens nothing.
		SignInService.IdentityId = null;
		Jobs.OpenOption(option);
		option.ClickCoupon();
		Assert.False(coupon.activeSelf);
		SignInService.IdentityId = "player-1";
		option.ClickCoupon();
		// The identity is static, so it is cleared right after use to keep later tests from seeing
		// a signed-in player.
		SignInService.IdentityId = null;
		Assert.True(coupon.activeSelf);
		coupon.GetComponent<UICouponButton>().Close();
		EngineHost.Run(0.3f);
		Assert.False(coupon.activeSelf);
	}

	[Fact]
	public void Utility_SystemPopUps_SlideNotices_AndRebirthCheck()
	{
		HBUtility hb = Jobs.UtilityScene();
		// A block request returns the Block popup. Maintenance and service requests (the second
		// with the extra flag) return null, and the system panel stays hidden.
		Assert.Equal("Block", hb.showSystemPop("block").name);
		Assert.Null(hb.showSystemPop("maintenance"));
		Assert.Null(hb.showSystemPop("service", true));
		Assert.False(hb.systemPopPanel.activeSelf);
		// Two slide notices are queued. After 0.25 seconds only the first is showing, the second
		// joins after another 0.4 seconds, and after 3 seconds more none are left.
		hb.ShowSlidePopUp(1, 1);
		hb.ShowSlidePopUp(2, 1);
		EngineHost.Run(0.25f);
		Assert.StartsWith("Aldric", Jobs.Slides(hb));
		Assert.DoesNotContain("Brenna", Jobs.Slides(hb));
		EngineHost.Run(0.4f);
		Assert.Contains("Brenna", Jobs.Slides(hb));
		EngineHost.Run(3f);
		Assert.Equal("", Jobs.Slides(hb));
		// Below level 30 the rebirth check fails and puts the level requirement in the popup text.
		// Storing level 30 makes it pass.
		Assert.False(hb.CheckForRebirthLv());
		Assert.Equal("Rebirth opens at level 30", hb.HBPopUp.transform.Find("Content").GetComponent<UILabel>().text);
		MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.LV, USER_COLUMN.VALUE, "30", 1);
		Assert.True(hb.CheckForRebirthLv());
	}

	[Fact]
	public void Panels_OpenAndClose()
	{
		// No scene helper is used here, so the engine is reset by hand before the bare GameObject
		// is built.
		EngineHost.Reset();
		GameObject go = new GameObject("Panel");
		UIPanel uiPanel = go.AddComponent<UIPanel>();
		UIParentPanel panel = go.AddComponent<UIParentPanel>();
		// Adding UIParentPanel picks up the UIPanel already on the same object as its _panel.
		Assert.Same(uiPanel, panel._panel);
		panel.Close();
		Assert.False(go.activeSelf);
		panel.Open();
		Assert.True(go.activeSelf);
	}
}
