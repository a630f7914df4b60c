using UnityEngine;

/// <summary>
/// Loads the scene prefabs from Resources by name.
/// </summary>
public static class SceneResources
{
	public static T load<T>(string name) where T : Object
	{
		return Resources.Load(name, typeof(T)) as T;
	}
}
