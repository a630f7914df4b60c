/*
 * Tests HTMLTreasure, the treasure page. callHTML creates a mediator object that starts the page
 * after a couple of frames, and closing is reported through a callback with an error flag, which
 * closed_ records. request() serves canned data, sets the user's country, sends the page's request
 * and flattens the JSON reply into name|num|prob|image strings in slot order. It also checks that
 * size matches the number of entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TreasureTests : Scene
{
	private bool? closed_;

	// callHTML, then frames until the mediator has started the page.
	private GameObject open(string rewardId)
	{
		HTMLTreasure.callHTML(rewardId, isError => closed_ = isError);
		// The page is started only after two frames; by then the HTMLOpener object is gone.
		Host.Frame();
		Host.Frame();
		return GameObject.Find("__HTMLTreasureMediatorObject__");
	}

	// The page's request, answered through reseiveMessage: "name|num|prob|image" per entry.
	private List<string> request(string rewardId, out Hashtable result)
	{
		serve(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", "treasure"));
		loadTables();
		Singleton<ItemsTableAccessor>.Instance.setup();
		Singleton<UserStatus>.Instance.Entry.country_ = "red";
		open(rewardId).SendMessage("request", "reward,1");
		object[] call = Host.ExternalCalls[Host.ExternalCalls.Count - 1];
		Assert.Equal("reseiveMessage", call[0]);
		result = (Hashtable)MiniJSON.JsonDecode((string)call[1]);
		var list = new List<string>();
		Hashtable reward = (Hashtable)result["reward"];
		// Entries are keyed "0", "1" and so on, so the loop reads them in order.
		for (int i = 0; i < reward.Count; i++) {
			Hashtable e = (Hashtable)reward[i.ToString()];
			list.Add(e["name"] + "|" + e["num"] + "|" + e["prob"] + "|" + e["image"]);
		}
		Assert.Equal((double)list.Count, result["size"]);
		return list;
	}

	[Fact]
	public void OpeningThePageAsksItToStartTreasureOnce()
	{
		HTMLTreasure.callHTML("box", null);
		for (int i = 0; i < 5; i++) Host.Frame();
		Assert.Single(Host.ExternalCalls);
		Assert.Equal(new object[] { "startTreasure", "treasure" }, Host.ExternalCalls[0]);
		Assert.Null(GameObject.Find("HTMLOpener"));
	}

	[Fact]
	public void RequestListsSlotsByWeightWithTheUsersCountryItem()
	{
		Hashtable result;
		Assert.Equal(new[] {
			"Red flag|1|10|images/items/r_01.png",
			"Sword|2|3|images/items/a_01.png",
			"Gem|5|1|images/items/b_01.png" }, request("box", out result));
		Assert.Equal("reward", result["func"]);
		// Quotes and the newline in the explanation reach the page escaped.
		Assert.Equal("say \\\"hi\\\"\\nnow", ((Hashtable)((Hashtable)result["reward"])["1"])["explain"]);
	}

	[Fact]
	public void QuestRewardIdsReadSlotsOneToTenOfTheQuestTableTiesInSlotOrder()
	{
		Hashtable result;
		// Equal weights of 2 keep the quest table's slot order.
		Assert.Equal(new[] { "Gem|3|2|images/items/b_01.png", "Sword|1|2|images/items/a_01.png" }, request("quest1", out result));
	}

	[Fact]
	public void ARewardRowWithoutAnItemIdIsLeftOut()
	{
		Hashtable result;
		Assert.Equal(new[] { "Sword|1|1|images/items/a_01.png" }, request("noitem", out result));
	}

	[Fact]
	public void ClosingCallsBackWithTheErrorFlagDestroysThePageAndPlaysSe078()
	{
		GameObject page = open("box");
		// closeFrame calls back with false, destroys the page (so it compares equal to null) and
		// plays se078; setError calls back with true.
		page.SendMessage("closeFrame", "");
		Assert.False(closed_);
		Assert.True(page == null);
		Assert.Equal(new[] { "se078" }, Host.Sounds);

		open("box").SendMessage("setError");
		Assert.True(closed_);
	}

	[Fact]
	public void OnlyDebugModeShowsTheCloseButton()
	{
		// Debug mode is read when the page opens, so turning it off afterwards still leaves the
		// button shown.
		HTMLTreasure.setDebugMode(true);
		GameObject page = open("box");
		HTMLTreasure.setDebugMode(false);
		Host.Click("Close");
		Host.Frame();
		Assert.False(closed_);
		Assert.True(page == null);

		closed_ = null;
		page = open("box");
		Host.Click("Close");
		Host.Frame();
		// Without debug mode, clicking Close neither calls back nor destroys the page.
		Assert.Null(closed_);
		Assert.True(page != null);
	}
}
