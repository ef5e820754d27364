/*
 * Drives an options panel built from its own child objects. On Start it caches sixteen children,
 * fills ten of their labels with localized system text and toggles some buttons. Button handlers
 * pass language and coupon actions to the in-game panel. The panel then shrinks with iTween, whose
 * completion callback deactivates it.
 */
using UnityEngine;
using Constant;

public class UIOption : MonoBehaviour
{
	GameObject[] _childs = new GameObject[16];
	UILabel[] _childsLabel = new UILabel[10];


	void Start()
	{
		SetChild();
	}

	void SetChild()
	{
		// Children are read from index 3 onward, skipping the first three, so the transform needs
		// at least 19 children or GetChild throws.
		for(int i =0; i<16; i++)
		_childs[i] = transform.GetChild(3+i).gameObject;
		
		// Only the first ten cached children get a label, taken from each one's third child.
		for(int i =0; i<10; i++)
			_childsLabel[i] = _childs[i].transform.GetChild(2).GetComponent<UILabel>();

		_childsLabel[1].text = Constant.Constant.GetSpace(MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 11));
		_childsLabel[4].text = Constant.Constant.GetSpace(MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 14));
		_childsLabel[5].text = Constant.Constant.GetSpace(MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 15));
		_childsLabel[6].text = Constant.Constant.GetSpace(MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 16));
		_childsLabel[6].text = Constant.Constant.GetSpace(MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 16));
		_childsLabel[7].text = Constant.Constant.GetSpace(MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 17));
		_childsLabel[8].text = Constant.Constant.GetSpace(MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 18));
		_childsLabel[9].text = Constant.Constant.GetSpace(MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 20));
		
		_childs[7].gameObject.SetActive(true);
		_childs[11].gameObject.SetActive(true);
		_childs[11].gameObject.GetComponent<UIButton>().normalSprite = "btn_09_bar_google_00";

		// Child 9 is shown only when the stored value is 0, which GetInt also returns when the key
		// is absent.
		if(PlayerPrefs.GetInt(Constant.Constant.IS_KOREA) == 0)
       		_childs[9].gameObject.SetActive(true);
		else
			_childs[9].gameObject.SetActive(false);
	}

	public void ClickLanguage()
	{
		MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().ClickLanguage();

		Close();
	}

	public void ClickCoupon()
	{
		// Close runs first, so the panel shrinks even when the identity check fails and the coupon
		// step is skipped.
		Close();
		if(!MonoSingleton<awsScr>.Instance.getIDentity(false))
			return;
		MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().ClickCoupon();
	}

	public void Close()
	{		
		// The "oncomplete" string must match the deactivate method below; renaming either leaves a
		// zero-scale object that is still active.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.2f, "oncomplete", "deactivate"));

	}
	
	public void deactivate()
	{
		gameObject.SetActive(false);
	}
}
