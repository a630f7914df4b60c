/// <summary>
/// Keeps a map id and response table in static fields, set by setup and cleared by finish;
/// calcReward points the instance reward table at that response, and createRewardMenu builds a
/// RewardMenu from a looked-up message and the table. Call setup before calcReward, or the reward
/// table stays null.
/// </summary>
internal class PoliticErrantryRewardMenu
{
	private static RewardMenu.Callback bcb;
	public static int mapId_ = 0;
	private System.Collections.Hashtable rewardHash_;
	private System.Collections.Hashtable toInboxHash_;
	public static System.Collections.Hashtable response_;
	public static void setup(int mapId, System.Collections.Hashtable response)
	{
		mapId_ = mapId;
		response_ = response;
	}

	public static void finish()
	{
		mapId_ = 0;
		response_ = null;
	}

	public void calcReward()
	{
		if (response_ == null)
		{
			return;
		}

		// Refers to the same Hashtable as response_, so finish does not clear it.
		this.rewardHash_ = response_;
		if (this.rewardHash_ == null)
		{
			this.rewardHash_ = new System.Collections.Hashtable();
		}

		// No inbox table is built; RewardMenu.create receives null for it.
		this.toInboxHash_ = null;
	}

	public UnityEngine.GameObject createRewardMenu(string messageId)
	{
		string message = Singleton<PoliticMessageTableAccessor>.Instance.getMessage(messageId);
		RewardMenu.Callback callback = new RewardMenu.Callback(() => 
		{
			});
		UnityEngine.GameObject gameObject = RewardMenu.create(message, this.rewardHash_, this.toInboxHash_, callback);
		if (null == gameObject)
		{
			return null;
		}
		gameObject.transform.localPosition = new UnityEngine.Vector3(19900f, 19970f, 20200f);
		return gameObject;
	}
	~PoliticErrantryRewardMenu()
	{
	}
}
