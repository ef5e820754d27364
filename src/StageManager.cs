using System;

/// <summary>
/// 지금 스테이지의 상태: 골드 몬스터 웨이브인지.
/// </summary>
[Serializable]
public class StageManager
{
	public bool isGoldMonster;
}
