/*
 * Downloads a small asset bundle at start, then reads a JSON file inside it to answer whether the
 * app must update and which store URL to open. Start launches loadData, which keeps progress_ just
 * under 1 until the bundle is stored, and Update then sets IsEnd. Callers should wait for IsEnd
 * before reading IsMustUpdate or getPortalUrl, because while no bundle is held these return false
 * or an empty string. Both readers parse the JSON again on every call. release unloads the bundle
 * and also runs on destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(AudioSource))] 
public class AppVersionCheck : MonoBehaviour
{
	private float progress_;
	private bool isEnd_;

	private AssetBundle assets_;
	
	//!< 初期化チェック
	static readonly private string versionFilePathName_g = "assets/scene/versionCheckAssets.unity3d";
	static readonly private string versionFileName_g = "appver.json";
	static readonly private string revisionName_g = "revision";
	static readonly private string portalUrlName_g = "GooglePlayUrl";

	void Awake()
	{
		isEnd_ = false;
		progress_ = 0f;
		assets_ = null;
	}

	// Use this for initialization
	void Start()
	{
		// The coroutine is started by name, so loadData must keep that exact name and its single
		// string parameter.
		StartCoroutine("loadData", versionFilePathName_g);	
	}

	void OnDestroy()
	{
        release(false);
	}

	// Update is called once per frame
	void Update()
	{
		// Progress reaches 1 only after loadData stores the bundle, so IsEnd turns true on a later
		// frame, never before the bundle exists.
		if (this.Progress >= 1.0f) {		
			isEnd_ = true;
		}		
	}

	public void release(bool bUnloadAllLoadedObjects)
	{
		if (null != assets_) {
			assets_.Unload(bUnloadAllLoadedObjects);
			assets_ = null;
		}
	}

	private IEnumerator loadData(string filename)
	{
		// Unloads any earlier bundle, together with objects loaded from it, before fetching a new
		// one.
		release(true);
		// Repeats the whole download while the finished request yields no bundle.
		while (assets_ == null) {

            DirectLoader.Context context = ServiceLocator<DirectLoader>.Instance.load(filename, false);
            while (context.progress_ < 1f) {
				// Capped below 1 so Update cannot report the end before the bundle is assigned; a
				// finished request reporting 1 shows 0.99999 here.
				progress_ = Mathf.Min(context.progress_, 0.99999f);
				yield return null;
			}

			assets_ = context.www_.assetBundle;
			context.www_.Dispose();
			context.www_ = null;
		}
		
		progress_ = 1f;
	}
	
	private float Progress {
		get{ return progress_; }
	}
	
	public bool IsEnd {
		get{ return isEnd_; }
	}
	
	/*
      リビジョンチェック
    */
	public bool IsMustUpdate {
		get { return checkAppVersion(); }
	}
	
	/*
     * App Version のチェック
     */    
	private bool checkAppVersion()
	{
		Hashtable data = loadHashtable(versionFileName_g);

		HashAccessor hash = new HashAccessor(data);
		//リビジョンチェックで失敗
		//次回リビジョンチェックを実施する
		bool isUpdateRevision = false;
		if (data != null) {
		    // An update is required only when the file's revision is strictly greater than the
		    // configured one: 12 against 11 returns true, while equal values return false.
		    if (hash.getInt(revisionName_g) > ServiceLocator<Configs>.Instance.RevisionSpNo) {
                isUpdateRevision = true;
            }
        } else {
            // A missing or unparseable file reports an error to the restarter and leaves the
            // result false, so it does not force an update.
            ServiceLocator<GameRestarter>.Instance.reqError("checkAppRevision", "exception App File Invalid");
        }
		return isUpdateRevision;
	}

	public string getPortalUrl()
	{
		Hashtable data = loadHashtable(versionFileName_g);
		HashAccessor hash = new HashAccessor(data);
		string result;
		if (data != null) {
			// Reads the "GooglePlayUrl" field. When no bundle is held or the file cannot be
			// parsed, the result is an empty string and no error is reported.
			result = hash.getString(portalUrlName_g);
		} else { //読み込み失敗
            //次回リビジョンチェック
			result = string.Empty;
		}
		return result;
	}
	
	/*
     *  assetからのプレハブ取得
     */ 
	public GameObject loadFileFormPrefab(string prefab)
	{
		if (null == assets_) {
			return null;
		}
		
		if (assets_.Contains(prefab) == false) {
			return null;
		}
		
		return assets_.Load(prefab, typeof(GameObject)) as GameObject;
	}


	/*
      assetからのファイル取得
    */
	private TextAsset loadFileFormAssets(string filename)
	{
		if (null == assets_) {
			return null;
		}
	
		if (assets_.Contains(filename) == false) {
			return null;
		}
		
		return assets_.Load(filename, typeof(TextAsset)) as TextAsset;
	}
	
	private Hashtable loadHashtable(string filename)
	{
		TextAsset asset = loadFileFormAssets(filename);
		
		if (asset == null) {
			return null;
		} else {
			return MiniJSON.JsonDecode(asset.text) as Hashtable;
		}
	}
}
