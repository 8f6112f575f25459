/*
 * A click calls RestartLevel and then ReturnToRace, in that order, on the WayLevel component of
 * "_Level".
 */
using UnityEngine;

public class BtnRestartLevel : MonoBehaviour {
	void OnClick()
	{
		WayLevel WL = (WayLevel)GameObject.Find("_Level").GetComponent(typeof(WayLevel));
		WL.RestartLevel();
		WL.ReturnToRace();
	}
}
