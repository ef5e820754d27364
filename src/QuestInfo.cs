using UnityEngine;

/// <summary>
/// 자동 퀘스트 창의 퀘스트 정보 칸. 제안이 바뀔 때마다 지난 내용을 지운다.
/// </summary>
public class QuestInfo : MonoBehaviour
{
	public void ResetQuestInfoData()
	{
		foreach (UILabel label in GetComponentsInChildren<UILabel>(true))
			label.text = string.Empty;
	}
}
