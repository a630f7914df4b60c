/*
 * Drives a confirmation dialog for installing or updating that shows the download size, the
 * unpacked size and estimated times per network type, and forwards Yes and No presses to the
 * current state of the IABControl on controlObject_. setMessage reads IsInstall from that same
 * IABControl to choose between two message layouts, so controlObject_ must be assigned before any
 * of these methods run. Visible toggles the whole object tree only when the requested state
 * differs.
 */
using UnityEngine;

/// <summary>
/// インストール確認GUI.
/// 
/// パッシブ.
/// </summary>
public class IABGUIConfirm : MonoBehaviour
{
    
    // 影
    public GameObject board_;

    // メッセージ.
    public GameObject message_;

    // 予想インストール時間.
    public GameObject val3GTime_;   // 3G.
    /// <summary>
    /// Value labels that receive the formatted LTE and Wi-Fi times in install mode.
    /// </summary>
    public GameObject valLTETime_;  // LTE.
    public GameObject valWiFiTime_; // WiFi.

    /// <summary>
    /// Containers for the time rows, which are hidden in update mode.
    /// </summary>
    public GameObject s3GTime_;  // 3G.
    public GameObject sLTETime_; // LTE.
    public GameObject sWiFiTime_;// WiFi.

    // Yesボタン.
    private GameObject yes_;

    // Noボタン.
    private GameObject no_;

    // 主として使用するスクリプトオブジェクト.
    public GameObject controlObject_;

    /// <summary>
    /// ボタンを生成.
    /// </summary>
    /// <param name="name">リソース名</param>
    /// <param name="parent">親</param>
    /// <param name="scriptWithMethodToInvoke">コールバックするスクリプトオブジェクト</param>
    /// <param name="methodToInvoke">呼び出すメソッド</param>
	private static GameObject createButton(string name, Transform parent, MonoBehaviour scriptWithMethodToInvoke, string methodToInvoke)
	{
		// Instantiates a copy of the loaded prefab, so each call adds a new button object.
		GameObject buttonObject = (GameObject)GameObject.Instantiate(SceneResources.load<GameObject>(name));
        buttonObject.transform.parent = parent;
		buttonObject.SetActiveRecursively(true);
		UIButton uiButton = buttonObject.GetComponent<UIButton>();
		// UIButton calls methodToInvoke by name on this script when it is pressed.
		uiButton.scriptWithMethodToInvoke = scriptWithMethodToInvoke;
		uiButton.methodToInvoke = methodToInvoke;
		// Set after parenting, so the button sits at the parent's origin.
		buttonObject.transform.localPosition = Vector3.zero;
		return buttonObject;
	}

    #region MonoBehaviour Method.

    // 呼ばれるのは初回のみ.
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // 親オブジェクトに計算される.
        // なら、ゼロにしちゃえ!.
        transform.localPosition = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion MonoBehaviour Method.

    #region アクティビティ本体.

    /// <summary>
    /// Yes押下を現在の状態へ通知.
    /// </summary>
    public void reqYes()
    {
        // The response depends on whichever state IABControl currently holds.
        controlObject_.GetComponent<IABControl>().CurrentState.reqYes();
    }

    /// <summary>
    /// No押下を現在の状態へ通知.
    /// </summary>
    public void reqNo()
    {
        controlObject_.GetComponent<IABControl>().CurrentState.reqNo();
    }
    #endregion アクティビティ本体.

    /// <summary>
    /// 表示状態.
    /// </summary>
    public bool Visible
    {
        // The getter reads the flag of this object alone, while the setter applies the value
        // recursively to its children.
        get { return gameObject.active; }
        set
        {
            // 表示状態が異なる時だけ実行.
            if(gameObject.active ^ value)
            {
                // Activeを切り替える.
                gameObject.SetActiveRecursively(value);
            }
        }
    }

	/// <summary>
	/// メッセージ設定
	/// </summary>
	/// <param name="downloadSize">ダウンロードサイズ</param>
	/// <param name="unpackSize">解凍後サイズ</param>
	/// <param name="time3G">予想3Gインストール時間</param>
	/// <param name="timeLTE">予想LTEインストール時間</param>
	/// <param name="timeWifi">予想Wi-Fiインストール時間</param>
	public void setMessage(int downloadSize, int unpackSize, int time3G, int timeLTE, int timeWifi)
	{
		bool isInstall = controlObject_.GetComponent<IABControl>().IsInstall;
		string messageId = "";
		
		MessageTableAccessor ma = Singleton<MessageTableAccessor>.Instance;
		if (isInstall) {
			messageId = "SP_MSG_INSTALL_CAUTION";
		} else {
			messageId = "SP_MSG_INSTALL_UPDATE_CAUTION";
		}
		
		if (isInstall) {
			// In install mode the message takes {0} as the download size and {1} as the unpacked
			// size.
			message_.GetComponent<SpriteText>().Text = string.Format (ma.getMessage (messageId), downloadSize, unpackSize);
			
			// Builds one template from two table entries; each time is then inserted as {0}.
			string format = ma.getMessage ("SP_MSG_INSTALL_COLON") + ma.getMessage ("SP_MSG_INSTALL_TIME");
			
			val3GTime_ .GetComponent<SpriteText> ().Text = string.Format (format, time3G);
			valLTETime_.GetComponent<SpriteText> ().Text = string.Format (format, timeLTE);
			valWiFiTime_.GetComponent<SpriteText>().Text = string.Format (format, timeWifi);
		} else {
			// In update mode the placeholders {0} to {3} receive the 3G time, Wi-Fi time, download
			// size and unpacked size, in that order.
			message_.GetComponent<SpriteText>().Text = string.Format (ma.getMessage (messageId), time3G, timeWifi, downloadSize, unpackSize);

			// Times are already inside the message, so the separate rows are hidden.
			Compatibility.setActive(s3GTime_, false);
			Compatibility.setActive(sLTETime_, false);
			Compatibility.setActive(sWiFiTime_, false);
		}

	}

}
