// Stand-in for the Unity engine's audio, rendering, physics and immediate GUI: nothing is heard,
// drawn or simulated. Each part keeps its state for the host and the tests to read; the host
// moves bodies and sets a wheel's ground contact, as the physics engine would.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool isPlaying;
		public int plays;

		public void Play() { isPlaying = true; plays++; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { clip = oneShot; Play(); }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Cubemap : Texture { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, object> properties = new Dictionary<string, object>();

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string property, Color value) { properties[property] = value; }
		public Color GetColor(string property) { object v; return properties.TryGetValue(property, out v) ? (Color)v : new Color(0, 0, 0, 0); }
		public void SetTexture(string property, Texture value) { properties[property] = value; }
		public void SetFloat(string property, float value) { properties[property] = value; }
		public void SetTextureOffset(string property, Vector2 value) { properties[property + "_Offset"] = value; }
		public Vector2 GetTextureOffset(string property) { object v; return properties.TryGetValue(property + "_Offset", out v) ? (Vector2)v : new Vector2(0, 0); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
		// The mesh's size in its own space; bounds are that box in the world.
		public Vector3 size = Vector3.one;
		public Material material { get { return materials[0]; } set { materials = new Material[] { value }; } }
		public Bounds bounds { get { return Engine.WorldBounds(transform, Vector3.zero, size); } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1;

		// Orthographic: the screen's height spans twice orthographicSize around the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = orthographicSize / (Screen.height / 2f);
			return transform.position + transform.right * ((p.x - Screen.width / 2f) * k) + transform.up * ((p.y - Screen.height / 2f) * k) + transform.forward * p.z;
		}
	}

	public class ParticleSystem : Component
	{
		public float startSpeed;
		public bool enableEmission = true, isPlaying;
		public int emitted;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Emit(int count) { emitted += count; }
	}

	[System.Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public RigidbodyConstraints constraints;
		// The sum of the forces added, for the host to read.
		public Vector3 addedForce;

		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.position); }
		public void AddForceAtPosition(Vector3 force, Vector3 position) { addedForce += force; }
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
	}

	// A box around center, of size in the object's own space.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center, size = Vector3.one;
		public PhysicMaterial sharedMaterial;

		public Bounds bounds { get { return Engine.WorldBounds(transform, center, size); } }
		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) if (t.gameObject.rigidbody) return t.gameObject.rigidbody;
				return null;
			}
		}
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
	}

	public struct WheelHit
	{
		public Collider collider;
		public Vector3 point;
		public float force, forwardSlip, sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f, mass = 20, motorTorque, brakeTorque, steerAngle;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
		// The ground contact, set by the host.
		public bool isGrounded;
		public WheelHit groundHit;

		public bool GetGroundHit(out WheelHit hit) { hit = groundHit; return isGrounded; }
	}

	public class GUIStyle { }

	public static class GUI
	{
		// The labels drawn in this frame.
		public static List<string> labels = new List<string>();

		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text) { labels.Add(text); }
		public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }

		// True once, when a touch is released inside the rect (GUI rects count y from the top).
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (!Input.released || !position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) return false;
			Input.released = false;
			return true;
		}
	}
}
