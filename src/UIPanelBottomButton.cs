using UnityEngine;

/// <summary>
/// 하단 메뉴 버튼 줄. 각 버튼의 0번 자식은 열린 패널 표시.
/// </summary>
public class UIPanelBottomButton : MonoBehaviour
{
	public void AllClose()
	{
		foreach (Transform button in transform)
			button.GetChild(0).gameObject.SetActive(false);
	}
}
