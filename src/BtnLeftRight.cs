/*
 * While held, scrolls the panel sideways, stopping once local x passes 0 moving right or -5000
 * moving left.
 */
using UnityEngine;

public class BtnLeftRight : MonoBehaviour {
	
	public float direction;
	public GameObject panel;
	
	private bool pressed = false;

	void Start () {
	
	}
	
	public void Update () {
		
		if(pressed){
			if(direction > 0){
				if(panel.transform.localPosition.x < 0){
					// The step is 0.005 × direction × deltaTime × screen height; for example, 600
					// px at 60 fps with direction 1 gives 0.05.
					panel.transform.Translate(0.005f * Vector3.right * direction * (Time.deltaTime * Screen.height) );
				}
			}else{
				if(panel.transform.localPosition.x > -5000){
					panel.transform.Translate(0.005f * Vector3.right * direction * (Time.deltaTime * Screen.height) );
				}
			}
		}
	
	}
	
	public void OnPress (bool isPressed) {
		pressed = isPressed;
	}
	
}
