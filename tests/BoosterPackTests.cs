/*
 * Drives the booster pack screen against a fake game server. Each test builds the scene objects
 * the level would supply, lets settle() run frames until no server call is pending, then taps
 * buttons by hierarchy path and checks texts, colours, control states, loaded levels and the
 * requests the server recorded. State is shared through singletons and service locators: user
 * status, clock, configs and the sale manager. Tests therefore set credit, character counts or the
 * clock first, and call setCreditAndCharacterNum so the screen rereads them. Sale tests move the
 * clock across a sale's start and end, and blinks() samples a fading alpha over two cycles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The booster pack screen, its buy buttons and the booster sale.</summary>
public class BoosterPackTests : Scene
{
	/// <summary>
	/// Records every request as a pair of API name and parameters, which requests() counts and the
	/// buy test reads back.
	/// </summary>
	GameServer server_;

	// The shipped data or a folder of data/booster, with its tables.
	void load(string folder = null)
	{
		// A null folder serves the default data. Otherwise the folder under data/booster in the
		// test output directory is served, so "part" and "off" select alternative server data.
		server_ = serve(folder == null ? null : AppContext.BaseDirectory + "data/booster/" + folder);
		loadTables();
		// Both accessors are set up only after loadTables, since they read the loaded tables.
		Singleton<OnOffTableAccessor>.Instance.setup();
		Singleton<BoosterPackTableAccessor>.Instance.setup();
	}

	static GameObject child(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	static void counts(int credit, int characters)
	{
		// The maximum is always 50, so counts(500, 50) leaves no free character slot.
		Singleton<UserStatus>.Instance.setResourceValue(UserStatus.resourcesCreditKeyName_g, credit);
		Singleton<UserStatus>.Instance.NowCharacterCount = characters;
		Singleton<UserStatus>.Instance.MaxCharacterCount = 50;
	}

	// The screen's scene as Unity loads it, with the status bar and the window camera.
	BoosterPackScene open(string folder = null)
	{
		// Credit 500 and 10 of 50 characters are the starting values the start test checks as
		// "Credit: 500" and "Characters: 10/50".
		load(folder);
		counts(500, 10);
		var global = new GameObject("global").AddComponent<GloabalObjectRead>();
		global.winCameraObject_ = new GameObject("winCamera");
		var status = (global.statusObject_ = new GameObject("status")).AddComponent<StatusView>();
		status.mypageButton_ = status.gameObject.AddComponent<UIButton>();
		status.timerView_ = child("timer", status.transform);
		var scene = new GameObject("BoosterPackScene").AddComponent<BoosterPackScene>();
		child("bg", scene.transform).AddComponent<PackedSprite>();
		Transform credit = child("credit", scene.transform).transform;
		child("bg", credit).AddComponent<PackedSprite>();
		scene.creditText_ = child("creditText", credit).AddComponent<SpriteText>();
		scene.characterText_ = child("characterText", credit).AddComponent<SpriteText>();
		scene.characterOnlyPos_ = new GameObject("pos").transform;
		// The character pack is expected to be placed at this position, (10, 20, 0), once the
		// scene has started.
		scene.characterOnlyPos_.position = new Vector3(10, 20, 0);
		scene.noticeButton_ = child("notice", scene.transform).AddComponent<UIButton>();
		scene.colliderObject_ = new GameObject("collider").AddComponent<UIButton>();
		// The BoxCollider lets setEnableCollider resize the collider, which a later test reads as
		// 1280 by 720 by 1.
		scene.colliderObject_.gameObject.AddComponent<BoxCollider>();
		scene.worker_ = new GameObject("worker").AddComponent<BoosterPack_Work>();
		// The worker and the scene point at each other. Setting worker_.on_ to true is how the
		// tests make the screen busy, which blocks leaving, buying and opening the credit dialog.
		scene.worker_.boosterPack_ = scene;
		return scene;
	}

	// Runs frames until every server call made so far is answered.
	static void settle()
	{
		int idle = 0;
		// The idle count resets to 0 on every busy check and stops the loop only above 3. For
		// example, the pattern busy, free, free, free, free stops on the fourth free check, so a
		// request made in reply to an answer is not missed.
		runUntil(() => (idle = ServiceLocator<WebApiClient>.Instance.IsBusy ? 0 : idle + 1) > 3);
	}

	static UIButton button(string path) { return GameObject.Find(path).GetComponent<UIButton>(); }

	static void tap(string path) { button(path).Tap(); }

	static string text(string path) { return GameObject.Find(path).GetComponent<SpriteText>().Text; }

	static BoosterPack_BuyButton buy(BoosterPackScene scene, string packId)
	{
		// Buy buttons are named after their pack id. First throws if the pack has no button, and
		// character_ is null when the data has no remains.
		return scene.character_.GetComponentsInChildren<BoosterPack_BuyButton>().First(b => b.name == packId);
	}

	/// <summary>
	/// The server's list is read under its own lock.
	/// </summary>
	int requests(string api) { lock (server_.Requests) return server_.Requests.Count(r => r.Key == api); }

	// Full, fading out and back in: 61 frames at 60 fps, 38 of them full.
	static void blinks(Func<float> alpha)
	{
		// 122 samples make two cycles of 61 frames. The first cycle must hold 38 frames at full
		// alpha and dip below 0.001, and the second must repeat it to three decimals. Together
		// these prove a steady blink of 61 frames, about 1.02 s at 60 fps.
		var a = new float[122];
		for (int i = 0; i < a.Length; i++) { Host.Frame(1f / 60f); a[i] = alpha(); }
		Assert.Equal(38, a.Take(61).Count(x => x > 0.999f));
		Assert.True(a.Min() < 0.001f);
		for (int i = 0; i < 61; i++) Assert.Equal(a[i], a[i + 61], 3);
	}

	static PoliticBoosterButton badge()
	{
		var button = new GameObject("boosterButton").AddComponent<PoliticBoosterButton>();
		// The sale icon is a child sprite whose renderer the badge tests turn on and off.
		button.saleIcon = child("saleIcon", button.transform).AddComponent<PackedSprite>();
		return button;
	}

	[Fact]
	public void StartPutsUpThePackFromTheRemains()
	{
		var scene = open();
		settle();
		// One more quarter-second frame lets the screen fade in, so the fader's sprite ends fully
		// transparent.
		Host.Frame(0.25f);
		Assert.Equal(0f, ServiceLocator<Fader>.Instance.GetComponent<PackedSprite>().Color.a);
		var status = GameObject.Find("status").GetComponent<StatusView>();
		// While the pack screen is shown, the status bar's my-page button is disabled and its
		// timer hidden.
		Assert.False(status.mypageButton_.controlIsEnabled);
		Assert.False(status.timerView_.active);
		Assert.False(scene.colliderObject_.gameObject.active);
		Assert.Equal(new Vector3(10, 20, 0), scene.character_.transform.position);
		// 5 draws left are too few for the 10-draw pack, at its second step's lower price
		var ten = buy(scene, "busho_10");
		Assert.Equal("450", ten.priceText_.Text);
		Assert.Equal(ten.invalidColor_, ten.priceText_.Color);
		Assert.True(ten.priceDownObj_.active);
		Assert.True(ten.transform.Find("giftExtra").gameObject.active);
		Assert.Contains("music_utility", Host.Sounds);
		Assert.Equal("Credit: 500", scene.creditText_.Text);
		Assert.Equal("Characters: 10/50", scene.characterText_.Text);
		Assert.NotNull(GameObject.Find("navi"));
		// With remains present, the notice button moves to this offset and a "navi" object
		// appears. Without remains, the button stays at zero.
		Assert.Equal(new Vector3(-93, -243, -21), scene.noticeButton_.transform.localPosition);
		var back = GameObject.Find("backButton(Clone)");
		Assert.Equal(new Vector3(640, 360, 0), back.transform.localPosition);
		// The back button is created as a clone at (640, 360, 0), and the button found through
		// GlobalButton sits at (0, -48, -101) inside it.
		Assert.Equal(new Vector3(0, -48, -101), GlobalButton.GetButton(back).transform.localPosition);
	}

	[Fact]
	public void WithoutRemainsTheColliderStaysAndCallsTheLatestDelegate()
	{
		// The "part" data has no remains, so the scene keeps the full-screen collider up and
		// creates no character pack.
		var scene = open("part");
		ServiceLocator<Configs>.Instance.Layout = Configs.LayoutType.Low;
		settle();
		Assert.True(scene.colliderObject_.gameObject.active);
		Assert.Null(scene.character_);
		Assert.Null(GameObject.Find("navi"));
		Assert.Equal(Vector3.zero, scene.noticeButton_.transform.localPosition);

		scene.setEnableCollider(true);
		// Enabling the collider sizes it to 1280 by 720 with a depth of 1.
		Assert.Equal(new Vector3(1280, 720, 1), ((BoxCollider)scene.colliderObject_.collider).size);
		string called = "";
		scene.setColliderDelegate(() => called += "a");
		scene.setColliderDelegate(() => called += "b");
		scene.colliderObject_.Tap();
		// Setting a delegate replaces the previous one rather than adding to it, so only "b" runs.
		Assert.Equal("b", called);
		scene.setEnableCollider(false);
		Assert.False(scene.colliderObject_.gameObject.active);

		tap("creditButtonLayout/creditButton");
		// Opening the credit dialog marks the worker busy, and closing it clears the flag.
		Assert.True(scene.worker_.on_);
		tap("CreditChargeDialog/close");
		Assert.False(scene.worker_.on_);
	}

	[Fact]
	public void BuyCreditLocksTheScreenUntilTheDialogCloses()
	{
		var scene = open();
		settle();
		tap("creditButtonLayout/creditButton");
		// While the credit dialog is open, every UIButton under the scene is disabled. Closing the
		// dialog re-enables them all and redraws the credit from UserStatus, here 800.
		Assert.All(scene.GetComponentsInChildren<UIButton>(), b => Assert.False(b.controlIsEnabled));
		counts(800, 10);
		tap("CreditChargeDialog/close");
		Assert.Equal("Credit: 800", scene.creditText_.Text);
		Assert.All(scene.GetComponentsInChildren<UIButton>(), b => Assert.True(b.controlIsEnabled));

		// With the yahoo container, the dialog is not opened at once. It appears only after a
		// refreshToken request has been answered, and exactly one such request is made.
		ServiceLocator<Configs>.Instance.Container = Configs.ContainerType.yahoo;
		tap("creditButtonLayout/creditButton");
		Assert.Null(GameObject.Find("CreditChargeDialog"));
		runUntil(() => GameObject.Find("CreditChargeDialog") != null);
		Assert.Equal(1, requests("refreshToken"));
	}

	[Fact]
	public void BackDeckAndPoliticLeaveUnlessBusy()
	{
		var scene = open();
		settle();
		var back = button("backButton(Clone)/button");
		back.Tap();
		// The back button stays disabled until the launcher's ok is tapped.
		Assert.False(back.controlIsEnabled);
		tap("Launcher/ok");
		Assert.True(back.controlIsEnabled);

		var launcher = ServiceLocator<LauncherManager>.Instance;
		var changer = ServiceLocator<StreamingSceneChanger>.Instance;
		// Each pass fakes arriving at "booster" from another scene. Back must clear the launcher
		// shortcut and load "quest" when coming from quest, and "politic" otherwise, including
		// from an empty previous scene.
		foreach (string prev in new[] { "", "deck", "quest" }) {
			changer.process(prev, 0f, null);
			changer.process("booster", 0f, null);
			launcher.SetShortCut(LauncherManager.ShortCut.booster);
			back.Tap();
			Assert.False(launcher.IsShortCut());
			Assert.Equal(prev == "quest" ? "quest" : "politic", Host.LoadedLevels.Last());
		}
		tap("deckButtonLayout/deckButton");
		// The deck button sets the shortcut before loading "deck", unlike back, which clears it.
		Assert.True(launcher.IsShortCut());
		Assert.Equal("deck", Host.LoadedLevels.Last());
		scene.onPushToPolitic();
		Assert.Equal("politic", Host.LoadedLevels.Last());

		// While the worker is busy, none of back, deck, credit or politic loads a level or opens a
		// dialog.
		scene.worker_.on_ = true;
		int levels = Host.LoadedLevels.Count;
		back.Tap();
		tap("deckButtonLayout/deckButton");
		tap("creditButtonLayout/creditButton");
		scene.onPushToPolitic();
		Assert.Equal(levels, Host.LoadedLevels.Count);
		Assert.Null(GameObject.Find("CreditChargeDialog"));
	}

	[Fact]
	public void SetButtonShowsDrawsAndPrices()
	{
		var scene = open();
		settle();
		BoosterPack_BuyButton one = buy(scene, "busho_1"), ten = buy(scene, "busho_10"), ticket = buy(scene, "busho_ticket");
		// The single draw is bought through its rarity button, so its plain buy button is hidden.
		Assert.False(one.buyButton_.gameObject.active);
		Assert.Equal("Draw 1", one.rarityBuyText_.Text);
		Assert.Equal("A 3-star is sure within 5 draws (10 skills).", one.raritySkillText_.Text);
		Assert.Equal(1f, one.raritySkillText_.Color.a);
		Assert.Equal("50", one.priceText_.Text);
		Assert.Equal("Draw 11", ten.buyText_.Text);
		Assert.Equal("Draw 1 with a ticket", ticket.buyText_.Text);

		one.rarityBuyButton_.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		ticket.buyButton_.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		// With no credit, the refresh gives the price the invalid colour and leaves the rarity
		// button disabled. The ticket button is set back to NORMAL even though it was disabled
		// just before.
		counts(0, 10);
		scene.setCreditAndCharacterNum();
		Assert.Equal(one.invalidColor_, one.priceText_.Color);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, one.rarityBuyButton_.controlState);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, ticket.buyButton_.controlState);

		counts(500, 10);
		// Setting up the pack again at 500 credits re-enables the rarity button. With these tables
		// for busho_10, the 10-draw price takes the price-down colour and its gift extra is
		// hidden.
		scene.character_.setUpBooster(BoosterPackObject.BoosterType.Character, "-1",
			new Hashtable { { "busho_10", 1.0 } }, new Hashtable { { "busho_10", true } }, scene.worker_);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, one.rarityBuyButton_.controlState);
		Assert.Equal(ten.priceDownTextColor_, ten.priceText_.Color);
		Assert.False(ten.transform.Find("giftExtra").gameObject.active);
	}

	[Fact]
	public void BuyExcuteWarnsOrBuys()
	{
		var scene = open();
		settle();
		var back = button("backButton(Clone)/button");
		// A busy worker makes the buy tap do nothing, so no message window appears.
		scene.worker_.on_ = true;
		tap("busho_1/rarity");
		Assert.Null(GameObject.Find("messageWindow"));
		scene.worker_.on_ = false;

		counts(0, 10);
		scene.setCreditAndCharacterNum();
		tap("busho_1/rarity");
		// A warning disables the back button until the message window's ok is tapped.
		Assert.False(back.controlIsEnabled);
		Assert.Equal("Not enough credit.", text("messageWindow/message"));
		tap("messageWindow/ok");
		Assert.True(back.controlIsEnabled);
		counts(500, 50);
		scene.setCreditAndCharacterNum();
		tap("busho_1/rarity");
		// With 50 of 50 characters, a one-draw buy is refused because there is no room for one
		// more character.
		Assert.Equal("Character pack: no room for 1 more characters.", text("messageWindow/message"));
		tap("messageWindow/ok");

		counts(500, 10);
		scene.setCreditAndCharacterNum();
		tap("busho_1/rarity");
		// A buy that passes the checks locks back until the server has answered.
		Assert.False(back.controlIsEnabled);
		settle();
		Assert.True(back.controlIsEnabled);
		tap("ticketButton/busho_ticket/buy");
		settle();
		// After the 50-credit rarity draw and the ticket draw, the credit reads 450 and the
		// characters 12. Only the ticket buy sends useItem as "1".
		Assert.Equal("Credit: 450", scene.creditText_.Text);
		Assert.Equal("Characters: 12/50", scene.characterText_.Text);
		Assert.Equal("1", server_.Requests.Last(r => r.Key == "buyBoosterPack").Value["useItem"]);
	}

	[Fact]
	public void DuringASaleTheRarityTextBlinks()
	{
		var scene = open();
		// This clock time falls inside the shipped sale period, which the sale manager test shows
		// ends 3600 s later. It makes the single draw's rarity text blink.
		ServiceLocator<ClockTimer>.Instance.setTime(1700000000);
		settle();
		blinks(() => buy(scene, "busho_1").raritySkillText_.Color.a);
	}

	[Fact]
	public void NoSaleTimesOrDrawingValueShowNothing()
	{
		load("part");
		GameObject.Instantiate(SceneResources.load<GameObject>("boosterObject"));
		settle();
		// With the "part" data there is no sale period. The drawing state is still requested once,
		// and with no drawing value the skill text stays empty.
		Assert.False(ServiceLocator<PoliticBoosterSaleManager>.Instance.isInSalePeriod());
		Assert.Equal(1, requests("getBoosterPackDrawingState"));
		Assert.Equal("", text("busho_1/skill"));
	}

	[Fact]
	public void SaleManagerTellsListenersAndRechecks()
	{
		server_ = serve();
		var clock = ServiceLocator<ClockTimer>.Instance;
		clock.setTime(1700000000 - 100);
		var sale = ServiceLocator<PoliticBoosterSaleManager>.Instance;
		List<bool> heard = new List<bool>(), heard2 = new List<bool>();
		// Two listeners are registered to show that every registered callback hears each result,
		// in the same order.
		sale.registerUICallback((inSale, end) => heard.Add(inSale));
		sale.registerUICallback((inSale, end) => heard2.Add(inSale));
		sale.setUp();
		// The second setUp makes no second request while the first is pending, as the count of 1
		// below shows.
		sale.setUp();
		settle();
		Assert.Equal(1, requests("getBoosterPackRawSalePeriod"));
		// Moving 100 s reaches the sale's start, where the manager asks again, reports true and
		// learns the end at 1700003600.
		Host.Frame(100f);
		settle();
		Assert.Equal(1700003600, sale.getSaleEndTime());
		Host.Frame(3600f);
		settle();
		// After the end has passed, the automatic recheck and an explicit setUp both report false.
		// That brings the total to four requests and four results: false, true, false, false.
		clock.setTime(1700003600 + 10);
		sale.setUp();
		settle();
		Assert.Equal(new[] { false, true, false, false }, heard);
		Assert.Equal(heard, heard2);
		Assert.Equal(4, requests("getBoosterPackRawSalePeriod"));
		bool late = true;
		// A listener that registers late is called at once with the current state, false here.
		sale.registerUICallback((inSale, end) => late = inSale);
		Assert.False(late);
		// Serving the platform data and calling setUp again still reaches the listeners, adding a
		// fifth result.
		serve(AppContext.BaseDirectory + "data/platform");
		sale.setUp();
		settle();
		Assert.Equal(5, heard.Count);
	}

	[Fact]
	public void SaleBadgeShowsUnlessHoveredAndBlinks()
	{
		load();
		ServiceLocator<ClockTimer>.Instance.setTime(1700000000 - 100);
		var button = badge();
		var icon = button.saleIcon.renderer;
		settle();
		// The badge's icon stays hidden before the sale starts and shows once a 100 s frame
		// crosses the start.
		Assert.False(icon.enabled);
		Host.Frame(100f);
		settle();
		Assert.True(icon.enabled);
		button.SendMessage("OnHover", true);
		// Hovering hides the icon. Leaving starts the blink again, which the 61-frame cycle check
		// then verifies.
		Assert.False(icon.enabled);
		button.SendMessage("OnHover", false);
		blinks(() => button.saleIcon.Color.a);
	}

	[Fact]
	public void PromotionAndTicketsOff()
	{
		// The "off" data turns the promotion and tickets off. No sale icon shows, the ticket buy
		// does nothing, and the server receives no request at all.
		load("off");
		var icon = badge().saleIcon.renderer;
		GameObject.Instantiate(SceneResources.load<GameObject>("boosterObject"));
		// the worker is unset: going on would throw
		tap("ticketButton/busho_ticket/buy");
		settle();
		Assert.False(icon.enabled);
		Assert.Empty(server_.Requests);
	}
}
