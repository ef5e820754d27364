using UnityEngine;


// Token: 0x020000B1 RID: 177
[AddComponentMenu("2D Toolkit/UI/UIBottomMenu")]
public class UIBottomMenu : MonoSingleton<UIBottomMenu>
{
	// Token: 0x0600050E RID: 1294 RVA: 0x00041118 File Offset: 0x0003F318
	private void Awake()
	{
		this._isInit = true;
		// All panels are looked up by name at Awake; a missing child throws here.
		this._panelBottomButton = base.transform.FindChild("PanelBottomButton").gameObject;
		this._panelSkill_State = base.transform.FindChild("PanelSkill_State").gameObject;
		this._panelPlayerUpGrade = base.transform.FindChild("PanelPlayerUpGrade").gameObject;
		this._panelHeroUpGrade = base.transform.FindChild("PanelHeroUpGrade").gameObject;
		this._panelRelic = base.transform.FindChild("PanelRelic").gameObject;
		this._panelJewel = base.transform.FindChild("PanelJewel").gameObject;
		this._panelTrophy = base.transform.FindChild("PanelTrophy").gameObject;
		this._panelItem = base.transform.FindChild("PanelItem").gameObject;
		// The array order fixes the index that SetVisiblePanel and ClickBottomMenu use: 0 player,
		// 1 hero, 2 relic, 3 trophy, 4 item, 5 jewel.
		this._arrayPanel[0] = this._panelPlayerUpGrade;
		this._arrayPanel[1] = this._panelHeroUpGrade;
		this._arrayPanel[2] = this._panelRelic;
		this._arrayPanel[3] = this._panelTrophy;
		this._arrayPanel[4] = this._panelItem;
		this._arrayPanel[5] = this._panelJewel;
	}

	// Token: 0x0600050F RID: 1295 RVA: 0x00041254 File Offset: 0x0003F454
	public bool GetInVisiblePanel()
	{
		bool result = true;
		for (int i = 0; i < this._arrayPanel.Length; i++)
		{
			// Closes only the first open panel found; setting i to 100 ends the loop. Returns true
			// when no panel was open.
			if (this._arrayPanel[i].gameObject.activeSelf)
			{
				result = false;
				this._arrayPanel[i].gameObject.SetActive(false);
				i = 100;
			}
		}
		return result;
	}

	// Token: 0x06000510 RID: 1296 RVA: 0x000412AC File Offset: 0x0003F4AC
	public void SetVisiblePanel(int visibleNum, bool catagory)
	{
		// Pressing the button of the panel that is already open closes it and restores the
		// skill-state child 2.
		if (this._arrayPanel[visibleNum].activeSelf)
		{
			this._clickButton = -1;
			this._arrayPanel[visibleNum].SetActive(false);
			this._panelSkill_State.transform.GetChild(2).gameObject.SetActive(true);
			MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().rePositionEffect(false);
			return;
		}
		// The item button closes the jewel panel, shown over it, unless catagory is set, in which
		// case item is opened as normal.
		if (visibleNum == 4 && this._arrayPanel[5].activeSelf && !catagory)
		{
			this._clickButton = -1;
			this._arrayPanel[4].SetActive(false);
			this._arrayPanel[5].SetActive(false);
			this._panelSkill_State.transform.GetChild(2).gameObject.SetActive(true);
			MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().rePositionEffect(false);
			return;
		}
		// Opens only the chosen panel and hides all the others, jewel included.
		for (int i = 0; i < this._arrayPanel.Length; i++)
		{
			if (i == visibleNum)
			{
				this._clickButton = i;
				this._arrayPanel[i].SetActive(true);
				MonoSingleton<UserDataManager>.Instance.ClickBottomMenu(i);
			}
			else
			{
				this._arrayPanel[i].SetActive(false);
				if (this._arrayPanel[5].activeSelf)
				{
					this._arrayPanel[5].SetActive(false);
				}
			}
		}
		this._panelSkill_State.transform.GetChild(2).gameObject.SetActive(false);
		MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().rePositionEffect(true);
	}

	// Token: 0x06000512 RID: 1298 RVA: 0x00041420 File Offset: 0x0003F620
	public void ClickCloseButton()
	{
		// Closes the bottom buttons and every panel, then resets the effect position to the closed
		// state.
		this._panelBottomButton.GetComponent<UIPanelBottomButton>().AllClose();
		for (int i = 0; i < this._arrayPanel.Length; i++)
		{
			this._arrayPanel[i].SetActive(false);
		}
		this._panelSkill_State.transform.GetChild(2).gameObject.SetActive(true);
		MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().rePositionEffect(false);
	}

	// Token: 0x06000513 RID: 1299 RVA: 0x00041491 File Offset: 0x0003F691
	public GameObject getRelicPanel()
	{
		return this._panelRelic;
	}

	// Token: 0x06000516 RID: 1302 RVA: 0x000414A1 File Offset: 0x0003F6A1
	public GameObject getQuestPanel()
	{
		return this._panelTrophy;
	}

	// Token: 0x06000517 RID: 1303 RVA: 0x000414A9 File Offset: 0x0003F6A9
	public GameObject GetJewelPanel()
	{
		return this._panelJewel;
	}

	// Token: 0x06000518 RID: 1304 RVA: 0x000414B1 File Offset: 0x0003F6B1
	public GameObject GetItemPanel()
	{
		return this._panelItem;
	}

	// Token: 0x06000519 RID: 1305 RVA: 0x000414B9 File Offset: 0x0003F6B9
	public GameObject GetPlayerPanel()
	{
		return this._panelPlayerUpGrade;
	}

	// Token: 0x0600051A RID: 1306 RVA: 0x000414C1 File Offset: 0x0003F6C1
	public GameObject GetHeroPanel()
	{
		return this._panelHeroUpGrade;
	}

	// Token: 0x0600051F RID: 1311 RVA: 0x000414D1 File Offset: 0x0003F6D1
	public GameObject GetAddContentsPanel()
	{
		return this._panelTrophy;
	}

	// Token: 0x06000520 RID: 1312 RVA: 0x000414D9 File Offset: 0x0003F6D9
	public int GetButtonNum()
	{
		return this._clickButton;
	}

	// Token: 0x04000740 RID: 1856
	private GameObject _panelBottomButton;

	// Token: 0x04000741 RID: 1857
	private GameObject _panelSkill_State;

	// Token: 0x04000742 RID: 1858
	private GameObject _panelPlayerUpGrade;

	// Token: 0x04000743 RID: 1859
	private GameObject _panelHeroUpGrade;

	// Token: 0x04000744 RID: 1860
	private GameObject _panelRelic;

	// Token: 0x04000745 RID: 1861
	private GameObject _panelJewel;

	// Token: 0x04000746 RID: 1862
	private GameObject _panelTrophy;

	// Token: 0x04000747 RID: 1863
	private GameObject _panelItem;

	// Token: 0x04000748 RID: 1864
	private bool _isInit;

	// Token: 0x04000749 RID: 1865
	private GameObject[] _arrayPanel = new GameObject[6];

	// Token: 0x04000750 RID: 1872
	private int _clickButton = -1;
}
