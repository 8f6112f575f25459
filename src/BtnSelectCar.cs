/*
 * Forwards clicks to ShopLevel.SelectCar, looking up the "_ShopLevel" component once in Start.
 */
using UnityEngine;

public class BtnSelectCar : MonoBehaviour {
	
	ShopLevel level;
	
	void Start()
    {
		level = (ShopLevel)GameObject.Find("_ShopLevel").GetComponent(typeof(ShopLevel));
    }
	
	void OnClick()
	{
		level.SelectCar();
	}
}
