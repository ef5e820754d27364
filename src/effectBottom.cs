using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 하단 효과 막대("effectParent")와 그 아이콘들에 붙는다. 막대는 list 의 남은 시간을 매 프레임 줄이고,
/// 다 된 시간은 지우며, 시간이 다 빠진 효과는 아이콘을 끄고 목록에서 뺀다. 아이콘의 title 은 효과 설명.
/// </summary>
public class effectBottom : MonoBehaviour
{
	public List<EffectBottomEntry> list = new List<EffectBottomEntry>();
	public string title;

	void Update()
	{
		for (int i = list.Count - 1; i >= 0; i--)
		{
			List<double> rep = list[i].repList;
			for (int j = rep.Count - 1; j >= 0; j--)
			{
				rep[j] -= Time.deltaTime;
				if (rep[j] <= 0.0)
					rep.RemoveAt(j);
			}
			if (rep.Count == 0)
			{
				list[i].obj.SetActive(false);
				list.RemoveAt(i);
			}
		}
	}
}
