/*
 * Downloads a release-check bundle from the public downloads server and compares the "pubrevision"
 * number in its JSON file with the configured revision. Start launches loadData, and IsLoadEnd
 * turns true either when the bundle is stored or at once in debug mode. checkRevision returns true
 * only when the bundle's number is higher. In debug mode it returns false without reading, and a
 * missing or unparseable file reports an error and returns false. release unloads the bundle and
 * also runs on destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(AudioSource))] 
public class PublicReleaseCheck : MonoBehaviour
{
	private bool isLoadEnd_;

	private AssetBundle assets_;

	private float progress_;

    //!< ダウンロードチェック
    static readonly private string publicFilePathName_g = "release/android/publicCheckAssets.unity3d";
    static readonly private string publicFileName_g = "releaseRevision.json";

    /*
    release/android/publicCheckAssets.unity3d

    {
	"pubrevision": 1
    }
    */
	void Awake()
	{
		isLoadEnd_ = false;
		assets_ = null;
		progress_ = 0f;
	}

	// Use this for initialization
	void Start()
	{
        // Started by name, so loadData must keep that name and its one string parameter.
        StartCoroutine("loadData", publicFilePathName_g);
	}

	void OnDestroy()
	{
		release(false);
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void release(bool bUnloadAllLoadedObjects)
	{
		if (null != assets_) {
			assets_.Unload(bUnloadAllLoadedObjects);
			assets_ = null;
		}
	}

    public bool IsLoadEnd
    {
        get { return isLoadEnd_; }
    }

    public float Progress {
        get { return progress_; }
    }

    private bool IsPublicOff()
    {
        return false;
    }

	private IEnumerator loadData(string filename)
	{
        //デバッグ時はいかない
        if (ServiceLocator<Configs>.Instance.IsDebugMode) {
            // Debug mode marks loading finished without downloading and leaves assets_ null;
            // checkRevision returns early under the same setting.
            isLoadEnd_ = true;
            yield break;
        }

        //リビジョンが0時は感染防止でいかない
        if (IsPublicOff()) {
            isLoadEnd_ = true;
            yield break;
        }

        release(true);
		// The download repeats until the finished request yields a bundle.
		while (assets_ == null) {

            //tableAssetsと同じServerからのロード
            DirectLoader.Context context = ServiceLocator<DirectLoader>.Instance.load(Configs.PublicDownloadsAssetsServer, filename);
            while (context.progress_ < 1f) {
                // progress_ tracks the request directly and reaches 1 before the bundle is
                // assigned. Callers should poll IsLoadEnd, not Progress, to know when
                // checkRevision can read the file.
                progress_ = context.progress_;
                yield return null;
            }
            progress_ = 1f;

            assets_ = context.www_.assetBundle;
            context.www_.Dispose();
            context.www_ = null;
        }   
		
		isLoadEnd_ = true;
	}
	
	/*
	 リビジョンチェック
	*/
	public bool checkRevision()
    {
        bool isUpdateRevision = false;

        //デバッグ時はいかない
        if (ServiceLocator<Configs>.Instance.IsDebugMode) {
            return isUpdateRevision;
        }

        //リビジョンが0時は感染防止でいかない
        if (IsPublicOff()) {
            return isUpdateRevision;
        }
    
		Hashtable data = loadHashtable(publicFileName_g);

		if (data != null) {
			HashAccessor hash = new HashAccessor(data);
			// Strictly greater is required: a file value of 5 against a configured 5 returns
			// false.
			if (hash.getInt("pubrevision") > ServiceLocator<Configs>.Instance.RevisionSpNo) {
				isUpdateRevision = true;
			}
		} else {
			//読み込み失敗
			ServiceLocator<GameRestarter>.Instance.reqError("checkFlagRevision", "exception Flag File Invalid");
		}

		return isUpdateRevision;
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
