using UnityEngine;

/// <summary>
/// 목록 한 칸. 자식 Icon(UISprite), LabelName, LabelLevel, LabelCost, LabelDesc0, LabelDesc1(UILabel)에
/// itemCellData 를 채운다. 데이터에 없는 값(효과 목록의 레벨, 값)은 건너뛴다.
/// </summary>
public class itemCell : UIReuseScrollViewCell
{
	private itemCellData _data;

	public override int Index
	{
		get { return _data == null ? -1 : _data.Index; }
	}

	public override void UpdateData(IReuseCellData CellData)
	{
		_data = (itemCellData)CellData;
		transform.Find("Icon").GetComponent<UISprite>().spriteName = _data.imgName;
		SetLabel("LabelName", _data.name);
		SetLabel("LabelLevel", _data.level);
		SetLabel("LabelCost", _data.cost == null ? null : _data.cost[0]);
		SetLabel("LabelDesc0", _data.desc[0]);
		SetLabel("LabelDesc1", _data.desc.Length < 2 ? null : _data.desc[1]);
	}

	private void SetLabel(string child, string text)
	{
		if (text != null)
			transform.Find(child).GetComponent<UILabel>().text = text;
	}
}
