using UnityEngine;

public class Trophy : Prize {
	
	public void InitTrophy(Transform prizeTaker){
		InitPrize(prizeTaker);
	}
	
	/// <summary>
	/// Each trophy adds exactly one to the level's count.
	/// </summary>
	protected override void Take(){
		level.AddTrophy(1);
	}
}
