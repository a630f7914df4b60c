using System.Collections;
using UnityEngine;

/// <summary>
/// The login state of the game portals the top page offers, with the click sounds the page plays.
/// A guest has no account name; a portal login keeps the user info the platform sent.
/// </summary>
public class LoginGamePortal : MonoBehaviour
{
	public enum Portal {
		_COG
	}

	public static LoginGamePortal instance;

	public AudioClip clickOk_;
	public AudioClip clickCancel_;
	public AudioClip click_ok_b_;
	public AudioClip click_se005_;

	private static bool isLogin_g;
	private static int portalNum_g = -1;
	private static bool isGuest_g;
	private static string loginInfo_g = string.Empty;

	void Awake()
	{
		instance = this;
		clickOk_ = Resources.Load("se/se079", typeof(AudioClip)) as AudioClip;
		clickCancel_ = Resources.Load("se/se013", typeof(AudioClip)) as AudioClip;
		click_ok_b_ = Resources.Load("se/se080", typeof(AudioClip)) as AudioClip;
		click_se005_ = Resources.Load("se/se005", typeof(AudioClip)) as AudioClip;
	}

	// Reconnects the static API to the scene's portal object.
	public static void Setup()
	{
		instance = ServiceLocator<LoginGamePortal>.Instance;
	}

	public static void SetLoginInfo(bool isGuest, string platformParam)
	{
		isGuest_g = isGuest;
		loginInfo_g = platformParam;
	}

	public static void Login(Portal portal)
	{
		isLogin_g = true;
		portalNum_g = (int)portal;
	}

	public static void Logout()
	{
		isLogin_g = false;
		portalNum_g = -1;
		loginInfo_g = string.Empty;
	}

	public static bool IsLogin()
	{
		return isLogin_g;
	}

	public static int getPortalNum()
	{
		return portalNum_g;
	}

	public static string getNickName()
	{
		return (isLogin_g && !isGuest_g) ? loginInfo_g : string.Empty;
	}

	/// <summary>
	/// Opens http://host/server/php.php with the query the platform sent in the page's browser.
	/// </summary>
	public static void OpenPublicUrl(string php)
	{
		string url = "http://" + Configs.pubWebServerHost_g + "/server/" + php + ".php" + loginInfo_g;
		GameObject.Find("__HTMLToppageMediatorObject__").GetComponent<HTMLToppageMediator>().jumpHTML(url);
	}

	/// <summary>
	/// Asks the server whether it is under maintenance; only when it is not does cb carry on.
	/// </summary>
	public static void chackMaintenanceCB(MaintenanceCheckCallback cb)
	{
		ServiceLocator<RpcQueue>.Instance.reliable(delegate(object sender) {
			((WebApiClient)sender).checkMaintenance(delegate(object result) {
				if ((bool)((Hashtable)result)["maintenance"]) {
					Debug.LogWarning("LoginGamePortal: the server is under maintenance");
					return;
				}
				cb.run();
			});
		});
	}
}
