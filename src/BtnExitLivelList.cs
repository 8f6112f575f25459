/*
 * Hides the level list on click and reactivates every object in showArray.
 */
using UnityEngine;

public class BtnExitLivelList : MonoBehaviour {

	public Transform levelList;
	public Transform[] showArray;

	void OnClick() {
		levelList.gameObject.SetActive(false);
		foreach(Transform item in showArray){
			item.gameObject.SetActive(true);
		}
	}
}
