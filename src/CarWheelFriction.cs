using UnityEngine;

/// <summary>
/// Wheel friction model: a curve with key value v gives the force v * G(s) / G(1) at slip s, where
/// G(s) = sin(C * atan(B * s)), so the key value is the force at slip 1.
/// </summary>
public static class CarWheelFriction {
	
	// {B, C} of the curve shape.
	public static float[] MCforward = new float[]{1.36f, 1.9f};
	public static float[] MCsideways = new float[]{1.6f, 1.6f};
	
	static float G(float[] coefs, float slip){
		return Mathf.Sin(coefs[1] * Mathf.Atan(coefs[0] * slip));
	}
	
	public static float GetValue(float[] coefs, float value, float slip){
		return value * G(coefs, slip) / G(coefs, 1);
	}
	
	/// <summary>
	/// The key value that gives force at slip.
	/// </summary>
	public static float GetSlope(float[] coefs, float slip, float force){
		return force * G(coefs, 1) / G(coefs, slip);
	}
	
	/// <summary>
	/// x is the slip and y the force at the top of the curve whose key value is grip up to slip 1,
	/// goes linearly to drift at slip 1 + gripRange, and is drift beyond.
	/// </summary>
	public static Vector2 GetPeakValue(float[] coefs, float grip, float gripRange, float drift){
		// G itself peaks at s*; with a constant key value the best below slip 1 is at min(s*, 1),
		// and the best in the drift part at max(s*, 1 + gripRange).
		float sPeak = Mathf.Tan(Mathf.PI / (2 * coefs[1])) / coefs[0];
		Vector2 best = Higher(Point(coefs, grip, gripRange, drift, Mathf.Min(sPeak, 1)), Point(coefs, grip, gripRange, drift, Mathf.Max(sPeak, 1 + gripRange)));
		
		// Ternary search over the grip range, where the key value slides from grip to drift.
		float lo = 1;
		float hi = 1 + gripRange;
		for (int i = 0; i < 30; i++){
			float m1 = lo + (hi - lo) / 3;
			float m2 = hi - (hi - lo) / 3;
			if (Point(coefs, grip, gripRange, drift, m1).y < Point(coefs, grip, gripRange, drift, m2).y) lo = m1;
			else hi = m2;
		}
		return Higher(best, Point(coefs, grip, gripRange, drift, (lo + hi) / 2));
	}
	
	static Vector2 Point(float[] coefs, float grip, float gripRange, float drift, float slip){
		return new Vector2(slip, GetValue(coefs, Mathf.Lerp(grip, drift, Mathf.InverseLerp(1, 1 + gripRange, slip)), slip));
	}
	
	static Vector2 Higher(Vector2 a, Vector2 b){
		return (b.y > a.y) ? b : a;
	}
}
