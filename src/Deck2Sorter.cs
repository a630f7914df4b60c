using UnityEngine;

// デッキ: ソーター
public class Deck2Sorter : MonoBehaviour
{
	public enum ResoMode {
		LOW,
		HIGH
	};

	public ResoMode resoMode_;	// 解像度モード
}
