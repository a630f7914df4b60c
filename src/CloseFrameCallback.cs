/// <summary>
/// Closes the page: the page's callback gets str, then the page is destroyed.
/// </summary>
public class CloseFrameCallback : MaintenanceCheckCallback
{
	public override void run()
	{
		mediator_.closeChildFrame(str_);
	}
}
