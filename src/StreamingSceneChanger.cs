using UnityEngine;

/// <summary>
/// Moves the game between its streamed scenes and remembers the one it left.
/// </summary>
public class StreamingSceneChanger : MonoBehaviour
{
	public delegate void Callback();

	private string sceneName_ = string.Empty;
	private string prevSceneName_ = string.Empty;

	// Empty before the first change.
	public string PrevSceneName {
		get { return prevSceneName_; }
	}

	public void process(string sceneName, float fadeTime, Callback callback)
	{
		prevSceneName_ = sceneName_;
		sceneName_ = sceneName;
		Application.LoadLevel(sceneName);
	}
}
