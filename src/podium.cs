using UnityEngine;

public class podium : MonoBehaviour {

	// Use this for initialization
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The step scales with deltaTime, so the spin rate does not depend on frame rate.
		transform.RotateAround(Vector3.up, Time.deltaTime/10);
	}
}
