using System.Collections;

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
		Hashtable data = get(country);
		if (data == null) {
			return string.Empty;
		}
		return data["backDrop"] as string ?? string.Empty;
	}
}
