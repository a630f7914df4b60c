using System;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Unity's part for a test: a fresh scene for each test, the game's server stand-in when a job talks
/// to it, and frames run until a job is done.
/// </summary>
public abstract class Scene : IDisposable
{
	private GameServer server_;

	protected Scene() { Host.Reset(); }

	public virtual void Dispose()
	{
		Host.Reset();
		if (server_ != null) server_.Dispose();
	}

	/// <summary>Starts the server stand-in on its own data (or a test's folder) and points Configs at it.</summary>
	protected GameServer serve(string dataFolder = null)
	{
		server_ = GameServer.Start(dataFolder);
		ServiceLocator<Configs>.Instance.setup(server_.Host);
		Configs.PublicDownloadsAssetsServer = "http://" + server_.Host + "/";
		return server_;
	}

	/// <summary>Downloads the server's table bundle, as the boot does.</summary>
	protected void loadTables()
	{
		if (server_ == null) serve();
		ServiceLocator<TableResources>.Instance.startLoadTable();
		runUntil(() => ServiceLocator<TableResources>.Instance.Progress >= 1f);
		Singleton<MessageTableAccessor>.Instance.setup();
	}

	/// <summary>Runs frames until the condition holds; background downloads get a moment between frames.</summary>
	protected static void runUntil(Func<bool> done, int maxFrames = 3000)
	{
		for (int i = 0; !done(); i++) {
			Assert.True(i < maxFrames, "the job did not finish");
			Host.Frame();
			Thread.Sleep(1);
		}
	}
}
