/*
 * Drives the booster pack screen. On start it fades in, locks the status bar and queues a request
 * for the remaining packs, then builds the background and buttons. When the remains reply arrives,
 * it spawns the pack object under this transform and fills the credit and character counters.
 * Every handler returns early while worker_.on_ is set, and EnableButtonAll sets that flag to the
 * opposite of its argument, so disabling the buttons also blocks re-entry until
 * EnableButtonAll(true) runs. The back and deck handlers stop the BGM and hand control to the
 * scene changer or to the launcher window.
 */
using UnityEngine;
using System.Collections;

public class BoosterPackScene : MonoBehaviour
{
    public SpriteText creditText_;
    public SpriteText characterText_;

    public Transform characterOnlyPos_;
    public Transform naviPos_;

    /// <summary>
    /// Stays null until the getRemains reply builds it, so every use of it here checks for null
    /// first.
    /// </summary>
    public BoosterPackObject character_;
    /// <summary>
    /// Holds the shared busy flag on_, which is true while the buttons are disabled; each handler
    /// returns at once while it is set.
    /// </summary>
    public BoosterPack_Work worker_;

    /// <summary>
    /// Full-screen blocker that stays active until a non-null remains reply hides it;
    /// setEnableCollider can show it again, sized to the screen.
    /// </summary>
    public UIButton colliderObject_;

    public delegate void Callback();

    /// <summary>
    /// Read when the collider fires rather than captured, so a later setColliderDelegate call
    /// changes which callback runs.
    /// </summary>
    private Callback callback_;

    public UIButton noticeButton_;
    /// <summary>
    /// Assigned in SetupSp; EnableButtonAll dereferences these three fields, so it can only run
    /// after SetupSp.
    /// </summary>
    UIButton creditButton_;
    UIButton backButton_;
    UIButton deckButton_;
    
    // Use this for initialization
    void Start () {
        // フェードイン
        ServiceLocator<Fader>.Instance.play(0f, 0.25f);

        // ステータス更新
        var statusObject = ServiceLocator<GloabalObjectRead>.Instance.StatusObject;
        // With no status object, the status view keeps its mypage navigation and timer display as
        // they were.
        if (statusObject != null)
        {
            var so = statusObject.GetComponent<StatusView>();
            //mypageに移動出来ないようにする
            so.enableGotoMypage(false);
            //回復状況を戻す
            so.setTimerView(false);
        }

        // クレジットを取得する
        ServiceLocator<RpcQueue>.Instance.reliable(
            delegate(object sender)
            {
                // The queue hands over the API client as the sender.
                WebApiClient client = (WebApiClient)sender;

                client.getRemains(
                    delegate(object result)
                    {
                        // With a null result the collider stays active and character_ stays unset;
                        // EnableButtonAll and setCreditAndCharacterNum then leave the pack alone.
                        if (result == null) {
                            return;
                        }

                        var ha = new HashAccessor((Hashtable)result);

                        Hashtable remains = ha.getHash("remains");
                        Hashtable stepCount = ha.getHash("creditStepCount");
                        Hashtable receivedGiftExtra = ha.getHash("receivedGiftExtra");

                        // Hiding the collider here lets input through only once the data the pack
                        // needs has arrived.
                        this.colliderObject_.gameObject.active = false;

                        // キャラクター取得演出
                        var prefab = SceneResources.load<GameObject>("boosterObject");
                        var game_object = (GameObject)GameObject.Instantiate(prefab);
                        character_ = game_object.GetComponent<BoosterPackObject>();
                        // The pack is built from the remains entry under "busho" as a string, plus
                        // the step count and extra gift tables, and it receives worker_.
                        character_.setUpBooster(BoosterPackObject.BoosterType.Character
                                				, remains["busho"].ToString()
                                				, stepCount
                                				, receivedGiftExtra
                                				, worker_);
                        character_.transform.position = characterOnlyPos_.position;
                        // The world position is set first and the object is then made a child of
                        // this scene.
                        character_.transform.parent = this.transform;
                        
                        // BGMを再生
                        this.startBgm();

                        UserStatus _us = Singleton<UserStatus>.Instance;
                        MessageTableAccessor _mtm = Singleton<MessageTableAccessor>.Instance;

                        // Builds the same counter text as setCreditAndCharacterNum, but without
                        // its character_.setUp call.
                        creditText_.Text = string.Format(_mtm.getMessage("BOOSTER_MSG_CREDITCOUNT"),
                                                              _us.getResourceValue(UserStatus.resourcesCreditKeyName_g));

                        characterText_.Text = string.Format(_mtm.getMessage("BOOSTER_MSG_CHARACTERCOUNT"),
                                                                 _us.NowCharacterCount, _us.MaxCharacterCount);
                    });
            }
        );
        
        // Called right after the request is queued rather than inside its callback, so the buttons
        // are built whether or not a reply ever comes.
        this.SetupSp();
    }
    
