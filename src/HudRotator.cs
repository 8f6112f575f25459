/*
 * Spins its object 100 degrees per second about the local Y axis, independent of frame rate.
 */
using UnityEngine;

public class HudRotator : MonoBehaviour {
	private Transform myTransform;
	
	void Start ()
	{
		myTransform = transform;
	}
	
	void Update () 
	{
		myTransform.Rotate(0, 100 * Time.deltaTime, 0);
	}
}
