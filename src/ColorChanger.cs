/*
 * Blends a Color over a set duration, driven once per frame. changeColor starts a transition. Each
 * update call adds Time.deltaTime to the elapsed time and stores the blended color, which NowColor
 * then returns. IsOriginal reports whether the current color is exactly white.
 */
using UnityEngine;

/// <summary>
/// tweenColorではなくカスタムで色を変化させるためのクラスです。
/// </summary>
public class ColorChanger {
	private bool active_ = false;
	private float timer_ = 0f;
	private float nowTimer_ = 0f;
	public Color lastColor_;
	public Color finishColor_;
	public Color nowColor_;
	
	public ColorChanger () {
		active_ = false;
		timer_ = 0.0f;
		nowTimer_ = 0.0f;
		lastColor_ = Color.white;
		finishColor_ = Color.white;
		nowColor_ = Color.white;
	}
	
	/// <summary>
	/// 色変化の更新
	/// </summary>
	public bool update()
	{
		if(!active_) return false;
		nowTimer_ += Time.deltaTime;
		// Clamping and deactivating here makes the last active frame land exactly on finishColor_.
		// With a time of 0, the first update goes straight to the else branch, so the division is
		// never reached.
		if(nowTimer_ > timer_) {
			nowTimer_ = timer_;
			active_ = false;
		}
		
		if(nowTimer_ < timer_) {
			float rate = nowTimer_ / timer_;
			nowColor_ = Color.Lerp(lastColor_,finishColor_,rate);
		} else {
			nowColor_ = finishColor_;
		}
		return true;
	}
	
	/// <summary>
	/// 色の変更
	/// </summary>
	public void changeColor(Color lastColor,Color nextColor,float time)
	{
		active_ = true;
		timer_ = time;
		nowTimer_ = 0.0f;
		lastColor_ = lastColor;
		finishColor_ = nextColor;
		nowColor_ = lastColor_;
	}
	
	public Color NowColor {
		get {
			return nowColor_;
		}
	}
	
	public bool IsOriginal {
		get {
			if (nowColor_.r == Color.white.r &&
			    nowColor_.g == Color.white.g &&
			    nowColor_.b == Color.white.b &&
			    nowColor_.a == Color.white.a
			    ) {
				return true;
			} else {
				return false;
			}
		}
	}
}
