using UnityEngine;

/// <summary>
/// Key values of a wheel friction curve: grip at slip 1, drift at slip 1 + gripRange.
/// </summary>
[System.Serializable]
public class CarFrictionCurve {
	public float grip = 1;
	public float gripRange = 1;
	public float drift = 0.6f;
	public float driftSlope = 0;
}
