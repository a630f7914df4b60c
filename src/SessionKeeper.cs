using UnityEngine;

/// <summary>
/// Keeps the login session: the token the page logged in with. An empty token is no session.
/// </summary>
public class SessionKeeper : MonoBehaviour
{
	public delegate void Callback(bool isSucceeded);

	public string token_ = string.Empty;

	public void login(string token, Callback callback)
	{
		token_ = token;
		callback(token.Length > 0);
	}
}
