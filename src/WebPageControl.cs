using UnityEngine;

/// <summary>
/// Where the web pages live: the top pages are served by the game's web server.
/// </summary>
public class WebPageControl : MonoBehaviour
{
	public string getToppageHtmlUrl(string page)
	{
		return "http://" + Configs.pubWebServerHost_g + "/toppage/" + page;
	}
}
