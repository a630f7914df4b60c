using System.Collections;
using UnityEngine;

/// <summary>
/// Downloads an asset bundle; the caller polls the context's progress_ and takes www_ once it reaches 1.
/// </summary>
public class DirectLoader : MonoBehaviour
{
	public class Context
	{
		public float progress_;
		public WWW www_;
	}

	// From the game's download server.
	public Context load(string path, bool useCache)
	{
		return load(ServiceLocator<Configs>.Instance.DownloadsBase, path);
	}

	public Context load(string path, bool useCache, int revision)
	{
		return load(path, useCache);
	}

	public Context load(string server, string path)
	{
		Context context = new Context();
		context.www_ = new WWW(server + path);
		StartCoroutine(watch(context));
		return context;
	}

	// progress_ reaches 1 only once the download is done.
	private IEnumerator watch(Context context)
	{
		while (context.www_.isDone == false) {
			context.progress_ = Mathf.Min(context.www_.progress, 0.99f);
			yield return null;
		}
		if (context.www_.error != null) {
			Debug.LogError("DirectLoader: " + context.www_.url + " " + context.www_.error);
		}
		context.progress_ = 1f;
	}
}
