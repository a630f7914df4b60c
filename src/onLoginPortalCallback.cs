/// <summary>
/// Logs in through the platform's portal; the platform answers the page's mediator with the user.
/// </summary>
public class onLoginPortalCallback : MaintenanceCheckCallback
{
	public override void run()
	{
		AndroidPlatformManager.Instance.Login();
	}
}
