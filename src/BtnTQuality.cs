/*
 * Checkbox for the TerrainBump PlayerPrefs key, default 1. A click flips it between 0 and 1 and
 * updates the checkmark; it only saves the choice and applies nothing itself.
 */
using UnityEngine;

public class BtnTQuality : MonoBehaviour {
	
	public Transform Checkmark;
	
	void Start()
	{
		int status = PlayerPrefs.GetInt("TerrainBump", 1);
		Checkmark.gameObject.SetActive(status==1);
	}
	
	void OnClick()
	{
		int status = PlayerPrefs.GetInt("TerrainBump", 1);
		if (status==0) status = 1;
		else
			status = 0;
		PlayerPrefs.SetInt("TerrainBump", status);
		Checkmark.gameObject.SetActive(status==1);
	}
}
