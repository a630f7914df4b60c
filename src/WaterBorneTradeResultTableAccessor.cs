/*
 * Reads one negotiation result sheet chosen at run time. setup loads the named sheet, after which
 * getMessageId, getMessage and isSucess read a row by key. Calls made before setup log an error
 * and return null or false.
 */
using System.Collections;

/*
    輸送経路の交渉結果テーブルアクセッサクラス
*/
public class WaterBorneTradeResultTableAccessor : TableAccessorCore
{
	private bool isReady_;

	//コンストラクタ
	public WaterBorneTradeResultTableAccessor()
	{
        isReady_ = false;
	}

    //セットアップ
    public void setup(string fileName)
    {
        // A name "abc" loads "abc.json" as table "abc"; isReady_ is set only after reset returns.
        reset(fileName + ".json", fileName);
        isReady_ = true;
    }

	//メッセージID取得
	public string getMessageId(string key)
	{
        //セットアップされてない場合はエラー
        if (isReady_ == false) {
            UnityEngine.Debug.LogError("not call setup()");
			return null;
		}

		Hashtable data = get(key);
		if (data == null) {
			return null;
        }

		return (string)data["message"];
	}

    //メッセージ取得
    public string getMessage(string key)
	{
		string messageId = getMessageId(key);
		return Singleton<MessageTableAccessor>.Instance.getMessage(messageId);
	}

    //交渉が成功してるか取得
    public bool isSucess(string key)
    {
        //セットアップされてない場合はエラー
        if (isReady_ == false) {
            UnityEngine.Debug.LogError("not call setup()");
            return false;
        }

        Hashtable data = get(key);
        if (data == null) {
            return false;
        }

        // Success means the status field is exactly "success"; any other value or a missing row
        // returns false.
        return (string)data["status"] == "success";
    }
}
