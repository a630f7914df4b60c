/*
 * Reports through IsOpen whether the stock selector is open; nothing here changes isOpen_.
 */
using UnityEngine;

// デッキ: ストック選択
public class Deck2StockSelect : MonoBehaviour
{
	public bool isOpen_ = false;

	// 開いているかどうか
	public bool IsOpen () {
		return isOpen_;
	}
}
