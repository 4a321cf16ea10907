// Stand-in for the Unity engine (UnityEngine), not a rebuild of it: only the scene objects, player
// loop, input, time, saved prefs and math that the game's scripts and the example host call. There
// is no rendering, sound or physics; the host drives the loop step by step and feeds the contacts.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>A live copy of a GameObject and its components with their field values.</summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			// Unity can also clone a component and copies the whole child hierarchy. Here the
			// original must be a GameObject, and only its own components are copied; objects
			// parented under it are not.
			GameObject copy = ((GameObject)(Object)original).Copy ();
			copy.transform.position = position;
			Engine.objects.Add (copy);
			Engine.AwakeAll ();
			return (T)(Object)copy;
		}

		public static void Destroy (Object obj, float t = 0f) {
			// Only GameObjects can be destroyed here, and passing a component throws on the cast.
			// Unity would remove just that component.
			Engine.Destroy ((GameObject)obj, t);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool destroyed;
		bool active = true;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { active = value; }

		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : class {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> () where T : class {
			return GetComponent<T> () ?? Engine.objects.Where (o => o.transform.parent == transform && o.activeInHierarchy)
				.Select (o => o.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		/// <summary>Calls the method on each MonoBehaviour of this object, enabled or not.</summary>
		public void SendMessage (string methodName, object value) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ()) {
				// An object with no matching method gets nothing and no message is printed.
				// Unity's default SendMessage logs an error when there is no receiver.
				Engine.Call (behaviour, methodName, value);
			}
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (o => o.activeInHierarchy && o.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.Where (o => o.activeInHierarchy && o.tag == tag).ToArray ();
		}

		internal GameObject Copy () {
			GameObject copy = (GameObject)MemberwiseClone ();
			copy.name = name + "(Clone)";
			copy.components = components.Select (c => c.Clone ()).ToList ();
			copy.components.ForEach (c => c.gameObject = copy);
			copy.transform = copy.GetComponent<Transform> ();
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
		internal virtual Component Clone () { return (Component)MemberwiseClone (); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Transform parent;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void Invoke (string methodName, float time) {
			Engine.invokes.Add (new Engine.Invocation { target = this, method = methodName, time = Time.time + time });
		}

		public void CancelInvoke (string methodName) {
			Engine.invokes.RemoveAll (i => i.target == this && i.method == methodName);
		}

		internal override Component Clone () {
			MonoBehaviour copy = (MonoBehaviour)base.Clone ();
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	/// <summary>
	/// The host's side of the engine: the scene, its builder and the player loop.
	/// </summary>
	public static class Engine {
		internal class Invocation { public MonoBehaviour target; public string method; public float time; }

		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Invocation> invokes = new List<Invocation> ();
		static readonly Dictionary<GameObject, float> delayed = new Dictionary<GameObject, float> ();
		static System.Action builder;
		internal static bool loadRequested;

		/// <summary>Registers the scene builder and loads the scene; LoadLevel runs it again.</summary>
		public static void Load (System.Action build) {
			builder = build;
			Reload ();
		}

		static void Reload () {
			loadRequested = false;
			objects.ForEach (o => o.destroyed = true);
			objects.Clear ();
			invokes.Clear ();
			delayed.Clear ();
			builder ();
			AwakeAll ();
		}

		/// <summary>Keeps a built object out of the scene, as a prefab that Instantiate copies.</summary>
		public static void Prefab (GameObject prefab) {
			objects.Remove (prefab);
		}

		/// <summary>
		/// One step: time, due invokes and destroys, Start, then (unless time stands still) the
		/// contacts and FixedUpdate, then Update; a requested load happens at the end.
		/// </summary>
		public static void Step (System.Action contacts = null) {
			// Each step is 0.02 s of game time, scaled, with at most one FixedUpdate. In Unity,
			// frame length varies and a frame can run several FixedUpdates or none.
			Time.time += 0.02f * Time.timeScale;
			Input.down = Input.next;
			Input.next = false;
			Invocation due;
			while ((due = invokes.Where (i => i.time <= Time.time).OrderBy (i => i.time).FirstOrDefault ()) != null) {
				invokes.Remove (due);
				Call (due.target, due.method, null);
			}
			foreach (GameObject obj in delayed.Where (d => d.Value <= Time.time).Select (d => d.Key).ToList ()) {
				Remove (obj);
			}
			AwakeAll ();
			foreach (MonoBehaviour behaviour in Live (false)) {
				if (!behaviour.started) {
					behaviour.started = true;
					Call (behaviour, "Start", null);
				}
			}
			if (Time.timeScale != 0) {
				if (contacts != null) {
					contacts ();
				}
				foreach (MonoBehaviour behaviour in Live (true)) {
					Call (behaviour, "FixedUpdate", null);
				}
			}
			foreach (MonoBehaviour behaviour in Live (true)) {
				Call (behaviour, "Update", null);
			}
			Input.down = false;
			if (loadRequested) {
				Reload ();
			}
		}

		/// <summary>Enabled scripts of active objects; only started ones, as Start comes first.</summary>
		static IEnumerable<MonoBehaviour> Live (bool started) {
			foreach (MonoBehaviour behaviour in objects.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ()) {
				if (behaviour.enabled && !behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy && (behaviour.started || !started)) {
					yield return behaviour;
				}
			}
		}

		internal static void AwakeAll () {
			foreach (MonoBehaviour behaviour in objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ()) {
				if (!behaviour.awoken) {
					behaviour.awoken = true;
					Call (behaviour, "Awake", null);
				}
			}
		}

		/// <summary>Calls a script's method by name; an exception is printed and play goes on.</summary>
		internal static void Call (MonoBehaviour target, string methodName, object value) {
			MethodInfo method = target.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) {
				return;
			}
			try {
				method.Invoke (target, method.GetParameters ().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				System.Console.WriteLine (e.InnerException);
			}
		}

		internal static void Destroy (GameObject obj, float t) {
			if (t <= 0) {
				Remove (obj);
			} else {
				float when = Time.time + t;
				delayed[obj] = delayed.TryGetValue (obj, out float was) ? System.Math.Min (was, when) : when;
			}
		}

		static void Remove (GameObject obj) {
			obj.destroyed = true;
			objects.Remove (obj);
			delayed.Remove (obj);
			invokes.RemoveAll (i => i.target.gameObject == obj);
			foreach (GameObject child in objects.Where (o => o.transform.parent == obj.transform).ToList ()) {
				Remove (child);
			}
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public int fingerId;
	}

	/// <summary>A tap from the host is one new touch and a left click, both for one step.</summary>
	public static class Input {
		internal static bool next, down;
		public static int touchCount { get { return down ? 1 : 0; } }
		/// <summary>
		/// Any index gives a Began touch, even when touchCount is 0. Unity rejects an index beyond
		/// the current touches.
		/// </summary>
		public static Touch GetTouch (int index) { return new Touch { phase = TouchPhase.Began }; }
		public static bool GetMouseButtonDown (int button) { return down && button == 0; }
		public static void Tap () { next = true; }
	}

	public static class Screen {
		/// <summary>
		/// A fixed 1920 by 1080, where Unity reports the real screen size.
		/// </summary>
		public static int width = 1920, height = 1080;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;

		public static Camera main {
			get { return Engine.objects.Where (o => o.activeInHierarchy && o.tag == "MainCamera").Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3 (transform.position.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
				transform.position.y + (position.y / Screen.height * 2 - 1) * orthographicSize, transform.position.z + position.z);
		}
	}

	public static class Mathf {
		public static float Sqrt (float f) { return (float)System.Math.Sqrt (f); }
		public static float Sin (float f) { return (float)System.Math.Sin (f); }
		public static float Abs (float f) { return System.Math.Abs (f); }
		public static float Pow (float f, float p) { return (float)System.Math.Pow (f, p); }
	}

	public static class Random {
		static System.Random random = new System.Random ();
		public static void InitState (int seed) { random = new System.Random (seed); }
		/// <summary>The int form excludes max; the float form includes both ends.</summary>
		public static int Range (int min, int max) { return random.Next (min, max); }
		public static float Range (float min, float max) { return min + random.Next (0, (1 << 24) + 1) / (float)(1 << 24) * (max - min); }
	}

	public static class Debug {
		public static void Log (object message) { System.Console.WriteLine (message); }
	}

	public enum SystemLanguage { English, Russian }

	public static class Application {
		public static int targetFrameRate;
		public static SystemLanguage systemLanguage = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;
		/// <summary>
		/// Always level 0. LoadLevel ignores its index and only rebuilds the same scene at the end
		/// of the current step, while Unity loads the level asked for.
		/// </summary>
		public static int loadedLevel { get { return 0; } }
		public static void LoadLevel (int index) { Engine.loadRequested = true; }
	}

	public static class SystemInfo {
		public static string deviceName { get { return System.Environment.MachineName; } }
	}

	/// <summary>Saved values, kept as key=value lines in a file at path.</summary>
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";
		static string loaded;
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values () {
			if (loaded != path) {
				loaded = path;
				values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1])) : new Dictionary<string, int> ();
			}
			return values;
		}

		static void Save () { File.WriteAllLines (path, values.Select (p => p.Key + "=" + p.Value)); }
		public static int GetInt (string key) { return Values ().TryGetValue (key, out int value) ? value : 0; }
		public static void SetInt (string key, int value) { Values ()[key] = value; Save (); }
		public static bool HasKey (string key) { return Values ().ContainsKey (key); }
		public static void DeleteAll () { Values ().Clear (); Save (); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 up { get { return new Vector2 (0, 1); } }
		public static Vector2 operator * (Vector2 v, float d) { return new Vector2 (v.x * d, v.y * d); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator * (Vector3 v, float d) { return new Vector3 (v.x * d, v.y * d, v.z * d); }
		public static Vector3 operator / (Vector3 v, float d) { return new Vector3 (v.x / d, v.y / d, v.z / d); }
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color operator + (Color x, Color y) { return new Color (x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
		public static Color operator - (Color x, Color y) { return new Color (x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1f;
	}

	/// <summary>
	/// Keeps its parameters and speed. A transition that the host adds, from a bool parameter to a
	/// state, stands in for the controller asset: the current state is the first whose bool is set.
	/// </summary>
	public class Animator : Behaviour {
		public float speed = 1f;
		Dictionary<string, float> parameters = new Dictionary<string, float> ();
		Dictionary<string, string> transitions = new Dictionary<string, string> ();

		public void SetBool (string name, bool value) { parameters[name] = value ? 1 : 0; }
		public bool GetBool (string name) { return parameters.TryGetValue (name, out float value) && value == 1; }
		public void SetFloat (string name, float value) { parameters[name] = value; }
		public void AddTransition (string boolParameter, string state) { transitions[boolParameter] = state; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) {
			return new AnimatorStateInfo { state = transitions.Where (t => GetBool (t.Key)).Select (t => t.Value).FirstOrDefault () };
		}

		internal override Component Clone () {
			Animator copy = (Animator)base.Clone ();
			copy.parameters = new Dictionary<string, float> (parameters);
			return copy;
		}
	}

	public struct AnimatorStateInfo {
		internal string state;
		public bool IsName (string name) { return state == name; }
	}

	/// <summary>Plays nothing.</summary>
	public class AudioSource : Behaviour {
		public float pitch = 1f;
		public void Play () { }
		public void Stop () { }
		public void Pause () { }
		public void UnPause () { }
		public void PlayOneShot (AudioClip clip) { }
	}

	/// <summary>A blank placeholder.</summary>
	public class AudioClip : Object { }

	/// <summary>A blank placeholder.</summary>
	public class Texture2D : Object { }

	public class SpriteRenderer : Component {
		public Color color = new Color (1, 1, 1, 1);
	}

	public class TextAsset : Object {
		public string text;
		public TextAsset (string text) { this.text = text; }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class CircleCollider2D : Collider2D { }

	public class Collision2D {
		public GameObject gameObject;
		public Collision2D (GameObject other) { gameObject = other; }
	}

	public class HeaderAttribute : System.Attribute {
		public HeaderAttribute (string header) { }
	}
}
