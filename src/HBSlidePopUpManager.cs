using System.Collections;
using UnityEngine;

/// <summary>
/// 영웅 스킬 알림. 알림마다 0번 자식(꺼진 틀)을 복사해 떠 있는 알림 아래 줄에서 옆으로 밀려 들어오게 하고,
/// 잠시 보인 뒤 다시 밀려 나가면 지운다.
/// </summary>
public class HBSlidePopUpManager : MonoBehaviour
{
	public Vector3 hidePosition = new Vector3(-500f, 0f, 0f);
	public float slideTime = 0.2f;
	public float showTime = 1.5f;
	public float rowHeight = 60f;

	public void AddSlidePopUp(int heroID, int skillNo)
	{
		Vector3 row = Vector3.down * rowHeight * (transform.childCount - 1);
		GameObject slide = Instantiate<GameObject>(transform.GetChild(0).gameObject);
		slide.transform.SetParent(transform);
		dataScr data = MonoSingleton<dataScr>.Instance;
		// HEROES: 1 NAME (영어), 2 NAME_K, 3 ICON
		string heroName = data.getGameData(DATA_TABLE.HEROES, PlayerPrefs.GetInt(Constant.Constant.IS_KOREA) == 0 ? 2 : 1, heroID);
		slide.transform.Find("Icon").GetComponent<UISprite>().spriteName = data.getGameData(DATA_TABLE.HEROES, 3, heroID);
		slide.transform.Find("Label").GetComponent<UILabel>().text = heroName + " " + data.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 21) + " " + skillNo;
		slide.SetActive(true);
		StartCoroutine(Slide(slide.transform, row));
	}

	IEnumerator Slide(Transform slide, Vector3 row)
	{
		yield return Move(slide, row + hidePosition, row);
		yield return new WaitForSeconds(showTime);
		yield return Move(slide, row, row + hidePosition);
		Destroy(slide.gameObject);
	}

	IEnumerator Move(Transform slide, Vector3 from, Vector3 to)
	{
		for (float t = 0f; t < slideTime; t += Time.deltaTime)
		{
			slide.localPosition = Vector3.Lerp(from, to, t / slideTime);
			yield return null;
		}
		slide.localPosition = to;
	}
}
