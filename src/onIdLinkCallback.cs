/// <summary>
/// Links the game's login id to a platform account: opens the platform login page in the page's browser.
/// </summary>
public class onIdLinkCallback : MaintenanceCheckCallback
{
	public override void run()
	{
		AndroidPlatformManager.Instance.onOpenLogin();
	}
}
