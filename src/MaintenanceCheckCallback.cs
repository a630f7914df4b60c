/// <summary>
/// What a guarded page action does once LoginGamePortal.chackMaintenanceCB lets it through.
/// </summary>
public abstract class MaintenanceCheckCallback
{
	protected HTMLToppageMediator mediator_;
	protected string str_;

	public void Setup(HTMLToppageMediator mediator, string str)
	{
		mediator_ = mediator;
		str_ = str;
	}

	public abstract void run();
}
