/*
 * Plays background music and effects from child objects named after each sound; Start reads the
 * UseMusic and UseSound preferences, both defaulting to 1, to start a random track and pause or
 * unpause the listener.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public string[] tracks;
	
	private AudioClip currentClip;
	private bool  musicLoaded = false;
	
	private void Start(){
		
		int useMusic = PlayerPrefs.GetInt("UseMusic",1);
		if(useMusic == 1){
			LoadMusic();
			StartMusic(); 
		}

		int useSound = PlayerPrefs.GetInt("UseSound",1);	
		SetAudio(useSound == 1);
	}
	
	public void PlaySound(string soundName){
		foreach (Transform child in transform) {
			if(child.gameObject.name == soundName){
				child.gameObject.audio.Play();
			}
		}
	}
	
	public void PlaySoundWithPitch(string soundName,float pitch){
		foreach (Transform child in transform) {
			if(child.gameObject.name == soundName){
				child.gameObject.audio.pitch = pitch;
				child.gameObject.audio.Play();
			}
		}
	}
	
	
	private void LoadMusic(){
		
		if(tracks.Length > 0){
			// Integer Random.Range excludes the maximum, so three tracks give an index from 0 to
			// 2.
			int trackNum = Random.Range(0,tracks.Length);
			currentClip = Resources.Load("Music/track"+tracks[trackNum]) as AudioClip;	
		}
		
		// Set even with no tracks, so StartMusic never retries loading.
		musicLoaded = true;
	}
	
	public void StopMusic(){
		audio.Stop();
	}
	
	public void StartMusic(){
		if(!musicLoaded){
			LoadMusic();
		}
		audio.PlayOneShot(currentClip,1);	
	}
	
	
	public void SetAudio(bool isOn){
		AudioListener.pause = !isOn; 
	}
	
}
