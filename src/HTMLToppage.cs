/*
 * Static entry point for the HTML top pages. callHTML first tears down any mediator it made
 * before, then builds a new HTMLToppageMediator on a fresh game object and registers the page type
 * and result callback on it. The other methods forward to that one stored mediator. Each of them
 * does nothing when no mediator exists, so calling them before callHTML or after DestroyHTML is
 * harmless.
 */
using UnityEngine;

public class HTMLToppage {
    public delegate void Callback(string result);
    
    /// <summary>
    /// The values double as indexes into the mediator's page-name array and as the type numbers the
    /// page sends back, so their order matters. None is -1 and the rest run from 0 to 15.
    /// </summary>
    public enum Type {
        None = -1,
        Top = 0,
        Login,
        Login2,
        PlayWithGameID,
        InAppPurchase,
        Info,
        TermsOfUse,
        PleaseReboot,
        Onitomo,
        IdLink,
        Caution,
        InnerInfo,
        IdLink2,
        IdLink3,
        InnerInfo2,
        Present,
    };

    private static HTMLToppageMediator mediator = null;
    private static bool bDebug = false;
    
    public static void callHTML(HTMLToppage.Type type, HTMLToppage.Callback callback, bool isUseSE) {
        
        if (ServiceLocator<FullScreenChanger>.Instance.isFullScreen) {
            ServiceLocator<GloabalObjectRead>.Instance.optionObj.fullScreen();
        }
        DestroyHTML();
        GameObject go = new GameObject("__HTMLToppageMediatorObject__");
        mediator = go.AddComponent<HTMLToppageMediator>();
        mediator.register(type, callback);
        mediator.setDebug(bDebug);
		if (isUseSE) {
			mediator.SettingSE();
		}
    }

    public static void setDebugMode(bool isDebug) {
        bDebug = isDebug;
    }

    public static void DestroyHTML() {
        if (mediator != null) {
            Object.Destroy(mediator.gameObject);
            mediator = null;
        }
    }

    public static void JumpHTML(string url) {
        if (mediator != null) {
            mediator.jumpHTML(url);
        }
    }

    public static int getHtmlType() {
        if (mediator != null) {
            return (mediator.currentType);
        }
        // No page is open.
        return (int)Type.None;
    }
    public static void ResetExecuting() {
        if (mediator != null) {
            mediator.executing_ = false;
        }
    }

    public static void OpenCogIdLink() {
        if (mediator != null) {
            mediator.onIdLink("0,0");
        }
    }

    public static void OnLogin(string param) {
        if (mediator != null) {
            mediator.onLogin(param);
        }
    }
}
