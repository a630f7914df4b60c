/*
 * Tests TableResources loading and the table accessors built on it. After loadTables(), load
 * returns a Hashtable parsed from JSON, and load2 returns a parsed object, including MessagePack
 * files from the bundle. Accessors read their table from these results. For missing keys, or when
 * built before tables are loaded, they answer with empty values: an empty string, -1, null or an
 * empty list. Tests that change the config path or add files restore or delete them in finally
 * blocks, so later tests see the default state.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class TablesTests : Scene
{
	static readonly string data_ = Path.Combine(AppContext.BaseDirectory, "data", "tables");

	TableResources tables { get { return ServiceLocator<TableResources>.Instance; } }

	[Fact]
	public void LoadReadsTheBundleThenResourcesTablesAndGivesAnEmptyTableWhenNoneHasIt()
	{
		loadTables();
		// Progress reaches 1 once loading has finished.
		Assert.Equal(1f, tables.Progress);
		Assert.Equal("RB_DESC", ((Hashtable)((Hashtable)tables.load("vsBattleRankBonus.json", false)["vsBattleRankBonus"])["rank_1"])["desc"]);

		// The game's Resources/tables, as a build would ship it.
		string resources = Path.Combine(AppContext.BaseDirectory, "Resources", "tables");
		// A table absent from the bundle is read from Resources/tables under the name plus .txt.
		Directory.CreateDirectory(resources);
		string copy = Path.Combine(resources, "only_local.json.txt");
		File.Copy(Path.Combine(data_, "local", "only_local.json.txt"), copy, true);
		try {
			Assert.True(tables.load("only_local.json", false).ContainsKey("only_local"));
		} finally {
			File.Delete(copy);
		}

		// When no source has the table, load returns an empty Hashtable and logs not found, while
		// load2 returns null and logs a parse failure.
		Assert.Empty(tables.load("none.json", false));
		Assert.Contains("Error: error: found not table file:none.json", Host.Logs);
		Assert.Null(tables.load2("none.json", false));
		Assert.Contains("Error: error: json perse faild:none.json", Host.Logs);
	}

	[Fact]
	public void LocalDevelopModeReadsTheTextFilesWithoutDownloading()
	{
		string path = Configs.jsonFilePath_g;
		Configs.jsonFilePath_g = Path.Combine(data_, "local") + "/";
		try {
			ServiceLocator<Configs>.Instance.IsLocalDevelopMode = true;
			// In local develop mode the load finishes within one frame, reading text files from
			// jsonFilePath_g.
			tables.startLoadTable();
			Host.Frame();
			Assert.Equal(1f, tables.Progress);
			Assert.True(tables.load("only_local.json", false).ContainsKey("only_local"));
			Hashtable packed = (Hashtable)tables.load2("only_local.json", false);
			// Numbers come back as doubles, so 2 reads as 2.0.
			Assert.Equal(2.0, ((Hashtable)((Hashtable)packed["only_local"])["row"])["value"]);

			Assert.Empty(tables.load("none.json", false));
			// In this mode a missing file logs the parse error rather than the not-found one.
			Assert.Contains("Error: error: json perse faild:none.json", Host.Logs);
		} finally {
			Configs.jsonFilePath_g = path;
		}
	}

	[Fact]
	public void Load2UnpacksAMessagePackTableFromTheBundle()
	{
		string folder = Path.Combine(Path.GetTempPath(), "tables" + Guid.NewGuid());
		string bundle = Path.Combine(folder, "downloads", "assets", "scene", "tableAssets");
		Directory.CreateDirectory(bundle);
		try {
			// The packed bytes are written as packed.bytes in the served bundle folder; load2
			// finds them by name without an extension and unpacks numbers as doubles.
			File.WriteAllBytes(Path.Combine(bundle, "packed.bytes"), tables.convertJsonToMessagePack("{\"packed\": {\"row\": {\"list\": [1, \"a\", true]}}}"));
			serve(folder);
			loadTables();
			Hashtable table = (Hashtable)tables.load2("packed", false);
			Assert.Equal(new ArrayList { 1.0, "a", true }, ((Hashtable)((Hashtable)table["packed"])["row"])["list"]);
		} finally {
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void BoosterPackInfoGivesEachSlotsLookAndEmptyValuesForAMissingSlotOrTable()
	{
		// Built before loadTables, it has no table and answers like an empty slot of a loaded one.
		var missing = new BoosterPack_InfoTableAccessor();
		loadTables();
		var info = new BoosterPack_InfoTableAccessor();
		Assert.Equal("chara_01", info.getImageChara(1));
		Assert.Equal(3, info.getImageGrade(1));
		Assert.Equal(new ArrayList { 10.0, 20.0, 0.0 }, info.getPosition(1));
		Assert.Equal(new ArrayList { 0.0, 0.0, 15.0 }, info.getRotation(1));
		foreach (var a in new[] { info, missing }) {
			int slot = a == info ? 2 : 1;
			Assert.Equal("", a.getImageChara(slot));
			Assert.Equal(-1, a.getImageGrade(slot));
			Assert.Null(a.getPosition(slot));
			Assert.Null(a.getRotation(slot));
		}
	}

	[Fact]
	public void TrophyTablesAnswerThroughTheMessageTableAndTheirOwnKeys()
	{
		loadTables();
		var strategy = new StrategyBattleTrophyTableAccessor();
		// getKey maps a number to a row key; names and descriptions then come through the message
		// table.
		string key = strategy.getKey(7);
		Assert.Equal("Seven wins", strategy.getName(key));
		Assert.Equal("Win seven battles", strategy.getDesc(key));
		Assert.Equal("battle", strategy.getCategory(key));
		Assert.Equal(7, strategy.getClearAmount(key));
		Assert.Equal(-1, strategy.getClearAmount("none"));
		Assert.Equal("item_a", strategy.getReward(key));
		// With the second argument "1" the reward comes from another column, item_b instead of
		// item_a.
		Assert.Equal("item_b", strategy.getReward(key, "1"));
		Assert.Equal("", strategy.getName("none"));
		TrophyCommonTableAccessor turf = new TurfWarBattleTrophyTableAccessor(), vs = new VsBattleTrophyTableAccessor();
		Assert.Equal("turf", turf.getCategory(turf.getKey(12)));
		Assert.Equal("vs", vs.getCategory(vs.getKey(5)));
		// The base accessor has no table of its own, so getKey gives an empty string.
		Assert.Equal("", new TrophyCommonTableAccessor().getKey(5));
	}

	[Fact]
	public void RankBonusAndLevelupTablesGiveTheirMessages()
	{
		loadTables();
		var bonus = new VsBattleRankBonusTableAccessor();
		Assert.Equal("Rank bonus", bonus.getDesc("rank_1"));
		Assert.Equal("", bonus.getDesc("none"));
		var levelup = new playerLevelupMessageTaleAccessor();
		Assert.Equal(new ArrayList { "Well done", "Try the map" }, levelup.getNaviMessage("lv_2"));
		// A missing key gives an empty list, not null.
		Assert.Empty(levelup.getNaviMessage("none"));
	}

	[Fact]
	public void WaterborneTradeGivesRoutesCostsAndTheResultSheet()
	{
		var unset = new WaterBorneTradeResultTableAccessor();
		// Before setup() the result accessor gives null and false and logs.
		Assert.Null(unset.getMessageId("deal"));
		Assert.False(unset.isSucess("deal"));
		Assert.Contains("Error: not call setup()", Host.Logs);

		loadTables();
		var trade = new WaterBorneTradeTableAccessor();
		trade.setup("waterborne_trade");
		// searchKey(1) finds route_b; 9 matches no row and gives null.
		string key = trade.searchKey(1);
		Assert.Equal("route_b", key);
		Assert.Null(trade.searchKey(9));
		// getCosts holds integer counts keyed by item id and has three entries against four cost
		// types, while getCostAmounts keeps the raw doubles.
		Hashtable costs = trade.getCosts(key);
		Assert.Equal(3, costs.Count);
		Assert.Equal(30, costs["item11_0000101"]);
		Assert.Equal(20, costs["item11_0000401"]);
		Assert.Equal(4, trade.getCostTypes(key).Count);
		Assert.Equal(new ArrayList { 10.0, 20.0, 30.0, 5.0 }, trade.getCostAmounts(key));
		Assert.Equal(new ArrayList { "gold", "iron", "gold", "" }, trade.getResourceType(key));
		Assert.Equal(3600, trade.getDueInterval(key));
		Assert.Equal("River route", trade.getName(key));
		Assert.Equal("img_b", trade.getImageId(key));
		// The second argument chooses the result sheet: 4 gives trade_result and 1 gives
		// trade_friend. getResult uses the same choice, so deal succeeds in one and fails in the
		// other.
		Assert.Equal("trade_result", trade.getResultFileName(key, 4));
		Assert.Equal("trade_friend", trade.getResultFileName(key, 1));

		WaterBorneTradeResultTableAccessor result = trade.getResult(key, 4);
		Assert.Equal("Deal made", result.getMessage("deal"));
		Assert.True(result.isSucess("deal"));
		Assert.False(trade.getResult(key, 1).isSucess("deal"));
		Assert.Null(trade.getResult("none", 4));
	}
}
