/*
 * Loads the level-up message table as "levelupMessage" on construction and returns a row's
 * naviMessages list, or a new empty list when the key has no row.
 */
using System.Collections;

public class playerLevelupMessageTaleAccessor : TableAccessorCore
{
	//テーブル名
	private const string tableFilename_g = "playerLevelupMessage.json";

	//コンストラクタ
	public playerLevelupMessageTaleAccessor()
	{
		setup();
	}

	//セットアップ
	public void setup()
	{
		reset(tableFilename_g,"levelupMessage");
	}

    //naviMessages取得
    public ArrayList getNaviMessage(string key)
    {
        Hashtable data = get(key);
        if (data == null) {
            return new ArrayList();
        }

        return (ArrayList)data["naviMessages"];
    }

}
