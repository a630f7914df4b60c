/*
 * Boots the game through its table-loading scene against a fake server and checks the install and
 * update prompt. bootScene makes the first frame send "start" to the page and answers it by
 * sending setHost to the boot object. A temporary copy of the default server data, overlaid with
 * one asset file, makes an install necessary. installPanel writes the installed asset version into
 * PlayerPrefs before the version list loads, so the same panel appears as either a first install
 * (nothing stored) or an update (version 1 stored).
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests : Scene
{
	/// <summary>
	/// This PlayerPrefs key holds the installed version of the card asset file. A completed install
	/// stores 2 there, and declining leaves the earlier value.
	/// </summary>
	private const string cardAssets_g = "assets/install/cardAssets.unity3d";
	private string data_;

	public override void Dispose()
	{
		base.Dispose();
		// Removes the temporary data copy made by installData, if any.
		if (data_ != null) Directory.Delete(data_, true);
	}

	// The boot scene as Unity loads it; the page's "start" is answered with setHost(host).
	private static TableLoad bootScene(string host)
	{
		GameObject camera = new GameObject("MainCamera");
		camera.AddComponent<Camera>();
		GameObject boot = new GameObject("TableLoad");
		new GameObject("load_wait").transform.parent = boot.transform;
		TableLoad table = boot.AddComponent<TableLoad>();
		table.progressBar_ = boot.AddComponent<UIProgressBar>();
		table.digital_ = boot.AddComponent<SysFontText>();
		table.mCamera = camera;
		Host.Frame();
		// The first external call must be "start". The host is only given after it, through
		// SendMessage.
		Assert.Equal("start", Host.ExternalCalls[0][0]);
		boot.SendMessage("setHost", host);
		return table;
	}

	// The shipped server data with one asset file to install (tests/data/install).
	private string installData()
	{
		string dir = data_ = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		// Files are copied in order with overwrite enabled, so a file in data/install replaces a
		// default file at the same relative path.
		foreach (string root in new[] { GameServer.DefaultData, Path.Combine(AppContext.BaseDirectory, "data", "install") })
			foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories)) {
				string to = Path.Combine(dir, Path.GetRelativePath(root, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to, true);
			}
		return dir;
	}

	// The install panel as the boot puts it up once the version list has loaded.
	private IABGUIConfirm installPanel(int installedVersion)
	{
		serve(installData());
		// The installed version must be stored before the tables and version list load, since they
		// decide between an install and an update.
		PlayerPrefs.SetInt(cardAssets_g, installedVersion);
		loadTables();
		Singleton<AssetsFileVersion>.Instance.setup();
		runUntil(() => Singleton<AssetsFileVersion>.Instance.IsValid);
		GameObject root = (GameObject)UnityEngine.Object.Instantiate(SceneResources.load<GameObject>("installRoot"));
		// One frame lets the instantiated panel fill its texts before the tests read them.
		Host.Frame();
		return root.GetComponentInChildren<IABGUIConfirm>();
	}

	private static string text(IABGUIConfirm panel, string path)
	{
		return panel.transform.Find(path).GetComponent<SpriteText>().Text;
	}

	[Fact]
	public void BootsToTheTitleWithTheServersRevisionsTruncated()
	{
		TableLoad table = bootScene(serve().Host);
		runUntil(() => Host.LoadedLevels.Count > 0);
		Assert.Equal("title", Host.LoadedLevels[0]);
		Configs cfg = ServiceLocator<Configs>.Instance;
		// The revisions the boot stores in Configs must come out as 12, 3 and 5 for the default
		// server data.
		Assert.Equal(new[] { 12, 3, 5 }, new[] { cfg.ServerRevisionNo, cfg.ClientRevisionNo, cfg.TableRevisionNo });
		Assert.Equal("100 %", table.digital_.Text);
		Assert.False(table.transform.Find("load_wait").gameObject.active);
		// Once booted, the progress text reads "100 %", the wait marker is hidden and the camera's
		// orthographic size is 360.
		Assert.Equal(360f, GameObject.Find("MainCamera").GetComponent<Camera>().orthographicSize);
	}

	[Fact]
	public void AnEmptyHostWaitsWithTheBarHeldUnlessTheHostSettingIsLocal()
	{
		GameServer server = serve();
		TableLoad table = bootScene("");
		// For 60 s of frames, an empty host sends nothing and keeps the bar at 0.1.
		for (int i = 0; i < 60; i++) Host.Frame(1f);
		Assert.Empty(server.Requests);
		Assert.Equal(0.1f, table.progressBar_.Value);

		ServiceLocator<Configs>.Instance.IsLocalHostSetting = true;
		// With the local host setting on, the same empty host is accepted, and the boot's first
		// request is getRevisions.
		table.SendMessage("setHost", "");
		runUntil(() => Host.LoadedLevels.Count > 0);
		Assert.Equal("getRevisions", server.Requests[0].Key);
	}

	[Fact]
	public void AFirstInstallAsksWithTheSizesAndTimesAndYesInstallsThenTheBootGoesOn()
	{
		TableLoad table = bootScene(serve(installData()).Host);
		// The panel is looked for only after the tables have fully loaded and the message table is
		// set up, since its texts come from that table.
		runUntil(() => ServiceLocator<TableResources>.Instance.Progress >= 1f);
		Singleton<MessageTableAccessor>.Instance.setup();
		runUntil(() => GameObject.Find("installRoot(Clone)") != null);
		Host.Frame();
		IABGUIConfirm panel = GameObject.Find("installRoot(Clone)").GetComponentInChildren<IABGUIConfirm>();
		Assert.Equal("The game's data must be installed: a 45 MB download, 120 MB once unpacked. Install now?", text(panel, "message"));
		// The 3G, LTE and WiFi groups each show their own estimated download time.
		Assert.Equal(new[] { ": about 8 min", ": about 2 min", ": about 1 min" },
			new[] { text(panel, "3G/time"), text(panel, "LTE/time"), text(panel, "WiFi/time") });
		for (int i = 0; i < 30; i++) Host.Frame(1f);
		// While the question is open, 30 s of frames neither move the bar past 0.9 nor load a
		// level.
		Assert.Equal(0.9f, table.progressBar_.Value);
		Assert.Empty(Host.LoadedLevels);

		panel.transform.Find("yes").GetComponent<UIButton>().Tap();
		Assert.False(panel.Visible);
		runUntil(() => Host.LoadedLevels.Count > 0);
		Assert.Equal("title", Host.LoadedLevels[0]);
		// Tapping yes hides the panel, installs version 2, then finishes the boot to the title
		// with the bar full.
		Assert.Equal(2, PlayerPrefs.GetInt(cardAssets_g));
		runUntil(() => !table.transform.Find("load_wait").gameObject.active);
		Assert.Equal(1f, table.progressBar_.Value);
	}

	[Fact]
	public void AnUpdateTakesTheTimesInItsMessageAndHidesTheTimeGroups()
	{
		IABGUIConfirm panel = installPanel(1);
		// With version 1 installed, the panel asks for an update. The 3G and WiFi times go into
		// the message, and all three time groups are hidden.
		Assert.Equal("An update of the game's data is ready: about 8 min over 3G or 1 min over Wi-Fi (45 MB download, 120 MB unpacked). Update now?", text(panel, "message"));
		foreach (string group in new[] { "3G", "LTE", "WiFi" })
			Assert.False(panel.transform.Find(group).gameObject.active);
	}

	[Fact]
	public void NoQuitsAndVisibleSwitchesOnlyWhenTheStateDiffers()
	{
		IABGUIConfirm panel = installPanel(1);
		GameObject group = panel.transform.Find("3G").gameObject;
		// Setting Visible to its current value does nothing, so the hidden 3G group stays hidden.
		// Only a real change, to false and back to true, hides the panel and then shows the groups
		// again.
		panel.Visible = true;
		Assert.False(group.active);
		panel.Visible = false;
		Assert.False(panel.gameObject.active);
		panel.Visible = true;
		Assert.True(group.active);

		panel.transform.Find("no").GetComponent<UIButton>().Tap();
		// No quits once and keeps the stored version 1, so IsMustInstall stays true.
		Assert.Equal(1, Host.QuitCount);
		Assert.Equal(1, PlayerPrefs.GetInt(cardAssets_g));
		Assert.True(IABControl.IsMustInstall);
	}
}
