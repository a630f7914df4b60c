/// <summary>
/// The app's boot-time set-up, run first by the boot scene.
/// </summary>
public static class AppBootup
{
	// The boot needs nothing set before it: its services come up on first use (ServiceLocator),
	// and the boot scene seeds the clock and the cache itself.
	public static void init()
	{
	}
}
