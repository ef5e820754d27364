/// <summary>
/// Text for one passive skill row: icon, name, number, description.
/// </summary>
public class StrHeroPopUpPassive
{
	public string _spriteItemIcon;
	public string _labelItemName;
	public string _labelItemNumerical;
	public string _labelPassiveInfo;
}
