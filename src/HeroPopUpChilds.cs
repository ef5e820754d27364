/// <summary>
/// 영웅 정보 팝업의 위젯들. 하위 묶음은 만들 때 함께 만든다.
/// </summary>
[System.Serializable]
public class HeroPopUpChilds
{
	/// <summary>
	/// Each label here has a string field of the same name in StrHeroPopUpChilds.
	/// </summary>
	public UILabel _labelHeroDps;
	public UILabel _labelHeroHp;
	public UILabel _labelHeroLv;
	public UILabel _labelHeroName;
	/// <summary>
	/// Created with the bundle, so _state._raceName is reachable without first checking _state for
	/// null.
	/// </summary>
	public HeroPopUpState _state = new HeroPopUpState();
	/// <summary>
	/// Three equipment slots: attack, defence and accessory.
	/// </summary>
	public HeroPopUpItem _attackItem = new HeroPopUpItem();
	public HeroPopUpItem _defenceItem = new HeroPopUpItem();
	public HeroPopUpItem _accessoryItem = new HeroPopUpItem();
	/// <summary>
	/// Eight passive skill rows, matched by number to StrHeroPopUpChilds.
	/// </summary>
	public HeroPopUpPassive _passiveSkill_1 = new HeroPopUpPassive();
	public HeroPopUpPassive _passiveSkill_2 = new HeroPopUpPassive();
	public HeroPopUpPassive _passiveSkill_3 = new HeroPopUpPassive();
	public HeroPopUpPassive _passiveSkill_4 = new HeroPopUpPassive();
	public HeroPopUpPassive _passiveSkill_5 = new HeroPopUpPassive();
	public HeroPopUpPassive _passiveSkill_6 = new HeroPopUpPassive();
	public HeroPopUpPassive _passiveSkill_7 = new HeroPopUpPassive();
	public HeroPopUpPassive _passiveSkill_8 = new HeroPopUpPassive();
}
