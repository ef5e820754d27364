using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 양편의 부대를 관리한다. 양편에 유닛이 생기면 전투를 시작하고, 영웅이 모두 죽으면 적에게 알린다.
/// </summary>
public class UnitManager : MonoSingleton<UnitManager>
{
	public int EnemyCount;
	public bool _isBattleStart;

	private List<TroopController> _playerTroops = new List<TroopController>();
	private List<TroopController> _enemyTroops = new List<TroopController>();

	public List<TroopController> GetTroops(bool isPlayer)
	{
		return isPlayer ? _playerTroops : _enemyTroops;
	}

	/// <summary>
	/// 번호(영웅은 idSeq-1)로 부대를 찾는다. 없으면 null.
	/// </summary>
	public TroopController GetTroop(bool isPlayer, int index)
	{
		return GetTroops(isPlayer).Find(t => t._troopIndex == index);
	}

	/// <summary>
	/// 영웅은 자기 부대(idSeq-1), 적은 _unitIndex 무리에 든다.
	/// </summary>
	public TroopController JoinTroop(UnitBase unit)
	{
		bool isPlayer = unit._attribute._isPlayer;
		int index = unit._attribute._isHero ? unit._attribute._idSeqCode - 1 : unit._attribute._unitIndex;
		TroopController troop = GetTroop(isPlayer, index);
		if (troop == null)
		{
			troop = new TroopController(isPlayer, index);
			GetTroops(isPlayer).Add(troop);
		}
		troop._units.Add(unit);
		Count();
		if (_playerTroops.Count > 0 && _enemyTroops.Count > 0)
		{
			_isBattleStart = true;
		}
		return troop;
	}

	/// <summary>
	/// 죽은 유닛을 부대에서 뺀다. 빈 부대는 없애고, 영웅 부대가 모두 없어지면 적들이 BattleDefeat 를 받는다.
	/// </summary>
	public void LeaveTroop(UnitBase unit, TroopController troop)
	{
		troop._units.Remove(unit);
		if (troop._units.Count == 0)
		{
			GetTroops(troop._isPlayer).Remove(troop);
			if (GetTroops(troop._isPlayer).Count == 0 && troop._isPlayer)
			{
				foreach (TroopController winner in _enemyTroops)
				{
					foreach (UnitBase u in winner._units)
					{
						u.BattleDefeat();
					}
				}
			}
		}
		Count();
	}

	void Count()
	{
		EnemyCount = 0;
		foreach (TroopController troop in _enemyTroops)
		{
			EnemyCount += troop._units.Count;
		}
	}
}
