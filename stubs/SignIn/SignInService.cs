// Stand-in for the cloud sign-in (identity) service that the game's awsScr asks for the player's
// identity. No server: the host sets IdentityId (null = not signed in).

/// <summary>
/// The player's sign-in identity as the identity service would report it.
/// </summary>
public static class SignInService
{
	public static string IdentityId;

	/// <summary>
	/// The current identity, or null when the player has not signed in. refresh asks the service
	/// again; the stand-in has nothing to ask.
	/// </summary>
	public static string GetIdentityId(bool refresh)
	{
		return IdentityId;
	}
}
