using UnityEngine;

/// <summary>
/// The one component T of the game: found in the scene, or created on its own GameObject when none is there.
/// </summary>
public class ServiceLocator<T> where T : MonoBehaviour
{
	private static T instance_;

	public static T Instance {
		get {
			if (instance_ == null) {
				instance_ = (T)Object.FindObjectOfType(typeof(T));
			}
			if (instance_ == null) {
				GameObject go = new GameObject(typeof(T).Name);
				Object.DontDestroyOnLoad(go);
				instance_ = go.AddComponent<T>();
			}
			return instance_;
		}
	}

	/// <summary>
	/// Whether one is there, without creating it.
	/// </summary>
	public static bool Valid {
		get {
			if (instance_ == null) {
				instance_ = (T)Object.FindObjectOfType(typeof(T));
			}
			return instance_ != null;
		}
	}
}
