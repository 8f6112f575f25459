/*
 * Loads the car shop scene when this button is clicked.
 */
using UnityEngine;

public class BtnCarShop : MonoBehaviour {

	
	void OnClick() {

		Application.LoadLevel("carshop");

	}
	
}
