/*
 * Leaves the car shop for the garage, unless no car is saved in PlayerPrefs; in that case it
 * raises the buy-a-car warning instead.
 */
using UnityEngine;

public class BtnShopExit : MonoBehaviour {
	
	void OnClick()
	{
		string playerCar = GetPlayerCar();
		if (playerCar=="nocar")
		{
			ShopLevel shop = (ShopLevel)GameObject.Find("_ShopLevel").GetComponent(typeof(ShopLevel));
			// Sets ShopLevel's message mode and its start time, plays the alarm and shows the
			// warning object.
			shop.msgMode = 1;
			shop.StartNoCarMessageTime = Time.timeSinceLevelLoad;
			AudioManager AM = (AudioManager)GameObject.Find("_AudioManager").GetComponent(typeof(AudioManager));
			AM.PlaySound("alarm");
			shop.MsgPlsBuyACar.gameObject.SetActive(true);
		}
		else
		{
			Application.LoadLevel("garage");
		}
	}
	
	string GetPlayerCar()
    {
        // A missing key yields "nocar", so having no saved car and a saved "nocar" are treated
        // alike.
        return PlayerPrefs.GetString("PlayerCar", "nocar");
    }
}
