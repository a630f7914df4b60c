using UnityEngine;

/// <summary>
/// Tells whether the game runs full screen.
/// </summary>
public class FullScreenChanger : MonoBehaviour
{
	public bool isFullScreen {
		get { return Screen.fullScreen; }
	}
}
