using System.Collections;
using UnityEngine;

/// <summary>
/// Loads a prefab from an asset bundle in the background and hands it to the callback.
/// </summary>
public class AsyncAssetLoader : MonoBehaviour
{
	public delegate void Callback(GameObject prefab);

	public void load(string url, string resourceName, string groupName, Callback cb)
	{
		StartCoroutine(loadAsset(url, resourceName, cb));
	}

	private IEnumerator loadAsset(string url, string resourceName, Callback cb)
	{
		WWW www = new WWW(url);
		yield return www;
		AssetBundle bundle = www.assetBundle;
		GameObject prefab = bundle.Load(resourceName, typeof(GameObject)) as GameObject;
		bundle.Unload(false);
		www.Dispose();
		cb(prefab);
	}
}
