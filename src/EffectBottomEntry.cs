using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 하단 효과 막대의 한 효과: 아이콘 오브젝트, 남은 시간(초) 목록, 효과 목록 팝업에 만든 칸들.
/// </summary>
[System.Serializable]
public class EffectBottomEntry
{
	public GameObject obj;
	public List<double> repList = new List<double>();
	public List<itemCellData> itemList = new List<itemCellData>();
}
