/*
 * Shop card for one car upgrade, indexed by upgradeNumber into the player car's upgrades.
 * SetUpgradeCardLabels checks the upgrade's prerequisite and writes a colored status text. OnClick
 * buys, installs or toggles the upgrade, then saves and refreshes every card. canSetup persists
 * between calls, so OnClick uses the value from the last label refresh.
 */
using UnityEngine;

public class UpgradeCard : MonoBehaviour 
{
	public int upgradeNumber;
	
	GameObject StateLabel;
	bool canSetup;
	
	Level level;
	
	public void SetUpgradeCardLabels()
	{
		level = (Level)GameObject.Find("_Level").GetComponent(typeof(Level));
		UpgradesAndShaders UAS = (UpgradesAndShaders)GameObject.Find(level.playerCar).GetComponent(typeof(UpgradesAndShaders));
		
		// If several children are named StateLabel, the last one found wins.
		foreach (Transform t in this.transform)
		{
			if ((t.gameObject.name=="StateLabel"))
			{
				StateLabel = t.gameObject;
			}
		}
		
		UILabel slLbl = (UILabel)StateLabel.GetComponent(typeof(UILabel));
		slLbl.maxLineCount = 1;
		slLbl.shrinkToFit = true;
		slLbl.lineWidth = 150;
		
		{
			// upgradeRequred -1 means no prerequisite; otherwise it indexes the required upgrade,
			// which must have status 3.
			if (UAS.upgrades[upgradeNumber].upgradeRequred==-1) canSetup = true;
			else if (UAS.upgrades[upgradeNumber].upgradeRequred>-1) 
				canSetup = (UAS.upgrades[UAS.upgrades[upgradeNumber].upgradeRequred].status==3);
			
			if (canSetup)
			{
				// Status 0 shows the price, 1 is owned but not installed, 2 is pending install and
				// 3 is installed.
				switch (UAS.upgrades[upgradeNumber].status)
				{
				case 0:
					slLbl.color = Color.yellow;	
					slLbl.text = UAS.upgrades[upgradeNumber].Price.ToString()+"$";
					break;
				case 1:
					slLbl.color = Color.red;
					slLbl.text = "Not installed";
					break;
				case 2:
					slLbl.color = Color.green;
					slLbl.text = "Will be installed";
					break;
				case 3:
					slLbl.color = Color.green;
					slLbl.text = "Installed";
					break;
				}
			}
			else
			{
				// A locked card names the missing prerequisite and turns green if this upgrade is
				// already owned.
				slLbl.text = "Need "+UAS.upgrades[UAS.upgrades[upgradeNumber].upgradeRequred].Caption;
				if (UAS.upgrades[upgradeNumber].status>0)
				{
					slLbl.color = Color.green;
				}
				else
				{
					slLbl.color = Color.red;
				}
			}
		}
	}
	
	void OnClick()
	{
		Level level = (Level)GameObject.Find("_Level").GetComponent(typeof(Level));
		UpgradesAndShaders UAS = (UpgradesAndShaders)GameObject.Find(level.playerCar).GetComponent(typeof(UpgradesAndShaders));
		AudioManager AM = (AudioManager)GameObject.Find("_AudioManager").GetComponent(typeof(AudioManager));
		// Status 2 or 3 calls InstallUpgrade with false; status 1 installs when canSetup holds and
		// otherwise plays the error sound.
		if ((UAS.upgrades[upgradeNumber].status==2)||(UAS.upgrades[upgradeNumber].status==3))
		{
			UAS.InstallUpgrade(upgradeNumber, false);
		}
		else
		if ((UAS.upgrades[upgradeNumber].status==2)||(UAS.upgrades[upgradeNumber].status==1))
		{
			if (canSetup)
			{
				UAS.InstallUpgrade(upgradeNumber, true);
			}
			else
			{
				AM.PlaySound("error");
			}
		}
		else  //если оно еще не куплено
		if (UAS.upgrades[upgradeNumber].status==0)
		{
			if (UAS.upgrades[upgradeNumber].Price<=level.Money)
			{
				// Labels are refreshed first so canSetup is current; with an unmet prerequisite,
				// the bought upgrade stays at status 1.
				SetUpgradeCardLabels();
				if (canSetup) 
				{
					UAS.InstallUpgrade(upgradeNumber, true);
				}
				else
				{
					UAS.upgrades[upgradeNumber].status = 1;
				}
				// E.g. a price of 300 with 1000 money leaves 700.
				level.Money-=UAS.upgrades[upgradeNumber].Price;
				AM.PlaySound("cash");
				SetUpgradeCardLabels();
				level.UpdateMoney();
			}
			else
			{
				AM.PlaySound("error");
			}
		}
		// Saving and the card refresh run after every click, including refused ones.
		UAS.SaveUpgrades();
		level.UpdateAllUpgradesCards();
	}
}
