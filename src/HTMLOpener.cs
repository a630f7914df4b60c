using System;
using UnityEngine;

/// <summary>
/// Opens a page on its next frame: runs the callback once in its first Update, then destroys itself.
/// </summary>
public class HTMLOpener : MonoBehaviour
{
	private Action callback_;

	public void setCallback(Action callback)
	{
		callback_ = callback;
	}

	void Update()
	{
		callback_();
		Destroy(gameObject);
	}
}
