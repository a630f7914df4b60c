/*
 * Bridges Unity and the HTML top page run by JavaScript in the hosting page. After register stores
 * a page type, the next Update starts that page through the startToppage function. The page then
 * calls back into the public string methods, most of which split their argument on commas. request
 * answers with one JSON message of device, server, screen and login data. The button handlers play
 * sounds, switch pages through jumpHTML, start logins or quit. executing_ blocks repeated close,
 * portal-login and id-link calls until a focus change, a finished request, a dialog cancel or
 * HTMLToppage.ResetExecuting clears it.
 */
using UnityEngine;
using System.Collections;

public class HTMLToppageMediator : HTMLToppageMediatorBase
{
    /// <summary>
    /// Receives the page's close result from closeChildFrame, and a
    /// "&lt;bool&gt;,postCreate,&lt;type&gt;" string at the end of request. OnDestroy clears it.
    /// </summary>
    public HTMLToppage.Callback callback;
    /// <summary>
    /// Pending page type set by register. Update consumes it and resets it to None, so each
    /// register leads to one start call.
    /// </summary>
    private HTMLToppage.Type type = HTMLToppage.Type.None;
    /// <summary>
    /// Mirrors the page's checkbox (see CheckBox) and prefixes the strings that request and
    /// setError pass to callback.
    /// </summary>
    private bool isNextBootDisable;
    private bool bError;
    private int pageCount;
    /// <summary>
    /// Page type currently shown. Update sets it from the pending type, and each request overwrites
    /// it with the type number it carries. HTMLToppage.getHtmlType reads it.
    /// </summary>
    public int currentType = (int)HTMLToppage.Type.None;
    private int dataType = (int)HTMLToppage.Type.None;
    /// <summary>
    /// Master-data time stamp received by onTimeStamp; only updateTimeStamp persists it.
    /// </summary>
    private string timeStamp_ = "000000000000";

    public AudioClip click_tenka_click_;
    public AudioClip click_k_idou_;
    public AudioClip click_yesno_window_;
    /// <summary>
    /// Re-entry guard for CloseFrame, onLoginPortal and onIdLink. It is public so
    /// HTMLToppage.ResetExecuting can clear it.
    /// </summary>
    public bool executing_ = false;
    /// <summary>
    /// Wifi system service, fetched on the first GetWiFiAddress call and reused afterwards.
    /// </summary>
    private AndroidJavaObject mWiFiManager = null;
    /// <summary>
    /// Set true by the guest-style login entry points and false by onLogin4Cog.
    /// </summary>
    public bool isGuestLogin = false;
	
	void Awake()
	{
		executing_ = false;																	// XperiにてonBackKeyが発生しアプリ終了するJavaScript対策
	}

	void Update() {

        // Page names in the same order as HTMLToppage.Type, so a type value indexes its name
        // directly: Login (1) gives "login" and Present (15) gives "present".
        string[] kindsOfUrl = { "top", "login", "login2", "playwithgameid", "kounyuu", "info", "termsofuse", "pleasereboot", "onitomo",
			"idlink", "caution", "innerInfo", "idlink2", "idlink3", "innerInfo2", "present" };

        // The type is cleared right after start, so later frames do nothing until register is
        // called again.
        if (type != HTMLToppage.Type.None) {
            currentType = (int)type;
			start( kindsOfUrl[(int)type] );
            type = HTMLToppage.Type.None;
       }
	}
 
	void OnDestroy() {
		click_tenka_click_ = null;
		click_k_idou_ = null;
		click_yesno_window_ = null;
		callback = null;
	}

	/// <summary>
	/// Loads each of the three clips owned by this object only if it is still null. onRequestSE
	/// plays these clips for se279, se068 and se020.
	/// </summary>
	public void SettingSE() {
		if( null== click_tenka_click_) click_tenka_click_ = Resources.Load( "tenka_click", typeof(AudioClip) ) as AudioClip;
		if( null== click_k_idou_) click_k_idou_=Resources.Load( "k_idou", typeof(AudioClip) ) as AudioClip;
		if( null== click_yesno_window_ ) click_yesno_window_=Resources.Load( "yesno_window", typeof(AudioClip) ) as AudioClip;
	}

