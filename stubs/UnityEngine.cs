// A plain stand-in for the Unity engine, which hosts these scripts and is not rebuilt here: only the
// members that src/ and the example call. No renderer, physics simulation, audio output or hierarchy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Reflection;

namespace UnityEngine
{
	public class Object {
		public virtual string name { get; set; }
		public static implicit operator bool (Object o) { return o is not null; }
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject> ();
		List<Component> components = new List<Component> ();
		public string tag;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}
		public static GameObject Find (string name) { return scene.Find (g => g.name == name); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return scene.FindAll (g => g.tag == tag).ToArray (); }
		internal static IEnumerable<T> All<T> () { return scene.SelectMany (g => g.components.OfType<T> ()).ToArray (); }
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}
		public void SendMessage (string method, object value = null) {
			foreach (var c in components.ToArray ())
				Call (c, method, value);
		}
		// Calls the method, private ones too, where the component has it.
		internal static void Call (Component c, string method, object value = null) {
			var m = c.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			m?.Invoke (c, m.GetParameters ().Length == 0 ? null : new [] { value });
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class MonoBehaviour : Component {
		internal bool started;
		internal List<(string method, float time)> invokes = new List<(string, float)> ();
		public void Invoke (string method, float time) { invokes.Add ((method, Time.time + time)); }
		public bool IsInvoking (string method) { return invokes.Exists (i => i.method == method); }
		public void CancelInvoke (string method) { invokes.RemoveAll (i => i.method == method); }
	}

	// One frame of Unity's player loop, run by the host.
	public static class PlayerLoop {
		public static void Step (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			var all = GameObject.All<MonoBehaviour> ();
			var fresh = all.Where (b => !b.started).ToArray ();
			foreach (var b in fresh)
				GameObject.Call (b, "Awake");
			foreach (var b in fresh) {
				b.started = true;
				GameObject.Call (b, "Start");
			}
			foreach (var b in all)
				foreach (var i in b.invokes.Where (i => i.time <= Time.time).ToArray ()) {
					b.invokes.Remove (i);
					GameObject.Call (b, i.method);
				}
			foreach (var b in all)
				GameObject.Call (b, "Update");
			Input.released.Clear ();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.Identity;
		public Vector3 forward { get { return Vector3.Transform (Vector3.UnitZ, rotation); } }
		public void LookAt (Transform target) {
			rotation = Quaternion.CreateFromRotationMatrix (Matrix4x4.CreateWorld (Vector3.Zero, position - target.position, Vector3.UnitY));
		}
		// Euler angles in degrees, about the object's own axes: z, then x, then y, as Unity turns them.
		public void Rotate (float x, float y, float z) {
			rotation *= Quaternion.CreateFromYawPitchRoll (y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180);
		}
	}

	public class Collider : Component {
		public float radius = 0.5f;
	}

	public class Collision {
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = Vector3.Normalize (direction); }
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		// Each collider is a sphere round its object's position; the nearest one met in front wins.
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit ();
			foreach (var c in GameObject.All<Collider> ()) {
				var o = c.transform.position - ray.origin;
				float t = Vector3.Dot (o, ray.direction), d = c.radius * c.radius - o.LengthSquared () + t * t;
				t -= MathF.Sqrt (d);
				if (d >= 0 && t >= 0 && t <= maxDistance) {
					maxDistance = t;
					hit.collider = c;
				}
			}
			return hit.collider;
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();
		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static int GetInt (string key) { return prefs.GetValueOrDefault (key) as int? ?? 0; }
		public static string GetString (string key) { return prefs.GetValueOrDefault (key) as string ?? ""; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetString (string key, string value) { prefs[key] = value; }
		public static void DeleteAll () { prefs.Clear (); }
		public static void Save () { }
	}

	public static class Time {
		public static float time, deltaTime;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static HashSet<KeyCode> released = new HashSet<KeyCode> ();
		// The host releases a key; GetKeyUp sees it until the frame ends.
		public static void Release (KeyCode key) { released.Add (key); }
		public static bool GetKeyUp (KeyCode key) { return released.Contains (key); }
	}

	public static class Application {
		public static bool hasQuit;
		public static int loadedLevel;
		public static void Quit () { hasQuit = true; }
		public static void LoadLevel (int level) {
			loadedLevel = level;
			GameObject.scene.Clear ();
		}
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Mathf {
		public static float Round (float f) { return MathF.Round (f); }
		public static int RoundToInt (float f) { return (int)MathF.Round (f); }
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		float end;
		public bool isPlaying { get { return Time.time < end; } }
		public void Play () { end = Time.time + (clip?.length ?? 0); }
		public void Stop () { end = 0; }
	}

	public static class Resources {
		// Reads a PCM WAV from the Resources folder beside the program; its length comes from the byte rate.
		public static Object Load (string path) {
			var file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".wav");
			if (!File.Exists (file))
				return null;
			var data = File.ReadAllBytes (file);
			return new AudioClip { name = path, length = (data.Length - 44f) / BitConverter.ToInt32 (data, 28) };
		}
	}

	public class LineRenderer : Component {
		public bool enabled = true;
	}

	public class RequireComponent : Attribute {
		public RequireComponent (Type type) { }
	}

	public class SerializeField : Attribute {
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent {
		UnityAction calls;
		public void AddListener (UnityAction call) { calls += call; }
		public void Invoke () { calls?.Invoke (); }
	}
}

namespace UnityEngine.UI
{
	public class Image : Component {
		public float fillAmount;
	}

	public class Text : Component {
		public string text;
	}
}
