using UnityEngine;

/// <summary>
/// Calls into the page that hosts the game.
/// </summary>
public static class AppWrapper
{
	public static void ExternalCall(string functionName, object[] args)
	{
		Application.ExternalCall(functionName, args);
	}
}
