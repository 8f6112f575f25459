// Stands in for the hue/saturation/brightness colour helper that ColorSaturationBrightnessPicker uses.
using UnityEngine;

[System.Serializable]
public struct HSBColor {
	
	// All in 0..1.
	public float h;
	public float s;
	public float b;
	public float a;
	
	public HSBColor(float h, float s, float b) : this(h, s, b, 1) {
	}
	
	public HSBColor(float h, float s, float b, float a){
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}
	
	public static HSBColor FromColor(Color c){
		float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b));
		float d = max - Mathf.Min(c.r, Mathf.Min(c.g, c.b));
		float h = 0;
		if (d > 0){
			// Sixths of the hue circle from red, green or blue, whichever is largest.
			if (max == c.r) h = (c.g - c.b) / d;
			else if (max == c.g) h = 2 + (c.b - c.r) / d;
			else h = 4 + (c.r - c.g) / d;
			h /= 6;
			if (h < 0) h += 1;
		}
		return new HSBColor(h, (max > 0) ? d / max : 0, max, c.a);
	}
	
	public Color ToColor(){
		float sector = (h - Mathf.Floor(h)) * 6;
		int i = (int) Mathf.Floor(sector);
		float f = sector - i;
		float p = b * (1 - s);
		float q = b * (1 - s * f);
		float t = b * (1 - s * (1 - f));
		switch (i % 6){
			case 0: return new Color(b, t, p, a);
			case 1: return new Color(q, b, p, a);
			case 2: return new Color(p, b, t, a);
			case 3: return new Color(p, q, b, a);
			case 4: return new Color(t, p, b, a);
			default: return new Color(b, p, q, a);
		}
	}
}
