/*
 * Builds game UI scenes from prefabs and drives the bottom menu, trophy list, effect list, option
 * window, HBUtility pop-ups and two small panels, printing what is visible after each step. The
 * scene methods call EngineHost.Reset and LoadData and instantiate views with UIView. They then
 * hand the views the references they need (UserDataManager grids, HBUtility panel fields, pop-up
 * labels) before returning the component the job drives. The jobs, tagged with Job names, call the
 * views' own methods or EngineHost.Click and advance time with EngineHost.Run or RunFrame so close
 * animations and timers progress. They print through helpers shared with the shop jobs, such as
 * On, UIText and Cells.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Menus, lists and system pop-ups: bottom menu, trophy list, effect list, options, HBUtility, small panels.
/// </summary>
public static partial class Jobs
{
	// ---- bottom menu

	static readonly string[] MenuPanels = { "PanelPlayerUpGrade", "PanelHeroUpGrade", "PanelRelic", "PanelTrophy", "PanelItem", "PanelJewel" };

	/// <summary>The game screen and the bottom menu, its hero and relic grids given to UserDataManager.</summary>
	public static UIBottomMenu MenuScene()
	{
		EngineHost.Reset();
		LoadData();
		UIView("UIRoot");
		GameObject bottom = UIView("BottomMenu");
		// The grids are found inside this BottomMenu copy and stored on UserDataManager, so later
		// code reaching them through the singleton gets this copy's grids. A wrong path makes Find
		// return null and GetComponent throw.
		MonoSingleton<UserDataManager>.Instance.heroGrid = UIPart<UIReuseGrid>(bottom, "PanelHeroUpGrade/HeroScroll/Grid");
		MonoSingleton<UserDataManager>.Instance.relicGrid = UIPart<UIReuseGrid>(bottom, "PanelRelic/RelicScroll/Grid");
		return bottom.GetComponent<UIBottomMenu>();
	}

	/// <summary>The open panels' names, or "none".</summary>
	public static string OpenPanels(UIBottomMenu menu)
	{
		// Tests activeSelf of each child, so a panel counts as open even under an inactive
		// ancestor. With PanelRelic and PanelJewel active the result is "PanelRelic PanelJewel",
		// and an empty join becomes "none". A name with no matching child makes Find return null,
		// and the lambda then throws.
		string open = string.Join(" ", MenuPanels.Where(n => menu.transform.Find(n).gameObject.activeSelf));
		return open == "" ? "none" : open;
	}

	static void PrintMenu(UIBottomMenu menu)
	{
		Console.WriteLine("open: " + OpenPanels(menu) + "; button " + menu.GetButtonNum() + ", skill bar " + On(menu.gameObject, "PanelSkill_State/SkillBar")
			+ ", effect bar y " + MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().getResource("effectParent").transform.localPosition.y);
	}

	[Job("bottommenu")]
	public static void BottomMenu()
	{
		UIBottomMenu menu = MenuScene();
		PrintMenu(menu);
		// Each tuple is a panel index, the catagory flag and a label. Hero is opened twice, and
		// jewel followed by item is run twice, once without and once with catagory, so the output
		// compares the repeated and flagged cases.
		foreach (var (panel, catagory, what) in new[] { (1, false, "hero"), (1, false, "hero again"), (5, false, "jewel"), (4, false, "item over jewel"),
			(5, false, "jewel"), (4, true, "item over jewel, catagory"), (2, false, "relic") })
		{
			Console.WriteLine("-- " + what);
			menu.SetVisiblePanel(panel, catagory);
			PrintMenu(menu);
		}
		// The relic button's On child is switched on by hand, so the prints around
		// ClickCloseButton show whether closing changes it.
		menu.transform.Find("PanelBottomButton/ButtonRelic/On").gameObject.SetActive(true);
		Console.WriteLine("relic button lit: " + On(menu.gameObject, "PanelBottomButton/ButtonRelic/On"));
		Console.WriteLine("-- close button");
		menu.ClickCloseButton();
		PrintMenu(menu);
		Console.WriteLine("relic button lit: " + On(menu.gameObject, "PanelBottomButton/ButtonRelic/On"));
		// Trophy (index 3) is opened, then GetInVisiblePanel is called twice. The first result is
		// printed with the panels still open after it, the second on its own.
		menu.SetVisiblePanel(3, false);
		Console.WriteLine("-- back (trophy open): none was open " + menu.GetInVisiblePanel() + ", open " + OpenPanels(menu));
		Console.WriteLine("-- back again: none was open " + menu.GetInVisiblePanel());
	}

	// ---- trophies

	public static UIPopUpTrophyList TrophyScene()
	{
		EngineHost.Reset();
		LoadData();
		return UIView("PopUpTrophyList").GetComponent<UIPopUpTrophyList>();
	}

	[Job("trophies")]
	public static void Trophies()
	{
		UIPopUpTrophyList list = TrophyScene();
		dataScr data = MonoSingleton<dataScr>.Instance;
		data.setUserData(USER_ROW.ACHIEVE, USER_COLUMN.VALUE, "2", 1);
		data.setUserData(USER_ROW.ACHIEVE, USER_COLUMN.VALUE, "99", 2);
		// ACHIEVE rows 1 and 2 get the values 2 and 99 before ClickTrophyButton, so the list is
		// built from those progress values.
		Console.WriteLine("achievements " + data.achieveList.Count + "; the player has passed 2 tiers of the first and all of the second");
		list.ClickTrophyButton();
		Console.WriteLine("first cell: " + Cell(list.transform.Find("FirstCell").GetComponent<itemCell>()));
		UIReuseGrid grid = list.trophyGrid;
		// Steps through the grid in blocks of four, positioning on each block's last index,
		// clamped to the last cell. With MaxCellData 10 the positions are 3, 7 and 9, and only the
		// active cells are printed after each one.
		for (int start = 0; start < grid.MaxCellData; start += 4)
		{
			grid.SetPostion(Math.Min(start + 3, grid.MaxCellData - 1));
			foreach (itemCell c in grid.GetComponentsInChildren<itemCell>(true).Where(c => c.gameObject.activeSelf))
				Console.WriteLine("cell " + c.Index + ": " + Cell(c));
		}
		list.Close();
		// The first short run prints the scale part-way through the close, and the second runs on
		// past it to print the final state.
		EngineHost.Run(0.04f);
		Console.WriteLine("closing: " + On(list.gameObject) + ", scale " + list.transform.localScale.x.ToString("0.00"));
		EngineHost.Run(0.2f);
		Console.WriteLine("closed: " + On(list.gameObject) + ", scale " + list.transform.localScale);
	}

	// ---- effect list

	/// <summary>
	/// The game screen with active effects on its effect bar (each: icon, title, remaining seconds),
	/// and the effect list pop-up.
	/// </summary>
	public static UIPopUpEffectList EffectScene()
	{
		EngineHost.Reset();
		LoadData();
		UIIngamePanel panel = UIView("UIRoot").GetComponentInChildren<UIIngamePanel>();
		effectBottom bar = panel.getResource("effectParent").GetComponent<effectBottom>();
		// Attack gets two entries in repList (125 and 3599 seconds) and Gold gets one (59
		// seconds). Each icon object is switched on, titled and added to the bar's list before the
		// pop-up is created.
		foreach (var (icon, title, times) in new[] { ("Effect_Attack", "Attack x2", new[] { 125.0, 3599.0 }), ("Effect_Gold", "Gold x2", new[] { 59.0 }) })
		{
			GameObject obj = panel.getResource(icon);
			obj.SetActive(true);
			obj.GetComponent<effectBottom>().title = title;
			EffectBottomEntry entry = new EffectBottomEntry();
			entry.obj = obj;
			entry.repList.AddRange(times);
			bar.list.Add(entry);
		}
		return UIView("PopUpEffectList").GetComponent<UIPopUpEffectList>();
	}

	[Job("effectlist")]
	public static void EffectList()
	{
		UIPopUpEffectList list = EffectScene();
		effectBottom bar = MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().getResource("effectParent").GetComponent<effectBottom>();
		// Two rounds with 60 s of engine time between them. 60 is past Gold's 59 s, so the second
		// round shows the lists after Gold's time has run out.
		for (int round = 0; round < 2; round++)
		{
			list.ClickEffectButton();
			Console.WriteLine("effects " + bar.list.Count + ", cells " + list.effectGrid.MaxCellData + ": " + Cells(list.effectGrid));
			foreach (EffectBottomEntry e in bar.list)
				Console.WriteLine(e.obj.name + " " + On(e.obj) + ": items " + string.Join(", ", e.itemList.Select(i => i.desc[0])));
			if (round == 0)
			{
				Console.WriteLine("-- 60 s later");
				EngineHost.Run(60f);
				Console.WriteLine("Effect_Gold icon " + On(MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().getResource("Effect_Gold")));
			}
		}
	}

	// ---- options

	public static UIOption OptionScene()
	{
		EngineHost.Reset();
		LoadData();
		new GameObject("awsScr").AddComponent<awsScr>();
		UIIngamePanel panel = UIView("UIRoot").GetComponentInChildren<UIIngamePanel>();
		GameObject option = UIView("Option");
		// The option window is moved under the in-game panel, and one frame is run before its
		// component is returned.
		option.transform.SetParent(panel.transform);
		EngineHost.RunFrame();
		return option.GetComponent<UIOption>();
	}

	/// <summary>Shows the option window again, as its menu button does.</summary>
	public static void OpenOption(UIOption option)
	{
		option.transform.localScale = Vector3.one;
		option.gameObject.SetActive(true);
	}

	static void PrintOption(UIOption option)
	{
		GameObject o = option.gameObject;
		Console.WriteLine("IS_KOREA " + PlayerPrefs.GetInt(Constant.Constant.IS_KOREA) + "; labels: "
			+ string.Join(", ", new[] { 1, 4, 5, 6, 7, 8, 9 }.Select(i => i + "=" + UIText(o, "Entry" + i + "/Label")))
			+ "; entry 7 " + On(o, "Entry7") + ", entry 9 " + On(o, "Entry9") + ", entry 11 " + On(o, "Entry11") + " " + UIPart<UIButton>(o, "Entry11").normalSprite);
	}

	[Job("options")]
	public static void Options()
	{
		UIOption option = OptionScene();
		UIIngamePanel panel = MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel();
		PrintOption(option);
		Console.WriteLine("boss label " + UIText(panel.gameObject, "LabelBoss"));
		Console.WriteLine("-- language");
		option.ClickLanguage();
		EngineHost.Run(0.3f);
		Console.WriteLine("IS_KOREA " + PlayerPrefs.GetInt(Constant.Constant.IS_KOREA) + ", boss label " + UIText(panel.gameObject, "LabelBoss")
			+ ", font " + UIPart<UILabel>(panel.gameObject, "LabelBoss").fontName + ", option label font " + UIPart<UILabel>(option.gameObject, "Entry1/Label").fontName
			+ "; option window " + On(option.gameObject));
		OpenOption(option);
		option.ClickLanguage();
		EngineHost.Run(0.3f);
		Console.WriteLine("again: IS_KOREA " + PlayerPrefs.GetInt(Constant.Constant.IS_KOREA) + ", boss label " + UIText(panel.gameObject, "LabelBoss")
			+ ", font " + UIPart<UILabel>(panel.gameObject, "LabelBoss").fontName);
		GameObject coupon = panel.getResource("Coupon");
		// Coupon is tried first signed out (null) and then with a sample id. IdentityId is static,
		// so it is set back to null at the end for later jobs.
		foreach (string id in new[] { null, "player-7f3a" })
		{
			SignInService.IdentityId = id;
			Console.WriteLine("-- coupon, " + (id == null ? "not signed in" : "signed in as " + id));
			OpenOption(option);
			option.ClickCoupon();
			EngineHost.Run(0.3f);
			Console.WriteLine("option window " + On(option.gameObject) + ", coupon " + On(coupon) + ", scale " + coupon.transform.localScale);
		}
		Console.WriteLine("-- coupon close");
		coupon.GetComponent<UICouponButton>().Close();
		EngineHost.Run(0.3f);
		Console.WriteLine("coupon " + On(coupon));
		SignInService.IdentityId = null;
	}

	// ---- utility

	public static HBUtility UtilityScene()
	{
		EngineHost.Reset();
		LoadData();
		GameObject u = UIView("Utility");
		HBUtility hb = u.GetComponent<HBUtility>();
		hb.systemPopPanel = u.transform.Find("SystemPopPanel").gameObject;
		hb.popUpNetworkConnection = u.transform.Find("NetworkPopUp").gameObject;
		hb.slidePopUpManager = UIPart<HBSlidePopUpManager>(u, "SlidePopUp");
		hb.HBPopUp = u.transform.Find("HBPopUp").gameObject;
		HBPoUpManager pop = hb.HBPopUp.GetComponent<HBPoUpManager>();
		pop.title = UIPart<UILabel>(u, "HBPopUp/Title");
		pop.content = UIPart<UILabel>(u, "HBPopUp/Content");
		pop.buttonLabel = UIPart<UILabel>(u, "HBPopUp/Button/Label");
		EngineHost.RunFrame();
		return hb;
	}

	/// <summary>The slide notices on screen: label and x position.</summary>
	public static string Slides(HBUtility hb)
	{
		Transform m = hb.slidePopUpManager.transform;
		// Range(1, childCount - 1) yields child indexes 1 to childCount - 1 and leaves child 0
		// out; with 4 children it reads 1, 2 and 3. With no children the count is -1 and Range
		// throws. Positions are rounded to whole units.
		return string.Join("; ", Enumerable.Range(1, m.childCount - 1).Select(i => m.GetChild(i)).Where(t => t.gameObject.activeSelf)
			.Select(t => t.Find("Label").GetComponent<UILabel>().text + " @" + Math.Round(t.localPosition.x) + "," + Math.Round(t.localPosition.y)));
	}

	static void PrintHBPopUp(HBUtility hb)
	{
		GameObject p = hb.HBPopUp;
		Console.WriteLine("pop-up " + On(p) + ": " + UIText(p, "Title") + " / " + UIText(p, "Content") + " / [" + UIText(p, "Button/Label") + "]");
	}

	[Job("utility")]
	public static void Utility()
	{
		HBUtility hb = UtilityScene();
		Transform variants = hb.systemPopPanel.transform.GetChild(0);
		foreach (var (what, pass) in new[] { ("service", false), ("client", false), ("clientForce", false), ("block", false), ("upgrade", false), ("maintenance", false), ("service", true) })
		{
			GameObject shown = hb.showSystemPop(what, pass);
			Console.WriteLine("system pop " + what + (pass ? " (pass)" : "") + ": returns " + (shown == null ? "null" : shown.name) + ", panel " + On(hb.systemPopPanel)
				+ ", showing " + string.Join(" ", variants.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)));
		}
		hb.EnableNetworkConnectionPopUp();
		Console.WriteLine("network pop-up " + On(hb.popUpNetworkConnection));
		hb.DisableNetworkConnectionPopUp();
		Console.WriteLine("network pop-up " + On(hb.popUpNetworkConnection));

		Console.WriteLine("-- three skill notices");
		hb.ShowSlidePopUp(1, 1);
		hb.ShowSlidePopUp(2, 1);
		hb.ShowSlidePopUp(3, 1);
		string last = null;
		for (int i = 0; i < 150; i++)
		{
			EngineHost.RunFrame();
			string now = Slides(hb);
			// Prints when the text changed and either the frame count is a multiple of five or the
			// number of ';' parts changed. An empty string splits into one part, the same as a
			// single notice, so going from none to one notice is caught only on a fifth frame.
			if (now != last && (Time.frameCount % 5 == 0 || now.Split(';').Length != (last ?? "").Split(';').Length))
			{
				Console.WriteLine(Time.time.ToString("0.00") + "s: " + (now == "" ? "none" : now));
				last = now;
			}
		}

		Console.WriteLine("-- rebirth level check (FORMULA 59 = " + MonoSingleton<dataScr>.Instance.getGameData(DATA_TABLE.FORMULA, 1, 59) + ")");
		foreach (string lv in new[] { "29", "30" })
		{
			// The pop-up is hidden before each level, so the print shows only what this check left
			// showing.
			hb.HBPopUp.SetActive(false);
			MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.LV, USER_COLUMN.VALUE, lv, 1);
			Console.WriteLine("level " + lv + ": can rebirth " + hb.CheckForRebirthLv());
			PrintHBPopUp(hb);
		}
		hb.IsRebirthSceneInit = true;
		hb.PopUpRebirthTip();
		PrintHBPopUp(hb);
		Console.WriteLine("rebirth scene init " + hb.IsRebirthSceneInit);
	}

	// ---- panels

	/// <summary>A mailbox button that shows the number it was given.</summary>
	public class MailBoxButtonProbe : UIMailBoxButton
	{
		/// <summary>
		/// Reads the inherited buttonNum field, so the job can print the value SetButton left
		/// there.
		/// </summary>
		public int Number { get { return buttonNum; } }
	}

	[Job("panels")]
	public static void Panels()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("MailPanel");
		go.AddComponent<UIPanel>();
		// UIPanel is added before UIParentPanel, and the next print reports whether _panel got
		// set.
		UIParentPanel panel = go.AddComponent<UIParentPanel>();
		Console.WriteLine("panel " + On(go) + ", its UIPanel " + (panel._panel != null));
		panel.Close();
		Console.WriteLine("closed: " + On(go));
		panel.Open();
		Console.WriteLine("opened: " + On(go));
		for (int i = 0; i < 3; i++)
		{
			GameObject b = new GameObject("MailBoxButton" + i);
			b.transform.SetParent(go.transform);
			MailBoxButtonProbe button = b.AddComponent<MailBoxButtonProbe>();
			button.SetButton(i);
			Console.WriteLine(b.name + ": button " + button.Number);
		}
	}
}
