/*
 * On Start it loads "carshop" if no PlayerCar is saved (or the saved value is "nocar"), and
 * "garage" otherwise.
 */
using UnityEngine;

public class CheckWhereToGo : MonoBehaviour {
	void Start()
    {
        string choice = GetPlayerCar();
		if (choice=="nocar")
		{
			Application.LoadLevel("carshop");
		}
		else
		{
			Application.LoadLevel("garage");
		}
    }
	
	string GetPlayerCar()
    {
        return PlayerPrefs.GetString("PlayerCar", "nocar");
    }
}