    /// <summary>
    /// Runs on both gaining and losing focus, and the argument is not checked, so any focus change
    /// releases the guard.
    /// </summary>
    public void OnApplicationFocus(bool focus)
	{
		executing_ = false;																	// XperiにてonBackKeyが発生しアプリ終了するJavaScript対策
	}

    public void register(HTMLToppage.Type type, HTMLToppage.Callback callback) {
        this.callback = callback;
        this.type = type;
    }

    /// <summary>
    /// Asks the page to navigate by sending {"func":"jumpHTML","url":url} through send.
    /// </summary>
    public void jumpHTML(string url) {
        Hashtable result = new Hashtable();
        result["func"] = "jumpHTML";
        result["url"] = url;

        send(result, "jumpHTML");
    }

	/// <summary>
	/// Calls the page's startToppage JavaScript function with the page name chosen in Update.
	/// </summary>
	public void start(string flag) {
		Application.ExternalCall("startToppage", new System.Object[]{flag});
    }

    /// <summary>
    /// Serialises the table with MiniJSON and hands the JSON text to the page's reseiveMessage
    /// function.
    /// </summary>
    private void send(object result, string callbackFuncName)
    {

        Hashtable hash = result as Hashtable;
        string str_result = MiniJSON.JsonEncode(hash);
		Application.ExternalCall("reseiveMessage", new System.Object[]{str_result});
    }

    /// <summary>
    /// Answers the page's data request. The first comma field is echoed back as func, and the
    /// second is parsed as the type number; for example, 4 selects InAppPurchase.
    /// </summary>
    public void request(string str) {
        Debug.Log(".................................................................."+str);
        string[] strSp = str.Split(',');
        string func = strSp[0];
        dataType = int.Parse(strSp[1]);
        currentType = dataType;
        Hashtable result = new Hashtable();

        Hashtable dataHash;
        // Login2 falls through to Login, so both get the login table. Types without a case start
        // from an empty table.
        switch(dataType) {
            case (int)HTMLToppage.Type.Login2:
                
            case (int)HTMLToppage.Type.Login:
                dataHash = createLoginHash();
                break;
            case (int)HTMLToppage.Type.InAppPurchase:
                dataHash = createInAppPurchaseHash();
                break;
            case (int)HTMLToppage.Type.Info:
            case (int)HTMLToppage.Type.TermsOfUse:
            case (int)HTMLToppage.Type.InnerInfo:
                dataHash = createInfoHash();
                break;
            default:
                dataHash = new Hashtable() ;
                break;
        }
	Debug.Log("AndroidPlatformManager.Instance.LoginId" + AndroidPlatformManager.Instance.LoginId);
        // These keys are added with Add, so no builder above may already contain any of them, or
        // Hashtable.Add throws.
        dataHash.Add("imei", AndroidPlatformManager.Instance.LoginId);
        dataHash.Add("loginurlmobile", Configs.pubLoginMobileUrl);
        dataHash.Add("loginurl", Configs.pubLoginUrl);
        dataHash.Add("loginip",Configs.pubWebServerHost_g);
        dataHash.Add("os", "android");
        dataHash.Add("server", "1");
        dataHash.Add("ip", GetIpAddress());
        dataHash.Add("os_version", SystemInfo.operatingSystem);
        dataHash.Add("device_name", SystemInfo.deviceModel);
        // log_time is the clock's seconds added to the Unix epoch shifted forward 8 hours, that
        // is, UTC+8 wall time formatted as yyyyMMddHHmmss. For example, Sec 3600 gives epoch plus
        // 9 hours.
        var _clockTimer = ServiceLocator<ClockTimer>.Instance;
        var _utc8_epoch = new System.DateTime(1970,1,1,0,0,0,0);
        _utc8_epoch = _utc8_epoch.AddHours(8);
        var _logtime = _utc8_epoch.AddSeconds(_clockTimer.Sec);
        string _log_times = _logtime.ToString("yyyyMMddHHmmss");
        dataHash.Add("log_time", _log_times);
        result["data"] = dataHash;
        result["func"] = func;
        result["type"] = dataType;
        // Reads the value last saved by updateTimeStamp, or twelve zeros when none was saved.
        result["time_stamp"] = AccountPrefs.GetString("TimeStamp", "000000000000");
        // width always gets the larger screen side: a 1080x1920 portrait screen is reported as
        // width 1920, height 1080.
        if (Screen.width >= Screen.height) {
            result["width"] = Screen.width;
            result["height"] = Screen.height;
        } else {
            result["width"] = Screen.height;
            result["height"] = Screen.width;
        }
	result["is_login"] = (LoginGamePortal.IsLogin()? 1 : 0);
	result["portal_num"] = LoginGamePortal.getPortalNum();
	result["account_name"] = LoginGamePortal.getNickName();

        // The reply is sent before the callback runs, and executing_ is cleared only after both.
        send(result, func);
        if (callback != null) {
            // The bool formats as True or False, so the callback gets, for example,
            // "False,postCreate,4".
            callback(isNextBootDisable + ",postCreate," + dataType);
        }
        executing_ = false;														// XperiにてonBackKeyが発生しアプリ終了するJavaScript対策
    }

