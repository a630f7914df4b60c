using UnityEngine;

/// <summary>
/// The objects every scene shares, as the scene wires them.
/// </summary>
public class GloabalObjectRead : MonoBehaviour
{
	public GameObject statusObject_;
	public GameObject winCameraObject_;

	public GameObject StatusObject {
		get { return statusObject_; }
	}

	public GameObject WinCameraObject {
		get { return winCameraObject_; }
	}

	public OptionMenu optionObj_;

	public OptionMenu optionObj {
		get { return optionObj_; }
	}
}
