/*
 * Runs a car shop screen. It spawns the car prefab selected by CarNumber at the CarStartPos
 * marker, fills the info labels from the car's CarInfo, and shows either Buy or Select depending
 * on ownership flags kept in PlayerPrefs. The balance is also kept in PlayerPrefs, with a default
 * of 2500. Start must find CarStartPos before LoadCarByNumber runs, because each car is placed at
 * and parented to that marker. BuyCar deducts CurCarPrice, writes the car as owned and reloads it,
 * so the labels and buttons switch to the owned state.
 */
using UnityEngine;

public class ShopLevel : MonoBehaviour {

	public int CarNumber;
	/// <summary>
	/// These are prefab names for Resources.Load, indexed by CarNumber from 0 to 5. Each name also
	/// becomes the spawned object's name and its ownership key in PlayerPrefs.
	/// </summary>
	string[] cars = new string[6]{"Lada", "Beetle", "Uaz", "Jeep", "Mitsu", "Hummer"};
	GameObject car;
	Transform CarStartPos;
	UpgradesAndShaders us;
	CarControl cc;
	public int Money;
	public UILabel lblMoney;
	public int CurCarPrice;
	public GameObject buttonBuy;
	public GameObject buttonSelect;
	
	public Transform MsgPlsBuyACar;
	public int msgMode = 0;
	public float StartNoCarMessageTime;

	// Use this for initialization
	void Start () {
		
		CarStartPos = GameObject.Find("CarStartPos").transform;
		
		LoadCarByNumber();
		
		Money = PlayerPrefs.GetInt("Money", 2500);
		UpdateMoney();
	}
	
	// Update is called once per frame
	void Update () {

		if(car) {
			// This is set again every frame so the car on display never reacts to player input.
			cc.readUserInput = false;
		}
		
		if(msgMode == 1) {
			// The warning stays up for 3 seconds after StartNoCarMessageTime, then it is hidden
			// and the alarm stops.
			if((Time.timeSinceLevelLoad - StartNoCarMessageTime) > 3) {
				msgMode = 0;
				MsgPlsBuyACar.gameObject.SetActive(false);
				GameObject.Find("alarm").audio.Stop();
			}
			
			// The sprite blinks between alpha 0 and 1. For example, when sin is 0 the alpha is
			// 0.5.
			SetSpriteAlpha(MsgPlsBuyACar, 0.5f + 0.5f * Mathf.Sin(Time.timeSinceLevelLoad * 15));
		}
		
	}
	
	public void LoadCarByNumber() {
		
		if(car) {
			car.SetActive(false);
			Destroy(car);
		}
		

		car = (GameObject)Instantiate(Resources.Load(cars[CarNumber], typeof(GameObject)));
		
		cc = (CarControl)car.GetComponent(typeof(CarControl));
		// A brake input of 1 holds the car still on the start marker.
		cc.brakeInput = 1; 
		cc.readUserInput = false;
		
		car.transform.position = CarStartPos.position;
		car.transform.rotation = CarStartPos.rotation;
		car.transform.parent = CarStartPos;

		// Renaming removes the "(Clone)" suffix that Instantiate adds, so car.name matches the
		// PlayerPrefs key read by IsCarOwned and written by SetPlayerCar.
		car.name = cars[CarNumber];
		
		us = (UpgradesAndShaders)car.GetComponent(typeof(UpgradesAndShaders));
		us.Init();
		us.LoadUpgrades();
		us.SetupAllUpgrades();
		
		
		SuspensionVisual suspvisual = (SuspensionVisual)car.GetComponent(typeof(SuspensionVisual));
		suspvisual.Init();
		
		
		CarInfo ci = (CarInfo)car.GetComponent(typeof(CarInfo));

	
	
		SetLabelText("lbCaption", ci.Caption);
		SetLabelText("lbMass", ci.Mass.ToString());
		SetLabelText("lbPower", ci.Power);
		SetLabelText("lbTorque", ci.Torque);
		SetLabelText("lbTraction", ci.Traction);
		
		
		if(IsCarOwned()) {
			SetLabelText("lbPrice", "Owned");
			// An owned car has a price of 0, so BuyCar would deduct nothing for it.
			CurCarPrice = 0;
		} else {
			SetLabelText("lbPrice", ci.price.ToString() + "$");
			CurCarPrice = ci.price;
		}
		
		
		if(IsCarOwned()) {
			buttonBuy.SetActive(false);
			buttonSelect.SetActive(true);
		} else {
			buttonBuy.SetActive(true);
			buttonSelect.SetActive(false);
		}
	
	}
	
	
	public void ChangeCarNumber(int dir) {
		
		CarNumber += dir;
	
		// The index wraps around: 5 + 1 becomes 0, and 0 - 1 becomes 5.
		if(CarNumber > 5) CarNumber = 0;
		if(CarNumber < 0) CarNumber = 5;

		if(car) {
			Destroy(car);
		
			LoadCarByNumber();
		}
	}
	
	public void SetLabelText(string labelName, string Text) {
		UILabel lb = (UILabel)GameObject.Find(labelName).GetComponent(typeof(UILabel));
		lb.text = Text;
	}

	public void UpdateMoney() {
		lblMoney.text = Money.ToString();
		PlayerPrefs.SetInt("Money", Money);
	}
	
	public void BuyCar() {
		AudioManager am = (AudioManager)GameObject.Find("_AudioManager").GetComponent(typeof(AudioManager));
		am.PlaySound("cash");
		
		// The balance is saved before ownership is written and the car is reloaded.
		Money -= CurCarPrice;
		UpdateMoney();
		
		SetPlayerCar(car.name);
		
		// Reloading the car turns the price label into "Owned" and swaps Buy for Select.
		LoadCarByNumber();
	
	}
	
	bool IsCarOwned() {
		int carowned = PlayerPrefs.GetInt(car.name, 0);
		// A stored value of 1 or 2 counts as owned; the default of 0 means the car is not owned.
		return ((carowned == 1) || (carowned == 2)); 
		
	}
	
	
	void SetPlayerCar(string CarName) {
		// Stores the displayed car as the player's car and writes 2 under its name, a value
		// IsCarOwned accepts as owned.
		PlayerPrefs.SetString("PlayerCar", car.name);
		PlayerPrefs.SetInt(car.name, 2);
		
	}
	
	public void SelectCar() {
		SetPlayerCar(car.name);
	}
	
	private void SetSpriteAlpha(Transform sprite, float a) {
		UISprite s = (UISprite)sprite.gameObject.GetComponent(typeof(UISprite));
		s.alpha = a;
	}
	
	
}
