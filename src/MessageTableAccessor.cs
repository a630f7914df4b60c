using System.Collections;

/*
    メッセージテーブルアクセッサ
*/
public class MessageTableAccessor : TableAccessorCore
{
	private const string tableFilename_g = "message.json";

	public MessageTableAccessor()
	{
		setup();
	}

	public void setup()
	{
		reset(tableFilename_g, "message");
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
