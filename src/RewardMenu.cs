using System.Collections;
using UnityEngine;

/// <summary>
/// The menu that shows a message with the rewards won; the callback runs when it closes.
/// </summary>
public class RewardMenu : MonoBehaviour
{
	public delegate void Callback();

	public string message_;
	public Hashtable rewards_;
	public Hashtable toInbox_;
	private Callback callback_;

	public static GameObject create(string message, Hashtable rewards, Hashtable toInbox, Callback cb)
	{
		GameObject menu = new GameObject("RewardMenu");
		RewardMenu self = menu.AddComponent<RewardMenu>();
		self.message_ = message;
		self.rewards_ = rewards;
		self.toInbox_ = toInbox;
		self.callback_ = cb;
		return menu;
	}

	void OnDestroy()
	{
		callback_();
	}
}
