/// <summary>
/// Whether the guest's data is linked to a portal id.
/// </summary>
public class IdLink
{
	public enum Status {
		Linked
	}

	public static bool _guestData;
	public static int _status;
}
