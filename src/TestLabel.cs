using UnityEngine;

/// <summary>
/// 코인을 주웠을 때 코인 자리에 뜨는 금액 글자. time 초 동안 떠오른 뒤 사라진다.
/// </summary>
public class TestLabel : MonoBehaviour
{
	public float speed = 1f;

	public void SetCoinLabel(double value, GameObject coin, float time)
	{
		GetComponent<UILabel>().text = "+" + Constant.Constant.GetTextUnit(value, false);
		transform.position = coin.transform.position;
		Destroy(gameObject, time);
	}

	void Update()
	{
		transform.position += Vector3.up * speed * Time.deltaTime;
	}
}
