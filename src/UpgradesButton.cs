/*
 * Toggles the auto-parts menu: opening it shows RightMenu, hides the four other buttons and flies
 * the "Cam" CameraFollow to its special point; closing reverses both.
 */
using UnityEngine;

public class UpgradesButton : MonoBehaviour {
	
	public GameObject RightMenu;
	
	public GameObject BtnHide1;
	public GameObject BtnHide2;
	public GameObject BtnHide3;
	public GameObject BtnHide4;
	
	bool autoparts = false;
	
	void OnClick()
	{
		autoparts = !autoparts;
		NGUITools.SetActive(RightMenu, autoparts);
		
		NGUITools.SetActive(BtnHide1, !autoparts);
		NGUITools.SetActive(BtnHide2, !autoparts);
		NGUITools.SetActive(BtnHide3, !autoparts);
		NGUITools.SetActive(BtnHide4, !autoparts);
		
		CameraFollow CF = (CameraFollow)GameObject.Find("Cam").GetComponent(typeof(CameraFollow));
		if (autoparts)
		{
			CF.FlyToSpecPoint();
		}
		else
		{
			CF.FlyOutOfSpecPoint();
		}
	}
}
