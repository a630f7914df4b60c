using System;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Unity's part for a test: a fresh scene for each test, and frames run until a job is done.
/// </summary>
public abstract class Scene : IDisposable
{
	protected Scene() { Host.Reset(); }

	public virtual void Dispose() { Host.Reset(); }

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
