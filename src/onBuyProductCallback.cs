/// <summary>
/// Buys the product the page chose: str's fields go to the platform's payment.
/// </summary>
public class onBuyProductCallback : MaintenanceCheckCallback
{
	public override void run()
	{
		AndroidPlatformManager.Instance.Pay(str_.Split(','));
	}
}
