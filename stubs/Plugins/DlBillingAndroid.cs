// Stand-in for the Downjoy SDK's Unity bridge: it answers by SendMessage to the object named in
// InitDownjoy, as the SDK does. A payment always answers unpaid, and a login fails unless a test's
// own call (setAccount) has given it an account.
using UnityEngine;

public class DlBillingAndroid
{
	private static DlBillingAndroid instance_;
	private string target_;
	private string account_;

	public static DlBillingAndroid Instance {
		get {
			if (instance_ == null) instance_ = new DlBillingAndroid();
			return instance_;
		}
	}

	public void InitDownjoy(string gameObjectName, string gameId, string gameVersion, string gameType, string gameKey)
	{
		target_ = gameObjectName;
	}

	/// <summary>Stand-in only: the account logins answer with until a logout.</summary>
	public void setAccount(string memberId, string userName, string nickname, string token)
	{
		account_ = memberId + "|" + userName + "|" + nickname + "|" + token;
	}

	public void doLogin(string sucMethod, string failMethod, string sysFailMethod)
	{
		if (account_ == null) answer(failMethod, "not logged in");
		else answer(sucMethod, account_);
	}

	public void doLogout(string sucMethod, string failMethod, string sysFailMethod)
	{
		account_ = null;
		answer(sucMethod, "logged out");
	}

	public void doPaymentDialogMin(string sucMethod, string failMethod, string sysFailMethod, string money, string productInfo, string cpInfo)
	{
		answer(failMethod, "unpaid");
	}

	public void Log(string message) { Debug.Log(message); }

	public void showFloatingButtonForU3d() { }

	private void answer(string method, string arg)
	{
		GameObject.Find(target_).SendMessage(method, arg);
	}
}
