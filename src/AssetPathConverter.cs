/// <summary>
/// Where an asset bundle is downloaded from.
/// </summary>
public static class AssetPathConverter
{
	public static string convertUnity3dUrl(string assetName)
	{
		return ServiceLocator<Configs>.Instance.DownloadsBase + "assets/" + assetName + ".unity3d";
	}
}
