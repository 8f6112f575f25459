using UnityEngine;

/// <summary>
/// Keeps the shadow projector over the car at a fixed direction.
/// </summary>
public class ShadowFollow : MonoBehaviour {
	
	public Transform projectorPlace;
	public bool inited;
	
	Quaternion direction;
	
	public void InitDirection(){
		direction = transform.rotation;
	}
	
	void LateUpdate () {
		if (inited){
			transform.position = projectorPlace.position;
			transform.rotation = direction;
		}
	}
}
