using System.Collections;

/*
    報酬テーブルアクセッサ
    Rows "<rewardId>_<slot>": itemId, countMin, countMax, ratioMin (the weight), ratioMax, grp.
    Rows "<countryItemId>": the item id for each country, e.g. {"red": "item_..."}.
*/
public class RewardTableAccessor : TableAccessorCore
{
	public class RewardData
	{
		public string itemId = string.Empty;
		public int countMin;
		public int countMax;
		public int ratioMin;
		public int ratioMax;
		public string grp;
	}

	public RewardTableAccessor() : this("reward")
	{
	}

	// Reads the sheet tableName of the file tableName.json.
	protected RewardTableAccessor(string tableName)
	{
		reset(tableName + ".json", tableName);
	}

	// The row of slot (1..10) of rewardId, or null. A missing number reads as 0.
	public RewardData getReward(string rewardId, int slot)
	{
		Hashtable row = get(rewardId + "_" + slot);
		if (row == null) {
			return null;
		}
		RewardData data = new RewardData();
		data.itemId = row["itemId"] as string ?? string.Empty;
		data.countMin = System.Convert.ToInt32(row["countMin"]);
		data.countMax = System.Convert.ToInt32(row["countMax"]);
		data.ratioMin = System.Convert.ToInt32(row["ratioMin"]);
		data.ratioMax = System.Convert.ToInt32(row["ratioMax"]);
		data.grp = row["grp"] as string;
		return data;
	}

	// The item that countryItemId gives in country, or empty.
	public string getCountryToItemId(string countryItemId, string country)
	{
		return getColumn(countryItemId, country);
	}
}
