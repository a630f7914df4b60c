using System.Collections;
using UnityEngine;

/*
    テーブルアクセッサの基底
*/
public class TableAccessorCore
{
	private Hashtable rows_ = new Hashtable();

	// Loads the sheet tableName of the table file fileName; each call replaces the rows.
	protected void reset(string fileName, string tableName)
	{
		Hashtable table = ServiceLocator<TableResources>.Instance.load(fileName, false);
		rows_ = table[tableName] as Hashtable;
		if (rows_ == null) {
			rows_ = new Hashtable();
		}
	}

	// The row of key, or null.
	protected Hashtable get(string key)
	{
		if (key == null) {
			return null;
		}
		return rows_[key] as Hashtable;
	}

	// The text in column of the row of key; empty when the row or the column is missing.
	protected string getColumn(string key, string column)
	{
		Hashtable data = get(key);
		if (data == null) {
			return string.Empty;
		}
		return data[column] as string ?? string.Empty;
	}

	protected string[] Keys {
		get {
			string[] keys = new string[rows_.Count];
			rows_.Keys.CopyTo(keys, 0);
			return keys;
		}
	}
}
