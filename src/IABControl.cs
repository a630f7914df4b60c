using System.Collections;
using UnityEngine;

/// <summary>
/// The asset install at boot, on the root of the "installRoot" prefab: asks through its IABGUIConfirm
/// panel, then installs the files of AssetsFileVersion newer than those installed. The installed
/// version of each file is kept in PlayerPrefs under its path.
/// </summary>
public class IABControl : MonoBehaviour
{
	// A state of the install: what the panel's Yes and No do in it.
	public class State
	{
		private System.Action yes_;
		private System.Action no_;

		public State(System.Action yes, System.Action no)
		{
			yes_ = yes;
			no_ = no;
		}

		public void reqYes()
		{
			if (yes_ != null) {
				yes_();
			}
		}

		public void reqNo()
		{
			if (no_ != null) {
				no_();
			}
		}
	}

	// Megabytes a minute over 3G, LTE and Wi-Fi, for the panel's estimated times.
	private static readonly int[] mbPerMinute_g = { 6, 30, 60 };

	private State state_;
	private IABGUIConfirm confirm_;

	// The installed assets are ready: nothing is left to install.
	public static bool IsInitIAB {
		get { return IsMustInstall == false; }
	}

	// Some file of the version list is newer than the one installed.
	public static bool IsMustInstall {
		get { return mustInstall().Count > 0; }
	}

	// A first install (nothing installed yet) rather than an update.
	public bool IsInstall {
		get {
			foreach (string path in Singleton<AssetsFileVersion>.Instance.Files.Keys) {
				if (PlayerPrefs.HasKey(path)) {
					return false;
				}
			}
			return true;
		}
	}

	public State CurrentState {
		get { return state_; }
	}

	void Start()
	{
		int size = 0;
		int unpack = 0;
		foreach (string path in mustInstall()) {
			size += entry(path, "size");
			unpack += entry(path, "unpack");
		}
		// The game can't be played without its assets, so No quits.
		state_ = new State(install, Application.Quit);
		confirm_ = GetComponentInChildren<IABGUIConfirm>();
		confirm_.setMessage(size, unpack, minutes(size, 0), minutes(size, 1), minutes(size, 2));
	}

	private void install()
	{
		state_ = new State(null, null);
		confirm_.Visible = false;
		StartCoroutine(installFiles());
	}

	// Downloads each file into the cache under its version and records it, then goes on to the title.
	private IEnumerator installFiles()
	{
		foreach (string path in mustInstall()) {
			AssetBundle bundle = null;
			while (bundle == null) {
				DirectLoader.Context context = ServiceLocator<DirectLoader>.Instance.load(path, true, entry(path, "version"));
				while (context.progress_ < 1f) {
					yield return null;
				}
				bundle = context.www_.assetBundle;
				context.www_.Dispose();
			}
			bundle.Unload(false);
			PlayerPrefs.SetInt(path, entry(path, "version"));
		}
		PlayerPrefs.Save();
		ServiceLocator<SceneChanger>.Instance.process("title", 0.0f);
	}

	private static ArrayList mustInstall()
	{
		ArrayList paths = new ArrayList();
		foreach (string path in Singleton<AssetsFileVersion>.Instance.Files.Keys) {
			if (PlayerPrefs.GetInt(path, 0) < entry(path, "version")) {
				paths.Add(path);
			}
		}
		return paths;
	}

	private static int entry(string path, string name)
	{
		Hashtable file = (Hashtable)Singleton<AssetsFileVersion>.Instance.Files[path];
		return (int)(double)file[name];
	}

	// Minutes, rounded up, to download size MB over network n.
	private static int minutes(int size, int n)
	{
		return (size + mbPerMinute_g[n] - 1) / mbPerMinute_g[n];
	}
}
