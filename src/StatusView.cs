using UnityEngine;

/// <summary>
/// The status bar every scene shares: its button goes to my page, and it shows the recovery timer.
/// </summary>
public class StatusView : MonoBehaviour
{
	public UIButton mypageButton_;
	public GameObject timerView_;

	public void enableGotoMypage(bool enable)
	{
		mypageButton_.controlIsEnabled = enable;
	}

	public void setTimerView(bool visible)
	{
		timerView_.active = visible;
	}
}
