using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 한 부대: 영웅 하나 또는 적 한 무리. 살아 있는 유닛만 담고, 가까운 적/아군과 다친 부대를 찾아 준다.
/// </summary>
public class TroopController
{
	public int _troopIndex;
	public bool _isPlayer;
	public List<UnitBase> _units = new List<UnitBase>();

	public TroopController(bool isPlayer, int troopIndex)
	{
		_isPlayer = isPlayer;
		_troopIndex = troopIndex;
	}

	/// <summary>
	/// 부대의 대표 유닛 (영웅 부대는 영웅). 없으면 null.
	/// </summary>
	public UnitBase GetTroop()
	{
		return _units.Count > 0 ? _units[0] : null;
	}

	public Vector3 GetTroopPosition()
	{
		if (_units.Count == 0)
		{
			return Vector3.zero;
		}
		Vector3 sum = Vector3.zero;
		for (int i = 0; i < _units.Count; i++)
		{
			sum += _units[i].transform.position;
		}
		return sum / _units.Count;
	}

	/// <summary>
	/// from 에서 가장 가까운 상대편 유닛. 없으면 null.
	/// </summary>
	public Transform GetNearestEnemyPosition(Vector3 from)
	{
		UnitBase unit = Nearest(!_isPlayer, from);
		return unit != null ? unit.transform : null;
	}

	/// <summary>
	/// 부대 위치에서 가장 가까운 상대편 유닛의 위치 (없으면 부대 위치).
	/// </summary>
	public Vector3 GetNearestEnemyPosition()
	{
		Vector3 from = GetTroopPosition();
		UnitBase unit = Nearest(!_isPlayer, from);
		return unit != null ? unit.transform.position : from;
	}

	public UnitBase GetNearestEnemyTarget()
	{
		return Nearest(!_isPlayer, GetTroopPosition());
	}

	/// <summary>
	/// from 에서 가장 가까운 같은 편 유닛의 위치 (없으면 from).
	/// </summary>
	public Vector3 GetNearestPlayerPosition(Vector3 from)
	{
		UnitBase unit = Nearest(_isPlayer, from);
		return unit != null ? unit.transform.position : from;
	}

	/// <summary>
	/// isPlayer 편에서 체력 비율이 가장 낮은 다친 부대. 다친 부대가 없으면 null.
	/// </summary>
	public TroopController FindHealthLowTroop(bool isPlayer, int troopIndex)
	{
		TroopController low = null;
		double lowRate = 1.0;
		foreach (TroopController troop in UnitManager.Instance.GetTroops(isPlayer))
		{
			double rate = troop.GetHealthRate();
			if (rate < lowRate)
			{
				lowRate = rate;
				low = troop;
			}
		}
		return low;
	}

	/// <summary>
	/// 다친 유닛 중 하나를 무작위로. 없으면 null.
	/// </summary>
	public UnitBase GetDamagedRandomUnit()
	{
		List<UnitBase> damaged = _units.FindAll(u => u._attribute._hp < u._attribute._totalHp);
		return damaged.Count > 0 ? damaged[Random.Range(0, damaged.Count)] : null;
	}

	public double GetHealthRate()
	{
		double hp = 0, total = 0;
		for (int i = 0; i < _units.Count; i++)
		{
			hp += _units[i]._attribute._hp;
			total += _units[i]._attribute._totalHp;
		}
		return total > 0 ? hp / total : 1.0;
	}

	static UnitBase Nearest(bool isPlayer, Vector3 from)
	{
		UnitBase nearest = null;
		float best = float.MaxValue;
		foreach (TroopController troop in UnitManager.Instance.GetTroops(isPlayer))
		{
			foreach (UnitBase unit in troop._units)
			{
				float d = (unit.transform.position - from).sqrMagnitude;
				if (d < best)
				{
					best = d;
					nearest = unit;
				}
			}
		}
		return nearest;
	}
}
