/*
 * Tests two version checks after serve(). Each check is run until it finishes. Its update answer
 * is then probed by lowering the configured revision to 0. The failure tests use a folder where
 * the file is reported invalid, and expect level "0" to be loaded.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class VersionCheckTests : Scene
{
	/// <summary>
	/// Folder passed to serve in the failure tests, where each check logs that its file is invalid.
	/// </summary>
	static readonly string broken_ = Path.Combine(AppContext.BaseDirectory, "data", "versionCheck");

	static T run<T>(Func<T, bool> done) where T : MonoBehaviour
	{
		// Adds a fresh component on its own named GameObject, then runUntil keeps running until
		// done holds for it.
		T check = new GameObject(typeof(T).Name).AddComponent<T>();
		runUntil(() => done(check));
		return check;
	}

	[Fact]
	public void AppVersionCheckAsksForAnUpdateOnlyForAGreaterRevision()
	{
		serve();
		AppVersionCheck check = run<AppVersionCheck>(c => c.IsEnd);
		Assert.False(check.IsMustUpdate);
		// With the configured revision at 0, the served revision is greater, so the same finished
		// check now asks for an update.
		ServiceLocator<Configs>.Instance.RevisionSpNo = 0;
		Assert.True(check.IsMustUpdate);
		Assert.Equal("http://127.0.0.1/store", check.getPortalUrl());
		Assert.Null(check.loadFileFormPrefab("notice"));
		Assert.Empty(Host.LoadedLevels);
	}

	[Fact]
	public void AppVersionCheckWithoutItsFileReportsAndAnswersNoUpdate()
	{
		serve(broken_);
		AppVersionCheck check = run<AppVersionCheck>(c => c.IsEnd);
		Assert.Equal("notice", check.loadFileFormPrefab("notice").name);
		ServiceLocator<Configs>.Instance.RevisionSpNo = 0;
		Assert.False(check.IsMustUpdate);
		Assert.Contains("Error: checkAppRevision : exception App File Invalid", Host.Logs);
		Assert.Equal(new[] { "0" }, Host.LoadedLevels);
		Assert.Equal("", check.getPortalUrl());
	}

	[Fact]
	public void PublicReleaseCheckAsksOnlyForAGreaterPubrevisionAndNotInDebugMode()
	{
		serve();
		ServiceLocator<Configs>.Instance.setup("127.0.0.1:1"); // not the public server
		PublicReleaseCheck check = run<PublicReleaseCheck>(c => c.IsLoadEnd);
		Assert.Equal(1f, check.Progress);
		Assert.False(check.checkRevision());
		ServiceLocator<Configs>.Instance.RevisionSpNo = 0;
		Assert.True(check.checkRevision());

		// Debug mode makes checkRevision answer false even with the revision still at 0. A check
		// run in debug mode leaves Progress at 0.
		ServiceLocator<Configs>.Instance.IsDebugMode = true;
		Assert.False(check.checkRevision());
		PublicReleaseCheck debug = run<PublicReleaseCheck>(c => c.IsLoadEnd);
		Assert.Equal(0f, debug.Progress);
		Assert.Empty(Host.Logs);
	}

	[Fact]
	public void PublicReleaseCheckWithoutItsFileReports()
	{
		serve(broken_);
		PublicReleaseCheck check = run<PublicReleaseCheck>(c => c.IsLoadEnd);
		Assert.False(check.checkRevision());
		Assert.Contains("Error: checkFlagRevision : exception Flag File Invalid", Host.Logs);
		Assert.Equal(new[] { "0" }, Host.LoadedLevels);
	}
}