    private void SetupSp(){
        // 背景
        var _bg = transform.FindChild("bg").GetComponent<PackedSprite>();
        // Stretches the background to the configured screen size.
        _bg.SetSize(ServiceLocator<Configs>.Instance.ScreenWidth,
                                ServiceLocator<Configs>.Instance.ScreenHeight);
        
        // The back button invokes onBackScene by name; after the right-top layout, its local
        // position is set to a fixed offset.
        var buttonObject = GlobalButton.CreateBackButton(transform, this, "onBackScene");
        GlobalButton.LayoutRightTop(buttonObject);
        backButton_ = GlobalButton.GetButton(buttonObject);
        backButton_.transform.localPosition = new Vector3(0, -48.0f, -101.0f);
        
        // Non-Low layouts move the notice button, the credit panel background and both counters to
        // fixed positions; the Low layout keeps the prefab placement.
        if (ServiceLocator<Configs>.Instance.Layout != Configs.LayoutType.Low) {
            noticeButton_.transform.localPosition = new Vector3(-93.0f, -243.0f, -21.0f);
            
            var _info_bg = transform.FindChild("credit/bg").GetComponent<PackedSprite>();
            _info_bg.SetSize(440.0f, 112.0f);
            _info_bg.transform.localPosition = new Vector3(-220.0f, 56.0f, -0.1f);
            
            characterText_.transform.localPosition = new Vector3(-423.0f, 73.0f, -0.2f);
            creditText_.transform.localPosition = new Vector3(-423.0f, 46.0f, -0.2f);
        }
        
        // The deck and credit buttons come from a separate prefab, are found by path and are
        // pointed at this scene as their invoke target.
        var layoutObj = (GameObject)GameObject.Instantiate(SceneResources.load<GameObject>("ButtonLayout"));
        layoutObj.transform.parent = transform;
        
        deckButton_ = 
	        layoutObj.transform.Find("deckButtonLayout/deckButton").GetComponent<UIButton>();
        deckButton_.scriptWithMethodToInvoke = this;
        
        creditButton_ = 
	        layoutObj.transform.Find("creditButtonLayout/creditButton").GetComponent<UIButton>();
        creditButton_.scriptWithMethodToInvoke = this;
        
        var _info_msg =Singleton<MessageTableAccessor>.Instance.getMessage("BOOSTER_MSG_INFORMATION");
        // A message of ten or more characters opens the navi window on entry; a shorter message
        // skips it.
        if (_info_msg.Length >= 10) {
            OnNotice();
        }
    }
    
