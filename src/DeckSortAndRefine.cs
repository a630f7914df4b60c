/*
 * Drives a deck screen's panel of sort and filter parent buttons, where each parent opens a list
 * of child options. startUp creates the children, sizes them by the sorter's resolution mode and
 * shifts every parent down by one button height. openButton records which parent is open. Sort or
 * Refine then looks up the chosen option's callback in callList_, runs it on that open parent,
 * applies the subclass's sort() or refine(), relabels the parent, closes the panel and fires the
 * end callback. Subclasses must fill callList_ before any of these calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// デッキ: ソート・絞り込み
public abstract class DeckSortAndRefine : MonoBehaviour
{
	public enum Type {
		Sort,
		Refine
	};

	public delegate void SortCall(DeckSortAndRefineParentButton parentButton);
	public delegate void SortEndCall();
	
	protected delegate int SortFunc(CardStatus base1, CardStatus base2);
	protected delegate bool RefineFunc(CardStatus x);
	
	/// <summary>
	/// Number of rows in the sort and refine area.
	/// </summary>
	const int sortRow = 4;  // ソート絞込の行数
	
	// ソート系
	public List<DeckSortAndRefineParentButton> sortParentList_;		// ソートボタンの親リスト
	
	public List<DeckSortAndRefineParentButton> refineParentList_;	// 絞り込みボタンの親リスト
	
	private DeckSortAndRefineParentButton openParentButton_ = null;	// 開いているボタンの親ボタン情報
	
	private Vector2 buttonSize_ = new Vector2();
	
	/// <summary>
	/// Maps each option to the callback that applies it to a parent button; options with no entry
	/// are skipped.
	/// </summary>
	protected Dictionary<SortRefine,SortCall> callList_;	// 共通リスト
	protected SortFunc[]   sortFunc_ = null;
	protected RefineFunc[] refineFunc_ = null;
	
	private SortEndCall sortEnd_ = null;
	
	public Deck2StockBack stock_;
	public Deck2Sorter sorter_;
	public GameObject back_;
	
	bool isOpen_ = false;
	
	// ソート-関数
	protected abstract void sort();
	
	// 絞り込み-関数
	protected abstract void refine();
	
	// ソート・絞り込みを行った時に呼ばれるコールの設定
	public void setSortEndCall ( SortEndCall callback ) {
		sortEnd_ = callback;
	}
	
	// 開いているかどうか
	public bool IsOpen () {
		return isOpen_;
	}
	
	// 初期
	protected void startUp () {
		// 設定最大数分
		sortFunc_   = new SortFunc  [ sortParentList_.Count ];
		// One slot per parent button, so parent i can hold its own compare or filter function.
		refineFunc_ = new RefineFunc[ refineParentList_.Count ];
		

		if ( sorter_ != null )
		{
			if ( sorter_.resoMode_ == Deck2Sorter.ResoMode.LOW )
				buttonSize_ = new Vector2 ( 200.0f, 80.0f );
			else
				buttonSize_ = new Vector2 ( 200.0f, 98.0f );
        }
		else
		{
			// Without a sorter the size is zero, so the downward shift below moves nothing.
			buttonSize_ = Vector3.zero;
        }
		
		// ボタン生成
		foreach ( DeckSortAndRefineParentButton list in sortParentList_ ) {
			list.createButtons ( this, buttonSize_ );
			list.setParentButtonCallback ( openButton );
		}
		
		foreach ( DeckSortAndRefineParentButton list in refineParentList_ ) {
			list.createButtons ( this, buttonSize_ );
			list.setParentButtonCallback ( openButton );
		}
		
		// The panel's own collider stays off; taps are taken by the child buttons and the back_
		// overlay.
		collider.enabled = false;

		isOpen_ = false;

		// ボタンの当たり判定を画面に合わせて調整する
		if (back_ != null)
        {
			// Twice the screen width and height lets the backdrop's hit area cover the whole
			// screen wherever it sits.
			back_.GetComponent<UIButton>().SetSize(ServiceLocator<Configs>.Instance.ScreenWidth * 2, ServiceLocator<Configs>.Instance.ScreenHeight * 2);
        }
		
		// 全て下にずらす
		foreach ( DeckSortAndRefineParentButton list in sortParentList_ ) {
			Vector3 pos = list.parentButtonPos_.transform.localPosition;
			// In LOW mode this moves each parent 80 units down; otherwise 98.
			pos.y -= buttonSize_.y;
			list.parentButtonPos_.transform.localPosition = pos;
		}
		
		foreach ( DeckSortAndRefineParentButton list in refineParentList_ ) {
			Vector3 pos = list.parentButtonPos_.transform.localPosition;
			pos.y -= buttonSize_.y;
			list.parentButtonPos_.transform.localPosition = pos;
		}
	}
	
	// 親のボタンが押された時のコール
	public void openButton ( DeckSortAndRefineParentButton parentButton ) {
		// Ignored while the stock selection window is open, so the two panels never show together.
		if ( stock_ != null && stock_.deckBack_g.deckStockSelect_g.IsOpen() ) return;
		
		if ( back_ != null ) {
			back_.SetActiveRecursively ( true );
		}
		isOpen_ = true;
		
		openParentButton_ = parentButton;
		parentButton.switchingSortAndRefine ( true );
		
		if ( stock_ != null ) {
			Vector3 pos = parentButton.parentButtonPos_.transform.position;
			// Lines the open parent up horizontally with the stock panel, keeping its height.
			pos.x = stock_.transform.position.x;
			parentButton.parentButtonPos_.transform.position = pos;
		}
	}
	
	// 閉じるボタンが押された時のコール
	public void closeButton () {
		if ( back_ != null ) {
			back_.SetActiveRecursively(false);
		}
		isOpen_ = false;

		if ( openParentButton_ != null ) {
			openParentButton_.switchingSortAndRefine ( false );
			openParentButton_ = null;
		}
	}
	
	// 全ての開いているボタンを閉じる
	public void closeAllButton () {
		if ( back_ != null ) {
			back_.SetActiveRecursively(false);
		}
		isOpen_ = false;
		
		// Unlike closeButton, this switches off every parent, not only the recorded one.
		openParentButton_ = null;
		
		foreach ( DeckSortAndRefineParentButton list in sortParentList_ ) {
			list.switchingSortAndRefine ( false );
		}
		
		foreach ( DeckSortAndRefineParentButton list in refineParentList_ ) {
			list.switchingSortAndRefine ( false );
		}		
	}
	
	private void onClose ()
    {
		// Plays a close sound, then closes as closeButton does.
		ServiceLocator<SoundPlayer>.Instance.sePlay ( "se078" );
		closeButton ();
	}
	
	// 指定のソートを使用
	public void Sort ( SortRefine sortRefine ) {
        if (callList_.ContainsKey(sortRefine))
        {
            // Expects a parent opened through openButton, since the callback and the label both
            // use openParentButton_.
            callList_[sortRefine] (openParentButton_);
            sort();     // ソート
        }

        // The key is built from the option's name in upper case, so an option named Cost gives
        // "DECK_MSG_SORT_COST".
        openParentButton_.setText(Singleton<MessageTableAccessor>.Instance.getMessage("DECK_MSG_SORT_" + sortRefine.ToString().ToUpperInvariant()));
		
		closeButton ();
		
		// コールがセットされていたらコールする
		if ( sortEnd_ != null ) {
			sortEnd_ ();
		}
	}
	
	// 指定の絞込みを使用
	public void Refine ( SortRefine sortRefine ) {
        if (callList_.ContainsKey(sortRefine))
        {
            callList_[sortRefine] (openParentButton_);
            refine();   // 実行
        }

        openParentButton_.setText(Singleton<MessageTableAccessor>.Instance.getMessage("DECK_MSG_REFINE_" + sortRefine.ToString().ToUpperInvariant()));
		
		closeButton ();
		
		// コールがセットされていたらコールする
		if ( sortEnd_ != null ) {
			sortEnd_ ();
		}
	}
	
	// デフォルトのソートを使用
	public void defaultSort () {
		foreach ( DeckSortAndRefineParentButton list in sortParentList_ ) {
			// Each parent's first option is its default.
			SortRefine type = list.sortRefines [ 0 ];		// 一番始めのもの
			
			if ( callList_.ContainsKey( type ) ) {
                callList_[type](list);
                list.setText(Singleton<MessageTableAccessor>.Instance.getMessage("DECK_MSG_SORT_" + type.ToString().ToUpperInvariant()));
	        }
		}
		
		// Runs once after every parent has its default, not once per parent.
		sort();		// 実行
		
		// コールがセットされていたらコールする
		if ( sortEnd_ != null ) {
			sortEnd_ ();
		}
	}
	
	// デフォルトの絞込みを使用
	public void defaultRefine () {
		foreach ( DeckSortAndRefineParentButton list in refineParentList_ ) {
			SortRefine type = list.sortRefines [ 0 ];		// 一番始めのもの
			
			if ( callList_.ContainsKey( type ) ) {
                callList_[type](list);
                list.setText(Singleton<MessageTableAccessor>.Instance.getMessage("DECK_MSG_REFINE_" + type.ToString().ToUpperInvariant()));
	        }
		}
		
		refine();	// 実行
		
		// コールがセットされていたらコールする
		if ( sortEnd_ != null ) {
			sortEnd_ ();
		}
	}
	
	/// <summary>
	/// Sets the same text and enabled state on every refine parent.
	/// </summary>
	public void enebleRefine ( bool enable, string text ) {
		foreach ( DeckSortAndRefineParentButton list in refineParentList_ ) {
			list.setText ( text );
			list.setControlEnabled ( enable );
		}
	}
}
