using UnityEngine;

/// <summary>
/// The service that tells the player the server is under maintenance; brought up at boot.
/// </summary>
public class MaintenanceNotify : MonoBehaviour
{
}
