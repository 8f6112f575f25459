/*
 * Trigger zone that pins the "Cam" camera's CamFollowCar to viewCamera while something is inside,
 * optionally copying its rotation, and frees the camera on exit.
 */
using UnityEngine;

public class CameraTonnel : MonoBehaviour {
	
	private Transform cam;
	private CamFollowCar cf;
	public Transform viewCamera;
	public bool ViewCameraFixed = false;
	private bool activated = false;

	void Start ()
	{
		cam = GameObject.Find("Cam").transform;
		cf = (CamFollowCar)cam.GetComponent(typeof(CamFollowCar));
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Any collider switches the view. Exit always clears the position to null, so with
		// overlapping zones, leaving one does not restore the other.
		cf.StaticCamPos = viewCamera;
		cf.StaticFixRotation = this.ViewCameraFixed;
	}
	
	void OnTriggerExit(Collider other)
	{
		cf.StaticCamPos = null;
		cf.StaticFixRotation = false;
	}
}
