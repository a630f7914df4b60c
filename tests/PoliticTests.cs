/*
 * Tests how PoliticBgModel picks and places two backdrop models for a politic map, plus two small
 * politic helpers. mapScene builds the map and background objects. setup() clears the background,
 * fills the map info and calls bg_.setup with a callback that counts calls and records the child
 * count at that moment. models() waits for that callback and returns the sorted child names. The
 * chosen models depend on the map id, the user's country and ethnic ids, the near and far item
 * ids, the map's grid height and device performance.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PoliticTests : Scene
{
	private PoliticMap map_;
	private PoliticBgModel bg_;
	private readonly PoliticUserInfo user_ = new PoliticUserInfo();
	private readonly PoliticMapInfo info_ = new PoliticMapInfo();
	/// <summary>
	/// calls_ counts callback runs; placed_ is the child count seen inside the latest one.
	/// </summary>
	private int calls_, placed_;

	// The map scene: the map and the background object that points at it.
	private void mapScene()
	{
		loadTables();
		Singleton<ItemsTableAccessor>.Instance.setup();
		map_ = new GameObject("map").AddComponent<PoliticMap>();
		bg_ = new GameObject("bg").AddComponent<PoliticBgModel>();
		bg_.map_ = map_;
		user_.Entry.country_ = "1";
		user_.Entry.Ethnic = "1";
	}

	private bool setup(int mapId, string near = "", string far = "")
	{
		// Clearing comes first because a model already set up returns false and only calls back
		// (see the second test).
		bg_.clear();
		calls_ = 0;
		info_.MapId = mapId;
		info_.NearBgItemId = near;
		info_.FarBgItemId = far;
		return bg_.setup(user_, info_, () => { calls_++; placed_ = bg_.transform.childCount; });
	}

	// Waits for the callback; it fires once, with both models in place.
	private string models()
	{
		runUntil(() => calls_ > 0);
		Host.Frame();
		Assert.Equal(1, calls_);
		Assert.Equal(2, placed_);
		// Sorting makes the result independent of the order in which the two loads finish.
		return string.Join(" ", Enumerable.Range(0, bg_.transform.childCount).Select(i => bg_.transform.GetChild(i).name).OrderBy(n => n));
	}

	[Fact]
	public void CountryAreaPlacesTheBackdropVariationOfTheMapHeight()
	{
		mapScene();
		// Heights 30, 34 and 41 give variations 01, 02 and 03 in the names; the first two run with
		// High performance.
		int[] heights = { 30, 34, 41 };
		for (int v = 1; v <= 3; v++) {
			bool high = v < 3;
			ServiceLocator<Configs>.Instance.Performance = high ? Configs.DevicePerformance.High : Configs.DevicePerformance.Low;
			map_.gridActiveH_ = heights[v - 1];
			Assert.True(setup(0));
			string name = "bgCountry1_0" + v + "_";
			Assert.Equal(name + "1(Clone) " + name + "2(Clone)", models());
			Transform near = bg_.transform.Find(name + "1(Clone)");
			// Both models share x and z; the near one sits 1200 below the far one.
			Assert.Equal(new Vector3(0f, -1048f, -1200f), near.localPosition);
			Assert.Equal(new Vector3(0f, 152f, -1200f), bg_.transform.Find(name + "2(Clone)").localPosition);
			Assert.Empty(bg_.GetComponentsInChildren<MeshCollider>());
			Renderer[] renderers = bg_.GetComponentsInChildren<Renderer>();
			Assert.Equal(2, renderers.Length);
			Assert.All(renderers, r => Assert.Equal("Transparent/Bg", r.material.shader.name));
			Assert.All(renderers, r => Assert.False(r.castShadows || r.receiveShadows));
			// Only on high performance does the near model get an animation and a
			// ModelEffectModifier aimed at the background object.
			Assert.Equal(high, near.GetComponent<Animation>() != null);
			ModelEffectModifier modifier = near.GetComponent<ModelEffectModifier>();
			Assert.Equal(high, modifier != null);
			if (high) Assert.Same(bg_.gameObject, modifier.TargetObject);
		}
	}

	[Fact]
	public void OtherAreasUseTheirItemsAndSetupRunsOnceUntilCleared()
	{
		mapScene();
		// Outside map 0 the item ids choose the models; for example, no near item with
		// item14_2000001 gives bgNear01_1 and bgFar02.
		Assert.True(setup(1, "", "item14_2000001"));
		Assert.Equal("bgFar02(Clone) bgNear01_1(Clone)", models());
		int again = 0;
		// A second setup without clear returns false but still calls back once.
		Assert.False(bg_.setup(user_, info_, () => again++));
		Assert.Equal(1, again);
		Assert.True(setup(1, "item13_1000001", ""));
		Assert.Equal("bgFar01(Clone) bgNear02_1(Clone)", models());
		Assert.True(setup(2, "item13_0000001", "item14_0000001"));
		Assert.Equal("bgFar02(Clone) bgNear02_1(Clone)", models());
		Assert.True(setup(3, "item13_0000001", "item14_2000001"));
		Assert.Equal("bgFar02(Clone) bgNear01_1(Clone)", models());

		// Without a map, setup returns false for any area and places nothing.
		bg_.map_ = null;
		Assert.False(setup(0));
		Assert.False(setup(3, "item13_0000001", "item14_2000001"));
		Assert.Equal(0, bg_.transform.childCount);
	}

	[Fact]
	public void EachBackgroundCallsBackAndALoadClearedMeanwhilePlacesNothing()
	{
		mapScene();
		Assert.True(setup(0));
		models();
		var other = new GameObject("bg2").AddComponent<PoliticBgModel>();
		other.map_ = map_;
		int otherCalls = 0;
		// A second background calls back on its own, separately from the first.
		Assert.True(other.setup(user_, info_, () => otherCalls++));
		runUntil(() => otherCalls > 0);

		// The load started by the first setup is cleared by the second; models() still sees one
		// callback and two children, so the cleared load added nothing.
		Assert.True(setup(0));
		Assert.True(setup(0));
		Assert.Equal("bgCountry1_01_1(Clone) bgCountry1_01_2(Clone)", models());
	}

	[Fact]
	public void AnEthnicIdWithoutANearModelLogsTheEmptyNameAndStillCallsBack()
	{
		mapScene();
		// Ethnic id 2 has no near model, so only one model is placed, an error is logged and the
		// callback still runs.
		user_.Entry.Ethnic = "2";
		Assert.True(setup(1, "item13_0000001", "item14_2000001"));
		runUntil(() => calls_ > 0);
		Assert.Contains("Error: error: bg model name is empty!!", Host.Logs);
		Assert.Equal(1, placed_);
	}

	[Fact]
	public void AvatorCacheTakesTheEntryAndItsImageFromTheCharacterTable()
	{
		loadTables();
		var cache = new PoliticAvatorCache();
		// grade 2.9 becomes 2, and the image name comes from the character table for that base id
		// and grade.
		cache.setup(MiniJSON.JsonDecode("{\"baseId\": \"c001\", \"grade\": 2.9, \"voice\": \"v01\"}") as Hashtable);
		Assert.Equal("c001", cache.BaseId);
		Assert.Equal(2, cache.Grade);
		Assert.Equal("v01", cache.VoiceId);
		Assert.Equal("chr001_2_3_01", cache.ImageName);
	}

	[Fact]
	public void ErrantryRewardMenuShowsTheResponseAsRewardsUntilFinished()
	{
		loadTables();
		var response = new Hashtable { { "item13_0000001", 1.0 } };
		// The static setup stores the map id and the response, which the menu shows as its rewards
		// with no inbox target.
		PoliticErrantryRewardMenu.setup(4, response);
		var menu = new PoliticErrantryRewardMenu();
		menu.calcReward();
		GameObject go = menu.createRewardMenu("ERRANTRY_REWARD");
		RewardMenu reward = go.GetComponent<RewardMenu>();
		Assert.Equal("Errantry rewards", reward.message_);
		Assert.Same(response, reward.rewards_);
		Assert.Null(reward.toInbox_);
		Assert.Equal(new Vector3(19900f, 19970f, 20200f), go.transform.localPosition);

		PoliticErrantryRewardMenu.setup(5, new Hashtable());
		// After finish() mapId_ is 0, yet a new calcReward still shows the first response and not
		// the empty one given with map 5.
		PoliticErrantryRewardMenu.finish();
		Assert.Equal(0, PoliticErrantryRewardMenu.mapId_);
		menu.calcReward();
		Assert.Same(response, menu.createRewardMenu("ERRANTRY_REWARD").GetComponent<RewardMenu>().rewards_);
	}
}
