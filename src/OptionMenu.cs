using UnityEngine;

/// <summary>
/// The option menu every scene shares; its full screen button switches full screen on and off.
/// </summary>
public class OptionMenu : MonoBehaviour
{
	public void fullScreen()
	{
		Screen.fullScreen = !Screen.fullScreen;
	}
}
