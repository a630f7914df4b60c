using System.IO;
using UnityEngine;

/// <summary>
/// The game's settings: where its servers are, and how this device runs it. The server addresses
/// point at this machine; setup points the game at the host the page hands over.
/// </summary>
public class Configs : MonoBehaviour
{
	public enum ContainerType {
		standard,
		yahoo
	}

	public enum LayoutType {
		High,
		Low
	}

	public enum DevicePerformance {
		High,
		Low
	}

	public static string pubWebServerHost_g = "127.0.0.1";
	public static string pubLoginMobileUrl = "http://127.0.0.1/server/login_mobile.php";
	public static string pubLoginUrl = "http://127.0.0.1/server/login.php";
	public static string PublicDownloadsAssetsServer = "http://127.0.0.1/";
	public static string jsonFilePath_g = Path.Combine(System.AppContext.BaseDirectory, "Resources", "tables") + "/";
	public static string msgpackFilePath_g = jsonFilePath_g;

	private string hostName_ = "127.0.0.1";

	public ContainerType Container { get; set; }
	public LayoutType Layout { get; set; }
	public DevicePerformance Performance { get; set; }
	public bool IsDebugMode { get; set; }
	public bool IsLocalDevelopMode { get; set; }
	public bool IsLocalHostSetting { get; set; }

	/// <summary>The app's own revision; a bundled revision above it asks for an update.</summary>
	public int RevisionSpNo { get; set; }
	public int ServerRevisionNo { get; set; }
	public int ClientRevisionNo { get; set; }
	public int TableRevisionNo { get; set; }
	public string AccountId { get; set; }

	public Configs()
	{
		RevisionSpNo = 1;
	}

	/// <summary>
	/// Points the game at host ("name[:port]", no scheme).
	/// </summary>
	public void setup(string host)
	{
		hostName_ = host;
	}

	public string HostName {
		get { return hostName_; }
	}

	public string ServerBase {
		get { return hostName_; }
	}

	public string DownloadsBase {
		get { return "http://" + hostName_ + "/"; }
	}

	public float ScreenWidth {
		get { return Screen.width; }
	}

	public float ScreenHeight {
		get { return Screen.height; }
	}

	/// <summary>
	/// Free space on the disk that holds the game, for the asset cache.
	/// </summary>
	public static long availableDiskSpace()
	{
		return new DriveInfo(System.AppContext.BaseDirectory).AvailableFreeSpace;
	}
}
