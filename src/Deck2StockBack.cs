/*
 * A stock-background component that holds a scene-set link to the deck background.
 */
using UnityEngine;

// デッキ: ストックの背景
public class Deck2StockBack : MonoBehaviour
{
	public Deck2Back deckBack_g;
}
