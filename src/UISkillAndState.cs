using UnityEngine;

/// <summary>
/// 영웅별 상태 라벨 (0 부터 영웅 순서). kind 1 = 공격력(DPS).
/// </summary>
public class UISkillAndState : MonoSingleton<UISkillAndState>
{
	public UILabel[] _dpsLabels;

	public void SetDpsLabel(int kind, double value, int heroIndex)
	{
		if (_dpsLabels == null || _dpsLabels.Length == 0)
		{
			_dpsLabels = GetComponentsInChildren<UILabel>(true);
		}
		if (heroIndex >= 0 && heroIndex < _dpsLabels.Length)
		{
			_dpsLabels[heroIndex].text = Constant.Constant.GetTextUnit(value, false);
		}
	}
}
