// A plain stand-in for the Unity engine: only the members that src/ and the example call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Reflection;

namespace UnityEngine
{
	public class Object {
		public string name;
		/// <summary>
		/// Unity's bool conversion is also false for destroyed objects; this stub tests only for
		/// null.
		/// </summary>
		public static implicit operator bool (Object o) => o is not null;
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new ();
		List<Component> components = new ();
		public string tag;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}
		/// <summary>
		/// Unity's Find skips inactive objects and accepts hierarchy paths; this stub matches the
		/// exact name over the whole scene list.
		/// </summary>
		public static GameObject Find (string name) => scene.Find (g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag (string tag) => scene.FindAll (g => g.tag == tag).ToArray ();
		internal static T[] All<T> () => scene.SelectMany (g => g.components.OfType<T> ()).ToArray ();
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T AddComponent<T> () where T : Component, new () {
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}
		/// <summary>
		/// Under its default option Unity logs an error when no component has the method; this stub
		/// skips such components silently.
		/// </summary>
		public void SendMessage (string method, object value = null) {
			foreach (var c in components.ToArray ())
				c.Call (method, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public new string name => gameObject.name;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		internal void Call (string method, object value = null) {
			var m = GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			m?.Invoke (this, m.GetParameters ().Length == 0 ? null : new [] { value });
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
		internal List<(string method, float time)> invokes = new ();
		public void Invoke (string method, float time) => invokes.Add ((method, Time.time + time));
		public bool IsInvoking (string method) => invokes.Exists (i => i.method == method);
		public void CancelInvoke (string method) => invokes.RemoveAll (i => i.method == method);
	}

	public static class PlayerLoop {
		public static void Step (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			var all = GameObject.All<MonoBehaviour> ();
			// Unity calls Awake inside AddComponent; this stub delays Awake and Start until the
			// next Step.
			var fresh = all.Where (b => !b.started).ToArray ();
			foreach (var b in fresh)
				b.Call ("Awake");
			foreach (var b in fresh) {
				b.started = true;
				b.Call ("Start");
			}
			foreach (var b in all)
				foreach (var i in b.invokes.Where (i => i.time <= Time.time).ToArray ()) {
					b.invokes.Remove (i);
					b.Call (i.method);
				}
			foreach (var b in all)
				b.Call ("Update");
			Input.released.Clear ();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.Identity;
		public Vector3 forward => Vector3.Transform (Vector3.UnitZ, rotation);
		public void LookAt (Transform target) {
			rotation = Quaternion.CreateFromRotationMatrix (Matrix4x4.CreateWorld (Vector3.Zero, position - target.position, Vector3.UnitY));
		}
		public void Rotate (float x, float y, float z) {
			const float degree = MathF.PI / 180;
			rotation *= Quaternion.CreateFromYawPitchRoll (y * degree, x * degree, z * degree);
		}
	}

	public class Collider : Component { public float radius = 0.5f; }

	public class Collision { }

	public struct Ray (Vector3 origin, Vector3 direction) {
		public Vector3 origin = origin, direction = Vector3.Normalize (direction);
	}

	public struct RaycastHit { public Collider collider; }

	public static class Physics {
		// Colliders are spheres round their objects.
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
		static Dictionary<string, object> prefs = new ();
		public static bool HasKey (string key) => prefs.ContainsKey (key);
		public static int GetInt (string key) => prefs.GetValueOrDefault (key) as int? ?? 0;
		public static string GetString (string key) => prefs.GetValueOrDefault (key) as string ?? "";
		public static void SetInt (string key, int value) => prefs[key] = value;
		public static void SetString (string key, string value) => prefs[key] = value;
		public static void DeleteAll () => prefs.Clear ();
		/// <summary>
		/// Unity's Save writes preferences to disk; this stub keeps them only in memory.
		/// </summary>
		public static void Save () { }
	}

	public static class Time {
		public static float time, deltaTime;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static HashSet<KeyCode> released = new ();
		// By the host, for one frame.
		public static void Release (KeyCode key) => released.Add (key);
		public static bool GetKeyUp (KeyCode key) => released.Contains (key);
	}

	public static class Application {
		public static bool hasQuit;
		public static int loadedLevel;
		public static void Quit () => hasQuit = true;
		public static void LoadLevel (int level) {
			loadedLevel = level;
			GameObject.scene.Clear ();
		}
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Mathf {
		public static float Round (float f) => MathF.Round (f);
		public static int RoundToInt (float f) => (int)MathF.Round (f);
	}

	public class AudioClip : Object { public float length; }

	public class AudioSource : Component {
		public AudioClip clip;
		float end;
		public bool isPlaying => Time.time < end;
		public void Play () => end = Time.time + (clip?.length ?? 0);
		public void Stop () => end = 0;
	}

	public static class Resources {
		/// <summary>
		/// Unity loads any asset type from the project's Resources folders; this stub reads only
		/// .wav files from disk into an AudioClip.
		/// </summary>
		public static Object Load (string path) {
			var file = AppContext.BaseDirectory + "Resources/" + path + ".wav";
			if (!File.Exists (file))
				return null;
			var data = File.ReadAllBytes (file);
			return new AudioClip { length = (data.Length - 44f) / BitConverter.ToInt32 (data, 28) };
		}
	}

	public class LineRenderer : Component { public bool enabled = true; }

	public class RequireComponent (Type type) : Attribute { }

	public class SerializeField : Attribute { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent {
		UnityAction calls;
		public void AddListener (UnityAction call) => calls += call;
		public void Invoke () => calls?.Invoke ();
	}
}

namespace UnityEngine.UI
{
	public class Image : Component { public float fillAmount = 1; }

	public class Text : Component { public string text; }
}
