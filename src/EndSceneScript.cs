using UnityEngine;

/// <summary>
/// Finish screen: swaps the race HUD for the finish panel and drops one trophy per trophy taken.
/// </summary>
public class EndSceneScript : MonoBehaviour {
	
	public GameObject HudPanel;
	public GameObject FinishPanel;
	public HudTrophyEnder[] trophyEnders;
	
	public void EndSceneStart(){
		HudPanel.SetActive(false);
		FinishPanel.SetActive(true);
		
		WayLevel level = (WayLevel) GameObject.Find("_Level").GetComponent(typeof(WayLevel));
		for (int i = 0; i < level.trophys && i < trophyEnders.Length; i++){
			trophyEnders[i].StartEndScene();
		}
	}
}
