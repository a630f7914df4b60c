using UnityEngine;

/// <summary>
/// The service that tells the player a request failed and will be retried; brought up at boot.
/// </summary>
public class RetryErrorNotifier : MonoBehaviour
{
}