    public void buyCredit () {
        // Busy guard: while a dialog, message or draw holds the buttons disabled, the press is
        // ignored.
        if (worker_.on_) {
            return;
        }

        // The buttons are turned off before the dialog opens, and both branches refresh the
        // counters and turn them back on for whatever result the dialog closes with.
        EnableButtonAll(false);

        // SE再生
        ServiceLocator<SoundPlayer>.Instance.sePlay("se005");

        var configs = ServiceLocator<Configs>.Instance;

        // In the yahoo container the token is refreshed through the predicable queue before the
        // charge dialog opens; the dialog opens whatever the refresh returns.
        if (configs.Container == Configs.ContainerType.yahoo)
        {
            // refreshToken
            ServiceLocator<RpcQueue>.Instance.predicable(
                delegate(object _obj)
                {
                    WebApiClient client = (WebApiClient)_obj;
                    client.refreshToken(
                        delegate (object result)
                        {
                            WindowController wc = ServiceLocator<WindowController>.Instance;

                            wc.create(CreditChargeDialog.prefabName_g,
                                      CreditChargeDialog.prefabName_g, null, true, false, false,
                                      (WindowController.WindowResult result_) =>
                                      {
                                          setCreditAndCharacterNum();
                                          EnableButtonAll(true);
                                      });
                        }
                    );
                }
            );
        }
        else
        {
            ServiceLocator<WindowController>.Instance.create(CreditChargeDialog.prefabName_g,
                                                                                           CreditChargeDialog.prefabName_g,
                                                                                           null,
                                                                                           true,
                                                                                           false,
                                                                                           false,
                                                                                           delegate(WindowController.WindowResult result)
                                                                                           {
                                                                                               setCreditAndCharacterNum();
                                                                                               EnableButtonAll(true);
                                                                                           });
        }
    }
        
    // 戻る
    private void OnLauncher()
    {
        // ウィンドウを作成する
        Hashtable args = new Hashtable();
        // The launcher window receives this object's name and the TerminateScene method name in
        // its args.
        args.Add("Script", this.name);
        args.Add("Message", "TerminateScene");
        ServiceLocator<WindowController>.Instance.create("Launcher", string.Empty, args, true, false, false, (WindowController.WindowResult result) =>
                                                                   {
            // The buttons come back only on an ok result; any other result leaves them disabled
            // and worker_.on_ set.
            if (result.id == WindowController.WindowResultId.ok)
            {
                this.EnableButtonAll(true);
            }
        });

        return;
    }

    // 終了処理
    public void TerminateScene(){
        Debug.Log ("boosterPack is TerminateScene");
    }
        
    // ボタン処理
    public void onBackScene()
    {
        if (worker_.on_)
        {
            return;
        }
        
        ServiceLocator<SoundPlayer>.Instance.sePlay("se005");

        // 起動シーンからならランチャー画面に戻る
        if (ServiceLocator<LauncherManager>.Instance.IsShortCut())
        {
            // Shortcut path: the booster shortcut is cleared and the previous scene is reopened.
            ServiceLocator<LauncherManager>.Instance.ClearShortCut(LauncherManager.ShortCut.booster);
            this.stopBgm();
            
             var streamingSceneChanger = ServiceLocator<StreamingSceneChanger>.Instance;
             var prevSceneName = streamingSceneChanger.PrevSceneName;
                    
            // An empty previous scene name or "deck" falls back to politic, so backing out after
            // arriving from the deck lands on politic.
            if(prevSceneName == string.Empty || prevSceneName == "deck") {
                prevSceneName = "politic";
            }
                    
            //通常動作
            ServiceLocator<StreamingSceneChanger>.Instance.process(prevSceneName,
                                                                0.25f, null);
        }
        else
        {
            // The buttons stay disabled here; OnLauncher turns them back on only on an ok result.
            EnableButtonAll(false);
            OnLauncher();
        }
    }
    
    public void onDeck()
    {
        if (worker_.on_) {
            return;
        }

        ServiceLocator<SoundPlayer>.Instance.sePlay("se005");

        this.stopBgm();
        
        // The deck shortcut is set before the scene change is requested.
        ServiceLocator<LauncherManager>.Instance.SetShortCut(LauncherManager.ShortCut.deck);
        ServiceLocator<StreamingSceneChanger>.Instance.process("deck",
                                                                                         0.25f, null);
    }
    
