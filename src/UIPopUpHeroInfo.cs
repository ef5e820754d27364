/*
 * Drives a hero detail popup that shows a hero's stats, three equipped items and eight passive
 * skills, and offers an awakening action. SetChild builds a cache of widget references from fixed
 * child names and child indexes. SetHeroInfo copies a prepared string bundle into those widgets,
 * remembers the hero's sequence id and level, and then calls CheckSkill to toggle each skill's
 * overlay by level. ClickTrancsButton uses the stored id to spend gold, write the hero's user
 * data, refresh the troop's power and rim material, and then close. Close shrinks the window with
 * iTween, which calls deactivate by name when the animation finishes.
 */
using UnityEngine;

public class UIPopUpHeroInfo : MonoSingleton<UIPopUpHeroInfo> {
	/// <summary>
	/// Cache of label and sprite references, filled by SetChild. SetChild replaces it with a new
	/// instance, and SetHeroInfo rebuilds it when it is null.
	/// </summary>
	public HeroPopUpChilds _childs;

	/// <summary>
	/// Set only when SetHeroInfo receives a non-null bundle. It is passed unchanged to the data and
	/// colour lookups, and as idSeq-1 to the unit calls, so idSeq 3 targets troop index 2.
	/// </summary>
	private int idSeq = 0;
	/// <summary>
	/// Level of the last non-null hero shown. CheckSkill compares it against the skill thresholds.
	/// A null-bundle call leaves it unchanged.
	/// </summary>
	private double _lv = 0;

	private UIButton _transButton;

	private double transCost;

	/// <summary>
	/// Builds the reference cache before anything else, so SetHeroInfo normally finds _childs
	/// ready.
	/// </summary>
	void Awake() {
		SetChild();
		// Passing true also collects labels on inactive children, so labels on hidden tabs get the
		// outline as well.
		UILabel[] labels = transform.GetComponentsInChildren<UILabel>(true);
		foreach(UILabel label in labels) {
			label.effectStyle = UILabel.Effect.Outline;
		}
	}

