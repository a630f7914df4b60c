/*
 * Feeds the treasure page its reward list. On the first Update it calls the page's startTreasure
 * function, and the page then calls request. request reads up to ten reward slots, drops empty or
 * zero-weight ones, resolves per-country items, sorts by weight and replies with names, counts,
 * odds, icons and descriptions as JSON. closeFrame reports the error flag to the callback and
 * destroys the object. In debug mode, OnGUI draws a Close button and a scrollable text view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HTMLTreasureMediator : HTMLTreasureMediatorBase
{
    /// <summary>
    /// The debug GUI is shown only when setDebug(true) was applied.
    /// </summary>
    protected bool bShowDebugBtn { get { return bDebug; } }

    private HTMLTreasure.Callback callback;
    protected string debugOutputStr = string.Empty;
    private Vector2 scroll = new Vector2(0,0);
    private string imageFileName = string.Empty;
    /// <summary>
    /// Makes Update call start only on the first frame.
    /// </summary>
    private bool bFirstUpdate = true;
    private string rewardId = string.Empty;
    private float elapsed = 0;
    /// <summary>
    /// Reported through callback by closeFrame; only setError sets it.
    /// </summary>
    private bool bError = false;

	void Update() {
        if (bFirstUpdate) {
            start("treasure");
            bFirstUpdate = false;
        }
	}

	/// <summary>
	/// Debug-only IMGUI: a Close button that runs closeFrame with an empty string, and the last
	/// debugShow output in a 450x450 scroll view.
	/// </summary>
	void OnGUI () {
        if ( bShowDebugBtn )
        {
            if (GUI.Button(new Rect(30, 250, 150, 32), "Close")) {
                closeFrame(string.Empty);
            }
            GUILayout.BeginArea( new Rect( 400, 30, 450, 450 ) );
            scroll = GUILayout.BeginScrollView( scroll, GUILayout.Width(450), GUILayout.Height(450) );
            GUILayout.TextArea( debugOutputStr ,GUILayout.Width(400),GUILayout.Height(1000));
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }
    }

    protected virtual void debugShow( Hashtable hash )
    {
        debugOutputStr = MiniJSON.JsonEncode( hash ) ;
    }

    public void register(string rewardId, HTMLTreasure.Callback callback) {
        this.rewardId = rewardId;
        this.callback = callback;

    }

	/// <summary>
	/// Reward row that also records the slot it came from, used as the sort tie-breaker. The copy
	/// constructor keeps defaults when given null and starts index at 0.
	/// </summary>
	class RewardDataEx : RewardTableAccessor.RewardData {
		public int index = 0;
		
		public RewardDataEx() {
		}
		
		public RewardDataEx(RewardTableAccessor.RewardData r) {
			if (r != null) {
				this.countMax = r.countMax;
				this.countMin = r.countMin;
				this.grp = r.grp;
				this.index = 0;
				this.itemId = r.itemId;
				this.ratioMax = r.ratioMax;
				this.ratioMin = r.ratioMin;
			}
		}
	}

    /// <summary>
    /// Always passes "treasure" to startTreasure, whatever flag is given.
    /// </summary>
    public void start(string flag) {
        Application.ExternalCall("startTreasure", new System.Object[] { "treasure" });
    }

    public void request(string str) {
        string[] strSp = str.Split(',');
        string func = strSp[0];

        Hashtable result = new Hashtable();

        result["func"] = func;
        result["error"] = 0;
        result["errormsg"] = string.Empty;

        int count = 0;
        var list = new List<RewardDataEx>();

        // Reward ids starting with "quest" read QuestRewardTableAccessor; all others read
        // RewardTableAccessor. Slots are requested as 1 to 10, while index stores 0 to 9.
        if (rewardId.StartsWith("quest")) {

            for (int i = 0; i < 10; i++) {
                var param = new RewardDataEx(Singleton<QuestRewardTableAccessor>.Instance.getReward(rewardId, i + 1));

                if (param.itemId == string.Empty) {
                    continue;
                }

				if(param.ratioMin == 0){
                  continue;
                }
                convRewardToItem(ref param);

                // count totals the ratioMin weights of every kept slot and is the numerator for
                // prob below.
                count += param.ratioMin;
				param.index = i;

                list.Add(param);

            }
        } else {

            for (int i = 0; i < 10; i++) {
                var param = new RewardDataEx(Singleton<RewardTableAccessor>.Instance.getReward(rewardId, i + 1));

                if (param.itemId == string.Empty) {
                    continue;
                }

				if(param.ratioMin == 0){
                 continue;
                }
                convRewardToItem(ref param);

                count += param.ratioMin;
				param.index = i;
                list.Add(param);
            }
        }

		// Sorts ascending by weight, so the lowest-weight rewards come first; equal weights keep
		// slot order.
		list.Sort((l, r) => {
			if (l.ratioMin < r.ratioMin) {
				return -1;
			} else if (l.ratioMin > r.ratioMin) {
				return 1;
			}
			if (l.index < r.index) {
				return -1;
			} else if (l.index > r.index) {
				return 1;
			}
			return 0;
		});

        Hashtable	IconItems = new Hashtable();
        result["reward"] = IconItems;

        var itemsTA = Singleton<ItemsTableAccessor>.Instance;
        int idx = 0;

        foreach (var param in list) 
		{
            var name = itemsTA.getName(param.itemId);
            var num = param.countMin;
            // prob is the total weight divided by this weight, truncated: weights 10, 30 and 60
            // give count 100 and prob 10, 3 and 1.
            var prob = (int)((float)count / param.ratioMin);
            var image = itemsTA.getWebIconPath(param.itemId, "_01");
            var explain = itemsTA.getDesc(param.itemId);
			explain = JSONSafeStrConv.conv(explain);

            var info = new Hashtable();
            info.Add("name", name);
            info.Add("num", num);
            info.Add("prob", prob);
            info.Add("image", image);
            info.Add("explain", explain);

            // Entries are keyed by the strings "0", "1", ... in sorted order, and size tells the
            // page how many there are.
            IconItems[idx.ToString()] = info;
			idx++;
        }
        result["size"] = idx;
        result["isShowComment"] = true;  //コメント表示フラグ

        string outMessage = MiniJSON.JsonEncode (result);
        Debug.Log (outMessage);
        Application.ExternalCall("reseiveMessage", new System.Object[] { outMessage });
    }

    /// <summary>
    /// Parses only the exact yyyy-MM-ddTHH:mm:ss+0000 shape; ParseExact throws on anything else.
    /// The parsed value has unspecified kind, which ToLocalTime treats as UTC, so the fields
    /// written are local time.
    /// </summary>
    protected static void getDate(string UTC8601, ref Hashtable hash) {

        System.DateTime filterDt = System.DateTime.ParseExact(UTC8601, "yyyy-MM-ddTHH:mm:ss+0000", null);
        filterDt = filterDt.ToLocalTime();
        hash["year"] = filterDt.Year.ToString();
        hash["month"] = filterDt.Month.ToString();
        hash["day"] = filterDt.Day.ToString();
        hash["hour"] = filterDt.Hour.ToString();
        hash["minute"] = filterDt.Minute.ToString();
        hash["sec"] = filterDt.Second.ToString();
    }

    /// <summary>
    /// Adds nextswitch (as year to sec fields) and isValidateTime = 1 only when dataHash has a
    /// non-empty nextswitch. Otherwise outHash is left unchanged.
    /// </summary>
    protected void setTimeStamp(Hashtable dataHash, ref Hashtable outHash) {
        if (dataHash.ContainsKey("nextswitch")) {
            string nextSwitch = HashAccessFuncs.getStr(dataHash, "nextswitch");
            if (nextSwitch != string.Empty) {
                Hashtable time = new Hashtable();
                getDate(nextSwitch, ref time);

                outHash["nextswitch"] = time;
                outHash["isValidateTime"] = 1;
            }
        }
    }
	
	private string getCpationFileName() {
		return string.Empty;
	}

    /// <summary>
    /// The callback runs before Destroy, which Unity defers to the end of the frame, and se078
    /// plays on every close.
    /// </summary>
    public void closeFrame(string str) {

        if (callback != null) {
			callback(bError);
        }
        Destroy(gameObject);
        ServiceLocator<SoundPlayer>.Instance.sePlay("se078");
    }
	
    /// <summary>
    /// Ids starting with "item" are kept as they are. Ids of the form country..._self have _self
    /// removed and are mapped to the item for the user's country. Other ids stay unchanged and
    /// return false, which request does not check.
    /// </summary>
    private bool convRewardToItem(ref RewardDataEx data) {
        if (data.itemId.StartsWith("item")) {
			return true;
        }
        if (!data.itemId.StartsWith("country")) {
			return false;
        }
        if (!data.itemId.EndsWith("_self")) {
			return false;
        }

        string country = Singleton<UserStatus>.Instance.Entry.country_;
	    string itemIdSelf = data.itemId.Replace("_self", string.Empty);
        RewardTableAccessor rewardTableAccessor = Singleton<RewardTableAccessor>.Instance;
        data.itemId = rewardTableAccessor.getCountryToItemId(itemIdSelf, country);
		return true;
    }

    /// <summary>
    /// Marks the error so that closeFrame hands true to the callback.
    /// </summary>
    private void setError() {
        bError = true;
        closeFrame ("error");
    	}

}
