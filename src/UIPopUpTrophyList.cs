/*
 * Fills a reusable grid with one entry per achievement, each showing the user's current tier.
 * Awake binds the grid and its saved cell, and ClickTrophyButton rebuilds the whole list on every
 * call.
 */
using UnityEngine;

public class UIPopUpTrophyList : MonoSingleton<UIPopUpTrophyList> {

	//get reference
	public UIReuseGrid trophyGrid;

	void Awake()
	{
		// The grid is child 0 of child 4, and child 3 becomes saveObj[0], the cell that shows the
		// first achievement.
		trophyGrid = transform.GetChild(4).GetChild(0).GetComponent<UIReuseGrid>();
		trophyGrid.InitData(null);
		trophyGrid.saveObj = new GameObject[1];
		trophyGrid.saveObj[0] = transform.GetChild(3).gameObject;
	}

	public void Close()
	{
		iTween.ScaleTo(gameObject,iTween.Hash(
			"scale",Vector3.zero,"time",0.2f,"oncomplete","deactivate")
			);	
	}

	public void deactivate()
	{
		gameObject.SetActive(false);
	}



	public void ClickTrophyButton()
	{
		trophyGrid.ClearItem(false);
		for(int i = 0; i < MonoSingleton<dataScr>.Instance.achieveList.Count; i++)
		{
			itemCellData tempItem = new itemCellData();
			// Index is one less than the loop position, so the first entry gets −1.
			tempItem.Index = i - 1;
			tempItem.Id = (i + 1).ToString();
			// Defaults to the last option; a saved ACHIEVE value below the option count picks that
			// tier instead. For example, with 3 options a saved 1 shows option 1, while a saved 3
			// shows option 2.
			int nextIndex = MonoSingleton<dataScr>.Instance.achieveList[i].options.Count - 1;
		//	getting user data
			if(MonoSingleton<dataScr>.Instance.getUserDataDouble( USER_ROW.ACHIEVE, USER_COLUMN.VALUE , i + 1 ) < MonoSingleton<dataScr>.Instance.achieveList[i].options.Count)
			{
				nextIndex = int.Parse(MonoSingleton<dataScr>.Instance.getUserData( USER_ROW.ACHIEVE, USER_COLUMN.VALUE , i + 1 ));
			}
			tempItem.imgName = MonoSingleton<dataScr>.Instance.achieveList[i].options[nextIndex]._icon;
			tempItem.name = MonoSingleton<dataScr>.Instance.achieveList[i].options[nextIndex]._name_E;
			tempItem.level = MonoSingleton<dataScr>.Instance.achieveList[i].options[nextIndex]._countValue.ToString();
			tempItem.cost = new string[1];
			tempItem.cost[0] = MonoSingleton<dataScr>.Instance.achieveList[i].options[nextIndex]._rwdValue.ToString();
			tempItem.desc = new string[1];
			tempItem.desc[0] = MonoSingleton<dataScr>.Instance.achieveList[i].options[nextIndex]._desc_E;
			tempItem.grid = trophyGrid;
			
			// The first achievement is written straight into the saved cell, and the rest are
			// added to the grid.
			if(i != 0)
				trophyGrid.AddItem(tempItem, false);
			else
				trophyGrid.saveObj[0].GetComponent<itemCell>().UpdateData(tempItem);
		}
		trophyGrid.UpdateAllCellData();

		Constant.Constant.ChangeFont(trophyGrid.gameObject);
	}
}
