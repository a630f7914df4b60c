using UnityEngine;

/// <summary>
/// The game clock: Unix seconds, seeded at boot and moving with game time.
/// </summary>
public class ClockTimer : MonoBehaviour
{
	private long baseSec_;
	private float baseTime_;

	public void setTime(long unixSeconds)
	{
		baseSec_ = unixSeconds;
		baseTime_ = Time.time;
	}

	public long Sec {
		get { return baseSec_ + (long)(Time.time - baseTime_); }
	}
}
