/*
 * Provides the helpers every job uses and drives the shop pop-ups: relic list, equipment box,
 * rebirth, hero info, auto quest and transcend steps. UIView instantiates a prefab from
 * Resources/Prefabs/UI, and UIPart and UIText reach children by slash path. UIBalance writes a
 * currency into the player's data, and UIWire adds an onClick delegate so EngineHost.Click on that
 * button calls the named method. Most shop scenes reset the host, load data, set balances,
 * instantiate views and fill in the fields the scripts read. The jobs then click or call methods
 * and print labels, sprites, collider and active states, and balances after each step.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The shop pop-ups: relic list, equipment box, rebirth, hero info, auto quest, transcend steps.
/// </summary>
public static partial class Jobs
{
	/// <summary>A copy of the view Resources/Prefabs/UI/name in the scene (its Awake runs).</summary>
	public static GameObject UIView(string name)
	{
		// Resources.Load returns null for a missing prefab, and Instantiate then throws
		// ArgumentException, so a wrong name fails here.
		return UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/UI/" + name));
	}

	public static T UIPart<T>(GameObject root, string path) where T : Component
	{
		// Transform.Find takes a slash path relative to root, such as "HBPopUp/Button/Label". A
		// missing path returns null, and GetComponent then throws NullReferenceException.
		return root.transform.Find(path).GetComponent<T>();
	}

	public static string UIText(GameObject root, string path)
	{
		return UIPart<UILabel>(root, path).text;
	}

	/// <summary>Sets a currency's balance (GOLD, JEWEL, GARNET) in the player's data.</summary>
	public static void UIBalance(USER_ROW row, double value)
	{
		// Writes the value as text into the VALUE column at index 1 of the given user row; the
		// jobs call this before creating views.
		MonoSingleton<dataScr>.Instance.setUserData(row, USER_COLUMN.VALUE, value.ToString(), 1);
	}

	/// <summary>Wires an NGUI button to a method, as the scene's onClick list does.</summary>
	public static GameObject UIWire(GameObject button, MonoBehaviour target, string method)
	{
		// Builds the delegate from the target and the method's name. onClick is a list, so wiring
		// the same button twice adds a second call.
		button.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		return button;
	}

	static string Balances()
	{
		UserDataManager user = MonoSingleton<UserDataManager>.Instance;
		return "gold " + user.GetGold() + ", jewel " + user.GetJewel() + ", garnet " + user.getGarnet();
	}

	/// <summary>
	/// Reports activeSelf, not activeInHierarchy, so a child switched on under an inactive parent
	/// still prints "on".
	/// </summary>
	static string On(GameObject go) { return go.activeSelf ? "on" : "off"; }

	static string On(GameObject root, string path) { return On(root.transform.Find(path).gameObject); }

	static string Enabled(GameObject root, string path)
	{
		// Reads the Collider's enabled flag, which the prints call enabled or disabled. A child
		// without a Collider makes this throw.
		return root.transform.Find(path).GetComponent<Collider>().enabled ? "enabled" : "disabled";
	}

	/// <summary>The shown cells of a grid: icon, name, level, cost, descriptions.</summary>
	public static string Cells(UIReuseGrid grid)
	{
		// Searches inactive children too, then keeps only those with activeSelf, in hierarchy
		// order, joined with " | ".
		return string.Join(" | ", grid.GetComponentsInChildren<itemCell>(true).Where(c => c.gameObject.activeSelf).Select(Cell));
	}

	public static string Cell(itemCell c)
	{
		Func<string, string> text = n => c.transform.Find(n).GetComponent<UILabel>().text;
		string s = c.transform.Find("Icon").GetComponent<UISprite>().spriteName + " " + text("LabelName");
		// Level and cost are added only when LabelLevel is not empty, and the second description
		// only when it has text, e.g. "Icon_A Sword, level 3, cost 100, Attack +5%".
		if (text("LabelLevel") != "")
			s += ", level " + text("LabelLevel") + ", cost " + text("LabelCost");
		return s + ", " + text("LabelDesc0") + (text("LabelDesc1") == "" ? "" : ", " + text("LabelDesc1"));
	}

	// ---- relics

	/// <summary>
	/// The relic pop-up as the relic panel opens it: the bottom menu (its relic grid is
	/// UserDataManager.relicGrid), the total relic info, the pop-up with the first `count` relics
	/// offered and the refresh countdown started.
	/// </summary>
	public static UIPopUpRelicList RelicScene(int count, double garnet, double jewels)
	{
		EngineHost.Reset();
		LoadData();
		// Garnet and jewel balances are written before any view is instantiated.
		UIBalance(USER_ROW.GARNET, garnet);
		UIBalance(USER_ROW.JEWEL, jewels);
		UIView("UIRoot");
		GameObject bottom = UIView("BottomMenu");
		MonoSingleton<UserDataManager>.Instance.relicGrid = UIPart<UIReuseGrid>(bottom, "PanelRelic/RelicScroll/Grid");
		GameObject total = UIView("TotalRelicInfo");
		HBTotalRelicInfo info = total.GetComponent<HBTotalRelicInfo>();
		info.totalRelicInfo = UIPart<UILabel>(total, "LabelTotal");
		info.rebirthInfo = UIPart<UILabel>(total, "LabelRebirth");
		info.heroMaxLvInfo = UIPart<UILabel>(total, "LabelHeroMaxLv");
		info.garnetInfo = UIPart<UILabel>(total, "LabelGarnet");
		UIPopUpRelicList popup = UIView("PopUpRelicList").GetComponent<UIPopUpRelicList>();
		// The refresh countdown is set to 0 before the offer is shown. SetRelicInfo gets the
		// offer, the number 6 (the same count of SpriteRelicList children PrintRelicSlots reads)
		// and the RELICS table's row count, and KeepRelicCount runs last.
		popup.SetRefreshTime(0f);
		popup.SetRelicInfo(RelicOffer(count), 6, MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.RELICS).Rows.Count);
		popup.KeepRelicCount();
		return popup;
	}

	/// <summary>The display texts of relics 1..count, priced as the pop-up prices them.</summary>
	public static StrRelicInfo[] RelicOffer(int count)
	{
		dataScr data = MonoSingleton<dataScr>.Instance;
		StrRelicInfo[] offer = new StrRelicInfo[count];
		// Buff index i is zero-based, while idSeqCode and the table rows are i + 1. A count of 0
		// gives an empty array.
		for (int i = 0; i < count; i++)
		{
			RelicBuff buff = MonoSingleton<UserDataManager>.Instance.GetRelicBuff(i);
			offer[i] = new StrRelicInfo();
			offer[i].idSeqCode = i + 1;
			offer[i]._iconSpriteName = data.getGameData(DATA_TABLE.RELICS, 2, i + 1);
			offer[i]._relicName = data.getLanguageGameData(DATA_TABLE.RELICS, 6, i + 1);
			// Option values are shown divided by 100, so 1250 becomes "12.5". The price is
			// itemCostUnlock times FORMULA entry 57.
			offer[i]._valueOption_1 = (buff.item_1_opt_realValues / 100f).ToString();
			offer[i]._relicItemInfo_1 = buff.item_1_opt_strings;
			offer[i]._valueOption_2 = (buff.item_2_opt_realValues / 100f).ToString();
			offer[i]._relicItemInfo_2 = buff.item_2_opt_strings;
			offer[i]._needUpgradeValue = (buff.itemCostUnlock * data.getGameDataDouble(DATA_TABLE.FORMULA, 1, 57)).ToString();
		}
		return offer;
	}

	public static GameObject RelicButton(UIPopUpRelicList popup, int slot)
	{
		return popup.transform.Find("SpriteRelicList" + slot + "/Button").gameObject;
	}

	static void PrintRelicSlots(UIPopUpRelicList popup)
	{
		GameObject p = popup.gameObject;
		for (int i = 0; i < 6; i++)
		{
			string s = "SpriteRelicList" + i + "/";
			// A hidden slot is reported and skipped before its labels are read.
			if (!p.transform.Find("SpriteRelicList" + i).gameObject.activeSelf)
			{
				Console.WriteLine("slot " + i + ": hidden");
				continue;
			}
			Console.WriteLine("slot " + i + ": " + UIPart<UISprite>(p, s + "SpriteIcon").spriteName + " " + UIText(p, s + "LabelRelicName")
				+ ", price " + UIText(p, s + "LabelNeedUpgradeValue") + ", " + UIText(p, s + "LabelRelicItemInfo_1") + ", " + UIText(p, s + "LabelRelicItemInfo_2")
				+ ", button " + Enabled(p, s + "Button") + ", cover " + On(p, s + "Button/Cover"));
		}
	}

	static void PrintRefresh(UIPopUpRelicList popup)
	{
		GameObject p = popup.gameObject;
		Console.WriteLine("refresh: time " + UIText(p, "LabelRefreshTime") + ", button label " + UIText(p, "RefreshButton/Label")
			+ ", button " + Enabled(p, "RefreshButton") + ", cover " + On(p, "RefreshButton/Cover"));
	}

	[Job("relics")]
	public static void Relics()
	{
		// 30 garnet and 10 jewels. Slot n offers relic n + 1, so slot 1 is relic 2 and slot 4 is
		// relic 5.
		UIPopUpRelicList popup = RelicScene(6, 30, 10);
		GameObject p = popup.gameObject;
		dataScr data = MonoSingleton<dataScr>.Instance;
		Console.WriteLine("title: " + UIText(p, "LabelTitle").Replace("\n", " / ") + "; info: " + UIText(p, "Label_InfoText"));
		Console.WriteLine("garnet label: " + UIText(p, "LabelRelicCount") + " (" + Balances() + ")");
		PrintRelicSlots(popup);
		PrintRefresh(popup);

		Console.WriteLine("-- click slot 1 (" + data.getLanguageGameData(DATA_TABLE.RELICS, 6, 2) + ")");
		EngineHost.Click(RelicButton(popup, 1));
		Console.WriteLine("relic 2: ACTIVE " + data.getUserData(USER_ROW.RELICS, USER_COLUMN.ACTIVE, 2) + ", level " + data.getUserData(USER_ROW.RELICS, USER_COLUMN.VALUE, 2)
			+ ", relic attack bonus " + data.relicOption._Attack[1] + ", hp bonus " + data.relicOption._Hp[1]);
		Console.WriteLine("garnet label: " + UIText(p, "LabelRelicCount") + " (" + Balances() + ")");
		UIReuseGrid grid = MonoSingleton<UserDataManager>.Instance.relicGrid;
		Console.WriteLine("relic grid (" + grid.MaxCellData + "): " + Cells(grid));
		PrintRelicSlots(popup);
		Console.WriteLine("-- click slot 1 again");
		// Slot 1 is clicked a second time, and only the grid size and balances are printed, to
		// show what a repeated click changes.
		EngineHost.Click(RelicButton(popup, 1));
		Console.WriteLine("relic grid (" + grid.MaxCellData + "), " + Balances());
		Console.WriteLine("-- click slot 4 (price above the garnet)");
		EngineHost.Click(RelicButton(popup, 4));
		Console.WriteLine("relic 5: ACTIVE " + data.getUserData(USER_ROW.RELICS, USER_COLUMN.ACTIVE, 5) + ", " + Balances());
		Console.WriteLine("new-relic badge of the relic panel: " + On(MonoSingleton<UIBottomMenu>.Instance.getRelicPanel(), "Notice/Badge"));

		Console.WriteLine("-- refresh countdown (FORMULA 56 = " + data.getGameData(DATA_TABLE.FORMULA, 1, 56) + " s)");
		// Four steps of 150 s of engine time, 600 s in all, each followed by SetRefreshTime(150)
		// and a print of the refresh label and button.
		for (int i = 0; i < 4; i++)
		{
			EngineHost.Run(150f);
			popup.SetRefreshTime(150f);
			PrintRefresh(popup);
		}

		Console.WriteLine("-- close");
		// Close, then 0.3 s so the close can finish before the pop-up's scale and the total relic
		// info labels are printed.
		popup.Close();
		EngineHost.Run(0.3f);
		Console.WriteLine("pop-up " + On(p) + ", scale " + p.transform.localScale);
		GameObject total = MonoSingleton<HBTotalRelicInfo>.Instance.gameObject;
		Console.WriteLine("total relic info " + On(total) + ": " + UIText(total, "LabelTotal") + "; " + UIText(total, "LabelRebirth") + "; "
			+ UIText(total, "LabelHeroMaxLv") + "; garnet " + UIText(total, "LabelGarnet"));
	}

	// ---- box

	public static UIPopUpOpenBox BoxScene(double jewels)
	{
		EngineHost.Reset();
		LoadData();
		UIView("UIRoot");
		GameObject bottom = UIView("BottomMenu");
		MonoSingleton<UserDataManager>.Instance.heroGrid = UIPart<UIReuseGrid>(bottom, "PanelHeroUpGrade/HeroScroll/Grid");
		UIBalance(USER_ROW.JEWEL, jewels);
		UIPopUpOpenBox box = UIView("PopUpOpenBox").GetComponent<UIPopUpOpenBox>();
		// The hero grid is wired and the jewels set before the pop-up exists. UIWire hooks
		// OpenButton to ClickOpenBox so EngineHost.Click reaches it.
		UIWire(box.transform.Find("PanelBeforeBox/OpenButton").gameObject, box, "ClickOpenBox");
		return box;
	}

	public static GameObject BoxButton(UIPopUpOpenBox box)
	{
		return box.transform.Find("PanelBeforeBox/OpenButton").gameObject;
	}

	static void PrintBoxBefore(UIPopUpOpenBox box)
	{
		GameObject b = box.gameObject;
		Console.WriteLine("box: " + UIText(b, "PanelBeforeBox/LabelInfo").Replace("\n", " / ") + "; " + UIText(b, "PanelBeforeBox/Label_MaxLvInfo")
			+ "; price " + UIText(b, "PanelBeforeBox/OpenButton/Label") + " " + UIPart<UISprite>(b, "PanelBeforeBox/OpenButton/Sprite").spriteName
			+ "; button " + On(b, "PanelBeforeBox/OpenButton") + ", pressed sprite " + BoxButton(box).GetComponent<UIButton>().pressedSprite
			+ ", cover " + On(b, "PanelBeforeBox/OpenButton/Cover"));
	}

	[Job("box")]
	public static void Box()
	{
		UIPopUpOpenBox box = BoxScene(100);
		dataScr data = MonoSingleton<dataScr>.Instance;
		GameObject b = box.gameObject;
		// Seeding UnityEngine.Random with 7 makes any draws from it repeat between runs.
		UnityEngine.Random.InitState(7);
		Console.WriteLine(Balances() + "; FORMULA 53 = " + data.getGameData(DATA_TABLE.FORMULA, 1, 53));
		box.ClicPopUpkNormalBox();
		PrintBoxBefore(box);
		Console.WriteLine("-- press open");
		EngineHost.Click(BoxButton(box));
		string r = "PanelAfterBox/PanelResult/";
		Console.WriteLine(Balances() + ", topaz used " + data.getUserData(USER_ROW.TOTAL_TOPAZ_USE, USER_COLUMN.VALUE, 1));
		Console.WriteLine("item: " + UIPart<UISprite>(b, "PanelAfterBox/SpriteTakeIem").spriteName + " " + UIText(b, "PanelAfterBox/LabelIItemName"));
		Console.WriteLine("hero: " + UIPart<UISprite>(b, r + "SpriteEquipHero").spriteName + ", " + UIText(b, r + "LabelName") + ", " + UIText(b, r + "LabelLv")
			+ ", level " + UIText(b, r + "LabelUpGradeLv"));
		Console.WriteLine("options: " + UIText(b, r + "LabelUpGradeOption_1") + "; " + UIText(b, r + "LabelUpGradeOption_2"));
		foreach (string part in new[] { "SpriteWeapon", "SpriteArmor", "SpriteAccessory" })
			Console.WriteLine(part + ": " + UIPart<UISprite>(b, r + part).spriteName + ", shown " + UIPart<UISprite>(b, r + part).enabled + ", upgraded " + On(b, r + part + "/Select"));
		// Scans equipment rows 1 to 36 and prints those whose ACTIVE is "2", with VALUE2 and
		// level. At three rows per hero, as in HeroTexts, 36 rows cover heroes 1 to 12.
		for (int i = 1; i <= 36; i++)
			if (data.getUserData(USER_ROW.HERO_EQUIP, USER_COLUMN.ACTIVE, i) == "2")
				Console.WriteLine("equip " + i + " (" + data.getUserData(USER_ROW.HERO_EQUIP, USER_COLUMN.VALUE2, i) + "): level " + data.getUserData(USER_ROW.HERO_EQUIP, USER_COLUMN.VALUE, i));
		Console.WriteLine("button " + On(b, "PanelBeforeBox/OpenButton") + ", trophy 13 count " + data.getUserData(USER_ROW.ACHIEVE, USER_COLUMN.VALUE3, 13));

		Console.WriteLine("-- with 20 jewels");
		// The same open is repeated with only 20 jewels; the balances and topaz use after the
		// press show whether it was charged.
		UIBalance(USER_ROW.JEWEL, 20);
		box.ClicPopUpkNormalBox();
		PrintBoxBefore(box);
		EngineHost.Click(BoxButton(box));
		Console.WriteLine("after press: " + Balances() + ", topaz used " + data.getUserData(USER_ROW.TOTAL_TOPAZ_USE, USER_COLUMN.VALUE, 1));
	}

	// ---- rebirth

	public static UIPopUpPlayerRebirth RebirthScene()
	{
		EngineHost.Reset();
		LoadData();
		return UIView("PopUpPlayerRebirth").GetComponent<UIPopUpPlayerRebirth>();
	}

	static void PrintRebirth(UIPopUpPlayerRebirth rebirth)
	{
		GameObject r = rebirth.gameObject;
		foreach (string l in new[] { "LabelPlayer_Bonus", "LabelHeroes_Bonus", "LabelStage_Bonus", "LabelTotal" })
			Console.Write(UIText(r, l + "/Caption") + UIText(r, l) + "; ");
		Console.WriteLine();
		Console.WriteLine("rebirth button " + Enabled(r, "UpGradeButton") + " " + UIPart<UIButton>(r, "UpGradeButton").normalSprite
			+ "; double button " + Enabled(r, "DoubleUpGradeButton") + " " + UIPart<UIButton>(r, "DoubleUpGradeButton").normalSprite
			+ ", icon " + UIPart<UISprite>(r, "DoubleUpGradeButton/Sprite_x2Icon").spriteName
			+ ", cost " + UIText(r, "DoubleUpGradeButton/Label_Cost") + ", reward " + UIText(r, "DoubleUpGradeButton/Label_Reward"));
	}

	[Job("rebirth")]
	public static void Rebirth()
	{
		UIPopUpPlayerRebirth rebirth = RebirthScene();
		dataScr data = MonoSingleton<dataScr>.Instance;
		Console.WriteLine("FORMULA 59 (level) = " + data.getGameData(DATA_TABLE.FORMULA, 1, 59) + ", FORMULA 43 (jewels) = " + data.getGameData(DATA_TABLE.FORMULA, 1, 43));
		// Each case sets the level and jewel balance first, then calls SetLabel with fixed texts,
		// so the buttons are read after those two values change.
		foreach (var (lv, jewels) in new[] { (29, 49), (30, 50) })
		{
			data.setUserData(USER_ROW.LV, USER_COLUMN.VALUE, lv.ToString(), 1);
			UIBalance(USER_ROW.JEWEL, jewels);
			Console.WriteLine("-- level " + lv + ", " + jewels + " jewels");
			rebirth.SetLabel("Rebirth now?", "1500", "2000", "300", "3800");
			Console.WriteLine("info: " + UIText(rebirth.gameObject, "LabelInfo"));
			PrintRebirth(rebirth);
		}
		rebirth.Close();
		EngineHost.Run(0.3f);
		Console.WriteLine("closed: " + On(rebirth.gameObject));
	}

	// ---- hero info

	/// <summary>The texts the hero panel gives the pop-up for hero idSeq at level lv, from the tables.</summary>
	public static StrHeroPopUpChilds HeroTexts(int idSeq, int lv)
	{
		dataScr data = MonoSingleton<dataScr>.Instance;
		StrHeroPopUpChilds texts = new StrHeroPopUpChilds();
		texts._idseq = idSeq;
		texts._labelHeroName = data.getGameData(DATA_TABLE.HEROES, 1, idSeq);
		texts._labelHeroLv = "Lv." + lv;
		texts._labelHeroDps = Constant.Constant.GetTextUnit(MonoSingleton<BasicCalculator>.Instance.GetHeroAP(idSeq, lv), false);
		texts._labelHeroHp = Constant.Constant.GetTextUnit(data.getGameDataDouble(DATA_TABLE.HEROES, 10, idSeq), false);
		StrHeroPopUpItem[] items = { texts._attackItem, texts._defenceItem, texts._accessoryItem };
		for (int i = 0; i < 3; i++)
		{
			// Three equipment rows per hero, in attack, defence, accessory order: hero 1 uses rows
			// 1 to 3, hero 2 rows 4 to 6.
			int row = (idSeq - 1) * 3 + i + 1;
			items[i]._spriteItemIcon = data.getGameData(DATA_TABLE.EQUIPMENT, 2, row);
			items[i]._labelItemName = data.getLanguageGameData(DATA_TABLE.EQUIPMENT, 5, row);
			items[i]._labelItemLevel = "Lv." + data.getUserData(USER_ROW.HERO_EQUIP, USER_COLUMN.VALUE, row);
			// Numbers are shown divided by 100, so 350 becomes 3.5. The option names come from
			// EQUIPMENT_OPTION rows whose ids sit in EQUIPMENT columns 7 and 11.
			items[i]._labelItemNumerical_1 = (data.getGameDataDouble(DATA_TABLE.EQUIPMENT, 8, row) / 100).ToString();
			items[i]._labelItemInfo_1 = data.getLanguageGameData(DATA_TABLE.EQUIPMENT_OPTION, 6, (int)data.getGameDataDouble(DATA_TABLE.EQUIPMENT, 7, row));
			items[i]._labelItemNumerical_2 = (data.getGameDataDouble(DATA_TABLE.EQUIPMENT, 12, row) / 100).ToString();
			items[i]._labelItemInfo_2 = data.getLanguageGameData(DATA_TABLE.EQUIPMENT_OPTION, 6, (int)data.getGameDataDouble(DATA_TABLE.EQUIPMENT, 11, row));
		}
		StrHeroPopUpPassive[] passives = { texts._passiveSkill_1, texts._passiveSkill_2, texts._passiveSkill_3, texts._passiveSkill_4,
			texts._passiveSkill_5, texts._passiveSkill_6, texts._passiveSkill_7, texts._passiveSkill_8 };
		for (int i = 0; i < 8; i++)
		{
			// Passive texts are built from the index: icons Icon_Passive01 to 08, values 10 to 80,
			// and descriptions alternating between STATUS rows 101 and 102 by i % 2.
			passives[i]._spriteItemIcon = "Icon_Passive0" + (i + 1);
			passives[i]._labelItemName = "Passive " + (i + 1);
			passives[i]._labelItemNumerical = ((i + 1) * 10).ToString();
			passives[i]._labelPassiveInfo = data.getLanguageGameData(DATA_TABLE.STATUS, 3, 101 + i % 2);
		}
		return texts;
	}

	public static UIPopUpHeroInfo HeroInfoScene()
	{
		EngineHost.Reset();
		// The battle scene is built and hero 1 spawned at the origin, with one frame run, before
		// the pop-up is created. TransButton is then wired to ClickTrancsButton.
		BattleScene();
		SpawnHero(1, Vector3.zero);
		EngineHost.RunFrame();
		UIPopUpHeroInfo info = UIView("PopUpHeroInfo").GetComponent<UIPopUpHeroInfo>();
		UIWire(info.transform.Find("TransButton").gameObject, info, "ClickTrancsButton");
		return info;
	}

	static void PrintHeroInfo(UIPopUpHeroInfo info)
	{
		GameObject h = info.gameObject;
		string b = "basicParent/";
		Console.WriteLine("hero: " + UIText(h, b + "LabelHeroName") + ", " + UIText(h, b + "LabelHeroLv") + ", dps " + UIText(h, b + "LabelHeroDps")
			+ ", hp " + UIText(h, b + "LabelHeroHp") + " (" + On(h, b + "LabelHeroHp") + "), race " + UIText(h, b + "LabelRace"));
		foreach (string item in new[] { "SpriteAttackItem", "SpriteDefenceItem", "SpriteAccessoryItem" })
		{
			string p = "tab3Parent/" + item;
			Console.WriteLine(item + ": " + UIPart<UISprite>(h, p).spriteName + ", " + UIText(h, p + "/LabelName") + ", " + UIText(h, p + "/LabelInfo_1") + ", " + UIText(h, p + "/LabelInfo_2"));
		}
		for (int i = 1; i <= 8; i++)
		{
			string p = "tab2Parent/LabelPassiveSkill_" + i;
			Console.WriteLine("passive " + i + ": " + UIText(h, p + "/LabelName") + " " + UIText(h, p) + ", " + (h.transform.Find(p + "/Icon/Lock").gameObject.activeSelf ? "locked (" + UIText(h, p + "/LabelLv") + ")" : "unlocked"));
		}
	}

	[Job("heroinfo")]
	public static void HeroInfo()
	{
		UIPopUpHeroInfo info = HeroInfoScene();
		dataScr data = MonoSingleton<dataScr>.Instance;
		// Gold is raised to 10,000,000 first; the balances printed before and after the
		// TransButton click show what it cost.
		UIBalance(USER_ROW.GOLD, 10000000);
		Console.WriteLine("-- hero 1 at level 120");
		info.SetHeroInfo(HeroTexts(1, 120), 120, 1, data.getGameData(DATA_TABLE.HEROES, 8, 1));
		PrintHeroInfo(info);
		Console.WriteLine("-- the player (null)");
		// Null texts with the name "Player" give the player case, and only the basic labels are
		// printed for it.
		info.SetHeroInfo(null, 12, 0, "Player");
		GameObject h = info.gameObject;
		Console.WriteLine("player: " + UIText(h, "basicParent/LabelHeroName") + ", " + UIText(h, "basicParent/LabelHeroLv") + ", dps " + UIText(h, "basicParent/LabelHeroDps")
			+ ", hp label " + On(h, "basicParent/LabelHeroHp") + ", race " + UIText(h, "basicParent/LabelRace"));
		Console.WriteLine("-- awaken hero 1 (HEROES column 31 = " + data.getGameData(DATA_TABLE.HEROES, 31, 1) + " gold); " + Balances());
		UnitAttribute hero = MonoSingleton<UnitManager>.Instance.GetTroop(true, 0).GetTroop()._attribute;
		// The attack power is read before the click and read again from the same UnitAttribute
		// after it, so the print compares the two.
		double before = hero._nowAttackPower;
		EngineHost.Click(info.transform.Find("TransButton").gameObject);
		Console.WriteLine("hero 1 attack power " + Constant.Constant.GetTextUnit(before, true) + " -> " + Constant.Constant.GetTextUnit(hero._nowAttackPower, true));
		Material glow = MonoSingleton<UnitManager>.Instance.GetTroop(true, 0).GetTroop().GetComponentInChildren<SkinnedMeshRenderer>().material;
		Console.WriteLine("hero 1 glow: rim power " + glow.GetFloat("_RimPower") + ", rim color " + glow.GetColor("_RimColor"));
		Console.WriteLine(Balances() + "; hero 1 VALUE2 " + data.getUserData(USER_ROW.HERO, USER_COLUMN.VALUE2, 1) + ", VALUE " + data.getUserData(USER_ROW.HERO, USER_COLUMN.VALUE, 1)
			+ ", transcend level " + MonoSingleton<BasicCalculator>.Instance.GetHeroTransLv(1));
		EngineHost.Run(0.3f);
		Console.WriteLine("pop-up " + On(h));
	}

	// ---- auto quest

	public static HBAutoQuestManager AutoQuestScene()
	{
		EngineHost.Reset();
		LoadData();
		GameObject q = UIView("AutoQuest");
		HBAutoQuestManager m = q.GetComponent<HBAutoQuestManager>();
		m.questIcon = UIPart<UISprite>(q, "QuestIcon");
		m.rewardIcon = UIPart<UISprite>(q, "RewardIcon");
		m.labelTitle = UIPart<UILabel>(q, "LabelTitle");
		m.labelQuestName = UIPart<UILabel>(q, "LabelQuestName");
		m.labelRewardValue = UIPart<UILabel>(q, "LabelRewardValue");
		// button holds BuyButton, BuyLabel and LackSign in that order, and only button[0] gets the
		// PurchaseAutoQuest delegate.
		m.button = new[] { "BuyButton", "BuyLabel", "LackSign" }.Select(n => q.transform.Find(n).gameObject).ToArray();
		m.enableObj = new[] { "QuestIcon", "LabelQuestName", "RewardIcon", "LabelRewardValue" }.Select(n => q.transform.Find(n).gameObject).ToArray();
		m.diableObj = q.transform.Find("AllDone").gameObject;
		m.questInfo = UIPart<QuestInfo>(q, "QuestInfo");
		UIWire(m.button[0], m, "PurchaseAutoQuest");
		return m;
	}

	static void PrintQuest(HBAutoQuestManager m)
	{
		GameObject q = m.gameObject;
		Console.WriteLine("offer " + On(q, "QuestIcon") + ": " + UIText(q, "LabelTitle") + ", " + m.questIcon.spriteName + " " + UIText(q, "LabelQuestName")
			+ ", cost " + UIText(q, "LabelRewardValue") + " " + m.rewardIcon.spriteName + "; buy " + Enabled(q, "BuyButton") + ", lack sign " + On(q, "LackSign")
			+ ", none left " + On(q, "AllDone"));
	}

	[Job("autoquest")]
	public static void AutoQuest()
	{
		HBAutoQuestManager m = AutoQuestScene();
		dataScr data = MonoSingleton<dataScr>.Instance;
		// Hero 2's VALUE is set to 1, and a frame is run before the first print.
		data.setUserData(USER_ROW.HERO, USER_COLUMN.VALUE, "1", 2);
		EngineHost.RunFrame();
		Console.WriteLine(Balances());
		PrintQuest(m);
		Console.WriteLine("-- buy");
		EngineHost.Click(m.button[0]);
		Console.WriteLine(Balances() + "; quest 1 enabled " + data.getUserData(USER_ROW.AUTO_QUEST, USER_COLUMN.VALUE, 1));
		PrintQuest(m);
		Console.WriteLine("-- buy with too little gold");
		// The second purchase calls PurchaseAutoQuest directly instead of clicking. After 300 gold
		// is added, CheckForLackOFCost runs before the third, clicked purchase.
		m.PurchaseAutoQuest();
		Console.WriteLine(Balances() + "; quest 2 enabled " + data.getUserData(USER_ROW.AUTO_QUEST, USER_COLUMN.VALUE, 2));
		PrintQuest(m);
		Console.WriteLine("-- earn 300 gold");
		MonoSingleton<UserDataManager>.Instance.addGold(300, true, 0, 0.0, false);
		m.CheckForLackOFCost();
		PrintQuest(m);
		EngineHost.Click(m.button[0]);
		Console.WriteLine(Balances() + "; quest 2 enabled " + data.getUserData(USER_ROW.AUTO_QUEST, USER_COLUMN.VALUE, 2));
		PrintQuest(m);
	}

	// ---- transcend steps

	public static HBTransStepIndicator TransScene()
	{
		EngineHost.Reset();
		LoadData();
		GameObject t = UIView("TransStep");
		HBTransStepIndicator step = t.GetComponent<HBTransStepIndicator>();
		// Five step objects, Step0 to Step4, in order.
		step.transLvObjs = Enumerable.Range(0, 5).Select(i => t.transform.Find("Step" + i).gameObject).ToArray();
		return step;
	}

	[Job("trans")]
	public static void Trans()
	{
		HBTransStepIndicator step = TransScene();
		foreach (string lv in new[] { "0", "1", "3" })
		{
			// Hero 2's VALUE2 is set to 0, 1 and 3, and SetTransLv gets hero id "2" as a string
			// each time. The print lists which steps are on.
			MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.HERO, USER_COLUMN.VALUE2, lv, 2);
			step.SetTransLv("2");
			Console.WriteLine("hero 2 transcend " + lv + ": " + string.Join(" ", step.transLvObjs.Select(o => o.name + "=" + On(o))));
		}
	}
}
