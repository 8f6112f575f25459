/*
 * Car quality selector with four levels stored in CarsQuality (default 2, "Medium"). It writes the
 * level name to cQualityLabel and activates the matching one of qi0–qi3. Each click advances the
 * level and then calls InitShaders on the player car.
 */
using UnityEngine;

public class btOptionCarLevel : MonoBehaviour {
	
	public GameObject qi0;
	public GameObject qi1;
	public GameObject qi2;
	public GameObject qi3;
	
	
	private string[] qualityNames = {"Min","Low","Medium","High"};
	
	void Start () {
		int status = PlayerPrefs.GetInt("CarsQuality", 2);
		
		UILabel UL = (UILabel)GameObject.Find("cQualityLabel").GetComponent(typeof(UILabel));
		UL.text = qualityNames[status];
		
		qi0.SetActive(status==0);
		qi1.SetActive(status==1);
		qi2.SetActive(status==2);
		qi3.SetActive(status==3);
	}
	
	void OnClick ()
	{
			int status = PlayerPrefs.GetInt("CarsQuality", 2);		
			// Cycles 0, 1, 2, 3 and back to 0; any value above 3 also wraps to 0.
			status++;
			if (status>3) status = 0;
		
		PlayerPrefs.SetInt("CarsQuality", status);
		UILabel UL = (UILabel)GameObject.Find("cQualityLabel").GetComponent(typeof(UILabel));
		UL.text = qualityNames[status];
		
		qi0.SetActive(status==0);
		qi1.SetActive(status==1);
		qi2.SetActive(status==2);
		qi3.SetActive(status==3);
		
		//на месте машины посмотреть качество
		Level Lvl = (Level)GameObject.Find("_Level").GetComponent(typeof(Level));
		Transform playerCar = GameObject.Find(Lvl.playerCar).transform;
		UpgradesAndShaders UAS = (UpgradesAndShaders)playerCar.gameObject.GetComponent(typeof(UpgradesAndShaders));
		
		// InitShaders runs only after the new value has been saved; the car is found by the name
		// in Level.playerCar.
		UAS.InitShaders();
			
	}
}
