/*
 * Connects the game to an account and payment SDK and to in-game web pages. A singleton is found
 * or created on first access and kept across scenes. On Start it creates the SDK component that
 * the Login, Pay and other calls pass their work to; those calls do nothing while that component
 * is missing or destroyed. getCog fills the container and login ids later, from a server reply,
 * and the page-opening methods read LoginId, so a page opened before that reply sends an empty id.
 */
using System.Collections;
using UnityEngine; 
public class AndroidPlatformManager : MonoBehaviour { 

    private static AndroidPlatformManager _Instance;
    public static AndroidPlatformManager Instance
    {
	    get
	    {
		    // Looks for a manager already in the scene first, and creates a new object with this
		    // component only when none is found.
		    if(_Instance == null)
		    {
			    _Instance = (AndroidPlatformManager)GameObject.FindObjectOfType(typeof(AndroidPlatformManager));
		    }
		    if(_Instance == null)
		    {
			    GameObject singleton = new GameObject("AndroidPlatformManager");
			    _Instance = singleton.AddComponent<AndroidPlatformManager>();
		    }
		    return _Instance;
	    }
    }

	public string platformid;
	public string PlatformID
	{
		get
		{
			return platformid ;
		}
		set
		{
			platformid = value;
		}
	}
	private string cogid = string.Empty;
	
	private string loginid;
	public string LoginId
	{
		get
		{
			return loginid ;
		}
		set{
			loginid = value;
		}
	}
	public string CogID {
		get { return cogid; }
	}

    // 获取cogId
    public void getCog()
    {
        // 向服务器请求cog
        ServiceLocator<RpcQueue>.Instance.reliable(delegate(object sender)
        {
            // The queued call hands over the client as sender; the reply handler runs later, so
            // cogid and loginid stay unset until it does.
            WebApiClient client = (WebApiClient)sender;
            client.getCogID(delegate(object result)
            {
                Hashtable table = (Hashtable)result;
                if (table.ContainsKey("containerId"))
                {
                    cogid = (string)table["containerId"];
                    loginid = cogid.Replace("@cog", string.Empty);
                }
            });
        });
    }
   
    // 访问与账户相关html
    public string oniMobileLoginApi
    {
        get
        {
            return "oniMobileLoginPlatfrom";
        }
    }
	public string oniMobilePayApi
	{
		get
		{
			return string.Empty;
		}
	}
	
	System.Collections.IEnumerator OpenPublicUrl(string php,string param) 	
	{
        // Looking the object and component up by name before creating them lets every page open
        // share one mediator object.
        GameObject obj = GameObject.Find("__HTMLToppageMediatorObject__");
        if (obj == null) obj = new GameObject("__HTMLToppageMediatorObject__");
        HTMLToppageMediator com = obj.GetComponent<HTMLToppageMediator>();
        if (com == null) com = obj.AddComponent<HTMLToppageMediator>();
        com.request("create,1");
        // The open request follows the create request after half a second of scaled game time, so
        // the coroutine does not resume while Time.timeScale is zero.
        yield return new WaitForSeconds(.5f);
        com.onOpenPublicUrl(php, param);
		
	}

    public void onOpenLogin()
    {
        // While LoginId is still null, string concatenation gives "?loginId=" with no value.
        StartCoroutine(OpenPublicUrl(oniMobileLoginApi, "?loginId=" + LoginId ));
       
    }
	
    public void onOpenPay()
    {
        Pay();
    }

    public void onNewPlayerReward()
    {
        string newPlayerRewardurl = "http://" + Configs.pubWebServerHost_g + "/server/newplayer_reward.php?username=" + LoginId + "&machine_info="
         + SystemInfo.operatingSystem + "&phone_mac=" + SystemInfo.deviceUniqueIdentifier;
        // Spaces are stripped because operating system strings contain them, for example "Android
        // OS 9" becomes "AndroidOS9", which keeps the query free of spaces.
        newPlayerRewardurl = newPlayerRewardurl.Replace(" ", string.Empty);

        Debug.Log("onNewPlayerReward: url=" + newPlayerRewardurl);
        string newPlayerRewardPara = "?username=" + LoginId + "&machine_info="
         + SystemInfo.operatingSystem + "&phone_mac=" + SystemInfo.deviceUniqueIdentifier;
        newPlayerRewardPara = newPlayerRewardPara.Replace(" ", string.Empty);

        // The page is opened by name with the parameter string; the full URL built above goes to
        // the log.
        StartCoroutine(OpenPublicUrl("newplayer_reward", newPlayerRewardPara));
    }



	string GetMobileUID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
	
	string GetMobileIMEI()
	{
	    AndroidJavaObject jo = new AndroidJavaObject("android.telephony.TelephonyManager");  
	    string imei = jo.Call<string>("getDeviceId");

        if (imei == null)
        {
            return string.Empty;
        }

        return imei;
	}
	
	AndroidJavaObject mWiFiManager ;
	
	 string GetWiFiAddress()
    {
        // The Wi-Fi service object is fetched from the current activity once and then cached in
        // mWiFiManager for later calls.
        if (mWiFiManager == null)
        {
            using (AndroidJavaObject curActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"))
            {
                mWiFiManager = curActivity.Call<AndroidJavaObject>("getSystemService", "wifi");
            }
        }
        AndroidJavaObject wifiInfo = mWiFiManager.Call<AndroidJavaObject>("getConnectionInfo");//地址
        return wifiInfo.Call<string>("getMacAddress");//地址
    }

    private SdkInterface m_sdkInterface = null;

    void Start()
    {
        // Keeps the manager and its ids alive across scene loads.
        DontDestroyOnLoad(gameObject);
        Init();
    }

    public void Init()
    {
        GameObject go = new GameObject();
        // The SDK component sits on its own new GameObject, so calling Init again creates another
        // object and replaces the reference.
        m_sdkInterface = go.AddComponent<SdkUCInterface>();
        // Unity's overloaded bool check makes each forwarding method below do nothing while the
        // component is null or destroyed.
        if (m_sdkInterface)
        {
            m_sdkInterface.Init();
        }
    }

    public void Login()
    {
        if (m_sdkInterface)
        {
            m_sdkInterface.Login();
        }
    }

    public void Logout()
    {
        if (m_sdkInterface)
        {
            m_sdkInterface.Logout();
        }
    }

    public void FixedPay(string args)
    {
        if (m_sdkInterface)
        {
            m_sdkInterface.FixedPay(args);
        }
    }

    public void Pay()
    {
        if (m_sdkInterface)
        {
            m_sdkInterface.Pay();
        }
    }

    public void Pay(string[] args)
    {
        if (m_sdkInterface)
        {
            m_sdkInterface.Pay(args);
        }
    }

    public void PaySingle(string[] args)
    {
        if (m_sdkInterface)
        {
            m_sdkInterface.PaySingle(args);
        }
    }

    public void RealNameRegister()
    {
        if (m_sdkInterface)
        {
            m_sdkInterface.RealNameRegister();
        }
    }

    public void AntiAddiction()
    {
        if (m_sdkInterface)
        {
            m_sdkInterface.AntiAddiction();
        }
    }

    public void SwitchAccount()
    {
        if (m_sdkInterface)
        {
            m_sdkInterface.SwitchAccount();
        }
    }

    public void Quit()
    {
        if (m_sdkInterface)
        {
            m_sdkInterface.Quit();
        }
    } 
 
}
