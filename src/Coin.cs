/*
 * A pickup that adds its money to the race level once taken.
 */
using UnityEngine;

public class Coin : Prize {
	
	public int money;
	
	public void InitCoin(Transform prizeTaker){
		InitPrize(prizeTaker);
	}
	
	protected override void Take(){
		level.AddMoney(money);
	}
}
