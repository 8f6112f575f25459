/*
 * Scrolls the main textures of the renderer's second and third materials in opposite directions
 * over time, each starting from the same random offset.
 */
using UnityEngine;

public class Izu : MonoBehaviour {

	Vector2 offset;
	
	// Use this for initialization
	void Start () {
		offset = new Vector2(Random.Range(0.0f,1.0f), Random.Range(0.0f,1.0f));

	}
	
	void LateUpdate () {
		renderer.materials[1].SetTextureOffset("_MainTex",offset + new Vector2(Time.timeSinceLevelLoad/10 ,Time.timeSinceLevelLoad/5)  );
		renderer.materials[2].SetTextureOffset("_MainTex",offset + new Vector2(-Time.timeSinceLevelLoad/9 ,-Time.timeSinceLevelLoad/4)  );
	}
}
