/*
 * Checks three small behaviours: a colour fade stepped by a fixed Time.deltaTime, a battle task
 * that ends on its first update, and a button whose URL is opened only once a frame has run after
 * the click.
 */
using UnityEngine;
using Xunit;

public class BasicsTests : Scene
{
	[Fact]
	public void ColorChangerFadesOncePerFrameAndLandsOnTheEndColour()
	{
		var changer = new ColorChanger();
		Assert.True(changer.IsOriginal);
		changer.changeColor(Color.white, Color.red, 1f);
		// At 0.4 s a frame, a 1 s white-to-red fade leaves g at 1 - 0.4 = 0.6 after one update.
		// The third update passes 1 s and lands exactly on red, and the fourth returns false.
		Time.deltaTime = 0.4f;
		Assert.True(changer.update());
		Assert.InRange(changer.NowColor.g, 0.59f, 0.61f);
		Assert.False(changer.IsOriginal);
		Assert.True(changer.update());
		Assert.True(changer.update());
		Assert.Equal(Color.red, changer.NowColor);
		Assert.False(changer.update());

		// A zero-length fade still takes one update, which reports work and leaves IsOriginal
		// true.
		changer.changeColor(Color.red, Color.white, 0f);
		Assert.True(changer.update());
		Assert.True(changer.IsOriginal);
	}

	[Fact]
	public void BattleTaskFinishesOnItsFirstUpdate()
	{
		var task = new BattleTaskBase("opening");
		Assert.True(task.update());
		Assert.Equal("opening", task.getName());
	}

	[Fact]
	public void TestUrlLoginButtonOpensThePageInTheExternalBrowser()
	{
		new GameObject("TestUrl").AddComponent<TestUrl>();
		Host.Frame();
		Assert.Empty(Host.OpenedUrls);
		Host.Click("Login");
		Host.Frame();
		Assert.Single(Host.OpenedUrls);
		Assert.EndsWith("/server/bb.html", Host.OpenedUrls[0]);
	}
}
