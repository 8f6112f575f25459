/*
 * A click advances to the next level through the WayLevel component on the "_Level" object.
 */
using UnityEngine;

public class BtnNextLevel : MonoBehaviour {
	
	void OnClick()
	{
		WayLevel WL = (WayLevel)GameObject.Find("_Level").GetComponent(typeof(WayLevel));
		WL.NextLevel();
	}
}
