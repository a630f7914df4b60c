/// <summary>
/// Addresses of the game's own pages.
/// </summary>
public static class FennefenUrl
{
	public static string getInfoUrl()
	{
		return ServiceLocator<WebPageControl>.Instance.getToppageHtmlUrl("info.html");
	}
}
