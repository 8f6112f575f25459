using UnityEngine;

public class SwitchCarInShop : MonoBehaviour {

	public int direction;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick() {
	
		// Requires an object named _ShopLevel in the scene.
		ShopLevel slvl = (ShopLevel)GameObject.Find("_ShopLevel").GetComponent(typeof(ShopLevel));
		slvl.ChangeCarNumber(direction);
	
	}
}
