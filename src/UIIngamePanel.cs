using UnityEngine;

/// <summary>
/// 게임 화면 UI 패널("IngamePanel"). 이름으로 찾는 자원 오브젝트, 보스 체력 글자, 언어 바꾸기,
/// 쿠폰 창 열기, 하단 패널에 맞춘 효과 막대 위치를 맡는다.
/// </summary>
public class UIIngamePanel : MonoBehaviour
{
	// 하단 패널이 열렸을 때와 닫혔을 때의 효과 막대 위치
	public Vector3 effectOpenPosition = new Vector3(0f, -120f, 0f);
	public Vector3 effectClosePosition = new Vector3(0f, -560f, 0f);

	private InGameUiPanelBundle _bundle;

	void Awake()
	{
		_bundle = new InGameUiPanelBundle();
		_bundle._labelBoss = getResource("LabelBoss").GetComponent<UILabel>();
		_bundle._bossHp = getResource("LabelBossHp").GetComponent<UILabel>();
		SetLanguageText();
	}

	/// <summary>
	/// 패널 아래에서 이름이 name 인 오브젝트 (꺼진 것도 찾는다). 없으면 null.
	/// </summary>
	public GameObject getResource(string name)
	{
		foreach (Transform t in GetComponentsInChildren<Transform>(true))
		{
			if (t.name == name)
				return t.gameObject;
		}
		return null;
	}

	public void setBossHp(string text)
	{
		_bundle._bossHp.text = text;
	}

	public double GetStageNum()
	{
		return MonoSingleton<dataScr>.Instance.getUserDataDouble(USER_ROW.STAGE, USER_COLUMN.VALUE, 1);
	}

	/// <summary>
	/// 한국어와 영어를 맞바꾸고 (IS_KOREA 0 한국어, 1 영어) 패널 라벨의 글자와 폰트를 다시 맞춘다.
	/// </summary>
	public void ClickLanguage()
	{
		int korea = PlayerPrefs.GetInt(Constant.Constant.IS_KOREA) == 0 ? 1 : 0;
		PlayerPrefs.SetInt(Constant.Constant.IS_KOREA, korea);
		SetLanguageText();
		string font = korea == 0 ? Constant.Constant.KOREAN_FONT : Constant.Constant.ENGLISH_FONT;
		foreach (UILabel label in GetComponentsInChildren<UILabel>(true))
			label.fontName = font;
	}

	/// <summary>
	/// 쿠폰 입력 창을 연다 (닫힐 때 줄어든 크기를 되돌린다).
	/// </summary>
	public void ClickCoupon()
	{
		GameObject coupon = GetComponentsInChildren<UICouponButton>(true)[0].gameObject;
		coupon.transform.localScale = Vector3.one;
		coupon.SetActive(true);
	}

	/// <summary>
	/// 하단 패널이 열리면 효과 막대를 그 위로 올리고, 닫히면 내린다.
	/// </summary>
	public void rePositionEffect(bool open)
	{
		getResource("effectParent").transform.localPosition = open ? effectOpenPosition : effectClosePosition;
	}

	void SetLanguageText()
	{
		_bundle._labelBoss.text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 1);
	}
}
