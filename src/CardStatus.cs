/// <summary>
/// A card of the deck, with the values it is sorted and refined by.
/// </summary>
public class CardStatus
{
	public int rarity_;
	public int level_;
	public int cost_;
	public bool inDeck_;	// in use in a deck
}
