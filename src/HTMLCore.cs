using UnityEngine;

/// <summary>
/// Base of the web page mediators.
/// </summary>
public class HTMLCore : MonoBehaviour
{
}
