/*
 * Tests the HTML top page. HTMLToppage's static calls create a mediator object named
 * __HTMLToppageMediatorObject__, and the page answers by SendMessage on it, which send() imitates.
 * Outgoing messages reach the host as reseiveMessage external calls carrying JSON; lastMessage
 * decodes the latest one and PlatformTests uses it too. The tests cover opening and replacing
 * pages, the request payload, logins from the page, the maintenance check on guarded actions, and
 * the page's buttons. The constructor adds the LoginGamePortal object before each test.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToppageTests : Scene
{
	// The top scene holds the portal object with its click sounds.
	public ToppageTests() { new GameObject("LoginGamePortal").AddComponent<LoginGamePortal>(); }

	internal static Hashtable lastMessage()
	{
		// FindLast picks the newest reseiveMessage, so earlier messages don't matter; with none
		// sent the indexing throws.
		return (Hashtable)MiniJSON.JsonDecode((string)Host.ExternalCalls.FindLast(c => (string)c[0] == "reseiveMessage")[1]);
	}

	static HTMLToppageMediator page() { return GameObject.Find("__HTMLToppageMediatorObject__").GetComponent<HTMLToppageMediator>(); }

	static void send(string method, object arg = null) { GameObject.Find("__HTMLToppageMediatorObject__").SendMessage(method, arg); }

	[Fact]
	public void OpeningAPageLeavesFullScreenReplacesTheOpenOneAndStartsItOnTheNextFrame()
	{
		var global = new GameObject("Global");
		global.AddComponent<GloabalObjectRead>().optionObj_ = global.AddComponent<OptionMenu>();
		Screen.fullScreen = true;
		HTMLToppage.callHTML(HTMLToppage.Type.Login, null, false);
		Assert.False(Screen.fullScreen);
		// The second call replaces the login page, and nothing reaches the host until the next
		// frame, when only the info page is started.
		HTMLToppage.callHTML(HTMLToppage.Type.Info, null, true);
		Assert.Empty(Host.ExternalCalls);
		Host.Frame();
		Assert.Equal(new object[] { "startToppage", "info" }, Host.ExternalCalls.Single());
		Assert.Equal(5, HTMLToppage.getHtmlType());
		HTMLToppage.JumpHTML("http://a/b.html");
		Assert.Equal("http://a/b.html", lastMessage()["url"]);
		page().executing_ = true;
		// ResetExecuting clears the executing_ flag that guarded actions set.
		HTMLToppage.ResetExecuting();
		Assert.False(page().executing_);
		// After DestroyHTML the mediator is gone and getHtmlType reports -1.
		HTMLToppage.DestroyHTML();
		Assert.Null(GameObject.Find("__HTMLToppageMediatorObject__"));
		Assert.Equal(-1, HTMLToppage.getHtmlType());
	}

	[Fact]
	public void ARequestSendsTheTypesDataWithTheDeviceAndSessionFields()
	{
		loadTables();
		string got = null;
		HTMLToppage.callHTML(HTMLToppage.Type.InAppPurchase, r => got = r, false);
		send("onLogin4Cog", "nick");
		// A fixed clock and screen size make the logged time and the sizes predictable; time_stamp
		// stays all zeros until a stamp is stored and applied (see the last test).
		ServiceLocator<ClockTimer>.Instance.setTime(0);
		Screen.width = 720; Screen.height = 1280;
		// The argument is func,type; type 4 adds the product list from the tables, and the
		// callback receives "False,postCreate,4".
		send("request", "postCreate,4");
		Hashtable msg = lastMessage(), data = (Hashtable)msg["data"];
		Hashtable product = (Hashtable)((Hashtable)data["product_list"])["1"];
		Assert.Equal(new object[] { "credit_50.png", "price_600.png", "1" }, new[] { product["product"], product["price"], product["listno"] });
		Assert.Equal(new object[] { "19700101080000", "android", Configs.pubLoginUrl }, new[] { data["log_time"], data["os"], data["loginurl"] });
		Assert.Equal(new object[] { "postCreate", 4.0, "000000000000", 1280.0, 720.0, 1.0, 0.0, "nick" },
			new[] { "func", "type", "time_stamp", "width", "height", "is_login", "portal_num", "account_name" }.Select(k => msg[k]));
		Assert.Equal("False,postCreate,4", got);

		// Without TableResources the data carries no product_list.
		Object.Destroy(ServiceLocator<TableResources>.Instance.gameObject);
		send("request", "postCreate,4");
		Assert.False(((Hashtable)lastMessage()["data"]).ContainsKey("product_list"));
	}

	[Fact]
	public void LoginFromThePagePointsTheGameAtTheHostAndMovesOnWithTheCogId()
	{
		var server = serve();
		var configs = ServiceLocator<Configs>.Instance;
		configs.setup("127.0.0.1:1");
		HTMLToppage.callHTML(HTMLToppage.Type.Login, null, false);
		// onLogin sets the server base, account, cog id and session token, then loads afterLogin;
		// a getCogID request then gives LoginId 12345.
		send("onLogin", "{\"token\":\"t1\",\"host\":\"" + server.Host + "\",\"id\":\"acc1\",\"cogid\":\"12345@cog\"}");
		Assert.Equal(new[] { server.Host, "acc1", "12345@cog", "t1" },
			new[] { configs.ServerBase, configs.AccountId, ServiceLocator<WebApiClient>.Instance.cogid, ServiceLocator<SessionKeeper>.Instance.token_ });
		Assert.Equal("afterLogin", Host.LoadedLevels.Single());
		runUntil(() => AndroidPlatformManager.Instance.LoginId == "12345");
		Assert.Equal("12345@cog", server.Requests.Single(r => r.Key == "getCogID").Value["cogid"]);

		// A message without a token empties the token but leaves the account id as before.
		send("onLogin", "{\"host\":\"h\",\"id\":\"x\"}");
		Assert.Equal("", ServiceLocator<SessionKeeper>.Instance.token_);
		Assert.Equal("acc1", configs.AccountId);

		// Each login variant marks the portal logged in with portal number 0; the guest variants
		// set isGuestLogin and leave the nickname empty.
		foreach (var (method, guest) in new[] { ("onLogin4Cog", false), ("onLogin4Guest", true), ("onLoginchsAndroid", true) }) {
			LoginGamePortal.Logout();
			send(method, "info");
			Assert.True(LoginGamePortal.IsLogin());
			Assert.Equal(0, LoginGamePortal.getPortalNum());
			Assert.Equal(guest, page().isGuestLogin);
			Assert.Equal(guest ? "" : "info", LoginGamePortal.getNickName());
		}
	}

	[Fact]
	public void GuardedActionsPassTheMaintenanceCheckOnceUntilTheGuardIsCleared()
	{
		var server = serve();
		AndroidPlatformManager.Instance.LoginId = "7";
		Host.Frame();
		string got = null;
		HTMLToppage.callHTML(HTMLToppage.Type.Top, r => got = r, false);
		Host.Frame();
		// CloseFrame is guarded: the first passes the maintenance check and calls back with its
		// argument, the second is ignored, and the page closes.
		send("CloseFrame", "closed");
		send("CloseFrame", "again");
		runUntil(() => got != null);
		Assert.Equal("closed", got);
		Assert.Equal(-1, HTMLToppage.getHtmlType());

		HTMLToppage.callHTML(HTMLToppage.Type.Top, null, false);
		Host.Frame();
		// onLoginPortal and OpenCogIdLink each end in a login call, and onBuyProduct sends pay
		// with its arguments.
		send("onLoginPortal", "0,0");
		HTMLToppage.OpenCogIdLink();
		runUntil(() => Host.JavaCalls.Count(c => c == "unityDoSdkLogin(127.0.0.1)") == 2);
		send("onBuyProduct", "1,x");
		runUntil(() => Host.JavaCalls.Contains("unityDoSdkPay(1,x)"));
		send("OnDlg1Btn2", "");
		// While this check is pending executing_ stays true; once it passes, the login URL opens
		// and the flag clears.
		HTMLToppage.OpenCogIdLink();
		Assert.True(page().executing_);
		runUntil(() => Host.ExternalCalls.Count(c => (string)c[0] == "reseiveMessage") == 2);
		Assert.Equal("http://127.0.0.1/server/oniMobileLoginPlatfrom.php?loginId=7", lastMessage()["url"]);
		Assert.False(page().executing_);
		Assert.Equal(4, server.Requests.Count(r => r.Key == "checkMaintenance"));
		// onIdLink and a focus return leave the flag cleared.
		send("onIdLink", "0,0");
		send("OnApplicationFocus", true);
		Assert.False(page().executing_);
	}

	[Fact]
	public void UnderMaintenanceAGuardedActionStops()
	{
		// With the maintenance reply, CloseFrame stops: no callback, the Top page stays open and a
		// warning is logged.
		serve(Path.Combine(System.AppContext.BaseDirectory, "data", "toppage"));
		string got = null;
		HTMLToppage.callHTML(HTMLToppage.Type.Top, r => got = r, false);
		send("CloseFrame", "closed");
		runUntil(() => !ServiceLocator<WebApiClient>.Instance.IsBusy);
		Assert.Null(got);
		Assert.Equal(0, HTMLToppage.getHtmlType());
		Assert.Contains("Warning: LoginGamePortal: the server is under maintenance", Host.Logs);
	}

	[Fact]
	public void ThePagesButtonsPlayJumpOpenQuitAndSave()
	{
		HTMLToppage.callHTML(HTMLToppage.Type.Login, null, true);
		Host.Frame();
		// Some ids play other sounds and the unknown one plays nothing, so nine requests give
		// eight sounds.
		foreach (string id in new[] { "se013", "se078", "se079", "se279", "se080", "se068", "se020", "se005", "se999" })
			send("onRequestSE", "x," + id);
		Assert.Equal(new[] { "se013", "se013", "se079", "tenka_click", "se080", "yesno_window", "k_idou", "se005" }, Host.Sounds);
		// These buttons jump to the URL after the comma.
		foreach (string button in new[] { "onNextPage", "onKaisenButton", "onLogoutIDlinkButton", "onOnitomoButton" }) {
			send(button, "x,http://a/" + button);
			Assert.Equal("http://a/" + button, lastMessage()["url"]);
		}
		send("onBackToLogin", "");
		Assert.Equal("http://127.0.0.1/toppage/login.html", lastMessage()["url"]);
		// onLoginGuest after a login logs out and shows the info page.
		send("onLogin4Cog", "nick");
		send("onLoginGuest", "");
		Assert.False(LoginGamePortal.IsLogin());
		Assert.Equal("http://127.0.0.1/toppage/info.html", lastMessage()["url"]);

		// onBrowserCall opens the URL before the comma; onIdLink4TW opens the card page with a
		// redirect back to the portal.
		send("onBrowserCall", "http://b/,1");
		send("onIdLink4TW");
		Assert.Equal("http://b/", Host.OpenedUrls[0]);
		Assert.StartsWith("https://127.0.0.1/server/oniMobileMyCrad.php?redi=3&", Host.OpenedUrls[1]);
		Assert.Contains("&url=https://www.portal.example/platform/gamelogin_chk&", Host.OpenedUrls[1]);
		// Each of these two quits once.
		send("onCloseApp2", "");
		send("OnDlg1Btn1", "");
		Assert.Equal(2, Host.QuitCount);

		// onTimeStamp only stores the stamp; it is sent only after updateTimeStamp.
		send("onTimeStamp", "x,201901010000");
		send("request", "postCreate,0");
		Assert.Equal("000000000000", lastMessage()["time_stamp"]);
		send("updateTimeStamp");
		send("request", "postCreate,0");
		Assert.Equal("201901010000", lastMessage()["time_stamp"]);

		// CheckBox 1 stores the flag, and 0 deletes the key.
		send("CheckBox", "1");
		Assert.Equal("1", PlayerPrefs.GetString("isNextBootDisable"));
		send("CheckBox", "0");
		Assert.False(PlayerPrefs.HasKey("isNextBootDisable"));
	}
}
