/// <summary>
/// 영웅 정보 팝업에 보일 글자들 (UIPopUpHeroInfo.SetHeroInfo 가 위젯에 옮긴다).
/// </summary>
public class StrHeroPopUpChilds
{
	/// <summary>
	/// Only _idseq has no same-named widget field in HeroPopUpChilds.
	/// </summary>
	public int _idseq;
	/// <summary>
	/// Text for the hero's DPS, HP, level and name labels.
	/// </summary>
	public string _labelHeroDps;
	public string _labelHeroHp;
	public string _labelHeroLv;
	public string _labelHeroName;
	/// <summary>
	/// Equipment text has level and numeric fields that HeroPopUpItem has no labels for.
	/// </summary>
	public StrHeroPopUpItem _attackItem = new StrHeroPopUpItem();
	public StrHeroPopUpItem _defenceItem = new StrHeroPopUpItem();
	public StrHeroPopUpItem _accessoryItem = new StrHeroPopUpItem();
	/// <summary>
	/// Passive rows 1 to 8, created with the object so each can be filled without null checks.
	/// </summary>
	public StrHeroPopUpPassive _passiveSkill_1 = new StrHeroPopUpPassive();
	public StrHeroPopUpPassive _passiveSkill_2 = new StrHeroPopUpPassive();
	public StrHeroPopUpPassive _passiveSkill_3 = new StrHeroPopUpPassive();
	public StrHeroPopUpPassive _passiveSkill_4 = new StrHeroPopUpPassive();
	public StrHeroPopUpPassive _passiveSkill_5 = new StrHeroPopUpPassive();
	public StrHeroPopUpPassive _passiveSkill_6 = new StrHeroPopUpPassive();
	public StrHeroPopUpPassive _passiveSkill_7 = new StrHeroPopUpPassive();
	public StrHeroPopUpPassive _passiveSkill_8 = new StrHeroPopUpPassive();
}
