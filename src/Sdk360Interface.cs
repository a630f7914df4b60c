/*
 * Bridges the game to an Android account and payment SDK by calling named Java methods on the
 * current Unity activity. Init must run first: it fetches the activity that every other call uses,
 * then starts login at once. Login continues through onGotAuthorizationCode, which trades the code
 * with the game server and hands the token back to Java, and ends in onGotUserInfo, which records
 * the platform ID and loads the checkserver scene. Pay first asks the server for an order ID, then
 * passes a semicolon-joined argument string to the Java side.
 */
using UnityEngine;
using System.Collections;

public class Sdk360Interface : SdkInterface
{
    /// <summary>
    /// Null until Init runs, so any call below made earlier throws a NullReferenceException.
    /// </summary>
    public AndroidJavaObject activity;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        gameObject.name = "Sdk360Interface";
    }

    private void Start()
    {
    }

    public override void Init()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        Login();
    }

    public override void Login()
    {
        activity.Call("unityDoSdkLogin", Configs.pubWebServerHost_g);
    }

    public override void Logout()
    {
        activity.Call("unityDoSdkQuit");
    }

    public override void FixedPay(string args)
    {
        activity.Call("unityDoSdkFixedPay", args);
    }

    public override void Pay()
    {
        // Runs inside the reliable RPC queue; the server gets the platform ID and 0, and a reply
        // holding isOrderIdRepeat stops the payment after logging.
        ServiceLocator<RpcQueue>.Instance.reliable((sender) => {
            WebApiClient webApi = sender as WebApiClient;
            webApi.Sdk360CreateOrderID(AndroidPlatformManager.Instance.PlatformID, 0, (result) => {
                Hashtable data = result as Hashtable;
                if (data.Contains("isOrderIdRepeat"))
                {
                    Debug.LogError("訂單ID重複!! isOrderIdRepeat=" + data["isOrderIdRepeat"]);
                    return;
                }
                UserStatus userStatus = Singleton<UserStatus>.Instance;
                string orderId = data["orderID"].ToString();
                string userId = userStatus.Entry.PlayerId;
                string userName = userStatus.Entry.userName_;
                string extInfo = userStatus.getLevelValue().ToString();
                // Four fields joined by semicolons, for example order A1, player 77, name bob and
                // level 12 give A1;77;bob;12.
                string args = string.Format("{0};{1};{2};{3}", orderId, userId, userName, extInfo);
                Debug.Log("AndroidPlatformManager.Instance.Pay: args=" + args);
                Pay(args);
            });
        });
    }

    /// <summary>
    /// A new overload taking one string; it does not override the base Pay(string[]).
    /// </summary>
    public void Pay(string args)
    {
        activity.Call("unityDoSdkPay", args);
    }

    public override void RealNameRegister()
    {
        activity.Call("unityDoSdkRealNameRegister");
    }

    public override void AntiAddiction()
    {
        activity.Call("unityDoSdkAntiAddictionQuery");
    }

    public override void SwitchAccount()
    {
        activity.Call("unityDoSdkSwitchAccount");
    }

    public override void Quit()
    {
        activity.Call("unityDoSdkQuit");
    }

    public override void onDebugGUI()
    {
        if (!debugMode)
        {
            return;
        }

        if (GUILayout.Button("Login\n\n\n\n"))
        {
            Login();
        }

        if (GUILayout.Button("Logout\n\n\n\n"))
        {
            Logout();
        }

        if (GUILayout.Button("FixedPay\n\n\n\n"))
        {
            FixedPay("test FixedPay");
        }

        if (GUILayout.Button("Pay\n\n\n\n"))
        {
            string orderId = "0";
            string userId = "1";
            string userName = "2";

            // Sends the fixed three-field test string 0;1;2 straight to the Java side, skipping
            // the server order request.
            string args = string.Format("{0};{1};{2}", orderId, userId, userName);
            Debug.Log("args=" + args);
            Pay(args);
        }


        if (GUILayout.Button("RealNameRegister\n\n\n\n"))
        {
            RealNameRegister();
        }

        if (GUILayout.Button("AntiAddiction\n\n\n\n"))
        {
            AntiAddiction();
        }

        if (GUILayout.Button("SwitchAccount\n\n\n\n"))
        {
            SwitchAccount();
        }

        if (GUILayout.Button("Quit\n\n\n\n"))
        {
            Quit();
        }
    }

    public void SetTokenInfoAndUserInfo(string jsonString)
    {
        activity.Call("unitySetTokenInfoAndUserInfo", jsonString);
    }

    // 授权码获取成功时被调用
    public void onGotAuthorizationCode(string authorizationCode)
    {
        Debug.Log("Sdk360Interface: authorization code received");
        ServiceLocator<RpcQueue>.Instance.reliable((sender) => {
            WebApiClient webApi = sender as WebApiClient;
            // The server's reply is re-encoded as JSON and handed to the Java side through
            // SetTokenInfoAndUserInfo.
            webApi.Sdk360UserAuthorize(authorizationCode, (result) => {
                string jsonString = MiniJSON.JsonEncode(result);
                Debug.Log("Sdk360Interface: token info received");
                SetTokenInfoAndUserInfo(jsonString);
            });
        });
    }

    // 用户信息获取成功时被调用
    public void onGotUserInfo(string qihooUserID)
    {
        AndroidPlatformManager.Instance.PlatformID = qihooUserID;
        // The login ID is the platform ID with @360 appended, so user 12345 becomes 12345@360.
        AndroidPlatformManager.Instance.LoginId = qihooUserID + "@360";
        Application.LoadLevel("checkserver");
    }
}