	/// <summary>
	/// Looks up the host's own addresses and examines only the first one returned; with no
	/// addresses the result is empty.
	/// </summary>
	private string GetIpAddress() 
	{
		string ipAddress = string.Empty;
		var addresses = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
		foreach(System.Net.IPAddress ip in addresses) {
			var ip_address = ip.ToString();
			if (ip_address != string.Empty) {
				ipAddress = ip_address;
			}
			break;
		}
		return ipAddress;
	}

	private string GetMobileUID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>
	/// Returns an empty string instead of null when getDeviceId yields null.
	/// </summary>
	private string GetMobileIMEI()
	{
		AndroidJavaObject objtelephoneManager = new AndroidJavaObject("android.telephony.TelephonyManager");
		string DeviceID = objtelephoneManager.Call<string>("getDeviceId");
		if (DeviceID == null) {
			return string.Empty;
		}

		return DeviceID;
	}
	
	/// <summary>
	/// Looks up the wifi service once through the current Unity activity and caches it. Each call
	/// then reads the MAC address from the current connection info.
	/// </summary>
	private string GetWiFiAddress()
	{
		if (mWiFiManager == null) {
			using(AndroidJavaObject _Activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mWiFiManager = _Activity.Call<AndroidJavaObject>("getSystemService", "wifi");
			}
		}
		return mWiFiManager.Call<AndroidJavaObject>("getConnectionInfo").Call<string>("getMacAddress");
	}

    private Hashtable createTopHash() {

        Hashtable hash = new Hashtable();
        return hash;
    }


    private Hashtable createInfoHash() {
        Hashtable hash = new Hashtable();

		return hash;
    }

    private Hashtable createLoginHash() {
        Hashtable hash = new Hashtable();
		return hash;
    }

    private void addOfferHash(Hashtable hash) {
    }

	/// <summary>
	/// isIdLink can only be true when guest data exists and IdLink reports the Linked status.
	/// </summary>
	private void addIdLinkStatusHash(Hashtable hash){
		if(!IdLink._guestData){
			hash["isGuestData"] = false;
			hash["isIdLink"] = false;
		}else{
			hash["isGuestData"] = true;
			hash["isIdLink"]= IdLink._status == (int)IdLink.Status.Linked;
		}
	}

