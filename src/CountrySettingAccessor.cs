/*
    国設定テーブルアクセッサ
*/
public class CountrySettingAccessor : TableAccessorCore
{
	private const string tableFilename_g = "countrySetting.json";

	public CountrySettingAccessor()
	{
		reset(tableFilename_g, "countrySetting");
	}

	// The base asset name of the country's background models.
	public string getBackDrop(string country)
	{
		return getColumn(country, "backDrop");
	}
}
