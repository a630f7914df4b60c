/*
 * Fetches the booster pack sale period from the server and tells subscribed UI whether a sale is
 * running. Each response sets the open and end times. updateSaleInfo then derives the current
 * state and schedules a coroutine that queries the server again when the sale opens or ends.
 * notifyUIRefresh passes the state and end time to every registered callback. A subscriber that
 * registers after the first response receives the current state immediately.
 */
using UnityEngine;
using System.Collections;

public class PoliticBoosterSaleManager : MonoBehaviour
{
	private bool mIsSalePeriod = false;
	private bool mHasCalledServer = false;
	private bool mIsInit = false;
	private System.Action<bool, long> boosterSaleCallback;

	private long mSaleOpenTime =-1;
	private long mSaleEndTime = -1;

	public bool isInSalePeriod()
	{
		return mIsSalePeriod;
	}

	public long getSaleOpenTime()
	{
		return mSaleOpenTime;
	}

	public long getSaleEndTime()
	{
		return mSaleEndTime;
	}

	public void setUp()
	{
		// サーバー通信
		getSalePeriodFromServer();
	}

	public void registerUICallback(System.Action<bool, long> callback)
	{
		boosterSaleCallback += callback;
		if(mIsInit) {
			callback(mIsSalePeriod, mSaleEndTime);
		}
	}
	
	public void unregisterUICallback(System.Action<bool, long> callback)
	{
		boosterSaleCallback -= callback;
	}

	private void getSalePeriodFromServer() {
		// Guards against overlapping requests; the flag is cleared once the response arrives or no
		// request can be sent.
		if (mHasCalledServer)
		{
			return;
		}
		mHasCalledServer = true;
		// Clearing before the request makes the sale read as inactive until a response arrives.
		cleanSaleInfo();
		ServiceLocator<RpcQueue>.Instance.reliable((System.Object sender) => {
			// Send情報が未設定の場合は、Acceptを破棄
			WebApiClient client = (WebApiClient)sender;
			if (client == null) {
				Debug.LogWarning("WebApiClient is null is getBoosterPackSalePeriodFromServer, we won't call onGetBoosterPackSalePeriodCompleted");
				mHasCalledServer = false;
				return;
			}
			client.getBoosterPackRawSalePeriod(onGetSalePeriodCompleted);
		});
	}

	/// <summary>
	/// Times arrive as doubles and are truncated to long. If the result is null or lacks either
	/// key, the period is cleared and the UI hears there is no sale, with an end time of -1.
	/// </summary>
	private void onGetSalePeriodCompleted(object result) {
		mIsInit = true;
		mHasCalledServer = false;

		Hashtable hashValue = (Hashtable)result;
		if(hashValue != null && hashValue.ContainsKey("openTime") && hashValue.ContainsKey("endTime")) {
			mSaleOpenTime = (long)((double)hashValue["openTime"]);
			mSaleEndTime = (long)((double)hashValue["endTime"]);
		}
		else {
			// 期間データ取れなかったら期間フラグ初期化
			cleanSaleInfo();
		}

		updateSaleInfo();

		// UIアクセス
		notifyUIRefresh();
	}

	private void updateSaleInfo()
	{
		// Stopping earlier countdowns keeps only the re-check scheduled below.
		StopAllCoroutines ();

		// Cleared times of -1 fail this test, so no re-check is scheduled. For example, open 1000,
		// end 4600 and now 2000 turn the sale on and re-check the server 2600 seconds later.
		if(mSaleOpenTime > 0 && mSaleEndTime > 0)
		{		
			long nowTime = ServiceLocator<ClockTimer>.Instance.Sec;
			long secondsUntilOpen = mSaleOpenTime - nowTime;
			long secondsUntilEnd = mSaleEndTime - nowTime;

			if(nowTime >= mSaleOpenTime && nowTime < mSaleEndTime)
			{
				// セール中のコールバックをセット
				mIsSalePeriod = true;
				StartCoroutine(countDownToCheckServerSale(secondsUntilEnd));
			}
			else if(mSaleOpenTime > nowTime)
			{
				// セール前
				cleanSaleInfo();
				StartCoroutine(countDownToCheckServerSale(secondsUntilOpen));
			}
			else if(mSaleEndTime < nowTime)
			{
				//セール終わった
				cleanSaleInfo();
			}
		}
	}

	private void cleanSaleInfo()
	{
		mSaleOpenTime = -1;
		mSaleEndTime = -1;
		mIsSalePeriod = false;
	}

	private void notifyUIRefresh()
	{	
		if(boosterSaleCallback != null) {
			boosterSaleCallback(mIsSalePeriod, mSaleEndTime);
		}
	}
	
	/// <summary>
	/// Waits the given number of seconds, then queries the server again. The response recomputes
	/// the state and notifies the UI.
	/// </summary>
	private IEnumerator countDownToCheckServerSale(double checkServerTime)
	{
		yield return new WaitForSeconds((float)(checkServerTime));
		getSalePeriodFromServer();
	}
}
