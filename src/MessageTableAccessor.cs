using System.Collections;

/*
    メッセージテーブルアクセッサ
*/
public class MessageTableAccessor : TableAccessorCore
{
	private readonly string fileName_;
	private readonly string tableName_;

	public MessageTableAccessor() : this("message.json", "message")
	{
	}

	// A message table of another file and sheet, with the same rows.
	protected MessageTableAccessor(string fileName, string tableName)
	{
		fileName_ = fileName;
		tableName_ = tableName;
		setup();
	}

	public void setup()
	{
		reset(fileName_, tableName_);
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
