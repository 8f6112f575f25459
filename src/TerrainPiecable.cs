/*
 * Keeps active only the child terrain pieces whose x-range, widened by margins, contains the
 * player car. Start records each child's bounds from its collider or renderer, and applies the
 * TerrainBump setting: 0 removes shadows and uses a diffuse shader. Culling in LateUpdate starts
 * only once inited and playerCar are set.
 */
using UnityEngine;

public class TerrainPiecable : MonoBehaviour {

	public float x_left = 15;
	public float x_right = 40;

	public Transform playerCar;
	public bool inited = false;

	public float pieceCenter;

	public float[] x1;
	public float[] x2;
	int c;
	
	public bool UseCollider = false;
		
	// Use this for initialization
	void Start () {
	
		if(UseCollider) {
			x_left = 5;
			x_right = 25;
		}

		
		// Bounds are stored by child order, with room for 60 children.
		x1 = new float[60];
		x2 = new float[60];
		
		c = 0;	//индекс блока
		
		int TerrainBump = PlayerPrefs.GetInt("TerrainBump", 1);
		
		if((TerrainBump == 0) && GameObject.Find("ShadowProjector")) {
			Destroy(GameObject.Find("ShadowProjector"));
		}

		
		foreach(Transform child in transform) {
	
			if((TerrainBump == 0) && child.GetComponent(typeof(ShadowReceiver))) {
				Destroy(child.GetComponent(typeof(ShadowReceiver)));
			}
			
			if(UseCollider) {
				// Bounds of 100 to 150 with margins of 15 and 40 give a range of 85 to 190.
				x2[c] = child.gameObject.collider.bounds.min.x - x_left;
				x1[c] = child.gameObject.collider.bounds.max.x + x_right;
			} else {
				x2[c] = child.gameObject.renderer.bounds.min.x - x_left;
				x1[c] = child.gameObject.renderer.bounds.max.x + x_right;
			
			
				//меняем шейдер.		
	 
				switch(TerrainBump) {
					case 0:
						child.gameObject.renderer.materials[0].shader = Shader.Find("DiffuseLightmapped");
						break;
					
					case 1:
						child.gameObject.renderer.materials[0].shader = Shader.Find("BumpedLightmapped");
						break;
				}
			}
			
			c++;
		}
		
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
		c = 0;
		
		foreach(Transform child in transform) {
		
			if(inited) {
				if(child.gameObject.activeSelf) {
					// A piece is hidden outside its range and shown strictly inside it; a car
					// exactly on a bound changes nothing.
					if((playerCar.position.x > x1[c]) || (playerCar.position.x < x2[c])) {
						child.gameObject.SetActive(false);
					}
				} else {
					if((playerCar.position.x < x1[c]) && (playerCar.position.x > x2[c])) {
						child.gameObject.SetActive(true);
					}
					
				}
			}
			c++;
		}
		
		
	}
}
