/// <summary>
/// One map area: its id (0 country, 1 wide, 2 total area) and its background items, empty when
/// unset.
/// </summary>
public class PoliticMapInfo
{
	public int MapId { get; set; }
	public string NearBgItemId { get; set; }
	public string FarBgItemId { get; set; }

	public PoliticMapInfo()
	{
		NearBgItemId = string.Empty;
		FarBgItemId = string.Empty;
	}
}
