using System.Collections;

/*
    ブースターパックテーブルアクセッサ
    Rows by pack id: name, amount (draws), recovery (the price of each step), quantity (characters
    a multi-draw gives).
*/
public class BoosterPackTableAccessor : TableAccessorCore
{
	private const string tableFilename_g = "booster_pack.json";

	public BoosterPackTableAccessor()
	{
		setup();
	}

	public void setup()
	{
		reset(tableFilename_g, "booster_pack");
	}

	public string getPackName(string packId)
	{
		return (string)get(packId)["name"];
	}

	public int getAmount(string packId)
	{
		return (int)(double)get(packId)["amount"];
	}

	public int getGiftQuantity(string packId)
	{
		return (int)(double)get(packId)["quantity"];
	}

	// The price at step; the last step's price holds past the end.
	public int getRecovery(string packId, int step)
	{
		ArrayList recovery = (ArrayList)get(packId)["recovery"];
		return (int)(double)recovery[System.Math.Min(step, recovery.Count - 1)];
	}
}
