/*
 * Serves as the base for per-mode trophy tables. It reads the name, description, category, clear
 * amount and reward fields from a row chosen by key, and returns an empty string or -1 when the
 * row is missing. Subclasses load their own table and override getKey to turn a level into a row
 * key.
 */
using System.Collections;

/*
    トロフィーテーブルアクセッサ
*/
public class TrophyCommonTableAccessor : TableAccessorCore
{
    //コンストラクタ
    public TrophyCommonTableAccessor()
    {
        setup();
    }

    //セットアップ
    public void setup()
    {
    }

    //name取得
    public string getName(string key)
    {
        Hashtable data = get(key);
        if (data == null) {
            return string.Empty;
        }
        // The row holds a message ID, which is translated through the shared message table.
        return Singleton<MessageTableAccessor>.Instance.getMessage((string)data["name"]);
    }

    //desc取得
    public string getDesc(string key)
    {
        Hashtable data = get(key);
        if (data == null) {
            return string.Empty;
        }
        return Singleton<MessageTableAccessor>.Instance.getMessage((string)data["desc"]);
    }

    //category取得
    public string getCategory(string key)
    {
        Hashtable data = get(key);
        if (data == null) {
            return string.Empty;
        }
        return (string)data["category"];
    }

    //clearAmount取得（数値を返す）
    public int getClearAmount(string key)
    {
        Hashtable data = get(key);
        if (data == null) {
            return -1;
        }
        // JSON numbers are stored as double, so the value is unboxed as double before narrowing;
        // the -1 above marks a missing row.
        return (int)(double)data["clearAmount"];
    }

    //clearReward取得
    //トロフィは clearReward1 と clearReward2,3,4 の場合があるのであとで面倒が見れるように値だけ返す
    public string getReward(string key, string suffix = "")
    {
        Hashtable data = get(key);
        if (data == null) {
            return string.Empty;
        }
        // A suffix of "" reads "clearReward", and "2" reads "clearReward2".
        return (string)data["clearReward" + suffix];
    }

    //マイページに送る一時データからテーブルキーのみを生成(各トロフィー継承クラスでオーバーライドして使用)
    public virtual string getKey(int level)
    {
        return string.Empty;
    }
}
