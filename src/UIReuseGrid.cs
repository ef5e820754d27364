using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 재사용 스크롤 그리드. 자식 칸(itemCell)들을 창처럼 돌려 쓰며 데이터 목록의 _start 부터 차례로 보여준다.
/// 남는 칸은 끈다.
/// </summary>
public class UIReuseGrid : MonoBehaviour
{
	public UIScrollView m_ReuseScrollView;
	/// <summary>
	/// 재사용 칸 밖에 고정으로 두는 칸 (트로피 목록의 첫 칸).
	/// </summary>
	public GameObject[] saveObj;

	private List<IReuseCellData> _datas;
	private itemCell[] _cells;
	private int _start;

	public int MaxCellData
	{
		get { return Datas.Count; }
	}

	public void InitData(object data)
	{
		if (m_ReuseScrollView == null && transform.parent != null)
			m_ReuseScrollView = transform.parent.GetComponent<UIScrollView>();
		_cells = GetComponentsInChildren<itemCell>(true);
		ClearItem(true);
	}

	public void ClearItem(bool update)
	{
		Datas.Clear();
		_start = 0;
		if (update)
			UpdateAllCellData();
	}

	public void AddItem(IReuseCellData data, bool update)
	{
		Datas.Add(data);
		if (update)
			UpdateAllCellData();
	}

	/// <summary>
	/// index 칸이 창의 마지막 칸에 오도록 옮긴다.
	/// </summary>
	public void SetPostion(int index)
	{
		int cellCount = Cells.Length;
		_start = Mathf.Clamp(index - cellCount + 1, 0, Mathf.Max(0, Datas.Count - cellCount));
		UpdateAllCellData();
	}

	public void UpdateAllCellData()
	{
		itemCell[] cells = Cells;
		List<IReuseCellData> datas = Datas;
		for (int i = 0; i < cells.Length; i++)
		{
			int dataIndex = _start + i;
			cells[i].gameObject.SetActive(dataIndex < datas.Count);
			if (dataIndex < datas.Count)
				cells[i].UpdateData(datas[dataIndex]);
		}
	}

	private List<IReuseCellData> Datas
	{
		get { return _datas ?? (_datas = new List<IReuseCellData>()); }
	}

	private itemCell[] Cells
	{
		get { return _cells ?? (_cells = GetComponentsInChildren<itemCell>(true)); }
	}
}
