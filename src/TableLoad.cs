/*
 * Drives the boot loading screen as a state machine over Mode. Awake prepares device and clock
 * settings and calls into the page. setHost then configures the host and starts _setup, which
 * fetches the server, client and table revision numbers, stores them in Configs and starts the
 * table download. Update moves from TableLoad to VersionFileLoad once table progress reaches 1,
 * and to GoInstall once the file-version data is valid. From there it goes either to the title
 * scene or through an install step to TableLoadEnd. Every frame, Updatebar redraws the bar and the
 * percentage text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class TableLoad : MonoBehaviour
{
	/// <summary>
	/// Numbering starts at 1, so (int)mode - 1 and (int)mode index PercentLimit as a mode's lower
	/// and upper bounds.
	/// </summary>
	private enum Mode {
		Setup = 1,

		TableLoad,
		VersionFileLoad,

		GoInstall,
		InitInstall,

		TableLoadEnd
	} ;

	public UIProgressBar progressBar_;
	public SysFontText digital_;
	private float fBarValue_;

	private Mode mode_ = Mode.Setup;

	private AppVersionCheck appVersionCheck_;

	private bool bJump_;

	private GUISkin skin_;
	private AudioClip clickSe_;

	private int CacheWaitSecond_;
	
	/// <summary>
	/// An orthographic size of half the screen height makes one world unit cover one pixel; a
	/// 720-pixel-high screen gives 360.
	/// </summary>
	private readonly float defaultOrthoSize = Screen.height * 0.5f;

    public GameObject mCamera;

    //テーブルロード 2% ～99% 0～1%,100%は足掛け
    private int[] PercentLimit = { 0, 1, 5, 6, 7, 9, 10 };

    /*************
      開始位置
    *************/
    private void externalCall (string functionName, string argv)
    {
        // Application.ExternalCall invokes a JavaScript function in the hosting page, passing argv
        // as its only argument.
        Application.ExternalCall(functionName, new object[] {argv});
    }

	/* 
	 生まれたとき
	*/
	void Awake()
	{
        Screen.sleepTimeout = SleepTimeout.NeverSleep; // スリープ禁止

        Debug.Log(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));

        AppBootup.init(); // アプリブート初期化

        //ゲーム起動時に時刻同期
        System.DateTime nowUtc = System.DateTime.Now.ToUniversalTime();
        // The UTC time in seconds since the Unix epoch, truncated to whole seconds, seeds the
        // shared clock.
        System.TimeSpan unixDelta = nowUtc - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        ServiceLocator<ClockTimer>.Instance.setTime((long)unixDelta.TotalSeconds);

        //キャッシュの保存領域を設定
        Caching.maximumAvailableDiskSpace = Configs.availableDiskSpace();

        //キャッシュ使用状態
        if (Caching.ready) {
            Debug.Log("Cache " + Caching.ready.ToString());
        }

        //基盤の確認
        GameRestarter gameRestarter = ServiceLocator<GameRestarter>.Instance;
        RetryErrorNotifier retryError = ServiceLocator<RetryErrorNotifier>.Instance;
        MaintenanceNotify maintenanceNotify = ServiceLocator<MaintenanceNotify>.Instance;
        Configs cfg = ServiceLocator<Configs>.Instance;
        Debug.Log (cfg.name);

        //ここより上は環境設定が変わらないから変更してはいけないところ

        externalCall ("start", string.Empty);
		//ばうんどをもらう
    }

    //web_host来た　loadだめ　
    public void setHost(string hostName)
    {
        Configs cfg = ServiceLocator<Configs>.Instance;

        // An empty host name starts setup only under a local host setting; otherwise nothing
        // happens and the screen stays in Setup.
        if (string.Empty == hostName) {
            //local設定なら
            if (cfg.IsLocalHostSetting) {
                setup();
            }
        } else {
            cfg.setup (hostName);
            // Resetting mode_ before setup lets a repeated host call restart the flow from the
            // first stage.
            mode_ = Mode.Setup;
            setup();
        }
	}

	private IEnumerator _setup()
	{
		progressBar_.Value = 0.0f;

        Hashtable result = null;
        // reliable queues the request, and the callback stores the reply in result, which the loop
        // below polls once per frame until it arrives.
        ServiceLocator<RpcQueue>.Instance.reliable(
            delegate(object sender){
                WebApiClient client = (WebApiClient)sender;
                client.getRevisions(
                    delegate(object res){
                        result = (Hashtable)res;
                    }
                );
            }
	    );
        while (result == null) {
			yield return null;
		}

        Configs config = ServiceLocator<Configs>.Instance;

        // The reply's numbers arrive as double, so each is unboxed as double before being narrowed
        // to int.
        config.ServerRevisionNo = (int)(double)result["server"];
        config.ClientRevisionNo = (int)(double)result["unity"];
        config.TableRevisionNo = (int)(double)result["table"];

        Debug.Log("ServerRevisionNo = " + config.ServerRevisionNo.ToString());
        Debug.Log("ClientRevisionNo = " + config.ClientRevisionNo.ToString());
        Debug.Log("TableRevisionNo  = " + config.TableRevisionNo.ToString());
        Debug.Log("host = " + config.HostName);
        Debug.Log("Web = " + config.ServerBase);
        Debug.Log("Asset  = " + config.DownloadsBase);

        setupTable();
	}

	private void setup()
	{
		StartCoroutine("_setup");
	}
	
	private void Updatebar()
	{
		// The bar grows by one unit every ten seconds and is clamped to the current mode's range.
		// In TableLoad (2) it stays between PercentLimit[1] = 1 and PercentLimit[2] = 5, which
		// shows as 10% to 50% after dividing by PercentLimit[6] = 10.
		fBarValue_ += Time.deltaTime / 10.0f;

		//フレームごとに最小値入るとあれなので最小値ならい
		if (fBarValue_ < PercentLimit[(int)mode_ - 1]) {
			fBarValue_ = PercentLimit[(int)mode_ - 1];
		}
		
		//(ロードがおこらないため)加算中は次のモードの最大値以上に加算しない
		if (fBarValue_ > PercentLimit[(int)mode_]) {
			fBarValue_ = PercentLimit[(int)mode_];
		}
		
		//最後は最大値で止めます
		if (mode_ != Mode.TableLoadEnd) {
			progressBar_.Value = fBarValue_ / PercentLimit[(int)Mode.TableLoadEnd];
		} else {
			progressBar_.Value = 1.0f;
		}

		// Rounded to two decimals, so a bar value of 0.123456 prints as "12.35 %".
		double result = System.Math.Round (progressBar_.Value * 100f, 2);
		digital_.Text = string.Format("{0:G} %", result); 
	}

	// Update is called once per frame
	void Update()
	{
		switch (mode_) {
		case Mode.Setup:
			break;
		case Mode.TableLoad: {
			// Until the TableResources service exists, this returns from Update early and also
			// skips Updatebar for that frame.
			if (ServiceLocator<TableResources>.Valid == false) {
				return;
			}
			float progress = ServiceLocator<TableResources>.Instance.Progress;
			progressBar_.Value = progress;
			if (progress >= 1f) {
				setupVersionFileLoad();
			}
			break;
		}
		case Mode.VersionFileLoad:
			updateVersionFileLoad();
			break;

		case Mode.GoInstall:
			// nextSceneChange changes mode_ before its first yield, so this case starts the
			// coroutine on one frame only.
			StartCoroutine(nextSceneChange());
			break;

		case Mode.InitInstall:
			// Stays in InitInstall until in-app billing setup reports it is initialized.
			if (IABControl.IsInitIAB) {
				mode_ = Mode.TableLoadEnd;
			}
			break;

		case Mode.TableLoadEnd:
			//(interface.cs) TitleSceneUiInterface()  を使用するために移動
			mCamera.transform.position = new Vector3(0.0f, 0.0f, -10.0f); 
			//利用規約ロードが組み込まれるならロードマークもいらないかもね
			Compatibility.setActive(transform.FindChild("load_wait").gameObject, false);
			break;
		}
		Updatebar();
	}

    void Start()
    {
        // Runs after Awake, so the camera size uses the screen height read when the component was
        // created.
        GameObject.Find("MainCamera").GetComponent<Camera>().orthographicSize = defaultOrthoSize;
    }

	private void setupTable()
	{
		//バージョン情報は最初にもらう
		ServiceLocator<TableResources>.Instance.startLoadTable();
		mode_ = Mode.TableLoad;
	}
	
	private IEnumerator nextSceneChange()
	{
		// With no install required, it switches to the title scene after one second; otherwise it
		// creates the install prefab and stays in InitInstall.
		if (IABControl.IsMustInstall == false) {
			mode_ = Mode.TableLoadEnd;
			yield return new WaitForSeconds(1f);
			ServiceLocator<SceneChanger>.Instance.process("title", 0.0f);
		} else {
			mode_ = Mode.InitInstall;
			yield return new WaitForSeconds(1f);
			GameObject install = SceneResources.load<GameObject>("installRoot");
			UnityEngine.Object.Instantiate(install);
		}
	}

	private void setupVersionFileLoad()
	{
		// The version data is set up only after the table bundle has finished loading.
		Singleton<AssetsFileVersion>.Instance.setup();
		mode_ = Mode.VersionFileLoad;
	}

	private void updateVersionFileLoad()
	{
		if (Singleton<AssetsFileVersion>.Instance.IsValid) {
			mode_ = Mode.GoInstall;
		}
	}

	void OnGUI()
	{
	}
}
