// The kinds the deck sorts (Rarity, Level, Cost) and refines (All, Unused) its cards by.
public enum SortRefine
{
	Rarity,
	Level,
	Cost,
	All,
	Unused
}
