/// <summary>
/// Text for one equipment slot: icon, name, level and two option pairs.
/// </summary>
public class StrHeroPopUpItem
{
	public string _spriteItemIcon;
	public string _labelItemName;
	public string _labelItemLevel;
	public string _labelItemNumerical_1;
	public string _labelItemInfo_1;
	public string _labelItemNumerical_2;
	public string _labelItemInfo_2;
}
