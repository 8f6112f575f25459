using UnityEngine;

/// <summary>
/// A pickup that is taken once the car's prize taker comes within takeDistance.
/// </summary>
public abstract class Prize : MonoBehaviour {
	
	public float takeDistance = 2;
	
	protected WayLevel level;
	Transform taker;
	bool taken;
	
	protected void InitPrize(Transform prizeTaker){
		taker = prizeTaker;
		level = (WayLevel) GameObject.Find("_Level").GetComponent(typeof(WayLevel));
	}
	
	void Update () {
		// Destroy waits for the end of the frame, so the flag keeps the prize from being taken twice.
		if (taker && !taken && (taker.position - transform.position).magnitude < takeDistance){
			taken = true;
			Take();
			Destroy(gameObject);
		}
	}
	
	protected abstract void Take();
}
