/*
 * On click, restarts the race car's engine, installs upgrade 17, sets its status to 0 and saves,
 * fills fuel to MaxFuel, then hides this button.
 */
using UnityEngine;

public class BtnJerrycan : MonoBehaviour {

	void OnClick() {
		
		WayLevel level = GameObject.Find("_Level").GetComponent(typeof(WayLevel)) as WayLevel;
		level.StartEngine();

		UpgradesAndShaders car = level.car.GetComponent( typeof(UpgradesAndShaders) ) as UpgradesAndShaders;
		CarSound sound = level.car.GetComponent( typeof(CarSound) ) as CarSound;

		car.block_sound = true;
		car.InstallUpgrade( 17, false );
		car.block_sound = false;
		
		car.upgrades[17].status = 0;
		car.SaveUpgrades();

		sound.Fuel = sound.MaxFuel;


		// Deactivating the button stops it being used a second time.
		gameObject.SetActive(false);
		
	}
}
