/// <summary>
/// 패시브 스킬 한 줄: 설명 라벨과 그 자식 0 아이콘, 1 잠금 레벨, 2 이름.
/// </summary>
[System.Serializable]
public class HeroPopUpPassive
{
	public UILabel _labelPassiveInfo;
	public UISprite _spriteItemIcon;
	public UILabel _labelLv;
	public UILabel _labelItemName;
}
