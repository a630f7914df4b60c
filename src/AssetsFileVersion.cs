using System.Collections;
using UnityEngine;

/// <summary>
/// The asset-file version list on the download server: {"path.unity3d": {"version": n, "size": MB,
/// "unpack": MB}} for each asset file the game installs.
/// </summary>
public class AssetsFileVersion
{
	private const string fileName_g = "assets/assetsFileVersion.json";

	private DirectLoader.Context context_;
	private Hashtable files_;

	// Starts loading the list.
	public void setup()
	{
		files_ = null;
		context_ = ServiceLocator<DirectLoader>.Instance.load(fileName_g, false);
	}

	// True once the list has loaded.
	public bool IsValid {
		get {
			if (files_ == null && context_ != null && context_.progress_ >= 1f) {
				files_ = MiniJSON.JsonDecode(context_.www_.text) as Hashtable;
				context_.www_.Dispose();
				context_ = null;
			}
			return files_ != null;
		}
	}

	public Hashtable Files {
		get { return files_; }
	}
}
