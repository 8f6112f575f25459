/*
 * A pickup that calls the race level's AddFuel once taken.
 */
using UnityEngine;

public class Fuel : Prize {
	
	public void InitFuel(Transform prizeTaker){
		InitPrize(prizeTaker);
	}
	
	protected override void Take(){
		level.AddFuel();
	}
}
