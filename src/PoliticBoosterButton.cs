/*
 * Shows a sale icon on the booster button only while the sale manager reports an active sale and
 * the pointer is not hovering, and pulses the icon's alpha while it is visible. When the on/off
 * table enables the promotion, Start triggers the manager's server check and subscribes to its
 * state callback, and OnDestroy unsubscribes. Otherwise the icon is hidden at start.
 */
using UnityEngine;

public class PoliticBoosterButton : MonoBehaviour
{
	/// <summary>
	/// Durations counted in 60 fps frames: 36 frames fully shown, then 12 frames for each fade.
	/// </summary>
	private const int displayTime_ =  (int)(0.6f*60);
	private const int eraseTime_   =  (int)(0.2f*60);

	public PackedSprite saleIcon;

	private float bringTimer_;

	private bool mIsEnablePackPromotion = false;
	private bool mIsHover = false;
	private bool mIsInSalePeriod = false;

	// Use this for initialization
	void Start()
	{
		mIsEnablePackPromotion = Singleton<OnOffTableAccessor>.Instance.checkEnable("boosterPackPromotion", false);
		if(mIsEnablePackPromotion) {
			ServiceLocator<PoliticBoosterSaleManager>.Instance.setUp();
			ServiceLocator<PoliticBoosterSaleManager>.Instance.registerUICallback(updateSaleIconState);
		}
		else {
			if(saleIcon)
			{
				saleIcon.renderer.enabled = false;
			}
		}
	}

	void Update()
	{
		// セールアイコン表示　アニメーションは見ての通り
		if(saleIcon != null && saleIcon.renderer.enabled) {
			setSaleIconAlpha(calcBringRate());
		}
	}

	void OnHover(bool isHover)
	{
		mIsHover = isHover;

		setSaleIconEnabledFlag();
	}

	public void OnDestroy()
	{
		if(mIsEnablePackPromotion) {
			ServiceLocator<PoliticBoosterSaleManager>.Instance.unregisterUICallback(updateSaleIconState);
		}
	}

	// UI更新用
	private void updateSaleIconState(bool isInSalePeriod, long saleEndTime) {
		mIsInSalePeriod = isInSalePeriod;
		
		setSaleIconEnabledFlag();
	}

	/// <summary>
	/// Both the sale state and the hover state feed this one flag, so either change re-evaluates
	/// visibility.
	/// </summary>
	private void setSaleIconEnabledFlag() {
		// UI表示フラグ更新
		if(saleIcon) {
			if(mIsInSalePeriod && !mIsHover) {
				saleIcon.renderer.enabled = true;
			}
			else {
				saleIcon.renderer.enabled = false;
			}
		}
	}

	private void setSaleIconAlpha(float alpha)
	{
		if(saleIcon) {
			Color col = saleIcon.Color;
			col.a = alpha;
			saleIcon.Color = col;
		}
	}
	
	/// <summary>
	/// Alpha cycle in 60 fps frames: 1 up to frame 36, falling to 0 by 48, rising back to 1 by 60,
	/// then restarting.
	/// </summary>
	private float calcBringRate()
	{
		float work = 1.0f;
		float one = 1.0f / eraseTime_;
		if(bringTimer_ > displayTime_ + eraseTime_) {
			work = one * (bringTimer_ - (displayTime_ + eraseTime_));
		}else if(bringTimer_ > displayTime_){
			work = 1.0f - (one * (bringTimer_ - displayTime_));
		}
		// The timer advances by elapsed time scaled to 60 fps frames and wraps to 0 once it
		// reaches 60. For example, at 54 frames the alpha above is (54 - 48) / 12 = 0.5.
		bringTimer_ = (bringTimer_ < displayTime_ + eraseTime_ + eraseTime_) ? (bringTimer_ + 60.0f * Time.deltaTime) : 0.0f;
		return work;
	}
}
