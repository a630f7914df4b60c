// Stand-in for the SysFont plug-in's text component: it holds its text.
using UnityEngine;

public class SysFontText : MonoBehaviour
{
	public string Text = "";
}
