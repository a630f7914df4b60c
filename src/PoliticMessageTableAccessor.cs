/*
    政略メッセージテーブルアクセッサ
*/
public class PoliticMessageTableAccessor : MessageTableAccessor
{
	/// <summary>
	/// Reads message rows from the politicMessage sheet of politicMessage.json.
	/// </summary>
	public PoliticMessageTableAccessor() : base("politicMessage.json", "politicMessage")
	{
	}
}
