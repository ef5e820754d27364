/*
 * Declares two plain data holders. RelicPopUpChild groups the relic popup's labels, button and six
 * RelicList slots, and StrRelicInfo carries one relic's id and display strings.
 */
using UnityEngine;

public class RelicPopUpChild
{
	public UILabel _labelRefreshTime;
	public UILabel _labelRelicCount;
	public GameObject _gameObjectButton;
	public RelicList[] _relic = new RelicList[6];
}

public class StrRelicInfo
{
	public int idSeqCode;
	public string _iconSpriteName;
	public string _relicName;
	public string _valueOption_1;
	public string _valueOption_2;
	public string _relicItemInfo_1;
	public string _relicItemInfo_2;
	public string _needUpgradeValue;
	public string _LvCost;
}
