using System.Collections.Generic;
using System.Linq;

// デッキ: カードのソート・絞り込み
public class Deck2SortAndRefine : DeckSortAndRefine
{
	public List<CardStatus> cards_ = new List<CardStatus>();	// デッキのカード (given by the deck)
	public List<CardStatus> refined_ = new List<CardStatus>();	// 絞り込んだカード (in sorted order)

	void Start () {
		// Each kind sets the function of the group it was chosen in.
		callList_ = new Dictionary<SortRefine, SortCall> ();
		callList_ [ SortRefine.Rarity ] = delegate ( DeckSortAndRefineParentButton p ) { setSort ( p, ( a, b ) => b.rarity_ - a.rarity_ ); };
		callList_ [ SortRefine.Level ]  = delegate ( DeckSortAndRefineParentButton p ) { setSort ( p, ( a, b ) => b.level_ - a.level_ ); };
		callList_ [ SortRefine.Cost ]   = delegate ( DeckSortAndRefineParentButton p ) { setSort ( p, ( a, b ) => a.cost_ - b.cost_ ); };
		callList_ [ SortRefine.All ]    = delegate ( DeckSortAndRefineParentButton p ) { setRefine ( p, x => true ); };
		callList_ [ SortRefine.Unused ] = delegate ( DeckSortAndRefineParentButton p ) { setRefine ( p, x => !x.inDeck_ ); };
		startUp ();
	}

	void setSort ( DeckSortAndRefineParentButton parent, SortFunc func ) {
		sortFunc_ [ sortParentList_.IndexOf ( parent ) ] = func;
	}

	void setRefine ( DeckSortAndRefineParentButton parent, RefineFunc func ) {
		refineFunc_ [ refineParentList_.IndexOf ( parent ) ] = func;
	}

	// Earlier groups come first; a group not yet set leaves the order as it is (a stable sort).
	protected override void sort () {
		cards_ = cards_.OrderBy ( c => c, Comparer<CardStatus>.Create ( compare ) ).ToList ();
		refine ();
	}

	int compare ( CardStatus a, CardStatus b ) {
		foreach ( SortFunc func in sortFunc_ ) {
			int result = func == null ? 0 : func ( a, b );
			if ( result != 0 ) return result;
		}
		return 0;
	}

	// A card is kept when every group's function that is set keeps it.
	protected override void refine () {
		refined_ = cards_.Where ( c => refineFunc_.All ( func => func == null || func ( c ) ) ).ToList ();
	}
}
