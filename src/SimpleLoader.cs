using UnityEngine;

/// <summary>
/// Reads a file:// address at once; null when it can't be read.
/// </summary>
public static class SimpleLoader
{
	public static string loadText(string url)
	{
		WWW www = fetch(url);
		return (www.error == null) ? www.text : null;
	}

	public static byte[] loadBinary(string url)
	{
		WWW www = fetch(url);
		return (www.error == null) ? www.bytes : null;
	}

	private static WWW fetch(string url)
	{
		WWW www = new WWW(url);
		while (www.isDone == false) {
			System.Threading.Thread.Sleep(1);
		}
		return www;
	}
}
