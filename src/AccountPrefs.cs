using UnityEngine;

/// <summary>
/// PlayerPrefs kept apart for each account: every key is prefixed with the account id.
/// </summary>
public static class AccountPrefs
{
	private static string accountKey(string key)
	{
		return ServiceLocator<Configs>.Instance.AccountId + "." + key;
	}

	public static string GetString(string key, string def)
	{
		return PlayerPrefs.GetString(accountKey(key), def);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(accountKey(key), value);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
