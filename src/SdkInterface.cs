/*
 * Base behaviour for platform SDK bridges: every login, payment and account hook is an empty
 * virtual method that a platform class overrides, so a hook it does not override does nothing.
 */
using UnityEngine;

public class SdkInterface : MonoBehaviour
{
    public bool debugMode;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        gameObject.name = "SdkInterface";
    }

    private void Start()
    {
    }

    private void OnGUI()
    {
        // Runs on every GUI pass, letting subclasses draw debug buttons.
        onDebugGUI();
    }

    public virtual void Init()
    {

    }

    public virtual void Login()
    {

    }

    public virtual void Logout()
    {

    }

    public virtual void FixedPay(string args)
    {

    }

    public virtual void Pay()
    {

    }

    public virtual void Pay(string[] args)
    {

    }

    public virtual void PaySingle(string[] args)
    {

    }

    public virtual void RealNameRegister()
    {

    }

    public virtual void AntiAddiction()
    {

    }

    public virtual void SwitchAccount()
    {

    }

    public virtual void Quit()
    {

    }

    public virtual void onDebugGUI()
    {

    }
}
