using UnityEngine;

/// <summary>
/// 목록 한 칸. 자식 Icon(UISprite), LabelName, LabelLevel, LabelCost, LabelDesc0, LabelDesc1(UILabel)에
/// itemCellData 를 채운다. 칸에 없는 자식이나 데이터에 없는 값은 건너뛴다.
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
		_data = CellData as itemCellData;
		if (_data == null)
			return;
		SetSprite("Icon", _data.imgName);
		SetLabel("LabelName", _data.name);
		SetLabel("LabelLevel", _data.level);
		SetLabel("LabelCost", _data.cost == null ? null : _data.cost[0]);
		SetLabel("LabelDesc0", _data.desc == null ? null : _data.desc[0]);
		SetLabel("LabelDesc1", _data.desc == null || _data.desc.Length < 2 ? null : _data.desc[1]);
	}

	private void SetSprite(string child, string spriteName)
	{
		Transform t = transform.Find(child);
		if (t != null && spriteName != null)
			t.GetComponent<UISprite>().spriteName = spriteName;
	}

	private void SetLabel(string child, string text)
	{
		Transform t = transform.Find(child);
		if (t != null && text != null)
			t.GetComponent<UILabel>().text = text;
	}
}
