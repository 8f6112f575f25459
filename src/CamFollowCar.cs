/*
 * Chase camera: each frame it sits at the car plus deltaCam and looks at the car plus deltaLook,
 * with its height capped at maxY, unless StaticCamPos (set by CameraTonnel) pins it to a fixed
 * spot. Once the target X drops to minx or below, it asks WayLevel to end the scene a single time.
 */
using UnityEngine;

public class CamFollowCar : MonoBehaviour {
	
	private WayLevel wl;
	public Transform cartr;
	private Transform mt;
	public Vector3 deltaCam;
	public Vector3 deltaLook;
	public Transform StaticCamPos;
	public bool StaticFixRotation = false;
	
	public float minx;
	public float maxY = 50f;
	
	private Vector3 newPos;
	private Vector3 lookPos;
	
	private float dy;
	
	private bool alreadyEnded = false;
	
	void Start()
	{
		mt = gameObject.transform;
	}
	
	void Update () 
	{
		// Nothing happens until cartr is assigned.
		if (cartr)
		{
			newPos = cartr.position + deltaCam;
			if (newPos.x>minx)
			{
				if (newPos.y>maxY)
				{
					// Clamping the height lowers the look point by the same excess; e.g. newPos.y
					// 55 with maxY 50 gives dy 5 and a look point 5 lower.
					dy = newPos.y-maxY;
					newPos = new Vector3(newPos.x, maxY, newPos.z);
					lookPos = cartr.position+deltaLook-Vector3.up*dy;
				}
				else
					lookPos = cartr.position+deltaLook;
				
				if (StaticCamPos)
				{
					mt.position = StaticCamPos.position;
					if (StaticFixRotation) mt.rotation = StaticCamPos.rotation;
				}
				else
				{
					mt.position = newPos;
					mt.LookAt(lookPos); 
				}
			}
			else
			{
				// alreadyEnded limits EndScene to one call while the car stays past minx.
				if (!alreadyEnded)
				{
					WayLevel WL = (WayLevel)GameObject.Find("_Level").GetComponent(typeof(WayLevel));
					WL.EndScene();
				
					alreadyEnded = true;
				}
			}
		}
	}
}
