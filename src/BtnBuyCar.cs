/*
 * Buys the shop's current car when the player can afford it, otherwise plays the error sound.
 */
using UnityEngine;

public class BtnBuyCar : MonoBehaviour {
	
	
	ShopLevel level;
	
	void Start () {
		level = GameObject.Find("_ShopLevel").GetComponent(typeof(ShopLevel)) as ShopLevel;
	}

	void OnClick () {
		
		// A price equal to the money counts as affordable.
		if(level.CurCarPrice <= level.Money){
			level.BuyCar();
		}else{
			AudioManager audioManager = GameObject.Find("_AudioManager").GetComponent(typeof(AudioManager)) as AudioManager;
			audioManager.PlaySound("error");
		}
		
	}
	
	
	
}
