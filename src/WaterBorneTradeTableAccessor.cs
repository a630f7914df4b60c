/*
 * Reads trade route rows from a sheet chosen by setup and returns their costs, timing, names and
 * images. Cost types and cost amounts are kept as parallel lists. getCosts pairs them, and
 * getResourceType maps each type to a resource name through a fixed static table. getResult picks
 * a result sheet name from the row and sets up the result accessor with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/*
    輸送経路テーブルアクセッサクラス
*/
public class WaterBorneTradeTableAccessor : TableAccessorCore
{
	//テーブル名
	private const string tableFilename_g = "waterborne_trade.json";

    /// <summary>
    /// Shared by all instances and filled once in the static constructor; item IDs not listed here
    /// map to an empty string.
    /// </summary>
    private static Dictionary<string, string> resourceList_;

    //コンストラクタ
    public WaterBorneTradeTableAccessor()
	{
	}

    //コンストラクタ
    static WaterBorneTradeTableAccessor()
    {
        resourceList_ = new Dictionary<string, string>();
        resourceList_.Add("item11_0000101", "gold");
        resourceList_.Add("item11_0000201", "wood");
        resourceList_.Add("item11_0000301", "food");
        resourceList_.Add("item11_0000401", "iron");
    }

	//セットアップ
	public void setup(string sheetName)
	{
		reset(sheetName + ".json", sheetName);
	}

    //配列の並び順から該当するキーを返す
	public string searchKey(int index)
	{
		// Rows are scanned in the order Keys returns them, and the first row whose "index" matches
		// wins; null is returned when none matches.
		string[] keys = this.Keys;

		foreach (string key in keys) {
			Hashtable data = get(key);
			if (index == (int)(double)data["index"]) {
				return (string)data["id"];
			}
		}
		return null;
	}

	//必要合計アイテム数取得
	public int getLeastTotalIntelligence(string key)
	{
		Hashtable data = get(key);
		if (data == null) {
			return 0;
		}
		return (int)(double)data["leastTotalIntelligence"];
	}

	//コスト取得
	public Hashtable getCosts(string key)
    {
        Hashtable costs = new Hashtable();
		Hashtable data = get(key);
		if (data == null) {
            return costs;
        }

        ArrayList costTypes   = (ArrayList)data["costTypes"];
		ArrayList costAmounts = (ArrayList)data["costAmounts"];

        //配列数が異なる場合はエラー 基本的にありえません
        if (costTypes.Count != costAmounts.Count) {
            UnityEngine.Debug.LogError("costType & costAmount Error!");
            return costs;
        }

        //再構築
        for (int i = 0; i < costTypes.Count; i++) {
			// Entries are paired by position: types ["item11_0000101","item11_0000201"] with
			// amounts [100, 50] give {item11_0000101: 100, item11_0000201: 50}. A repeated type
			// keeps the later amount.
			costs[(string)costTypes[i]] = (int)(double)costAmounts[i];
        }

        return costs;
    }

	//コスト種類のみ取得
	public ArrayList getCostTypes(string key)
	{
		Hashtable data = get(key);
		if (data == null) {
			return new ArrayList();
		}

		return (ArrayList)data["costTypes"];
	}

    //コスト種類取得(GameParameterテーブルと合わせるため、typeの変換)
    public ArrayList getResourceType(string key)
    {
        ArrayList resourceList = new ArrayList();
        Hashtable data = get(key);
        if (data == null) {
            return new ArrayList();
        }

        ArrayList costTypeList = (ArrayList)data["costTypes"];

        //再構築
        for (int i = 0; i < costTypeList.Count; i++) {
            if (resourceList_.ContainsKey((string)costTypeList[i])) {
                resourceList.Add(resourceList_[(string)costTypeList[i]]);
            } else {
                // An empty string keeps this list aligned by position with getCostAmounts, so
                // ["item11_0000101","x"] becomes ["gold",""].
                resourceList.Add(string.Empty);
            }
        }

        return resourceList;
    }

    //コスト量のみ取得
    public ArrayList getCostAmounts(string key)
	{
		Hashtable data = get(key);
		if (data == null) {
			return new ArrayList();
		}

		return (ArrayList)data["costAmounts"];
	}

	//時間間隔 
	public int getDueInterval(string key)
	{
		Hashtable data = get(key);
		if (data == null) {
			return 0;
		}
		return (int)(double)data["dueInterval"];
	}

	//取引名 
	public string getName(string key)
	{
		//下位レイヤー依存
		//load対応並行中のため対応
		//メッセージテーブル未ロードのため破棄
		Hashtable data = get(key);
		if (data == null) {
			return null;
        }

		MessageTableAccessor messageTable = Singleton<MessageTableAccessor>.Instance;
		if (messageTable == null) {
			return null;
        }

		string messageId = (string)data["nameId"];
		return messageTable.getMessage(messageId);
	}

	//画像ID
	public string getImageId(string key)
	{
		Hashtable data = get(key);
		if (data == null) {
			return null;
		}
		return (string)data["imageId"];
	}

	//交渉結果ファイルのシート名取得
	public string getResultFileName(string key, int index)
	{
		Hashtable data = get(key);
		if (data == null) {
			return null;
        }

		//相手国は独立主権を得る国
		if (index == 4) {
			return (string)data["result"];
		}
		//他は中国固定
		return (string)data["friendResult"];
    }

	//交渉結果テーブル情報
	public WaterBorneTradeResultTableAccessor getResult(string key, int index)
	{
		//取引リザルトファイルを決定
		string fileName = getResultFileName(key, index);
		if (fileName == null) {
			return null;
        }

        WaterBorneTradeResultTableAccessor resultTable = Singleton<WaterBorneTradeResultTableAccessor>.Instance;
		if (resultTable == null) {
			return null;
        }

        // Each call runs setup again on the object from Singleton, so it reads the sheet for this
        // key and index.
        resultTable.setup(fileName);
		return resultTable;
    }
}
