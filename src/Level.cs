using UnityEngine;

/// <summary>
/// Garage: shows the saved car held by its brake, the money, and the upgrade cards.
/// </summary>
public class Level : MonoBehaviour {
	
	public string playerCar;
	public int Money;
	public UILabel lblMoney;
	// Parent of every UpgradeCard; it may be hidden.
	public GameObject UpgradesMenu;
	
	void Start () {
		playerCar = PlayerPrefs.GetString("PlayerCar", "nocar");
		Transform CarStartPos = GameObject.Find("CarStartPos").transform;
		
		GameObject car = (GameObject) Instantiate(Resources.Load(playerCar, typeof(GameObject)));
		car.transform.position = CarStartPos.position;
		car.transform.rotation = CarStartPos.rotation;
		// UpgradeCard and the paint shop find the car by this name.
		car.name = playerCar;
		
		UpgradesAndShaders us = (UpgradesAndShaders) car.GetComponent(typeof(UpgradesAndShaders));
		us.Init();
		us.LoadUpgrades();
		us.SetupAllUpgrades();
		
		SuspensionVisual sv = (SuspensionVisual) car.GetComponent(typeof(SuspensionVisual));
		sv.Init();
		
		CarControl cc = (CarControl) car.GetComponent(typeof(CarControl));
		cc.brakeInput = 1;
		cc.readUserInput = false;
		
		Money = PlayerPrefs.GetInt("Money", 0);
		UpdateMoney();
		UpdateAllUpgradesCards();
	}
	
	public void UpdateMoney(){
		lblMoney.text = Money.ToString();
		PlayerPrefs.SetInt("Money", Money);
	}
	
	public void UpdateAllUpgradesCards(){
		foreach (UpgradeCard card in UpgradesMenu.GetComponentsInChildren<UpgradeCard>(true)){
			card.SetUpgradeCardLabels();
		}
	}
}
