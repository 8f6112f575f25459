/*
 * Moves this object's transform around a loop of points by blending position and rotation between
 * consecutive points. It can break off to fly to SpecPoint and later return to the first point.
 * Update acts on the current mode, while FlyToSpecPoint and FlyOutOfSpecPoint switch the mode and
 * restart the shared timer pointTransition.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	private enum Flymode
	{
		standard,
		fly_to_pt,
		fly_out
	};

	Flymode mode = Flymode.standard;

	public Transform[] points;
	public float speed;
	private int curPoint, goPoint;
	private float startTransition, pointTransition;
	public Transform SpecPoint;

	private float flyin_starttime;
	private Vector3 fly_start_point;
	private Quaternion fly_start_rot;

	void Start () {
		curPoint = 0;
		SetGoPoint();
		startTransition = Time.timeSinceLevelLoad;
		pointTransition = startTransition;
	}
	
	void Update () {
		switch (mode)
		{
			case Flymode.standard:
				// pointTransition advances by speed per second, and a leg ends once it is 10 past
				// startTransition; with speed 2 a leg takes 5 seconds, and the blend factor runs
				// from 0 to 1.
				pointTransition += speed * Time.deltaTime;
				if (pointTransition < startTransition+10) 
				{
					this.transform.position = Vector3.Lerp(points[curPoint].position, points[goPoint].position,( pointTransition - startTransition)/10);
					this.transform.rotation = Quaternion.Lerp(points[curPoint].rotation, points[goPoint].rotation,( pointTransition - startTransition)/10);
				} else {
					// Resetting both timers to the current time starts the next leg at blend
					// factor 0, and curPoint wraps to 0 after the last index.
					startTransition = Time.timeSinceLevelLoad;
					pointTransition = startTransition;
					curPoint++;
					if (curPoint > points.GetUpperBound(0)) 
					{
						curPoint=0;
					}
					SetGoPoint();
				}
				break;

			case Flymode.fly_to_pt:

				// The fly-in runs five times faster, and the factor passes 1 after one unit; Lerp
				// clamps there, so the camera holds at SpecPoint until FlyOutOfSpecPoint is
				// called.
				pointTransition += speed * Time.deltaTime * 5 ;
				if (pointTransition < flyin_starttime+2) 
				{
					this.transform.position = Vector3.Lerp(fly_start_point, SpecPoint.position,pointTransition - flyin_starttime);
					this.transform.rotation = Quaternion.Lerp(fly_start_rot, SpecPoint.rotation,pointTransition - flyin_starttime);

				}
				break;

			case Flymode.fly_out:

				pointTransition += speed * Time.deltaTime * 1 ;
				if (pointTransition < flyin_starttime+1) 
				{
					// Each frame blends from the current transform toward point 0, so the motion
					// slows as it closes in; afterwards the loop restarts on the leg from point 0
					// to point 1.
					this.transform.position = Vector3.Lerp(transform.position, points[0].position,pointTransition - flyin_starttime);
					this.transform.rotation = Quaternion.Lerp(transform.rotation, points[0].rotation,pointTransition - flyin_starttime);
				} 
				else 
				{
					curPoint=0;
					SetGoPoint();
					startTransition = Time.timeSinceLevelLoad;
					pointTransition = startTransition;
					mode = Flymode.standard;
				}
				break;
		}

	}
	public void FlyToSpecPoint()
	{
		fly_start_point = transform.position;
		fly_start_rot = transform.rotation;
		mode = Flymode.fly_to_pt;
		flyin_starttime = Time.timeSinceLevelLoad;
		pointTransition = flyin_starttime;
	}

	public void FlyOutOfSpecPoint()
	{
		mode = Flymode.fly_out;
		flyin_starttime = Time.timeSinceLevelLoad;
		pointTransition = flyin_starttime;
	}

	void SetGoPoint()
	{
		// With three points, curPoint 2 gives goPoint 0.
		goPoint = curPoint +1;
		if (goPoint > points.GetUpperBound(0)) 
		{
			goPoint=0;
		}
	}
}
