/*
 * Exposes whether this button is held, updated by OnPress callbacks.
 */
using UnityEngine;

public class BtnAcceleration : MonoBehaviour {

	public bool pressed = false;

	private void Start () {
	
	}
	
	private void Update () {

	}
	
	public void OnPress (bool isPressed) {
		pressed = isPressed;
	}
}
