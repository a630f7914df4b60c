/*
 * Opens the treasure HTML page. callHTML creates an HTMLOpener, and once the opener invokes its
 * callback, builds a new HTMLTreasureMediator. It then registers the reward id and result callback
 * on it and passes on the static debug flag.
 */
using UnityEngine;

public class HTMLTreasure : MonoBehaviour {
    public delegate void Callback(bool isError);

    private static bool bDebug = false;
    
    public static void callHTML(string id, HTMLTreasure.Callback callback) {

        HTMLOpener opener = new GameObject("HTMLOpener").AddComponent<HTMLOpener>();
		opener.setCallback(()=>{
		        GameObject go = new GameObject("__HTMLTreasureMediatorObject__");
		        HTMLTreasureMediator mediator = go.AddComponent<HTMLTreasureMediator>();
		        mediator.register(id, callback);
		        mediator.setDebug(bDebug);
	    });
    }

    public static void setDebugMode(bool isDebug) {
        bDebug = isDebug;
    }

    public static bool getDebugMode() {
        return bDebug;
    }

}
