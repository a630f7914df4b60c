using UnityEngine;

/// <summary>
/// Engine-version shims.
/// </summary>
public static class Compatibility
{
	public static void setActive(GameObject go, bool active)
	{
		go.SetActive(active);
	}
}
