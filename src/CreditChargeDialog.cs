/// <summary>
/// The credit purchase dialog, opened through WindowController by its prefab name.
/// </summary>
public static class CreditChargeDialog
{
	public static string prefabName_g = "CreditChargeDialog";
}
