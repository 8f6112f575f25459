/*
 * A click loads the "way1" scene; Start and Update are empty.
 */
using UnityEngine;

public class RaceButton : MonoBehaviour {
	
	void Start () 
	{
	}
	
	void Update()
	{
		
	}
	
	void OnClick () {
		Application.LoadLevel("way1");
	}
}
