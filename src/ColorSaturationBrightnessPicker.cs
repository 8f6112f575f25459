/*
 * Saturation and brightness pad for painting the player car. Dragging inside the collider sets s
 * and b, and UpdateColor pushes the color to one car shader slot, the car's stored Color1–3 and
 * the matching sColor swatch. activeColor, set by ColorButton, picks the slot, and the starting
 * color is read from the sColor1 swatch.
 */
using UnityEngine;



public class ColorSaturationBrightnessPicker : MonoBehaviour {
	
	public int activeColor = 1;
	 
	public Material backgroundMaterial;

	public HSBColor color;
	private bool dragging;
	
	public Camera nguiCam;

    void Start()
    {
		color = HSBColor.FromColor(GameObject.Find("sColor1").renderer.materials[0].color);
        UpdateColor();
    }
    
	public void UpdateColor()
	{
		// The background shows the current hue at full saturation and brightness.
		backgroundMaterial.SetColor("_Color",new HSBColor(color.h, 1, 1).ToColor());
		Level Lvl = (Level)GameObject.Find("_Level").GetComponent(typeof(Level));
		Transform playerCar = GameObject.Find(Lvl.playerCar).transform;
		UpgradesAndShaders UAS = (UpgradesAndShaders)playerCar.gameObject.GetComponent(typeof(UpgradesAndShaders));
		// Slot 1 writes _Color, 2 writes _SpecColor and 3 writes _paintColor2; any other value
		// leaves the car unchanged.
		switch (activeColor)
		{
		case 1:
			UAS.SetColor("body", "_Color", color.ToColor());
			UAS.Color1 = color.ToColor();
			break;
		case 2:
			UAS.SetColor("body", "_SpecColor", color.ToColor());
			UAS.Color2 = color.ToColor();
			break;
		case 3:
			UAS.SetColor("body", "_paintColor2", color.ToColor());
			UAS.Color3 = color.ToColor();
			break;
		}
		GameObject.Find("sColor"+activeColor).renderer.material.SetColor("_Color", color.ToColor());
	}
	
	/// <summary>
	/// Only stores the hue; the change appears once Set or a drag calls UpdateColor.
	/// </summary>
	public void SetHue(float h)
	{
		color.h = h;
	}
	
	public void Set(Vector3 point)
	{
		color.s = point.x;
		color.b = point.y;
		UpdateColor();
	}
	
	void FixedUpdate()
    {
        if (Input.GetMouseButton(0))
        {
			// The mouse position is mapped into the NGUI camera's world space and used only when
			// it lies strictly inside the collider's X and Y bounds.
			Vector3 scPos = nguiCam.ScreenToWorldPoint(Input.mousePosition);
			if (collider.bounds.min.x < scPos.x)
			if (collider.bounds.max.x > scPos.x)
			if (collider.bounds.min.y < scPos.y)
			if (collider.bounds.max.y > scPos.y)
			{
				scPos = collider.ClosestPointOnBounds(scPos);
				
				// s and b are the point's fractions across the bounds; e.g. min.x 0, size.x 2 and
				// x 0.5 give s 0.25.
				color.s = ((scPos-collider.bounds.min)/collider.bounds.size.x).x;
				color.b = ((scPos-collider.bounds.min)/collider.bounds.size.y).y;
				UpdateColor();
			}
        }
    }
}
