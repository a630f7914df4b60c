using System.Collections;

/*
    サーバー設定のオンオフテーブルアクセッサ
*/
public class OnOffTableAccessor : TableAccessorCore
{
	private const string tableFilename_g = "onoff.json";

	public OnOffTableAccessor()
	{
		setup();
	}

	public void setup()
	{
		reset(tableFilename_g, "onoff");
	}

	// Whether the setting key is on; defaultValue when the table has no such row.
	public bool checkEnable(string key, bool defaultValue)
	{
		Hashtable data = get(key);
		if (data == null) {
			return defaultValue;
		}
		return (bool)data["enable"];
	}
}
