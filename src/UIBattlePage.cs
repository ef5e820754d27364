using UnityEngine;

/// <summary>
/// 전투 화면: 마지막에 준 피해를 라벨에 보인다.
/// </summary>
public class UIBattlePage : MonoSingleton<UIBattlePage>
{
	public UILabel _damageLabel;

	public void SetUIDamage(double value)
	{
		if (_damageLabel == null)
		{
			_damageLabel = GetComponentInChildren<UILabel>(true);
		}
		if (_damageLabel != null)
		{
			_damageLabel.text = Constant.Constant.GetTextUnit(value, false);
		}
	}
}