	/// <summary>
	/// Builds a portal list keyed by the integer 0 with a single banner entry (text, url "0", image
	/// file name).
	/// </summary>
	private Hashtable createPlayWithGameIDHash() {
		Hashtable hash = new Hashtable();

		Hashtable listOfPortal = new Hashtable();

		listOfPortal[0] = createBunnerHash("COG", "0", "logobanar_cog_1.png");
		hash["portal_list"] = listOfPortal;

		return hash;
	}
	/// <summary>
	/// Builds the same single-entry portal list as createPlayWithGameIDHash.
	/// </summary>
	private Hashtable createIdLinkHash() {
		Hashtable hash = new Hashtable();

		Hashtable listOfPortal = new Hashtable();

		listOfPortal[0] = createBunnerHash("COG", "0", "logobanar_cog_1.png");
		hash["portal_list"] = listOfPortal;

		return hash;
	}
	/// <summary>
	/// Uses the id-link account stored in PlayerPrefs, falling back to a fixed literal id when the
	/// key is absent.
	/// </summary>
	private Hashtable createIdLink2Hash() {
        Hashtable hash = new Hashtable();

		if (PlayerPrefs.HasKey ("IdLinkAccountId")) {
			hash ["idlink_loginid"] = PlayerPrefs.GetString ("IdLinkAccountId");
		} else {
			hash ["idlink_loginid"] = "COGID";
		}

		return hash;
	}

/// <summary>
/// MakeProductList runs first, so the count and per-index getters read a fresh list. product_list
/// is keyed 0..n-1, with listno holding the same index as text. It is left out entirely when the
/// list is empty.
/// </summary>
private Hashtable createInAppPurchaseHash() {
    IAPController.MakeProductList();
    Hashtable hash = new Hashtable();
    if (IAPController.GetCountOfProductList() > 0) {
        Hashtable listOfProduct = new Hashtable();
        for (int i = 0 ; i < IAPController.GetCountOfProductList() ; i++) {
            listOfProduct[i] = createProductHash(IAPController.GetImageOfProductList(i),  IAPController.GetPriceOfProductList(i), i.ToString());
        }
        hash["product_list"] = listOfProduct;
    }
    addOfferHash(hash);
    return hash;
}


	private Hashtable createLinkHash(string text, string url) {
		Hashtable hash = new Hashtable();

		hash["text"] = text;
		hash["url"] = url;

		return hash;
	}

	/// <summary>
	/// Builds a link table (text, url) plus the banner image name under the key "bunner".
	/// </summary>
	private Hashtable createBunnerHash(string text, string url, string bunner) {
		Hashtable hash = createLinkHash(text, url);

		hash["bunner"] = bunner;

		return hash;
	}

	/// <summary>
	/// Builds a link table plus a "date" entry.
	/// </summary>
	private Hashtable createHistoryHash(string text, string url, string date) {
		Hashtable hash = createLinkHash(text, url);

		hash["date"] = date;

		return hash;
	}

	private Hashtable createProductHash(string productImage, string priceImage, string listno) {
		Hashtable hash = new Hashtable();

		hash["product"] = productImage;
		hash["price"] = priceImage;
		hash["listno"] = listno;

		return hash;
	}


    /// <summary>
    /// Passes the page's result straight to callback, then destroys the mediator registered in
    /// HTMLToppage. Unity defers the destruction to the end of the frame, so OnDestroy clears
    /// callback after this call.
    /// </summary>
    public void closeChildFrame(string str) {
        
		if (callback != null) {
            callback(str);
        }
        HTMLToppage.DestroyHTML();
    }

