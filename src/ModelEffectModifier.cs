using UnityEngine;

/// <summary>
/// Keeps an animated model's effects in step with the object it belongs to.
/// </summary>
public class ModelEffectModifier : MonoBehaviour
{
	public GameObject TargetObject { get; set; }
}
