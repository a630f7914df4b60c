using System;
using UnityEngine;

/// <summary>
/// Serializable so Unity's JsonUtility can fill this wrapper, since it cannot parse a top-level
/// JSON array.
/// </summary>
[Serializable]
public class ArrayIndexes
{
    public int[] indexes;
}
public class TestUrl : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		// Clicking the button opens the page in the device's external browser, not the in-game
		// one.
		if (GUI.Button(new Rect(10, 10, 150, 150), "Login"))
		{
            Application.OpenURL("http://203.0.113.36/server/bb.html");
		}
	}
	
}