    /// <summary>
    /// Hands the close to CloseFrameCallback through LoginGamePortal.chackMaintenanceCB. executing_
    /// stays set until one of the resets listed for it runs.
    /// </summary>
    public void CloseFrame(string str) {
		//XperiにてonBackKeyが複数回呼ばれ、ダウンロードページに戻されてしまう現象の、JavaScript対策
		if( executing_)
			return;
		executing_ = true;		//CloseFrame()が連続で呼ばれないように
		CloseFrameCallback	callback = new CloseFrameCallback();
		callback.Setup(this, str);
		LoginGamePortal.chackMaintenanceCB(callback);
    }
    /// <summary>
    /// Extracts the session token from the login JSON. Empty input gives empty, text that does not
    /// decode to a table is returned as-is, and a table missing token, host or id gives empty. A
    /// complete table also updates the account id (when non-empty), the server host and cogid.
    /// </summary>
    private string getToken(string jsonParam){
       	Debug.Log("getToken ======== " + (string.IsNullOrEmpty(jsonParam) ? "empty" : "received"));
		if(jsonParam == string.Empty){
			return string.Empty;
		}
		var dic = MiniJSON.JsonDecode(jsonParam) as Hashtable;
		if(dic == null){
			return jsonParam;
		}
		if(!dic.ContainsKey("token") || !dic.ContainsKey("host") || !dic.ContainsKey("id")){
			return string.Empty;
		}

		var token = (string)dic["token"];
		var host = (string)dic["host"];
		var id = (string)dic["id"];
		if(id.Length > 0){
			ServiceLocator<Configs>.Instance.AccountId = id;
		}
		ServiceLocator<Configs>.Instance.setup(host);
		ServiceLocator<WebApiClient>.Instance.cogid = (string)dic["cogid"];
		return token;
	}

	public void HtmlLog(string msg) {
		Debug.Log("HTMLToppageMediator HtmlLog ======== " + msg);
	}
	/// <summary>
	/// An empty param is only logged: getToken then yields an empty token and login still runs.
	/// Whatever result login reports, its callback continues with getCog and the afterLogin scene
	/// step.
	/// </summary>
	public void onLogin(string param) {
		if (param == null || param == string.Empty) {
			Debug.Log("onLogin param error ======== " + param);
		}
		var token = getToken(param);
		Debug.Log("onLogin param ======== " + (string.IsNullOrEmpty(param) ? "empty" : "received"));
		Debug.Log("onLogin token ======== " + (string.IsNullOrEmpty(token) ? "empty" : "received"));
		ServiceLocator<SessionKeeper>.Instance.login(token, _isSucceded => {
			AndroidPlatformManager.Instance.getCog();
			ServiceLocator<SceneChanger>.Instance.process("afterLogin");
		});
	}
	public void onLoginChsPlatform(string param) {
	}
    /// <summary>
    /// Same steps as onLogin4Guest but with the guest flag false; it also clears isGuestLogin.
    /// </summary>
    public void onLogin4Cog(string param) {
		LoginGamePortal.Setup ();				//ユニティーメモリに残ってるユーザーのアカウント情報に接続し無おす
		LoginGamePortal.SetLoginInfo(false, param);	//Guestかどうか、プラットフォームから送られたユーザー情報を設定しなおす
		LoginGamePortal.Login (LoginGamePortal.Portal._COG);		//COG用ログイン実行
		isGuestLogin = false;

    }
    public void onLogin4Guest(string param) 
	{
		LoginGamePortal.Setup ();				//ユニティーメモリに残ってるユーザーのアカウント情報に接続し無おす
		LoginGamePortal.SetLoginInfo(true, param);	//Guestかどうか、プラットフォームから送られたユーザー情報を設定しなおす
		LoginGamePortal.Login (LoginGamePortal.Portal._COG);		//COG用ログイン実行
		isGuestLogin = true;		//ゲスト用処理を通らせるためのフラグ有無

	}
	/// <summary>
	/// Identical to onLogin4Guest apart from logging whether param was empty.
	/// </summary>
	public void onLoginchsAndroid(string param) {
		Debug.Log ("param ======= "+(string.IsNullOrEmpty(param) ? "empty" : "received"));
		LoginGamePortal.Setup ();				//ユニティーメモリに残ってるユーザーのアカウント情報に接続し無おす
		LoginGamePortal.SetLoginInfo(true, param);	//Guestかどうか、プラットフォームから送られたユーザー情報を設定しなおす
		LoginGamePortal.Login (LoginGamePortal.Portal._COG);		//COG用ログイン実行
		isGuestLogin = true;		//ゲスト用処理を通らせるためのフラグ有無
	}

