/*
 * Sets which paint slot, 1 to 3 in the picker's switch, the "sb" color picker edits next.
 */
using UnityEngine;

public class ColorButton : MonoBehaviour 
{
	public int color;
	
	void OnClick()
	{
		ColorSaturationBrightnessPicker CSBP = (ColorSaturationBrightnessPicker)GameObject.Find("sb").GetComponent(typeof(ColorSaturationBrightnessPicker));
		CSBP.activeColor = color;
	}
}
