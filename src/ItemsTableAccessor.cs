/*
    アイテムテーブルアクセッサ
*/
public class ItemsTableAccessor : TableAccessorCore
{
	private const string tableFilename_g = "items.json";

	public ItemsTableAccessor()
	{
		// setup calls reset with the same file and key, so calling it later resets this table
		// again.
		setup();
	}

	public void setup()
	{
		reset(tableFilename_g, "items");
	}

	public string getName(string itemId)
	{
		return getColumn(itemId, "name");
	}

	public string getDesc(string itemId)
	{
		return getColumn(itemId, "desc");
	}

	public string getParameterId(string itemId)
	{
		return getColumn(itemId, "parameterId");
	}

	// The item's icon on the web pages: images/items/<image><suffix>.png.
	public string getWebIconPath(string itemId, string suffix)
	{
		// A row with image "potion" and suffix "_s" gives "images/items/potion_s.png".
		return "images/items/" + getColumn(itemId, "image") + suffix + ".png";
	}
}
