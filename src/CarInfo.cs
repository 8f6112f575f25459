/*
 * Holds a car's display text and price, with no behaviour.
 */
using UnityEngine;

public class CarInfo : MonoBehaviour {

	public string Caption;
	public string Traction;
	public string Power;
	public string Torque;
	public string Mass;
	public int price;
}
