/*
 * Defines no members or behaviour; each car built in Scenes carries it.
 */
using UnityEngine;

public class CarVisuals : MonoBehaviour {
}
