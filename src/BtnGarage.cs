/*
 * Loads the garage scene when this button is clicked.
 */
using UnityEngine;

public class BtnGarage : MonoBehaviour {


	void OnClick() {
		
		Application.LoadLevel("garage");
	
	}

}
