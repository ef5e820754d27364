using UnityEngine;

/// <summary>
/// 알림 팝업(HBUtility.HBPopUp)의 제목, 내용, 버튼 글자 라벨. 씬에서 지정한다.
/// </summary>
public class HBPoUpManager : MonoBehaviour
{
	public UILabel title;
	public UILabel content;
	public UILabel buttonLabel;
}
