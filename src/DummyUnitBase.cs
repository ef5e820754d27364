using UnityEngine;

/// <summary>
/// 이펙트툴의 미리보기 유닛: 이름으로 본(Transform)을 찾는다.
/// </summary>
public class DummyUnitBase : MonoBehaviour
{
	/// <summary>
	/// Depth-first: direct children by name first, then each subtree in order; null if none.
	/// </summary>
	public Transform FindTransform(Transform parent, string name)
	{
		Transform child = parent.FindChild(name);
		if (child != null) return child;
		for (int n = 0; n < parent.childCount; ++n)
		{
			child = FindTransform(parent.GetChild(n), name);
			if (child != null) return child;
		}
		return null;
	}
}
