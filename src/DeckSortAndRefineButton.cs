/*
 * Child option button: plays a click sound and passes its sortType to the parent panel's Sort or
 * Refine, which applies it and closes the panel.
 */
using UnityEngine;

// デッキのソート・絞り込み・ボタンの中身をコントロールする
public class DeckSortAndRefineButton : MonoBehaviour
{
	public DeckSortAndRefine parent_ = null;
	public SortRefine sortType;	// 使用するタイプ
	public int index;			// このボタンの配列のインデックス
	
	public SpriteText spriteText_;
	
	public void Sort () {
		ServiceLocator<SoundPlayer>.Instance.sePlay ( "se005" );
		
		parent_.Sort ( sortType );
	}
	
	public void Refine () {
		ServiceLocator<SoundPlayer>.Instance.sePlay ( "se005" );
		
		parent_.Refine ( sortType );
	}
	
	/// <summary>
	/// Enabling shows NORMAL with white text; disabling shows DISABLED with gray text.
	/// </summary>
	public void buttonEnable ( bool enable, string text ) {
		if ( enable ) {
			GetComponent<UIButton>().SetControlState ( UIButton.CONTROL_STATE.NORMAL );
			
			spriteText_.Color = Color.white;
		} else {
			GetComponent<UIButton>().SetControlState ( UIButton.CONTROL_STATE.DISABLED );
			
			spriteText_.Color = Color.gray;
		}
	}
}
