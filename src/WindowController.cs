using System.Collections;
using UnityEngine;

/// <summary>
/// Opens windows from their prefabs. A window closes by one of its buttons, each named after the
/// WindowResultId it answers; the callback then gets that result.
/// </summary>
public class WindowController : MonoBehaviour
{
	public enum WindowResultId {
		ok,
		close
	}

	public class WindowResult
	{
		public WindowResultId id;
	}

	public delegate void Callback(WindowResult result);

	// The window is named name, or after its prefab when name is empty.
	public void create(string prefabName, string name, Hashtable args, bool flag1, bool flag2, bool flag3, Callback callback)
	{
		open(prefabName, string.IsNullOrEmpty(name) ? prefabName : name, callback);
	}

	public void createMessageWindowCS(string message, bool flag1, bool flag2, bool flag3, Callback callback)
	{
		GameObject window = open("messageWindow", "messageWindow", callback);
		window.transform.Find("message").GetComponent<SpriteText>().Text = message;
	}

	private GameObject open(string prefabName, string name, Callback callback)
	{
		GameObject window = (GameObject)Instantiate(SceneResources.load<GameObject>(prefabName));
		window.name = name;
		foreach (UIButton button in window.GetComponentsInChildren<UIButton>()) {
			WindowResult result = new WindowResult();
			result.id = (WindowResultId)System.Enum.Parse(typeof(WindowResultId), button.name);
			button.SetValueChangedDelegate(delegate(IUIObject obj) {
				Destroy(window);
				if (callback != null) {
					callback(result);
				}
			});
		}
		return window;
	}
}
