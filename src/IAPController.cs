using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The in-app purchase products the shop page lists: the rows of the product table, in key order,
/// each with its product image and price image.
/// </summary>
public static class IAPController
{
	private static List<Hashtable> products_g = new List<Hashtable>();

	public static void MakeProductList()
	{
		products_g = new List<Hashtable>();
		Hashtable rows = ServiceLocator<TableResources>.Instance.load("product.json", false)["product"] as Hashtable;
		if (rows == null) {
			return;
		}
		ArrayList keys = new ArrayList(rows.Keys);
		keys.Sort();
		foreach (string key in keys) {
			products_g.Add((Hashtable)rows[key]);
		}
	}

	public static int GetCountOfProductList()
	{
		return products_g.Count;
	}

	public static string GetImageOfProductList(int i)
	{
		return (string)products_g[i]["image"];
	}

	public static string GetPriceOfProductList(int i)
	{
		return (string)products_g[i]["price"];
	}
}
