/// <summary>
/// The player on the politic map.
/// </summary>
public class PoliticUserInfo
{
	private readonly UserEntry entry_ = new UserEntry();

	public UserEntry Entry {
		get { return entry_; }
	}
}
