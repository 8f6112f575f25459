/*
 * A click calls ReturnToRace on the WayLevel component found on the "_Level" object.
 */
using UnityEngine;

public class BtnReturnToRace : MonoBehaviour {
	void OnClick()
	{
		WayLevel WL = (WayLevel)GameObject.Find("_Level").GetComponent(typeof(WayLevel));
		WL.ReturnToRace();
	}
}
