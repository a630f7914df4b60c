using UnityEngine;

/// <summary>
/// Remembers the shortcut the launcher took into a scene, so the scene knows where Back goes.
/// </summary>
public class LauncherManager : MonoBehaviour
{
	public enum ShortCut {
		none,
		booster,
		deck
	}

	private ShortCut shortCut_;

	public bool IsShortCut()
	{
		return shortCut_ != ShortCut.none;
	}

	public void SetShortCut(ShortCut shortCut)
	{
		shortCut_ = shortCut;
	}

	public void ClearShortCut(ShortCut shortCut)
	{
		if (shortCut_ == shortCut) {
			shortCut_ = ShortCut.none;
		}
	}
}
