/*
 * Opens the level list: a click activates levelList and deactivates every object in hideArray.
 */
using UnityEngine;

public class BtnLevelList : MonoBehaviour {
	
	public Transform levelList;
	public Transform[] hideArray;
	
	void OnClick()
	{
		levelList.gameObject.SetActive(true);
		foreach (Transform t in hideArray)
		{
			t.gameObject.SetActive(false);
		}
	}
}