	/// <summary>
	/// 창을 닫는다.
	/// </summary>
	public void Close() {
		// Scales to zero over 0.2 seconds. The oncomplete string must match the deactivate method
		// name exactly, or the object is never deactivated. Nothing in this class restores the
		// scale afterwards.
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.zero, 
		                               "time", 0.2f,"oncomplete", "deactivate"));
	}

	/// <summary>
	/// 창을 비활성화 시킨다.
	/// </summary>
	public void deactivate() {
		// Target of the iTween oncomplete callback in Close. Renaming it breaks closing.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 각성하기 버튼을 클릭했을 때
	/// </summary>
	public void ClickTrancsButton() {
		// Spends the gold value read from the HEROES table with arguments 31 and idSeq. It relies
		// on idSeq having been set by an earlier SetHeroInfo call with a non-null bundle.
		MonoSingleton<UserDataManager>.Instance.useGold(MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.HEROES, 31, idSeq));
		MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.HERO, USER_COLUMN.VALUE2, "1", idSeq); // 각성도 세팅
		MonoSingleton<dataScr>.Instance.setUserData(USER_ROW.HERO, USER_COLUMN.VALUE , "1001", idSeq); // 1000명 이상일때 각성함수도 세팅
		// Runs after both user-data writes, passing idSeq-1 and false.
		MonoSingleton<UserDataManager>.Instance.updateUnitPower( (idSeq-1), false);
		// GetTroop is looked up again on every use. Both the troop entry and its inner troop are
		// checked before the material is touched, so a hero with no spawned troop skips the visual
		// change.
		if(MonoSingleton<UnitManager>.Instance.GetTroop(true, idSeq-1) != null &&
			MonoSingleton<UnitManager>.Instance.GetTroop(true, idSeq-1).GetTroop() != null) {
			// Reading Renderer.material gives this renderer its own material instance, so only
			// this troop's rim changes and not others that share the material. The rim power is
			// fixed at 6.
			MonoSingleton<UnitManager>.Instance.GetTroop(true, idSeq-1).GetTroop().gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.SetFloat("_RimPower", 6f);
			// The rim colour is looked up with idSeq itself, not idSeq-1 as in the unit calls.
			MonoSingleton<UnitManager>.Instance.GetTroop(true, idSeq-1).GetTroop().gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.SetColor("_RimColor", MonoSingleton<BasicCalculator>.Instance.GetHeroRimColor(idSeq));
		}

		// Called with 1 before the window starts closing.
		MonoSingleton<UserDataManager>.Instance.ClickBottomMenu(1);

		Close();
	}

	/// <summary>
	/// 히어로의 정보를 지정해준다.
	/// </summary>
	public void SetHeroInfo(StrHeroPopUpChilds strHeroInfo, double lv, int race, string raceName) {
		// Awake does not run on an object that has never been active, so this builds the cache on
		// demand when the popup is filled before its first activation.
		if(_childs == null) {
			SetChild();
		}

		// The HP label is shown only for a real hero. The null path, which shows player data, has
		// no HP.
		_childs._labelHeroHp.gameObject.SetActive(strHeroInfo == null ? false : true);
		// The race name is set on both paths, before the null branch returns.
		_childs._state._raceName.text = raceName;

		// The null path shows the player's own attack, level and name, then returns. It skips the
		// idSeq and _lv update and CheckSkill, so the item and skill widgets keep whatever the
		// previous hero left there.
		if(strHeroInfo == null) {
			// Gets the player's attack with 0 and ADD_KIND.ALL and formats it through GetTextUnit
			// with false.
			_childs._labelHeroDps.text = Constant.Constant.GetTextUnit(MonoSingleton<heroInfo>.Instance.getPlayerAttack(0, ADD_KIND.ALL), false);
			// Builds the level text, so a level of 12 shows as "Lv.12".
			_childs._labelHeroLv.text = "Lv." + lv.ToString();
			_childs._labelHeroName.text = MonoSingleton<dataScr>.Instance.getUserData(USER_ROW.NAME_PLAYER, USER_COLUMN.VALUE, 1);

			return;
		}

		// These are stored before the widgets are filled, because CheckSkill and ClickTrancsButton
		// read them later.
		this.idSeq = strHeroInfo._idseq;
		this._lv = lv;

		_childs._labelHeroDps.text = strHeroInfo._labelHeroDps;
		_childs._labelHeroHp.text = strHeroInfo._labelHeroHp;
		_childs._labelHeroLv.text = strHeroInfo._labelHeroLv;
		_childs._labelHeroName.text = strHeroInfo._labelHeroName;

		// The [FFCC99] tags are NGUI colour codes placed before both parts. There is no separator,
		// so a numerical "+10%" and an info "Attack" render as "+10%Attack" in one colour.
		_childs._attackItem._labelItemInfo_1.text = "[FFCC99]" + strHeroInfo._attackItem._labelItemNumerical_1 + "[FFCC99]" + strHeroInfo._attackItem._labelItemInfo_1;
		_childs._attackItem._labelItemInfo_2.text = "[FFCC99]" + strHeroInfo._attackItem._labelItemNumerical_2 + "[FFCC99]" + strHeroInfo._attackItem._labelItemInfo_2;
		_childs._attackItem._spriteItemIcon.spriteName = strHeroInfo._attackItem._spriteItemIcon;
		// The item name is followed by a space and the coloured level text.
		_childs._attackItem._labelItemName.text = strHeroInfo._attackItem._labelItemName + " [FFCC99]" + strHeroInfo._attackItem._labelItemLevel;

		// The defence item uses the same pattern as the attack item.
		_childs._defenceItem._labelItemInfo_1.text = "[FFCC99]" + strHeroInfo._defenceItem._labelItemNumerical_1 + "[FFCC99]" + strHeroInfo._defenceItem._labelItemInfo_1;
		_childs._defenceItem._labelItemInfo_2.text = "[FFCC99]" + strHeroInfo._defenceItem._labelItemNumerical_2 + "[FFCC99]" + strHeroInfo._defenceItem._labelItemInfo_2;
		_childs._defenceItem._spriteItemIcon.spriteName = strHeroInfo._defenceItem._spriteItemIcon;
		_childs._defenceItem._labelItemName.text = strHeroInfo._defenceItem._labelItemName + " [FFCC99]" + strHeroInfo._defenceItem._labelItemLevel;

		// The accessory item uses the same pattern as the other two items.
		_childs._accessoryItem._labelItemInfo_1.text = "[FFCC99]" + strHeroInfo._accessoryItem._labelItemNumerical_1 + "[FFCC99]" + strHeroInfo._accessoryItem._labelItemInfo_1;
		_childs._accessoryItem._labelItemInfo_2.text = "[FFCC99]" + strHeroInfo._accessoryItem._labelItemNumerical_2 + "[FFCC99]" + strHeroInfo._accessoryItem._labelItemInfo_2;
		_childs._accessoryItem._spriteItemIcon.spriteName = strHeroInfo._accessoryItem._spriteItemIcon;
		_childs._accessoryItem._labelItemName.text = strHeroInfo._accessoryItem._labelItemName + " [FFCC99]" + strHeroInfo._accessoryItem._labelItemLevel;

		// Passive skills have only one info line, built in the same colour-tagged way as the item
		// lines.
		_childs._passiveSkill_1._labelPassiveInfo.text = "[FFCC99]" + strHeroInfo._passiveSkill_1._labelItemNumerical + "[FFCC99]" + strHeroInfo._passiveSkill_1._labelPassiveInfo;
		_childs._passiveSkill_1._spriteItemIcon.spriteName = strHeroInfo._passiveSkill_1._spriteItemIcon;
		_childs._passiveSkill_1._labelItemName.text = strHeroInfo._passiveSkill_1._labelItemName;

		_childs._passiveSkill_2._labelPassiveInfo.text = "[FFCC99]" + strHeroInfo._passiveSkill_2._labelItemNumerical + "[FFCC99]" + strHeroInfo._passiveSkill_2._labelPassiveInfo;
		_childs._passiveSkill_2._spriteItemIcon.spriteName = strHeroInfo._passiveSkill_2._spriteItemIcon;
		_childs._passiveSkill_2._labelItemName.text = strHeroInfo._passiveSkill_2._labelItemName;

		_childs._passiveSkill_3._labelPassiveInfo.text = "[FFCC99]" + strHeroInfo._passiveSkill_3._labelItemNumerical + "[FFCC99]" + strHeroInfo._passiveSkill_3._labelPassiveInfo;
		_childs._passiveSkill_3._spriteItemIcon.spriteName = strHeroInfo._passiveSkill_3._spriteItemIcon;
		_childs._passiveSkill_3._labelItemName.text = strHeroInfo._passiveSkill_3._labelItemName;

		_childs._passiveSkill_4._labelPassiveInfo.text = "[FFCC99]" + strHeroInfo._passiveSkill_4._labelItemNumerical + "[FFCC99]" + strHeroInfo._passiveSkill_4._labelPassiveInfo;
		_childs._passiveSkill_4._spriteItemIcon.spriteName = strHeroInfo._passiveSkill_4._spriteItemIcon;
		_childs._passiveSkill_4._labelItemName.text = strHeroInfo._passiveSkill_4._labelItemName;

		_childs._passiveSkill_5._labelPassiveInfo.text = "[FFCC99]" + strHeroInfo._passiveSkill_5._labelItemNumerical + "[FFCC99]" + strHeroInfo._passiveSkill_5._labelPassiveInfo;
		_childs._passiveSkill_5._spriteItemIcon.spriteName = strHeroInfo._passiveSkill_5._spriteItemIcon;
		_childs._passiveSkill_5._labelItemName.text = strHeroInfo._passiveSkill_5._labelItemName;

		_childs._passiveSkill_6._labelPassiveInfo.text = "[FFCC99]" + strHeroInfo._passiveSkill_6._labelItemNumerical + "[FFCC99]" + strHeroInfo._passiveSkill_6._labelPassiveInfo;
		_childs._passiveSkill_6._spriteItemIcon.spriteName = strHeroInfo._passiveSkill_6._spriteItemIcon;
		_childs._passiveSkill_6._labelItemName.text = strHeroInfo._passiveSkill_6._labelItemName;

		_childs._passiveSkill_7._labelPassiveInfo.text = "[FFCC99]" + strHeroInfo._passiveSkill_7._labelItemNumerical + "[FFCC99]" + strHeroInfo._passiveSkill_7._labelPassiveInfo;
		_childs._passiveSkill_7._spriteItemIcon.spriteName = strHeroInfo._passiveSkill_7._spriteItemIcon;
		_childs._passiveSkill_7._labelItemName.text = strHeroInfo._passiveSkill_7._labelItemName;

		_childs._passiveSkill_8._labelPassiveInfo.text = "[FFCC99]" + strHeroInfo._passiveSkill_8._labelItemNumerical + "[FFCC99]" + strHeroInfo._passiveSkill_8._labelPassiveInfo;
		_childs._passiveSkill_8._spriteItemIcon.spriteName = strHeroInfo._passiveSkill_8._spriteItemIcon;
		_childs._passiveSkill_8._labelItemName.text = strHeroInfo._passiveSkill_8._labelItemName;

		// Must run after _lv is assigned, or the overlays would reflect the previously shown
		// hero's level.
		CheckSkill();
	}

	/// <summary>
	/// 스킬을 체크하여 변경한다.
	/// </summary>
	public void CheckSkill() {
		//ON << 기본값.
		_childs._passiveSkill_1._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(true);
		// Every overlay and level label is switched back on first. Without this reset, a low-level
		// hero shown after a high-level one would keep the earlier hero's hidden overlays.
		_childs._passiveSkill_1._labelLv.gameObject.SetActive(true);

		_childs._passiveSkill_2._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(true);
		_childs._passiveSkill_2._labelLv.gameObject.SetActive(true);

		_childs._passiveSkill_3._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(true);
		_childs._passiveSkill_3._labelLv.gameObject.SetActive(true);

		_childs._passiveSkill_4._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(true);
		_childs._passiveSkill_4._labelLv.gameObject.SetActive(true);

		_childs._passiveSkill_5._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(true);
		_childs._passiveSkill_5._labelLv.gameObject.SetActive(true);

		_childs._passiveSkill_6._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(true);
		_childs._passiveSkill_6._labelLv.gameObject.SetActive(true);

		_childs._passiveSkill_7._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(true);
		_childs._passiveSkill_7._labelLv.gameObject.SetActive(true);

		_childs._passiveSkill_8._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(true);
		_childs._passiveSkill_8._labelLv.gameObject.SetActive(true);

		//OFF
		if(_lv >= 10) {
			_childs._passiveSkill_1._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(false);
			_childs._passiveSkill_1._labelLv.gameObject.SetActive(false);
		}

		// Hidden from level 25.
		if(_lv >= 25) {
			_childs._passiveSkill_2._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(false);
			_childs._passiveSkill_2._labelLv.gameObject.SetActive(false);
		}

		// Hidden from level 50.
		if(_lv >= 50) {
			_childs._passiveSkill_3._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(false);
			_childs._passiveSkill_3._labelLv.gameObject.SetActive(false);
		}

		// Hidden from level 100.
		if(_lv >= 100) {
			_childs._passiveSkill_4._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(false);
			_childs._passiveSkill_4._labelLv.gameObject.SetActive(false);
		}

		// Hidden from level 200.
		if(_lv >= 200) {
			_childs._passiveSkill_5._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(false);
			_childs._passiveSkill_5._labelLv.gameObject.SetActive(false);
		}

		// Hidden from level 400.
		if(_lv >= 400) {
			_childs._passiveSkill_6._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(false);
			_childs._passiveSkill_6._labelLv.gameObject.SetActive(false);
		}

		// Hidden from level 800.
		if(_lv >= 800) {
			_childs._passiveSkill_7._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(false);
			_childs._passiveSkill_7._labelLv.gameObject.SetActive(false);
		}

		// From level 1000 all eight overlays are hidden. Each check compares a double, so
		// fractional levels work the same way.
		if(_lv >= 1000) {
			_childs._passiveSkill_8._spriteItemIcon.transform.GetChild(0).gameObject.SetActive(false);
			_childs._passiveSkill_8._labelLv.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 자식을 지정해준다.
	/// </summary>
	private void SetChild() {
		// Replaces any existing cache. Every lookup below depends on exact child names, and
		// FindChild returns null when a name is missing, so renaming a node makes the chained call
		// throw.
		_childs = new HeroPopUpChilds();
		// The basic stat labels all live under basicParent.
		_childs._labelHeroDps = transform.FindChild("basicParent").FindChild("LabelHeroDps").GetComponent<UILabel>();
		_childs._labelHeroHp = transform.FindChild("basicParent").FindChild("LabelHeroHp").GetComponent<UILabel>();
		_childs._labelHeroLv = transform.FindChild("basicParent").FindChild("LabelHeroLv").GetComponent<UILabel>();
		_childs._labelHeroName =  transform.FindChild("basicParent").FindChild("LabelHeroName").GetComponent<UILabel>();
		// Each passive skill is located by name under tab2Parent. Its children are read by
		// position: 0 is the icon sprite, 1 is the level label and 2 is the name label. Reordering
		// the hierarchy silently binds the wrong widgets.
		_childs._passiveSkill_1._labelPassiveInfo =  transform.FindChild("tab2Parent").FindChild("LabelPassiveSkill_1").GetComponent<UILabel>();
		// This sprite's first child is the overlay that CheckSkill toggles.
		_childs._passiveSkill_1._spriteItemIcon =  _childs._passiveSkill_1._labelPassiveInfo.transform.GetChild(0).GetComponent<UISprite>();
		_childs._passiveSkill_1._labelLv = _childs._passiveSkill_1._labelPassiveInfo.transform.GetChild(1).GetComponent<UILabel>();
		_childs._passiveSkill_1._labelItemName = _childs._passiveSkill_1._labelPassiveInfo.transform.GetChild(2).GetComponent<UILabel>();
		_childs._passiveSkill_2._labelPassiveInfo =  transform.FindChild("tab2Parent").FindChild("LabelPassiveSkill_2").GetComponent<UILabel>();
		_childs._passiveSkill_2._spriteItemIcon =  _childs._passiveSkill_2._labelPassiveInfo.transform.GetChild(0).GetComponent<UISprite>();
		_childs._passiveSkill_2._labelLv = _childs._passiveSkill_2._labelPassiveInfo.transform.GetChild(1).GetComponent<UILabel>();
		_childs._passiveSkill_2._labelItemName = _childs._passiveSkill_2._labelPassiveInfo.transform.GetChild(2).GetComponent<UILabel>();
		_childs._passiveSkill_3._labelPassiveInfo =  transform.FindChild("tab2Parent").FindChild("LabelPassiveSkill_3").GetComponent<UILabel>();
		_childs._passiveSkill_3._spriteItemIcon =  _childs._passiveSkill_3._labelPassiveInfo.transform.GetChild(0).GetComponent<UISprite>();
		_childs._passiveSkill_3._labelLv = _childs._passiveSkill_3._labelPassiveInfo.transform.GetChild(1).GetComponent<UILabel>();
		_childs._passiveSkill_3._labelItemName = _childs._passiveSkill_3._labelPassiveInfo.transform.GetChild(2).GetComponent<UILabel>();
		_childs._passiveSkill_4._labelPassiveInfo =  transform.FindChild("tab2Parent").FindChild("LabelPassiveSkill_4").GetComponent<UILabel>();
		_childs._passiveSkill_4._spriteItemIcon =  _childs._passiveSkill_4._labelPassiveInfo.transform.GetChild(0).GetComponent<UISprite>();
		_childs._passiveSkill_4._labelLv = _childs._passiveSkill_4._labelPassiveInfo.transform.GetChild(1).GetComponent<UILabel>();
		_childs._passiveSkill_4._labelItemName = _childs._passiveSkill_4._labelPassiveInfo.transform.GetChild(2).GetComponent<UILabel>();
		_childs._passiveSkill_5._labelPassiveInfo =  transform.FindChild("tab2Parent").FindChild("LabelPassiveSkill_5").GetComponent<UILabel>();
		_childs._passiveSkill_5._spriteItemIcon =  _childs._passiveSkill_5._labelPassiveInfo.transform.GetChild(0).GetComponent<UISprite>();
		_childs._passiveSkill_5._labelLv = _childs._passiveSkill_5._labelPassiveInfo.transform.GetChild(1).GetComponent<UILabel>();
		_childs._passiveSkill_5._labelItemName = _childs._passiveSkill_5._labelPassiveInfo.transform.GetChild(2).GetComponent<UILabel>();
		_childs._passiveSkill_6._labelPassiveInfo =  transform.FindChild("tab2Parent").FindChild("LabelPassiveSkill_6").GetComponent<UILabel>();
		_childs._passiveSkill_6._spriteItemIcon =  _childs._passiveSkill_6._labelPassiveInfo.transform.GetChild(0).GetComponent<UISprite>();
		_childs._passiveSkill_6._labelLv = _childs._passiveSkill_6._labelPassiveInfo.transform.GetChild(1).GetComponent<UILabel>();
		_childs._passiveSkill_6._labelItemName = _childs._passiveSkill_6._labelPassiveInfo.transform.GetChild(2).GetComponent<UILabel>();
		_childs._passiveSkill_7._labelPassiveInfo =  transform.FindChild("tab2Parent").FindChild("LabelPassiveSkill_7").GetComponent<UILabel>();
		_childs._passiveSkill_7._spriteItemIcon =  _childs._passiveSkill_7._labelPassiveInfo.transform.GetChild(0).GetComponent<UISprite>();
		_childs._passiveSkill_7._labelLv = _childs._passiveSkill_7._labelPassiveInfo.transform.GetChild(1).GetComponent<UILabel>();
		_childs._passiveSkill_7._labelItemName = _childs._passiveSkill_7._labelPassiveInfo.transform.GetChild(2).GetComponent<UILabel>();
		_childs._passiveSkill_8._labelPassiveInfo =  transform.FindChild("tab2Parent").FindChild("LabelPassiveSkill_8").GetComponent<UILabel>();
		_childs._passiveSkill_8._spriteItemIcon =  _childs._passiveSkill_8._labelPassiveInfo.transform.GetChild(0).GetComponent<UISprite>();
		_childs._passiveSkill_8._labelLv = _childs._passiveSkill_8._labelPassiveInfo.transform.GetChild(1).GetComponent<UILabel>();
		_childs._passiveSkill_8._labelItemName = _childs._passiveSkill_8._labelPassiveInfo.transform.GetChild(2).GetComponent<UILabel>();
		// Items live under tab3Parent. Each item is anchored on its icon sprite, and children 1, 2
		// and 3 are the name label and the two info labels. Child 0 is not read here.
		_childs._attackItem._spriteItemIcon = transform.FindChild("tab3Parent").FindChild("SpriteAttackItem").GetComponent<UISprite>();
		_childs._attackItem._labelItemName = _childs._attackItem._spriteItemIcon.transform.GetChild(1).GetComponent<UILabel>();
		_childs._attackItem._labelItemInfo_1 = _childs._attackItem._spriteItemIcon.transform.GetChild(2).GetComponent<UILabel>();
		_childs._attackItem._labelItemInfo_2 = _childs._attackItem._spriteItemIcon.transform.GetChild(3).GetComponent<UILabel>();
		_childs._defenceItem._spriteItemIcon = transform.FindChild("tab3Parent").FindChild("SpriteDefenceItem").GetComponent<UISprite>();
		_childs._defenceItem._labelItemName = _childs._defenceItem._spriteItemIcon.transform.GetChild(1).GetComponent<UILabel>();
		_childs._defenceItem._labelItemInfo_1 = _childs._defenceItem._spriteItemIcon.transform.GetChild(2).GetComponent<UILabel>();
		_childs._defenceItem._labelItemInfo_2 = _childs._defenceItem._spriteItemIcon.transform.GetChild(3).GetComponent<UILabel>();
		_childs._accessoryItem._spriteItemIcon = transform.FindChild("tab3Parent").FindChild("SpriteAccessoryItem").GetComponent<UISprite>();
		_childs._accessoryItem._labelItemName = _childs._accessoryItem._spriteItemIcon.transform.GetChild(1).GetComponent<UILabel>();
		_childs._accessoryItem._labelItemInfo_1 = _childs._accessoryItem._spriteItemIcon.transform.GetChild(2).GetComponent<UILabel>();
		_childs._accessoryItem._labelItemInfo_2 = _childs._accessoryItem._spriteItemIcon.transform.GetChild(3).GetComponent<UILabel>();
		// The race label sits under basicParent with the stat labels and fills the _state group.
		_childs._state._raceName = transform.FindChild("basicParent").FindChild("LabelRace").GetComponent<UILabel>();
	}
}
