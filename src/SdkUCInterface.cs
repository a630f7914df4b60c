/*
 * Forwards each SdkInterface call to a Java method of the current Android activity through
 * AndroidJavaObject.Call. Init must run before any other call, since only Init sets activity, and
 * it then logs in at once.
 */
using UnityEngine;

public class SdkUCInterface : SdkInterface
{
    public AndroidJavaObject activity;

    private void Awake()
    {
        // Kept across scene loads under a fixed name.
        DontDestroyOnLoad(gameObject);
        gameObject.name = "SdkUCInterface";
    }

    public override void Init()
    {
        // UnityPlayer.currentActivity is the activity the Unity player runs in.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        Login();
    }

    public override void Login()
    {
        // The login gets the public web server host as its one argument.
        activity.Call("unityDoSdkLogin", Configs.pubWebServerHost_g);
    }

    public override void Logout()
    {
        // Same Java method as Quit.
        activity.Call("unityDoSdkQuit");
    }

    public override void FixedPay(string args)
    {
        activity.Call("unityDoSdkFixedPay", args);
    }

    public override void Pay()
    {
        activity.Call("unityDoSdkPay");
    }

    public override void Pay(string[] args)
    {
        activity.Call("unityDoSdkPay", args);
    }

    public override void PaySingle(string[] args)
    {
        activity.Call("unityDoSdkPaySingle", args);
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
}
