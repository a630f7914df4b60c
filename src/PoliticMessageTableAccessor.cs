using System.Collections;

/*
    政略メッセージテーブルアクセッサ
*/
public class PoliticMessageTableAccessor : TableAccessorCore
{
	private const string tableFilename_g = "politicMessage.json";

	public PoliticMessageTableAccessor()
	{
		reset(tableFilename_g, "politicMessage");
	}

	// The text of id, or empty when the table has none.
	public string getMessage(string id)
	{
		Hashtable data = get(id);
		if (data == null) {
			return string.Empty;
		}
		return (string)data["message"];
	}
}
