/*
 * Loads the rank bonus table on construction and returns a row's description as message text, or
 * an empty string when the key has no row.
 */
using System.Collections;

/*
    対人戦ランクボーナステーブルアクセッサ
*/
public class VsBattleRankBonusTableAccessor : TableAccessorCore
{
	//テーブル名
	private const string tableFilename_g = "vsBattleRankBonus.json";

	//コンストラクタ
	public VsBattleRankBonusTableAccessor()
	{
		setup();
	}

	//セットアップ
	public void setup()
	{
		reset(tableFilename_g, "vsBattleRankBonus");
	}

	//メッセージ取得
	private string getMessage(string key)
	{
		MessageTableAccessor messageTable = Singleton<MessageTableAccessor>.Instance;
		return messageTable.getMessage(key);
	}

	//desc取得
	public string getDesc(string key)
	{
		Hashtable data = get(key);
		if (data == null) {
			return string.Empty;
		}
		// The row stores a message ID, which is resolved through the shared message table.
		return getMessage((string)data["desc"]);
	}
}
