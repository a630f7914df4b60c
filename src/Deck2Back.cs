/*
 * A deck-screen background component that holds a scene-set link to the stock selector.
 */
using UnityEngine;

// デッキ: 背景
public class Deck2Back : MonoBehaviour
{
	public Deck2StockSelect deckStockSelect_g;
}