	/// <summary>
	/// Sets guest login info like onLogin4Guest, but opens the public page named by php instead of
	/// logging in.
	/// </summary>
	public void onOpenPublicUrl(string php, string param) {
		Debug.Log("param ======= "+(string.IsNullOrEmpty(param) ? "empty" : "received"));
		LoginGamePortal.Setup ();				//ユニティーメモリに残ってるユーザーのアカウント情報に接続し無おす
		LoginGamePortal.SetLoginInfo(true, param);	//Guestかどうか、プラットフォームから送られたユーザー情報を設定しなおす
		LoginGamePortal.OpenPublicUrl(php);
		isGuestLogin = true;		//ゲスト用処理を通らせるためのフラグ有無
	}

    /// <summary>
    /// Same guard-and-defer pattern as CloseFrame, using onLoginPortalCallback.
    /// </summary>
    public void onLoginPortal(string str) {
		//XperiにてonBackKeyが複数回呼ばれ、ダウンロードページに戻されてしまう現象の、JavaScript対策
		if( executing_)
			return;
		executing_ = true;		//連続で呼ばれないように
		onLoginPortalCallback	callback = new onLoginPortalCallback();
		callback.Setup(this, str);
		LoginGamePortal.chackMaintenanceCB(callback);

    }

	/// <summary>
	/// Same guard-and-defer pattern, using onIdLinkCallback. HTMLToppage.OpenCogIdLink calls it
	/// with "0,0".
	/// </summary>
	public void onIdLink(string str){
		//XperiにてonBackKeyが複数回呼ばれ、ダウンロードページに戻されてしまう現象の、JavaScript対策
		if( executing_)
			return;
		executing_ = true;		//連続で呼ばれないように
		onIdLinkCallback	callback = new onIdLinkCallback();
		callback.Setup(this, str);
		LoginGamePortal.chackMaintenanceCB(callback);
	}

	/// <summary>
	/// Builds a server page URL on the configured ServerBase, with the imei parameter carrying the
	/// Unity device unique identifier, and opens it outside the app.
	/// </summary>
	public void onIdLink4TW() 
	{
		string OS_str = "android";
		string url_str = "https://www.portal.example/platform/gamelogin_chk";
		string server_str = "1";
		
		string url = "https://" + ServiceLocator<Configs>.Instance.ServerBase + "/server/oniMobileMyCrad.php?"+
													   "redi=3&"+
													   "imei="+ GetMobileUID()+"&"+
													   "server="+server_str+"&"+
													   "url="+url_str+"&"+
													   "os="+OS_str;
		Application.OpenURL(url);
	}

    /// <summary>
    /// Goes through the maintenance check without reading or setting executing_.
    /// </summary>
    public void onBuyProduct(string str) {
		onBuyProductCallback	callback = new onBuyProductCallback();
		callback.Setup(this, str);
		LoginGamePortal.chackMaintenanceCB(callback);
    }
    /// <summary>
    /// Opens the first comma field as a URL; any later fields are ignored.
    /// </summary>
    public void onBrowserCall(string str) {
        string[] strSp = str.Split(',');
        Application.OpenURL(strSp[0]);
    }

    /// <summary>
    /// The second comma field picks the clip. se013 and se078 share the cancel sound, and a code
    /// not listed plays nothing.
    /// </summary>
    public void onRequestSE(string str) {
        string[] strSp = str.Split(',');
				string type = strSp[1];
        if (type == "se013" || type == "se078") {
            ServiceLocator<SoundPlayer>.Instance.sePlay(LoginGamePortal.instance.clickCancel_ ); 
        } else if (type == "se079" ) {
            ServiceLocator<SoundPlayer>.Instance.sePlay(LoginGamePortal.instance.clickOk_ );
        } else if (type == "se279" ) {
			ServiceLocator<SoundPlayer>.Instance.sePlay(click_tenka_click_ );
        } else if (type == "se080" ) {
            ServiceLocator<SoundPlayer>.Instance.sePlay(LoginGamePortal.instance.click_ok_b_ );
        } else if (type == "se068" ) {
			ServiceLocator<SoundPlayer>.Instance.sePlay(click_yesno_window_ );
        } else if (type == "se020" ) {
			ServiceLocator<SoundPlayer>.Instance.sePlay(click_k_idou_ );
        } else if (type == "se005" ) {
            ServiceLocator<SoundPlayer>.Instance.sePlay(LoginGamePortal.instance.click_se005_ );
        }
    }

