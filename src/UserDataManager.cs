using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 플레이어 재화(골드, 보석 = 토파즈, 가넷)와 영웅/유물 버프, 영웅 능력치 갱신, 화면 갱신을 맡는다.
/// 값은 dataScr 의 플레이어 데이터(GOLD, JEWEL, GARNET 행)에 있다.
/// </summary>
public class UserDataManager : MonoSingleton<UserDataManager>
{
	public UIReuseGrid heroGrid;

	public UIReuseGrid relicGrid;

	public StageManager stageMan = new StageManager();

	private UIIngamePanel _ingamePanel;

	dataScr Data
	{
		get { return MonoSingleton<dataScr>.Instance; }
	}

	double Get(USER_ROW row)
	{
		return Data.getUserDataDouble(row, USER_COLUMN.VALUE, 1);
	}

	void Set(USER_ROW row, double value)
	{
		Data.setUserData(row, USER_COLUMN.VALUE, value.ToString(CultureInfo.InvariantCulture), 1);
		RefreshResource();
	}

	public double GetGold()
	{
		return Get(USER_ROW.GOLD);
	}

	/// <summary>
	/// 골드를 더한다: value * (1 + bonusRate), doubled 면 두 배. refresh 면 화면의 재화 글자도 바꾼다. index 는 쓰지 않는다.
	/// </summary>
	public void addGold(double value, bool refresh, int index, double bonusRate, bool doubled)
	{
		double gold = value * (1.0 + bonusRate) * (doubled ? 2.0 : 1.0);
		Data.setUserData(USER_ROW.GOLD, USER_COLUMN.VALUE, (GetGold() + gold).ToString(CultureInfo.InvariantCulture), 1);
		if (refresh)
			RefreshResource();
	}

	public void useGold(double v)
	{
		Set(USER_ROW.GOLD, GetGold() - v);
	}

	public int GetJewel()
	{
		return (int)Get(USER_ROW.JEWEL);
	}

	/// <summary>
	/// 보석을 쓴다. 모자라면 쓰지 않고 callback(0, arg), 쓰면 callback(쓴 양, arg).
	/// </summary>
	public void useJewel(double amount, Action<double, object> callback, object arg)
	{
		if (Get(USER_ROW.JEWEL) < amount)
		{
			callback(0.0, arg);
			return;
		}
		Set(USER_ROW.JEWEL, Get(USER_ROW.JEWEL) - amount);
		callback(amount, arg);
	}

	public double getGarnet()
	{
		return Get(USER_ROW.GARNET);
	}

	public void useGarnet(double v)
	{
		Set(USER_ROW.GARNET, getGarnet() - v);
	}

	/// <summary>
	/// 적 하나의 골드. stage/wave 가 0 이면 지금 스테이지와 웨이브, doubled 면 두 배.
	/// </summary>
	public double getRewardGold(double stage, double wave, bool doubled)
	{
		if (stage <= 0)
			stage = Get(USER_ROW.STAGE);
		if (wave <= 0)
			wave = Get(USER_ROW.WAVE);
		return MonoSingleton<BasicCalculator>.Instance.GetEnemyGold(stage, wave) * (doubled ? 2.0 : 1.0);
	}

	/// <summary>
	/// heroIndex 는 0부터 (idSeq - 1).
	/// </summary>
	public HeroBuff GetHeroBuff(int heroIndex)
	{
		return new HeroBuff(Data, heroIndex + 1);
	}

	/// <summary>
	/// relicIndex 는 0부터 (idSeq - 1).
	/// </summary>
	public RelicBuff GetRelicBuff(int relicIndex)
	{
		return new RelicBuff(Data, relicIndex + 1);
	}

	/// <summary>
	/// 유물 idSeq 를 얻은 뒤 (ACTIVE "2") 유물 옵션 합을 다시 만든다.
	/// </summary>
	public void SetRelicBuff(int idSeq)
	{
		Data.relicOption.Refresh(Data);
	}

	/// <summary>
	/// 영웅(heroIndex, 0부터)의 유닛 능력치를 다시 계산한다. all 이면 모든 영웅.
	/// </summary>
	public void updateUnitPower(int heroIndex, bool all)
	{
		int count = Data.getGameDataTable(DATA_TABLE.HEROES).Rows.Count;
		for (int i = all ? 0 : heroIndex; i < (all ? count : heroIndex + 1); i++)
		{
			TroopController troop = MonoSingleton<UnitManager>.Instance != null ? MonoSingleton<UnitManager>.Instance.GetTroop(true, i) : null;
			if (troop == null || troop.GetTroop() == null)
				continue;
			troop.GetTroop()._attribute.SetAttackPower(false);
		}
	}

	/// <summary>
	/// 업적 kind 의 횟수를 value 로 적고, 다음 단계 목표에 닿을 때마다 단계를 올리고 보상(1 골드, 2 보석, 3 가넷)을 준다.
	/// </summary>
	public void CheckTrophyCount(TROPHY_LIST kind, double value)
	{
		int index = (int)kind;
		Data.setUserData(USER_ROW.ACHIEVE, USER_COLUMN.VALUE3, value.ToString(CultureInfo.InvariantCulture), index);
		Achieve achieve = Data.achieveList[index - 1];
		int next = (int)Data.getUserDataDouble(USER_ROW.ACHIEVE, USER_COLUMN.VALUE, index);
		while (next < achieve.options.Count && value >= achieve.options[next]._countValue)
		{
			AchieveOption option = achieve.options[next];
			USER_ROW reward = option._rwdId == 1 ? USER_ROW.GOLD : option._rwdId == 2 ? USER_ROW.JEWEL : USER_ROW.GARNET;
			Set(reward, Get(reward) + option._rwdValue);
			next++;
			Data.setUserData(USER_ROW.ACHIEVE, USER_COLUMN.VALUE, next.ToString(), index);
		}
	}

	public UIIngamePanel GetUIIngamePanel()
	{
		if (_ingamePanel == null)
			_ingamePanel = (UIIngamePanel)FindObjectOfType(typeof(UIIngamePanel));
		return _ingamePanel;
	}

	/// <summary>
	/// 아래 메뉴의 패널(0 플레이어, 1 영웅, 2 유물, 3 업적, 4 아이템, 5 보석)을 열 때 그 목록과 재화 글자를 갱신한다.
	/// </summary>
	public void ClickBottomMenu(int index)
	{
		if (index == 1 && heroGrid != null)
			heroGrid.UpdateAllCellData();
		else if (index == 2 && relicGrid != null)
			relicGrid.UpdateAllCellData();
		RefreshResource();
	}

	// 게임 화면의 재화 글자 (LabelGold, LabelJewel, LabelGarnet 이 있으면)
	void RefreshResource()
	{
		UIIngamePanel panel = GetUIIngamePanel();
		if (panel == null)
			return;
		SetLabel(panel, "LabelGold", GetGold());
		SetLabel(panel, "LabelJewel", GetJewel());
		SetLabel(panel, "LabelGarnet", getGarnet());
	}

	void SetLabel(UIIngamePanel panel, string name, double value)
	{
		GameObject go = panel.getResource(name);
		if (go != null && go.GetComponent<UILabel>() != null)
			go.GetComponent<UILabel>().text = Constant.Constant.GetTextUnit(value, false);
	}
}
