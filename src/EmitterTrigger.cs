using UnityEngine;

/// <summary>
/// Ground settings for the x-range of this object's collider; WayLevel copies them and destroys it.
/// </summary>
public class EmitterTrigger : MonoBehaviour {
	public EffectManager.EmitMode emit;
	public float gripK = 1;
	public bool NeedSnorkel;
	public float waterPosition;
}
