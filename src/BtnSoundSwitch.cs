/*
 * Sound on/off checkbox backed by the UseSound PlayerPrefs key, which defaults to 1 (on).
 */
using UnityEngine;

public class BtnSoundSwitch : MonoBehaviour {
	
	public Transform Checkmark;
	
	void Start()
	{
		int status = PlayerPrefs.GetInt("UseSound", 1);
		Checkmark.gameObject.SetActive(status==1);
	}
	
	void OnClick()
	{
		int status = PlayerPrefs.GetInt("UseSound", 1);
		// Any stored value other than 0 flips to 0, so the key always ends as 0 or 1; the
		// checkmark and AudioManager then follow it.
		if (status==0) status = 1;
		else
			status = 0;
		PlayerPrefs.SetInt("UseSound", status);
		Checkmark.gameObject.SetActive(status==1);
		AudioManager AM = (AudioManager)GameObject.Find("_AudioManager").GetComponent(typeof(AudioManager));
		AM.SetAudio(status==1);
	}
}
