/*
 * Walks MiniJSON2's decoded tree depth first, rebuilding each dictionary as a Hashtable and each
 * list as an ArrayList, and turning integer numbers into doubles. Other values pass through as
 * they are.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Turns JSON read by MiniJSON2 into the game's table form: Hashtable, ArrayList, string, double, bool.
/// </summary>
public static class JsonToTable
{
	public static Hashtable convert(Dictionary<string, object> dict)
	{
		return (dict == null) ? null : (Hashtable)convertValue(dict);
	}

	private static object convertValue(object value)
	{
		Dictionary<string, object> dict = value as Dictionary<string, object>;
		if (dict != null) {
			Hashtable table = new Hashtable();
			foreach (KeyValuePair<string, object> pair in dict) {
				table[pair.Key] = convertValue(pair.Value);
			}
			return table;
		}
		List<object> list = value as List<object>;
		if (list != null) {
			ArrayList array = new ArrayList();
			foreach (object item in list) {
				array.Add(convertValue(item));
			}
			return array;
		}
		if (value is long) {
			// Readers unbox numbers as (int)(double), as IABControl does, so a boxed long left
			// here would throw.
			return (double)(long)value;
		}
		return value;
	}
}
