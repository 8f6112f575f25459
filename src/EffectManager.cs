/*
 * Reuses child particle systems as effects: CreateEffect moves every child named effect to
 * position and restarts its particles; if no child matches, nothing happens.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {
	
	public enum EmitMode {none, mud, water, snow};
	
	public EmitMode emitModeF = EmitMode.none;
	public EmitMode emitModeB = EmitMode.none;
	
	public void CreateEffect(string effect, Vector3 position)
	{
		foreach (Transform t in transform)
		{
			if (t.name==effect)
			{
				t.position = position;
				// Calling Stop before Play restarts a running effect from the beginning.
				t.gameObject.particleSystem.Stop();
				t.particleSystem.Play();
			}
		}
	}
}
