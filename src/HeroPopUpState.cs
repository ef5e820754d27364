/// <summary>
/// Holds the race name label for the hero info popup.
/// </summary>
[System.Serializable]
public class HeroPopUpState
{
	public UILabel _raceName;
}
