/*
 * Level-select button that unlocks its scene from the saved MaxLevel progress, shows the trophies
 * earned there, and on click loads the scene only when it is unlocked.
 */
using UnityEngine;

public class BtnLoadScene : MonoBehaviour {
	
	public string sceneName;
	public Transform LockIcon;
	public Transform[] TrophyIcons;
	public int defaultLevelStatus;
	
	private int status;
	
	void Start()
	{
		// The level number is the scene name after its first three characters, minus one; e.g.
		// "way3" gives 2, so it unlocks once MaxLevel is at least 2.
		int levelNum = ExtractLevelNumber(sceneName)-1;
		int MaxLevel = PlayerPrefs.GetInt("MaxLevel", 1);
		
		if (MaxLevel>=levelNum)
		{
			status = 1;
		}
		
		LockIcon.gameObject.SetActive(status==0);
		// Shows the first numtr trophy icons in array order and hides the rest.
		int numtr = PlayerPrefs.GetInt(sceneName+"trophys", 0);
		int nc = 0;
		foreach (Transform t in TrophyIcons)
		{
			t.gameObject.SetActive(nc<numtr);
			nc++;
		}
	}
	
	void OnClick()
	{
		if (status==1)
		{
			Application.LoadLevel(sceneName);
		}
	}
	
	int ExtractLevelNumber(string levelName)
	{
		return int.Parse(levelName.Substring(3, levelName.Length-3));
	}
}
