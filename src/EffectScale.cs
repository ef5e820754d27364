using UnityEngine;

/// <summary>
/// 이펙트를 켤 때 크기를 scale 배로 맞춘다. 풀로 돌아간 코인에 남으면 Item.Init 이 떼어낸다.
/// </summary>
public class EffectScale : MonoBehaviour
{
	public float scale = 1f;

	void OnEnable()
	{
		transform.localScale = Vector3.one * scale;
	}
}
