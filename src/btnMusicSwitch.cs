/*
 * Music on/off checkbox backed by the UseMusic PlayerPrefs key, which defaults to 1.
 */
using UnityEngine;

public class btnMusicSwitch : MonoBehaviour {
	
	public Transform Checkmark;
	
	void Start()
	{
		int status = PlayerPrefs.GetInt("UseMusic", 1);
		Checkmark.gameObject.SetActive(status==1);
	}
	
	void OnClick()
	{
		int status = PlayerPrefs.GetInt("UseMusic", 1);
		// Zero flips to 1 and any other value flips to 0; the saved value then drives the
		// checkmark and starts or stops the music through AudioManager.
		if (status==0)
		{
			status = 1;
		}
		else
			status = 0;
		PlayerPrefs.SetInt("UseMusic", status);
		
		Checkmark.gameObject.SetActive(status==1);
		AudioManager AM = (AudioManager)GameObject.Find("_AudioManager").GetComponent(typeof(AudioManager));
		switch (status)
		{
		case 0:
			AM.StopMusic();
			break;
		case 1:
			AM.StartMusic();
			break;
		}
	}
}
