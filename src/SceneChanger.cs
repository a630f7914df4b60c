using UnityEngine;

/// <summary>
/// Moves the game to another scene.
/// </summary>
public class SceneChanger : MonoBehaviour
{
	public void process(string sceneName, float fadeTime = 0.0f)
	{
		Application.LoadLevel(sceneName);
	}
}
