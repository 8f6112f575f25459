/*
 * On click, asks the _Level object's WayLevel to exit the race.
 */
using UnityEngine;

public class BtnExitRace : MonoBehaviour {

	void OnClick() {

		WayLevel level = GameObject.Find("_Level").GetComponent(typeof(WayLevel)) as WayLevel;
		level.ExitRace();

	}
	
}
