/*
 * Toggles the paint shop. Opening it copies the player car's three stored paint colors onto the
 * color1–3 swatches, shows ShowMenu and hides the four other buttons; closing reverses the
 * visibility.
 */
using UnityEngine;

public class BtnPaintShop : MonoBehaviour {
	
	public GameObject ShowMenu;
	
	public GameObject BtnHide1;
	public GameObject BtnHide2;
	public GameObject BtnHide3;
	public GameObject BtnHide4;
	
	public GameObject color1;
	public GameObject color2;
	public GameObject color3;
	
	bool shop = false;
	
	void OnClick()
	{
		shop = !shop;
		
		if (shop)
		{
			// The player car is found by the name held in Level.playerCar; its Color1–3 values are
			// the ones the color picker writes.
			Level Lvl = (Level)GameObject.Find("_Level").GetComponent(typeof(Level));
			Transform playerCar = GameObject.Find(Lvl.playerCar).transform;
			UpgradesAndShaders UAS = (UpgradesAndShaders)playerCar.gameObject.GetComponent(typeof(UpgradesAndShaders));
			color1.renderer.material.SetColor("_Color", UAS.Color1);
			color2.renderer.material.SetColor("_Color", UAS.Color2);
			color3.renderer.material.SetColor("_Color", UAS.Color3);
		}
		
		NGUITools.SetActive(ShowMenu, shop);
		
		NGUITools.SetActive(BtnHide1, !shop);
		NGUITools.SetActive(BtnHide2, !shop);
		NGUITools.SetActive(BtnHide3, !shop);
		NGUITools.SetActive(BtnHide4, !shop);
	}
}
