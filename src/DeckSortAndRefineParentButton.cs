/*
 * One sort or refine group on the deck screen. createButtons builds a hidden child button for each
 * entry of sortRefines beneath parentButtonPos_, labels it from the message table, and has it call
 * the method named by type_. switchingSortAndRefine shows or hides those buttons together. The
 * group's own UIButton reports presses through setParentButtonCallback.
 */
using UnityEngine;
using System.Collections.Generic;

// デッキのソート・絞り込み: 親ボタン (on the group's UIButton) と、その下に開くボタン
public class DeckSortAndRefineParentButton : MonoBehaviour
{
	public DeckSortAndRefine.Type type_;	// Sort or Refine: the method the buttons call
	public SortRefine[] sortRefines;		// 一番始めのものがデフォルト
	public GameObject parentButtonPos_;		// the buttons are placed under it

	private List<DeckSortAndRefineButton> buttons_ = new List<DeckSortAndRefineButton>();

	// ボタン生成: one closed button per entry, below the parent, labelled from the message table
	public void createButtons ( DeckSortAndRefine owner, Vector2 size ) {
		GameObject prefab = SceneResources.load<GameObject> ( "DeckSortAndRefineButton" );
		string kind = type_.ToString ();
		for ( int i = 0; i < sortRefines.Length; i++ ) {
			DeckSortAndRefineButton button = ((GameObject)Instantiate ( prefab )).GetComponent<DeckSortAndRefineButton> ();
			button.parent_ = owner;
			button.sortType = sortRefines [ i ];
			button.index = i;
			// The label key is built from the type and the entry: Sort with Rarity looks up
			// "DECK_MSG_SORT_RARITY".
			button.spriteText_.Text = Singleton<MessageTableAccessor>.Instance.getMessage ( "DECK_MSG_" + kind.ToUpperInvariant () + "_" + sortRefines [ i ].ToString ().ToUpperInvariant () );

			UIButton ui = button.GetComponent<UIButton> ();
			ui.SetSize ( size.x, size.y );
			ui.scriptWithMethodToInvoke = button;
			// The tap calls the method named "Sort" or "Refine" on the child button, following
			// type_.
			ui.methodToInvoke = kind;

			button.transform.parent = parentButtonPos_.transform;
			// The buttons stack downward at one button height each: with size.y 40, entry 0 sits
			// at -40 and entry 1 at -80.
			button.transform.localPosition = new Vector3 ( 0.0f, -size.y * ( i + 1 ), 0.0f );
			// The buttons start hidden until switchingSortAndRefine(true) is called.
			button.gameObject.SetActiveRecursively ( false );
			buttons_.Add ( button );
		}
	}

	// 親のボタンが押された時のコール
	public void setParentButtonCallback ( DeckSortAndRefine.SortCall callback ) {
		// The callback gets this group, so Deck2SortAndRefine can find its slot with IndexOf.
		GetComponent<UIButton> ().SetValueChangedDelegate ( delegate ( IUIObject obj ) { callback ( this ); } );
	}

	// ボタンの表示・非表示
	public void switchingSortAndRefine ( bool open ) {
		foreach ( DeckSortAndRefineButton button in buttons_ ) {
			button.gameObject.SetActiveRecursively ( open );
		}
	}

	public void setText ( string text ) {
		GetComponent<UIButton> ().Text = text;
	}

	public void setControlEnabled ( bool enable ) {
		GetComponent<UIButton> ().controlIsEnabled = enable;
	}
}
