/*
    政略マップ設定テーブルアクセッサ
*/
public class Pbsm1SettingTableAccessor : TableAccessorCore
{
	private const string tableFilename_g = "pbsm1Setting.json";

	public Pbsm1SettingTableAccessor()
	{
		reset(tableFilename_g, "pbsm1Setting");
	}

	// The model file of the parameter id for the ethnic id: rows by parameter id, a column per
	// ethnic id.
	public string getModelFileName(string paraId, string ethnicId)
	{
		return getColumn(paraId, ethnicId);
	}
}
