/// <summary>
/// A player's entry: who the player is and where the player belongs.
/// </summary>
public class UserEntry
{
	public string PlayerId = string.Empty;
	public string userName_ = string.Empty;
	public string country_ = string.Empty;
	public string Ethnic = string.Empty;
}
