/*
 * Drives the deck screen's sort and refine drop-downs over three fixed cards. deck() assembles the
 * component with one sort group, one refine group, a full-screen backdrop, the stock and,
 * optionally, a sorter, then runs one frame so start-up can position and size everything. Tapping
 * a group's parent button opens its options only when the stock selector is closed. Choosing an
 * option reorders cards_ or fills refined_, relabels the parent, closes the menu and only then
 * calls the end listener. Defaults, close, close-all and enabling refine are driven directly on
 * the same component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DeckSortAndRefineTests : Scene
{
	/// <summary>
	/// Levels 5, 1 and 9 make a Level sort give c, a, b, and rarities 1, 3 and 2 make a Rarity sort
	/// give b, c, a. Only b is in the deck, so refining to unused cards removes it.
	/// </summary>
	static readonly CardStatus a = new CardStatus { rarity_ = 1, level_ = 5, cost_ = 3 };
	static readonly CardStatus b = new CardStatus { rarity_ = 3, level_ = 1, cost_ = 9, inDeck_ = true };
	static readonly CardStatus c = new CardStatus { rarity_ = 2, level_ = 9, cost_ = 1 };

	// The deck scene as Unity loads it: the drop-downs' object, a sort and a refine group, backdrop, stock, sorter.
	static Deck2SortAndRefine deck(bool sorter = true, Deck2Sorter.ResoMode mode = Deck2Sorter.ResoMode.HIGH)
	{
		var go = new GameObject("SortAndRefine");
		go.AddComponent<BoxCollider>();
		var d = go.AddComponent<Deck2SortAndRefine>();
		d.cards_ = new List<CardStatus> { a, b, c };
		d.sortParentList_ = new List<DeckSortAndRefineParentButton> { group(DeckSortAndRefine.Type.Sort, SortRefine.Rarity, SortRefine.Level, SortRefine.Cost) };
		d.refineParentList_ = new List<DeckSortAndRefineParentButton> { group(DeckSortAndRefine.Type.Refine, SortRefine.All, SortRefine.Unused) };
		d.back_ = new GameObject("back");
		UIButton back = d.back_.AddComponent<UIButton>();
		// The backdrop calls onClose on the component when tapped. It starts inactive and is shown
		// only while a menu is open.
		back.scriptWithMethodToInvoke = d;
		back.methodToInvoke = "onClose";
		d.back_.SetActive(false);
		d.stock_ = new GameObject("stock").AddComponent<Deck2StockBack>();
		// The stock's x of 70 is where an opened group's parent is expected to move, which the
		// first test checks.
		d.stock_.transform.position = new Vector3(70, 0, 0);
		d.stock_.deckBack_g = new GameObject("deckBack").AddComponent<Deck2Back>();
		d.stock_.deckBack_g.deckStockSelect_g = new GameObject("stockSelect").AddComponent<Deck2StockSelect>();
		if (sorter) {
			d.sorter_ = new GameObject("sorter").AddComponent<Deck2Sorter>();
			d.sorter_.resoMode_ = mode;
		}
		Host.Frame();
		return d;
	}

	static DeckSortAndRefineParentButton group(DeckSortAndRefine.Type type, params SortRefine[] kinds)
	{
		var go = new GameObject(type.ToString());
		// Every parent starts at y 500, so the start-up shift down by the button height can be
		// read as 500 minus that height.
		go.transform.localPosition = new Vector3(0, 500, 0);
		go.AddComponent<UIButton>();
		var g = go.AddComponent<DeckSortAndRefineParentButton>();
		g.type_ = type;
		g.sortRefines = kinds;
		g.parentButtonPos_ = go;
		return g;
	}

	static DeckSortAndRefineButton[] buttons(DeckSortAndRefineParentButton g) { return g.GetComponentsInChildren<DeckSortAndRefineButton>(); }
	static UIButton ui(Component c) { return c.GetComponent<UIButton>(); }

	[Fact]
	public void OpeningAGroupThenChoosingSortsOrRefinesLabelsClosesAndThenTellsTheListener()
	{
		loadTables();
		Deck2SortAndRefine d = deck();
		DeckSortAndRefineParentButton sort = d.sortParentList_[0], refine = d.refineParentList_[0];
		var closedFirst = new List<bool>();
		d.setSortEndCall(() => closedFirst.Add(!d.IsOpen() && !buttons(sort)[0].gameObject.activeSelf));

		// While the stock selector is open, tapping the sort parent does not open the menu.
		d.stock_.deckBack_g.deckStockSelect_g.isOpen_ = true;
		ui(sort).Tap();
		Assert.False(d.IsOpen() || d.back_.activeSelf || buttons(sort)[0].gameObject.activeSelf);
		d.stock_.deckBack_g.deckStockSelect_g.isOpen_ = false;
		ui(sort).Tap();
		Assert.True(d.IsOpen() && d.back_.activeSelf && buttons(sort).All(x => x.gameObject.activeSelf));
		Assert.Equal(70, sort.transform.position.x);
		Assert.Equal(new[] { "Rarity", "Level", "Cost" }, buttons(sort).Select(x => x.spriteText_.Text));

		ui(buttons(sort)[1]).Tap();
		Assert.Equal(new[] { "se005" }, Host.Sounds);
		// Choosing Level plays se005 and sorts by level from highest to lowest, 9, 5, 1, giving c,
		// a, b. The listener sees the menu already closed.
		Assert.Equal(new[] { c, a, b }, d.cards_);
		Assert.Equal("Level", ui(sort).Text);
		Assert.Equal(new[] { true }, closedFirst);

		ui(refine).Tap();
		ui(buttons(refine)[1]).Tap();
		// Refining to "Not in deck" keeps the current Level order and drops b, giving c, a.
		Assert.Equal(new[] { c, a }, d.refined_);
		Assert.Equal("Not in deck", ui(refine).Text);
		Assert.False(d.IsOpen() || buttons(refine)[1].gameObject.activeSelf);
		Assert.Equal(2, closedFirst.Count);
	}

	[Fact]
	public void DefaultsApplyEachGroupsFirstKindAndCloseAndEnableActOnTheirGroups()
	{
		loadTables();
		Deck2SortAndRefine d = deck();
		DeckSortAndRefineParentButton sort = d.sortParentList_[0], refine = d.refineParentList_[0];
		int ends = 0;
		d.setSortEndCall(() => ends++);
		d.defaultSort();
		d.defaultRefine();
		// The defaults apply each group's first kind: Rarity sorts to b, c, a and All keeps every
		// card. The end listener runs once for each.
		Assert.Equal(new[] { b, c, a }, d.refined_);
		Assert.Equal(new[] { "Rarity", "All" }, new[] { ui(sort).Text, ui(refine).Text });
		Assert.Equal(2, ends);

		ui(sort).Tap();
		ui(d.back_.transform).Tap();
		// Tapping the backdrop closes the open group and plays se078.
		Assert.Equal(new[] { "se078" }, Host.Sounds);
		Assert.False(d.IsOpen() || d.back_.activeSelf || buttons(sort)[0].gameObject.activeSelf);

		ui(sort).Tap();
		ui(refine).Tap();
		d.closeButton();
		// With both groups tapped open, closeButton hides the refine options but leaves the sort
		// options shown. closeAllButton then hides both.
		Assert.True(buttons(sort)[0].gameObject.activeSelf);
		Assert.False(buttons(refine)[0].gameObject.activeSelf);
		ui(refine).Tap();
		d.closeAllButton();
		Assert.False(d.IsOpen() || buttons(sort)[0].gameObject.activeSelf || buttons(refine)[0].gameObject.activeSelf);

		// Disabling refine sets the label to "-" and stops its parent from opening. Enabling it
		// again makes the button usable.
		d.enebleRefine(false, "-");
		ui(refine).Tap();
		Assert.False(d.IsOpen());
		Assert.Equal("-", ui(refine).Text);
		d.enebleRefine(true, "All");
		Assert.True(ui(refine).controlIsEnabled);
	}

	[Theory]
	[InlineData(true, Deck2Sorter.ResoMode.LOW, 80)]
	[InlineData(true, Deck2Sorter.ResoMode.HIGH, 98)]
	[InlineData(false, Deck2Sorter.ResoMode.LOW, 0)]
	public void StartUpSizesTheButtonsBySortersResolutionAndMovesEveryParentDown(bool sorter, Deck2Sorter.ResoMode mode, float height)
	{
		Deck2SortAndRefine d = deck(sorter, mode);
		foreach (DeckSortAndRefineParentButton g in d.sortParentList_.Concat(d.refineParentList_)) {
			// Option buttons take their height from the sorter's resolution: 80 for LOW and 98 for
			// HIGH. Every parent moves down by that height, for example to 500 - 98 = 402. Without
			// a sorter, the width and height are 0 and nothing moves.
			Assert.Equal(500 - height, g.transform.localPosition.y);
			Assert.All(buttons(g), x => Assert.Equal(new[] { sorter ? 200 : 0, height }, new[] { ui(x).width, ui(x).height }));
		}
		// The backdrop is always sized 2560 by 1440, and the component's own collider ends up
		// disabled.
		Assert.Equal(new[] { 2560f, 1440f }, new[] { ui(d.back_.transform).width, ui(d.back_.transform).height });
		Assert.False(d.collider.enabled);
	}

	[Fact]
	public void ButtonEnableGreysADisabledOptionAndWhitensAnEnabledOne()
	{
		DeckSortAndRefineButton button = buttons(deck().sortParentList_[0])[0];
		button.buttonEnable(false, "");
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, ui(button).controlState);
		// A disabled option also turns its label gray, and enabling it returns the label to white.
		Assert.Equal(Color.gray, button.spriteText_.Color);
		button.buttonEnable(true, "");
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, ui(button).controlState);
		Assert.Equal(Color.white, button.spriteText_.Color);
	}
}
