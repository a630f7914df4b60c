/*
 * Posts each server API call as a form and hands the callback the answer decoded by MiniJSON, or
 * null on an error. post counts each request as pending until its coroutine gets the answer, so
 * IsBusy is true while any request is open; RpcQueue waits on it to send requests one at a time.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's server API: each call posts its arguments as form fields to
/// http://&lt;ServerBase&gt;/server/api/&lt;name&gt; and hands the decoded JSON (null on failure) to the callback.
/// </summary>
public class WebApiClient : MonoBehaviour
{
	public delegate void Callback(object result);

	private int pending_;

	public string cogid { get; set; }

	public bool IsBusy {
		get { return pending_ > 0; }
	}

	public void getRevisions(Callback callback)
	{
		post("getRevisions", callback);
	}

	public void getCogID(Callback callback)
	{
		post("getCogID", callback, "cogid", cogid);
	}

	public void getRemains(Callback callback)
	{
		post("getRemains", callback);
	}

	public void refreshToken(Callback callback)
	{
		post("refreshToken", callback);
	}

	public void getBoosterPackDrawingState(string packId, Callback callback)
	{
		post("getBoosterPackDrawingState", callback, "packId", packId);
	}

	public void getBoosterPackRawSalePeriod(Callback callback)
	{
		post("getBoosterPackRawSalePeriod", callback);
	}

	public void Sdk360CreateOrderID(string platformId, int type, Callback callback)
	{
		post("Sdk360CreateOrderID", callback, "platformId", platformId, "type", type.ToString());
	}

	public void Sdk360UserAuthorize(string authorizationCode, Callback callback)
	{
		post("Sdk360UserAuthorize", callback, "code", authorizationCode);
	}

	public void SdkDJMidcheck(string memberId, string token, Callback callback)
	{
		post("SdkDJMidcheck", callback, "mid", memberId, "token", token);
	}

	private void post(string name, Callback callback, params string[] fields)
	{
		WWWForm form = new WWWForm();
		// fields is read as name, value pairs; an unpaired last name is skipped and a null value
		// is sent as empty text, e.g. ("packId", "p1", "amount", "3") gives packId=p1 and
		// amount=3.
		for (int i = 0; i + 1 < fields.Length; i += 2) {
			form.AddField(fields[i], fields[i + 1] ?? string.Empty);
		}
		string url = "http://" + ServiceLocator<Configs>.Instance.ServerBase + "/server/api/" + name;
		// Raised before the coroutine starts, so IsBusy is true at once; request lowers it again.
		pending_++;
		StartCoroutine(request(new WWW(url, form), callback));
	}

	private IEnumerator request(WWW www, Callback callback)
	{
		yield return www;
		// Lowered before the callback, so IsBusy no longer counts this request while the callback
		// runs.
		pending_--;
		object result = (www.error == null) ? MiniJSON.JsonDecode(www.text) : null;
		if (www.error != null) {
			Debug.LogError("WebApiClient: " + www.url + " " + www.error);
		}
		www.Dispose();
		callback(result);
	}

	public void checkMaintenance(Callback callback)
	{
		post("checkMaintenance", callback);
	}

	public void buyBoosterPack(string packId, int amount, bool useItem, Callback callback)
	{
		// useItem is sent as 1 or 0.
		post("buyBoosterPack", callback, "packId", packId, "amount", amount.ToString(), "useItem", useItem ? "1" : "0");
	}
}
