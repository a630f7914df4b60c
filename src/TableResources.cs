/*
 * Owns the table asset bundle and serves table files from it as parsed data. startLoadTable
 * downloads the bundle once for the configured table revision. Progress reaches 1 only after the
 * bundle is stored, or immediately in local develop mode. load returns a Hashtable parsed from
 * JSON, taken from the bundle, then from Resources, or from a local text file in local develop
 * mode. load2 returns the MessagePack-unpacked object for a file. Reading from the bundle before
 * it is stored logs an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MsgPack;
using MiniJSON2; //MsgPack専用JSON

public class TableResources : MonoBehaviour
{
	static readonly private string tableFilePathName_g = "assets/scene/tableAssets.unity3d";

	private AssetBundle tableAssets_;
	private float progress_;
	private bool bLoadStart_;

	// Use this for initialization
	void Awake()
	{
		// Keeps the existing state when a bundle is already held.
		if (null != tableAssets_) {
			return;
		}

		progress_ = 0f;
		bLoadStart_ = false;
	}

	void OnDestroy()
	{
		if (null == tableAssets_) {
			return;
		}
		
		tableAssets_.Unload(false);

		tableAssets_ = null;
	}

	public void startLoadTable()
	{
		// bLoadStart_ turns repeat calls into no-ops, so the bundle is downloaded at most once per
		// component.
		if (bLoadStart_ == false) {
			StartCoroutine("loadTableData");
			bLoadStart_ = true;
		}
	}

	private IEnumerator loadTableData()
	{
		Configs configs = ServiceLocator<Configs>.Instance;
		// Local develop mode reads tables from files instead, so the download is skipped and
		// progress jumps to 1.
		if (configs.IsLocalDevelopMode) {
			Debug.Log("configs.IsLocalDevelopMode ------------------------------");

			progress_ = 1f;
			yield break;
		}

		tableAssets_ = null;
		while (tableAssets_ == null) {
			// Passes the table revision that the loading screen's _setup stores in Configs before
			// it calls startLoadTable.
			DirectLoader.Context context = ServiceLocator<DirectLoader>.Instance.load(tableFilePathName_g, true, configs.TableRevisionNo);
			while (context.progress_ < 1f) {
				// Capped below 1 so Progress reaches 1 only after tableAssets_ is set.
				progress_ = Mathf.Min(context.progress_, 0.99999f);
				yield return null;
			}

			Debug.Log("tableAssets_  loading ------------------");
			tableAssets_ = context.www_.assetBundle;
			context.www_.Dispose();
			context.www_ = null;
		}

		Debug.Log("tableAssets_  load  end ------------------");
		progress_ = 1f;
	}

	public float Progress {
		get { return progress_; }
	}

	public Hashtable load(string name, bool isResources)
	{
		Configs cfg = ServiceLocator<Configs>.Instance;
		Hashtable result = null;
		// The local file is used only in local develop mode with isResources false; every other
		// case tries the bundle, then Resources under "tables/".
		if (cfg.IsLocalDevelopMode && (isResources == false)) {
			string assets = loadTextFile(name);
			result = MiniJSON.JsonDecode(assets) as Hashtable;
		} else {
			result = loadAssets(name);
			if (result == null) {
				result = loadResources(name);
			}
		}
		// Callers of load never receive null: a failed parse logs an error and returns an empty
		// Hashtable.
		if (result == null) {
			Debug.LogError("error: json perse faild:" + name);
			return new Hashtable();
		}

		return result;
	}

	/// <summary>
	/// Clears only the caller's reference through ref; the data itself is left to the garbage
	/// collector.
	/// </summary>
	public void unload(ref Hashtable table)
	{
		//クラスはゴミをきれいに消す
		table = null;
	}
	
	public object load2(string name, bool isResources)
	{
		Configs cfg = ServiceLocator<Configs>.Instance;
		object result = null;
		byte[] binary = null;
		if (cfg.IsLocalDevelopMode && (isResources == false)) {
			string assets = loadTextFile(name);
			binary = convertJsonToMessagePack(assets);
		} else {
			TextAsset asset = loadFileFormAssets(name);
			// A missing asset leaves binary null, which unpacks as null and is reported below.
			binary = (null == asset) ? null : asset.bytes;
		}
        MsgPack.JsonTablePacker packer = new MsgPack.JsonTablePacker();
		result = packer.Unpack(binary);

		// Unlike load, a failure here returns null, so callers must check the result.
		if (result == null) {
			Debug.LogError("error: json perse faild:" + name);
			return null;
		}

		return result;
	}
	
	public void unload2(ref object table)
	{
		//クラスはゴミをきれいに消す
		table = null;
	}
	
	//JSONデータをMassagePack文字列に変換
	public byte[] convertJsonToMessagePack(string asset)
	{
        // JSONを辞書型で読み込む
        var dict = MiniJSON2.Json.Deserialize(asset) as Dictionary<string, object>;

      MsgPack.JsonTablePacker packer = new MsgPack.JsonTablePacker();

      // The dictionary is reshaped by JsonToTable.convert before packing, so local files go
      // through the same unpacker as bundled bytes.
      return packer.Pack(JsonToTable.convert(dict));

	}
	
	/*  
       指定したファイルの拡張子.txtのファイルの中身を返す
    */
	private string loadTextFile(string name)
	{
		string fullPath = Configs.jsonFilePath_g + name + ".txt";
		
		return SimpleLoader.loadText("file://" + fullPath);
	}
	
	private byte[] loadBinaryFile(string name)
	{
		string fullPath = Configs.msgpackFilePath_g + name + ".bytes";
		return SimpleLoader.loadBinary("file://" + fullPath);
	}

	/*
      assetからのファイル取得
    */
	private TextAsset loadFileFormAssets(string filename)
	{
		if (null == tableAssets_) {
            Debug.LogError("null == tableAssets");
			return null;
		}

        if (tableAssets_.Contains(filename) == false) {
            Debug.LogError("not loadFileFormAssets -------------------------->  " + filename);
            return null;
        }

		return tableAssets_.Load(filename, typeof(TextAsset)) as TextAsset;
	}
	
	private Hashtable loadResources(string name)
	{
		UnityEngine.Object json = Resources.Load("tables/" + name);
		if (null == json) {
			//テーブルが存在しない
			Debug.LogError("error: found not table file:" + name);
			// A table missing from Resources yields an empty Hashtable rather than null.
			return new Hashtable();
		}

		string text = ((TextAsset)json).text;
		return MiniJSON.JsonDecode(text) as Hashtable;
	}

	private Hashtable loadAssets(string name)
	{
		TextAsset asset = loadFileFormAssets(name);
		if (asset == null) {
			Debug.LogError("name assets == null");
			return null;
		}

		return MiniJSON.JsonDecode(asset.text) as Hashtable;
	}
}
