using UnityEngine;

/// <summary>
/// The buttons every scene shares. A button object is an anchor holding the UIButton.
/// </summary>
public static class GlobalButton
{
	// The back button under parent, calling method on script when tapped.
	public static GameObject CreateBackButton(Transform parent, MonoBehaviour script, string method)
	{
		GameObject buttonObject = (GameObject)Object.Instantiate(SceneResources.load<GameObject>("backButton"));
		buttonObject.transform.parent = parent;
		UIButton button = GetButton(buttonObject);
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		return buttonObject;
	}

	// Puts the anchor at the right top corner of the screen.
	public static void LayoutRightTop(GameObject buttonObject)
	{
		Configs configs = ServiceLocator<Configs>.Instance;
		buttonObject.transform.localPosition = new Vector3(configs.ScreenWidth * 0.5f, configs.ScreenHeight * 0.5f, 0f);
	}

	public static UIButton GetButton(GameObject buttonObject)
	{
		return buttonObject.GetComponentInChildren<UIButton>();
	}
}
