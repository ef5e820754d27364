/*
 * Shows the effects in the in-game effect bar as a list of cells in a reusable grid, one cell per
 * repetition with its remaining time. Awake finds the grid by a fixed child path and initialises
 * it. ClickEffectButton clears the grid and rebuilds it from effectBar.list, refilling each
 * entry's itemList along the way. Close shrinks the popup with iTween and deactivates it when the
 * tween finishes.
 */
using System;
using System.Text;
using Constant;
using UnityEngine;

public class UIPopUpEffectList : MonoSingleton<UIPopUpEffectList>
{
	public UIReuseGrid effectGrid;

	private void Awake()
	{
		// Child 4, then child 0, is a fixed position in the hierarchy, so reordering the popup's
		// children breaks this lookup.
		this.effectGrid = base.transform.GetChild(4).GetChild(0).GetComponent<UIReuseGrid>();
		this.effectGrid.InitData(null);
	}

	public void Close()
	{
		// The "oncomplete" string names the deactivate method below, so renaming that method would
		// silently stop the popup from being hidden.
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

	public void deactivate()
	{
		base.gameObject.SetActive(false);
	}

	public void ClickEffectButton()
	{
		effectBottom effectBar = MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().getResource("effectParent").GetComponent<effectBottom>();
		this.effectGrid.ClearItem(false);
		this.effectGrid.m_ReuseScrollView.ResetPosition();
		int cellIndex = 0;
		for (int i = 0; i < effectBar.list.Count; i++)
		{
			effectBar.list[i].itemList.Clear();
			for (int j = 0; j < effectBar.list[i].repList.Count; j++)
			{
				itemCellData itemCellData = new itemCellData();
				// repList values are seconds, turned into milliseconds past DateTime's zero value;
				// for example, 125.0 gives 2 minutes and 5 seconds.
				DateTime dateTime = new DateTime().AddMilliseconds(effectBar.list[i].repList[j] * 1000.0);
				itemCellData.Index = cellIndex;
				itemCellData.Id = (cellIndex + 1).ToString();
				itemCellData.imgName = effectBar.list[i].obj.transform.FindChild("Background").GetComponent<UISprite>().spriteName;
				itemCellData.name = effectBar.list[i].obj.GetComponent<effectBottom>().name;
				itemCellData.desc = new string[2];
				// Ticks divided by TicksPerMinute gives total minutes without wrapping at 60,
				// while Second stays between 0 and 59; for example, 3725 seconds shows as 62 and
				// 5.
				itemCellData.desc[0] = new StringBuilder((dateTime.Ticks / TimeSpan.TicksPerMinute).ToString()).Append(" ").Append(MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 65)).Append(" ").Append(dateTime.Second.ToString()).Append(" ").Append(MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 66)).ToString();
				itemCellData.desc[1] = effectBar.list[i].obj.GetComponent<effectBottom>().title;
				effectBar.list[i].itemList.Add(itemCellData);
				this.effectGrid.AddItem(itemCellData, false);
				// cellIndex keeps counting across every entry, so Index is unique over the whole
				// grid and Id is one-based.
				cellIndex++;
			}
		}
		// Cells are refreshed once, after all items have been added.
		this.effectGrid.UpdateAllCellData();
		Constant.Constant.ChangeFont(this.effectGrid.gameObject);
	}
}
