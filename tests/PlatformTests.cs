/*
 * Exercises the Android platform layer through the test host: the singleton manager, the cog id
 * lookup, the top-page login and reward pages, and the 360 and DJ SDK interfaces. Each test drives
 * a component by direct calls or by SendMessage. It then reads what the host recorded (Java calls,
 * loaded levels, logs, page messages) and what the local server received. serve() with no folder
 * answers from default data. serve(data_g) switches to the canned replies under data/platform, so
 * each test checks the working path first and the refused path second.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlatformTests : Scene
{
	/// <summary>
	/// Canned server replies used for the second half of the tests below.
	/// </summary>
	static readonly string data_g = Path.Combine(System.AppContext.BaseDirectory, "data", "platform");

	[Fact]
	public void TheManagerStartsItsProviderAndForwardsEachCallToTheActivity()
	{
		// Adding the component makes it the static Instance; after one frame it has created its
		// SDK provider object.
		var manager = new GameObject("AndroidPlatformManager").AddComponent<AndroidPlatformManager>();
		Assert.Same(manager, AndroidPlatformManager.Instance);
		Host.Frame();
		Assert.NotNull(GameObject.Find("SdkUCInterface"));
		manager.Login(); manager.Logout(); manager.FixedPay("f"); manager.Pay(); manager.Pay(new[] { "a", "b" });
		manager.PaySingle(new[] { "c" }); manager.RealNameRegister(); manager.AntiAddiction(); manager.SwitchAccount(); manager.Quit();
		manager.onOpenPay();
		// Login and Logout between them record two login calls and a quit, argument arrays arrive
		// joined with commas, and onOpenPay ends in a plain pay call.
		Assert.Equal(new[] { "unityDoSdkLogin(127.0.0.1)", "unityDoSdkLogin(127.0.0.1)", "unityDoSdkQuit()", "unityDoSdkFixedPay(f)",
			"unityDoSdkPay()", "unityDoSdkPay(a,b)", "unityDoSdkPaySingle(c)", "unityDoSdkRealNameRegister()",
			"unityDoSdkAntiAddictionQuery()", "unityDoSdkSwitchAccount()", "unityDoSdkQuit()", "unityDoSdkPay()" }, Host.JavaCalls);
	}

	[Fact]
	public void GetCogTakesTheLoginIdFromTheContainerIdAndKeepsItWithoutOne()
	{
		var manager = AndroidPlatformManager.Instance;
		using (serve()) {
			manager.getCog();
			// CogID starts empty, so this waits for the server's reply; LoginId keeps the part
			// before the @.
			runUntil(() => manager.CogID != "");
		}
		Assert.Equal(new[] { "12345@cog", "12345" }, new[] { manager.CogID, manager.LoginId });
		serve(data_g);
		manager.getCog();
		// The canned reply carries no id and nothing changes, so this waits on the client's busy
		// flag instead of a value.
		runUntil(() => !ServiceLocator<WebApiClient>.Instance.IsBusy);
		Assert.Equal(new[] { "12345@cog", "12345" }, new[] { manager.CogID, manager.LoginId });
	}

	[Fact]
	public void LoginAndRewardPagesOpenInTheTopPageHalfASecondAfterItIsCreated()
	{
		var manager = AndroidPlatformManager.Instance;
		manager.LoginId = "12345";
		manager.onOpenLogin();
		// onOpenLogin creates the top page at once with type 1 and sends its URL only later.
		Assert.Equal(new object[] { "create", 1.0 }, new[] { ToppageTests.lastMessage()["func"], ToppageTests.lastMessage()["type"] });
		// At 0.4 s the last message is still the create; by 0.6 s in total the login URL with the
		// LoginId has been sent.
		Host.Frame(0.4f);
		Assert.Equal("create", ToppageTests.lastMessage()["func"]);
		Host.Frame(0.2f);
		Assert.Equal("http://127.0.0.1/server/oniMobileLoginPlatfrom.php?loginId=12345", ToppageTests.lastMessage()["url"]);
		manager.onNewPlayerReward();
		Host.Frame(0.6f);
		// The reward URL carries the login id, the OS string and the device id, with every space
		// removed from the whole string.
		Assert.Equal(("http://127.0.0.1/server/newplayer_reward.php?username=12345&machine_info=" + SystemInfo.operatingSystem
			+ "&phone_mac=" + SystemInfo.deviceUniqueIdentifier).Replace(" ", ""), ToppageTests.lastMessage()["url"]);
	}

	[Fact]
	public void Sdk360PaysWithTheServersOrderIdAuthorizesAndTakesTheUser()
	{
		// The object is named x, yet SendMessage below finds it as Sdk360Interface.
		var sdk = new GameObject("x").AddComponent<Sdk360Interface>();
		sdk.Init();
		var user = Singleton<UserStatus>.Instance;
		user.Entry.PlayerId = "p1"; user.Entry.userName_ = "u1"; user.Level = 3;
		AndroidPlatformManager.Instance.PlatformID = "42";
		using (var server = serve()) {
			sdk.Pay();
			// The pay call is built as order id;player id;user name;level, with the order id taken
			// from the server's reply and the platform id sent in the request.
			runUntil(() => Host.JavaCalls.Contains("unityDoSdkPay(1001;p1;u1;3)"));
			Assert.Equal("42", server.Requests.Last().Value["platformId"]);
			// The authorization code goes to the server, and the access token in its reply reaches
			// Java as JSON.
			GameObject.Find("Sdk360Interface").SendMessage("onGotAuthorizationCode", "c1");
			runUntil(() => Host.JavaCalls.Last().StartsWith("unitySetTokenInfoAndUserInfo("));
			Assert.Equal("c1", server.Requests.Last().Value["code"]);
			string json = Host.JavaCalls.Last().Substring("unitySetTokenInfoAndUserInfo(".Length).TrimEnd(')');
			Assert.Equal("t360", ((Hashtable)MiniJSON.JsonDecode(json))["access_token"]);
		}
		// onGotUserInfo sets LoginId to the given id plus @360 and loads only the checkserver
		// level.
		GameObject.Find("Sdk360Interface").SendMessage("onGotUserInfo", "42");
		Assert.Equal("42@360", AndroidPlatformManager.Instance.LoginId);
		Assert.Equal("checkserver", Host.LoadedLevels.Single());

		// With the canned reply the order id is marked as repeated, so no pay call reaches Java
		// and an error is logged.
		serve(data_g);
		int calls = Host.JavaCalls.Count;
		sdk.Pay();
		runUntil(() => !ServiceLocator<WebApiClient>.Instance.IsBusy);
		Assert.Equal(calls, Host.JavaCalls.Count);
		Assert.Contains(Host.Logs, l => l.StartsWith("Error: ") && l.Contains("isOrderIdRepeat=1"));
	}

	[Fact]
	public void SdkDJLogsInOnlyWithAnAccountChecksTheMemberAndNeverGetsPaid()
	{
		var server = serve();
		var dj = new GameObject("x").AddComponent<SdkDJInterface>();
		Host.Frame();
		// No login happens until an account is set on DlBillingAndroid.
		Assert.False(dj.LoginSuccess);
		DlBillingAndroid.Instance.setAccount("m1", "u1", "n1", "t1");
		dj.Login();
		Assert.True(dj.LoginSuccess);
		Assert.Equal(new[] { "m1", "u1", "n1", "t1" }, new[] { dj.MemberID, dj.UserName, dj.Nickname, dj.Token });
		// Login copies the account fields, sets LoginId to the member id plus @dj, checks mid and
		// token with the server, then loads checkserver.
		runUntil(() => Host.LoadedLevels.Contains("checkserver"));
		Assert.Equal("m1@dj", AndroidPlatformManager.Instance.LoginId);
		Assert.Equal(new[] { "m1", "t1" }, new[] { server.Requests.Last().Value["mid"], server.Requests.Last().Value["token"] });

		// A message without the expected fields fails to parse, clears LoginSuccess and logs, and
		// no second member check is sent.
		GameObject.Find("SdkDJInterface").SendMessage("OnLoginSuccess", "m2|u2");
		Assert.False(dj.LoginSuccess);
		Assert.Contains(Host.Logs, l => l.StartsWith("Error: OnLoginSuccess parse login message error"));
		runUntil(() => !ServiceLocator<WebApiClient>.Instance.IsBusy);
		Assert.Single(server.Requests, r => r.Key == "SdkDJMidcheck");
		serve(data_g);
		dj.Login();
		// The canned member check fails, so LoginSuccess returns to false and no further level
		// loads.
		runUntil(() => !dj.LoginSuccess);
		Assert.Single(Host.LoadedLevels);
		// Pay reports unpaid here, while Logout succeeds.
		dj.Pay();
		Assert.False(dj.PaySuccess);
		Assert.Equal("unpaid", dj.PayMessage);
		dj.Logout();
		Assert.True(dj.LogoutSuccess);
	}
}
