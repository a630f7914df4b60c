/*
 * Drives login, logout and payment through the DlBillingAndroid wrapper, passing this object's
 * callback method names as strings. Awake registers the object name and game settings, and Start
 * begins login at once. A login message is split into member ID, user name, nickname and token,
 * then checked with the game server before the platform ID is stored and the checkserver scene
 * loaded. Outcomes are kept in public success flags and message strings.
 */
using UnityEngine;
using System.Collections;

public class SdkDJInterface : SdkInterface
{
    /// <summary>
    /// Set only by Init and used only by PaySingle, which throws if Init has not run.
    /// </summary>
    AndroidJavaObject activity;

    string gameId = "YOUR_GAME_ID";    // 游戏在当乐的ID
    string gameVersion = "2652";    // 游戏版本
    string gameType = "1";  // 游戏分类：1.休闲 2.竞技 3.益智 4.角色 5.策略
    string gameKey = "YOUR_GAME_KEY";    // 当乐游戏数据通信密钥

    private float m_Timer;

    public bool LoginSuccess = false;
    public bool LogoutSuccess = false;
    public bool PaySuccess = false;

    private bool m_IsReady = true;

    public bool EnableDebugInfo = true;
    public bool EnableTestUI = true;

    public string LoginMessage = string.Empty;
    public string MemberID = string.Empty;
    public string UserName = string.Empty;
    public string Nickname = string.Empty;
    public string Token = string.Empty;

    public string LogoutMessage = string.Empty;

