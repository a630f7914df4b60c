using UnityEngine;

// デッキ: 背景 (the type of Deck2StockBack.deckBack_g, which the code leaves unnamed)
public class Deck2Back : MonoBehaviour
{
	public Deck2StockSelect deckStockSelect_g;
}