    // ゲームスタートボタン
    public void onLoginGuest(string str) {
        // Logs out before showing the info page. That page is reached through the static
        // HTMLToppage.JumpHTML, so the jump goes to the registered mediator.
        LoginGamePortal.Logout();

         ServiceLocator<SoundPlayer>.Instance.sePlay(LoginGamePortal.instance.clickOk_ );

        HTMLToppage.JumpHTML(FennefenUrl.getInfoUrl());
    }

    // 次ページへボタン
    public void onNextPage(string str) {
         ServiceLocator<SoundPlayer>.Instance.sePlay(LoginGamePortal.instance.clickOk_ );
        // The second comma field is the URL to jump to.
        string[] strSp = str.Split(',');
        jumpHTML(strSp[1]);
    }

    // 新規登録ボタンを押し、「新規登録(言語選択）」から「新規登録」へ遷移するボタン
    public void onKaisenButton(string str) {
        onNextPage(str);

    }

    // ログイン画面へ戻るボタン
    public void onBackToLogin(string str) {
        // Jumps to login.html as resolved by WebPageControl; str is ignored.
        jumpHTML(ServiceLocator<WebPageControl>.Instance.getToppageHtmlUrl("login.html"));
    }

    // IDリンク解除確認ボタン
    public void onLogoutIDlinkButton(string str) {
        onNextPage(str);
    }

    // ONI友ボタン
    public void onOnitomoButton(string str) {
        onNextPage(str);
    }

    // アプリ終了・ゲームキー確認用
    public void onCloseApp2(string str) {
        ServiceLocator<SoundPlayer>.Instance.sePlay(LoginGamePortal.instance.click_se005_ );
        Application.Quit();
    }

    // マスターデータのタイムスタンプ
    public void onTimeStamp(string str) {
        // Keeps only the second comma field in memory; nothing is saved until updateTimeStamp.
        string[] strSp = str.Split(',');
        timeStamp_ = strSp[1];
    }
    // タイムスタンプ更新
    public void updateTimeStamp() {
        // Persists the stored stamp so that later requests send it as time_stamp.
        AccountPrefs.SetString("TimeStamp", timeStamp_);
        AccountPrefs.Save();
    }

    public void OnDlg1Btn1(string str) {
        ServiceLocator<SoundPlayer>.Instance.sePlay(LoginGamePortal.instance.click_se005_ );
        Application.Quit();
    }

    public void OnDlg1Btn2(string str) {
        ServiceLocator<SoundPlayer>.Instance.sePlay(LoginGamePortal.instance.clickCancel_ );
        executing_ = false;														// ダイアログ２でのキャンセル処理は、executing_を通常に戻す
    }

    // 今度このアプリ終了時に　チェックボックスを押した時の処理
    public void CheckBox(string str) {
        // A first field of "1" enables the flag and saves "1" under isNextBootDisable. Anything
        // else clears the flag and deletes the key.
        string[] strSp = str.Split(',');
        isNextBootDisable = strSp[0] == "1";
        if (isNextBootDisable) {
            UnityEngine.PlayerPrefs.SetString("isNextBootDisable", "1");
        } else {
            UnityEngine.PlayerPrefs.DeleteKey("isNextBootDisable");
        }
        UnityEngine.PlayerPrefs.Save();
    }

    /// <summary>
    /// The callback receives, for example, "False, error", with a space before error, unlike the
    /// postCreate string.
    /// </summary>
    private void setError() {

        bError = true;
       closeChildFrame( isNextBootDisable+", error");
    }

}