    public string PayMessage = string.Empty;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // The first argument matches the object name set below, and later calls pass this class's
        // callback method names as strings, so renaming the object or those methods must be
        // matched on both sides.
        DlBillingAndroid.Instance.InitDownjoy(
            "SdkDJInterface",
            gameId, gameVersion,
            gameType, gameKey
        );
        gameObject.name = "SdkDJInterface";
    }

    private void Start()
    {
        this.Login();
    }

    public override void Init()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");

    }

    public override void Login()
    {
        DoLogin();
    }

    public override void Logout()
    {
        DoLogout();
    }

    public override void Pay()
    {
        Debug.Log("payyyyyyyyyyyyyyyyyyyyyyyyyyyyyyyyyyyyyy");
        // Always requests the fixed amount 100, which float ToString turns into the text 100.
        OpenDownJoyPay(Money: 100, ProductInfo: "大判", CPInfo: "2652");
    }// end void

    public override void PaySingle(string[] args)
    {
        activity.Call("doPaySingle", args);
    }

    public override void onDebugGUI()
    {
    }

    // 登录
    public void DoLogin()
    {
        ResetLogin();

        Debug.Log("doLogin call begin");
        DlBillingAndroid.Instance.doLogin("OnLoginSuccess", "OnLoginFail", "OnLoginSystemFail");
        Debug.Log("doLogin call end");
    }

    // 注销登录
    public void DoLogout()
    {
        ResetLogin();
        DlBillingAndroid.Instance.doLogout("OnLogoutSuccess", "OnLogoutFail", "OnLogoutSystemFail");
    }

    // 支付
    public void OpenDownJoyPay(float Money, string ProductInfo,string CPInfo)
    {
        // Cleared first so the flag turns true only once OnPaySuccess fires for this dialog.
        PaySuccess = false;
        DlBillingAndroid.Instance.doPaymentDialogMin(
            "OnPaySuccess", "OnPayFail", "OnPaySystemFail",
            Money.ToString(),
            ProductInfo,
            CPInfo);
    }

    // 登录成功回调
    private void OnLoginSuccess(string arg)
    {
        // Set before parsing and server validation, so it can read true while the server check is
        // still pending.
        LoginSuccess = true;

        Debug.Log("OnLoginSuccess call enter");

        LoginMessage = arg;
        Debug.Log("LoginSuccess");
        DlBillingAndroid.Instance.Log("LoginSuccess");
        // Exactly four pipe-separated fields are needed, e.g. 1001|bob|Bob|tok gives member 1001,
        // user bob, nickname Bob and token tok; any other count clears LoginSuccess and stops.
        string[] _arrMessage = arg.Split('|');
        if (_arrMessage.Length == 4)
        {
            MemberID = _arrMessage[0];
            UserName = _arrMessage[1];
            Nickname = _arrMessage[2];
            Token = _arrMessage[3];
        }
        else
        {
            LoginSuccess = false;

            Debug.LogError("OnLoginSuccess parse login message error, fields = "
                + _arrMessage.Length);
            return;
        }

        DlBillingAndroid.Instance.showFloatingButtonForU3d();

        ServiceLocator<RpcQueue>.Instance.reliable((sender) => {
            WebApiClient webApi = sender as WebApiClient;
            // MemberID and Token are read from the fields when the queued request runs, and
            // onGotUserInfo reads MemberID again when the reply arrives, so a ResetLogin in
            // between changes what is used.
            webApi.SdkDJMidcheck(MemberID, Token, (result) => {
                Hashtable data = result as Hashtable;
                string jsonString = MiniJSON.JsonEncode(result);
                Debug.Log(jsonString);
                // Login counts only when the reply is a table whose valid entry is the boolean
                // true; a missing entry, a string or a null reply all fail.
                if (data == null || !(data["valid"] is bool && (bool)data["valid"]))
                {
                    LoginSuccess = false;
                    return;
                }
                onGotUserInfo(MemberID);
            });
        });
    }

    public void onGotUserInfo(string MemberID)
    {
        AndroidPlatformManager.Instance.PlatformID = MemberID;
        // Login IDs carry the @dj suffix, so member 1001 becomes 1001@dj.
        AndroidPlatformManager.Instance.LoginId = MemberID + "@dj";
        Application.LoadLevel("checkserver");
    }

    // 登录失败回调
    private void OnLoginFail(string arg)
    {
        LoginSuccess = false;

        LoginMessage = arg;
        Debug.Log("LoginFail, msg = " + arg);
    }

    // 登录系统失败回调
    private void OnLoginSystemFail(string arg)
    {
        LoginSuccess = false;

        LoginMessage = arg;
        Debug.Log("OnLoginSystemFail, msg = " + arg);
    }

    private void OnLogoutSuccess(string arg)
    {
        Debug.Log("OnLogoutSuccess, msg = " + arg);

        LogoutSuccess = true;

        LogoutMessage = arg;
    }

    private void OnLogoutFail(string arg)
    {
        Debug.Log("OnLogoutFail, msg = " + arg);
        LogoutSuccess = false;
        LogoutMessage = arg;
    }

    private void OnLogoutSystemFail(string arg)
    {
        Debug.Log("OnLogoutSystemFail, msg = " + arg);
        LogoutSuccess = false;
        LogoutMessage = arg;
    }

    // 支付成功
    private void OnPaySuccess(string arg)
    {
        Debug.Log("OnPaySuccess, msg = " + arg);
        PaySuccess = true;

        PayMessage = arg;
    }

    private void OnPayFail(string arg)
    {
        Debug.Log("OnPayFail, msg = " + arg);

        PaySuccess = false;

        PayMessage = arg;
    }

    private void OnPaySystemFail(string arg)
    {
        Debug.Log("OnPaySystemFail, msg = " + arg);
        PaySuccess = false;

        PayMessage = arg;
    }

    private void Update()
    {
        // While not ready, waits until more than 3 seconds of frame time pass, then becomes ready
        // and restarts the timer at zero.
        if (!m_IsReady)
        {
            m_Timer += Time.deltaTime;

            if (m_Timer > 3)
            {
                m_IsReady = true;
                m_Timer = 0;
            }
        }
    }

    /// <summary>
    /// Clears the login flag and every parsed field, leaving logout and pay state untouched.
    /// </summary>
    private void ResetLogin()
    {
        LoginSuccess = false;
        LoginMessage = string.Empty;
        MemberID = string.Empty;
        UserName = string.Empty;
        Nickname = string.Empty;
        Token = string.Empty;
    }
}
