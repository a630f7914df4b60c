using UnityEngine;

/// <summary>
/// Restarts the game from its boot scene when something it can't go on without has failed.
/// </summary>
public class GameRestarter : MonoBehaviour
{
	private const int bootSceneIndex_g = 0;

	public void reqError(string where, string message)
	{
		Debug.LogError(where + " : " + message);
		Application.LoadLevel(bootSceneIndex_g);
	}
}
