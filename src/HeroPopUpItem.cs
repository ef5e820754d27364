/// <summary>
/// 장비 한 칸: 아이콘과 그 자식 1 이름, 2 첫 옵션, 3 둘째 옵션.
/// </summary>
[System.Serializable]
public class HeroPopUpItem
{
	public UISprite _spriteItemIcon;
	public UILabel _labelItemName;
	public UILabel _labelItemInfo_1;
	public UILabel _labelItemInfo_2;
}
