using UnityEngine;

/// <summary>
/// Marks a terrain piece that receives the car's shadow.
/// </summary>
public class ShadowReceiver : MonoBehaviour {
}
