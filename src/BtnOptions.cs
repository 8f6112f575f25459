/*
 * Toggles every object in opts together, taking the new state from the first entry's current one,
 * so opts needs at least one element.
 */
using UnityEngine;

public class BtnOptions : MonoBehaviour {
	
	public Transform[] opts;
	
	void OnClick()
	{
		bool status = !opts[0].gameObject.activeSelf;
		foreach (Transform t in opts)
		{
			t.gameObject.SetActive(status);
		}
	}
}
