using System.Collections;

/// <summary>
/// Reads values from a decoded JSON object.
/// </summary>
public static class HashAccessFuncs
{
	// The string at key, or empty when there is none.
	public static string getStr(Hashtable hash, string key)
	{
		string value = hash[key] as string;
		return (value == null) ? string.Empty : value;
	}
}