	public void onPushToPolitic()
	{
		if (worker_.on_) {
			return;
		}

        // ボタンSEを再生
        ServiceLocator<SoundPlayer>.Instance.sePlay("se005");
		
		// Bgmを止める
		this.stopBgm ();
		
        // シーン遷移。
        string nextSceneName = "politic";
				
        ServiceLocator<StreamingSceneChanger>.Instance.process(nextSceneName,
                        0.25f, null);
	}
    
    
    /// <summary>
    /// Redraws both counters from UserStatus, then rebuilds the pack object once it exists.
    /// </summary>
    public void setCreditAndCharacterNum()
    {
        UserStatus _us = Singleton<UserStatus>.Instance;
        MessageTableAccessor _mtm = Singleton<MessageTableAccessor>.Instance;
        
        creditText_.Text = string.Format(_mtm.getMessage("BOOSTER_MSG_CREDITCOUNT"),
                                              _us.getResourceValue(UserStatus.resourcesCreditKeyName_g));
        
        characterText_.Text = string.Format(_mtm.getMessage("BOOSTER_MSG_CHARACTERCOUNT"),
                                                 _us.NowCharacterCount, _us.MaxCharacterCount);
        
        if (character_ != null) {
            character_.setUp ();
        }
    }

    // コライダーが押されたら、呼び出される。
    public void setColliderDelegate(Callback callback)
    {
        callback_ = callback;

        // A null callback_ makes a collider press do nothing.
        colliderObject_.SetValueChangedDelegate(delegate(IUIObject obj) {
            if (callback_ != null)
            {
                callback_();
            }
        } );
    }
    
    public void setEnableCollider(bool visible)
    {
        colliderObject_.gameObject.active = visible;

        if (visible)
        {
            BoxCollider _col = (BoxCollider)colliderObject_.collider;
            // The box collider and the button are both sized to the raw screen pixels so the
            // blocker covers the whole screen; hiding the blocker skips the resize.
            _col.size = new Vector3(Screen.width, Screen.height, 1);
            colliderObject_.SetSize(Screen.width, Screen.height);
        }
    }

    // ナビアニメーション
    private void OnNotice()
    {
        // ウインドウが無ければスルー
        if(!ServiceLocator<GloabalObjectRead>.Instance.WinCameraObject)
        {
            return;
        }

        // ウィンドウを作成する
        ServiceLocator<WindowController>.Instance.create("navi", null, null, true, false, false, null);
        
        return;
    }
    
    // ナビアニメーション
    private void OnNoticeSe()
    {
        if (worker_.on_) {
            return;
        }
        
        EnableButtonAll(false);

        // SE再生
        ServiceLocator<SoundPlayer>.Instance.sePlay("se005");

        // ウィンドウを作成する
        ServiceLocator<WindowController>.Instance.create("navi", null, null, true, false, false, (WindowController.WindowResult result) =>
                                                                   {
            // Only a close result turns the buttons back on.
            if (result.id == WindowController.WindowResultId.close) {
                EnableButtonAll(true);
            }
        });
        
        return;
    }

    // ボタンにフラグを渡す
    public void EnableButtonAll(bool flag)
    {
        // Disabling sets the busy flag that each handler's guard reads, and enabling clears it.
        worker_.on_ = !flag;
        
        backButton_.controlIsEnabled = flag;
        deckButton_.controlIsEnabled = flag;
        creditButton_.controlIsEnabled = flag;
        this.noticeButton_.controlIsEnabled = flag;
        
        // The pack object is not there before the remains reply.
        if (character_ != null) {
            character_.EnableButtonAll(flag);
        }
        
        return;
    }

    void startBgm() {
        ServiceLocator<SoundPlayer>.Instance.bgmPlayStream("music_utility", 1.0f);
    }

    void stopBgm() {
        // The BGM is stopped before each scene change away from this screen.
        ServiceLocator<SoundPlayer>.Instance.bgmStopWWW(1);
    }
}
