using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 유닛의 공격 범위(_rangeBound) 안에 든 상대편 유닛들. 유닛이 물리 스텝마다 UpdateBound 로 다시 잰다 (CloseBound 처럼).
/// </summary>
public class UnitRangeBound
{
	public List<UnitBase> _contactUnit = new List<UnitBase>();
	private UnitBase _host;

	public UnitRangeBound(UnitBase host)
	{
		_host = host;
	}

	public void UpdateBound()
	{
		_contactUnit.Clear();
		int layer = LayerMask.NameToLayer(_host._attribute._isPlayer ? "Enemy" : "Player");
		Collider[] hits = Physics.OverlapSphere(_host.transform.position, _host._attribute._rangeBound, 1 << layer);
		for (int i = 0; i < hits.Length; i++)
		{
			// 같은 층의 투사체처럼 UnitBase 가 없는 것은 뺀다.
			UnitBase unit = hits[i].GetComponent<UnitBase>();
			if (unit != null && !unit._attribute.isDie && !_contactUnit.Contains(unit))
			{
				_contactUnit.Add(unit);
			}
		}
	}

	/// <summary>
	/// 범위 안의 유닛 하나를 무작위로. 없으면 null.
	/// </summary>
	public UnitBase GetRandomTarget()
	{
		return _contactUnit.Count > 0 ? _contactUnit[Random.Range(0, _contactUnit.Count)] : null;
	}
}
