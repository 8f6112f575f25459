/*
 * Trophy pop-in at level end: after StartEndScene and a further sdeltaTime it shows the renderer,
 * pulses the scale over the first second and keeps rotating at 60 degrees per second.
 */
using UnityEngine;

public class HudTrophyEnder : MonoBehaviour {
	
	private float startSceneEndTime;
	public float sdeltaTime;  // время между выигрышем и выпадением кубка
	private float dt; //время после того как кубок вылетел
	
	private float scale;
	private float scale_start;
	
	private bool inited = false;
	
	void Start () {
		scale_start = transform.localScale.x;
	}
	
	void Update () 
	{
		if ((inited)&&(Time.timeSinceLevelLoad>startSceneEndTime))
		{
			if (!gameObject.renderer.enabled)
				gameObject.renderer.enabled = true;
			dt = Time.timeSinceLevelLoad - startSceneEndTime;
			// The scale multiplier is 2*sqrt(dt) from 0.2 to 0.5 s and 2*sqrt(1-dt) from 0.5 to
			// 0.8 s, e.g. 1.0 at both 0.25 and 0.75. Before 0.2 s it stays 0, and from 0.8 to 1 s
			// it holds its last value.
			if ((dt>0.2f)&&(dt<0.5f))
			{
				scale = Mathf.Sqrt(dt)*2.0f;
			}
			if ((dt>0.5f)&&(dt<0.8f))
			{
				scale = Mathf.Sqrt(1-dt)*2.0f;
			}
			// After one second, the last applied scale is kept.
			if ((dt>0.0f)&&(dt<1.0f))
			{
				transform.localScale = new Vector3(scale*scale_start,scale*scale_start,scale*scale_start);
			}
			
			transform.Rotate(0, 60 * Time.deltaTime, 0);
		}
	}
	
	public void StartEndScene()
	{
		Debug.Log("Trophy.StartEndScene");
		startSceneEndTime = Time.timeSinceLevelLoad + sdeltaTime;
		inited = true;
	}
}
