// Stand-in for the Unity engine (namespace UnityEngine): plain objects, components, messages and
// frames, with no rendering, sound or real physics. host/ builds the level and runs the frames
// through Engine, at the bottom of this file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Alive (Object o) { return !(o is null) && !o.destroyed; }
		// A destroyed object compares equal to null, as in Unity.
		public static implicit operator bool (Object o) { return Alive (o); }
		public static bool operator == (Object a, Object b) { return Alive (a) || Alive (b) ? ReferenceEquals (a, b) : true; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return ReferenceEquals (this, o); }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }
		internal Object Duplicate () { return (Object)MemberwiseClone (); }

		public static void Destroy (Object obj, float t = 0f) { Engine.Destroy (obj, t); }
		/// <summary>
		/// Only a GameObject can be copied here, and passing a component fails the cast. Unity
		/// instead copies the component's object and returns the matching component.
		/// </summary>
		public static Object Instantiate (Object original) { return Engine.Copy ((GameObject)original); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true, asset;
		public readonly Transform transform;

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			active = value;
			Engine.Wake (this);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (string className)
		{
			return AddComponent (AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (className)).First (t => t != null));
		}

		Component AddComponent (Type type)
		{
			var component = (Component)Activator.CreateInstance (type, true);
			component.gameObject = this;
			components.Add (component);
			Engine.Wake (this);
			return component;
		}

		public T GetComponent<T> ()
		{
			foreach (var c in components)
				if (c is T found && !c.destroyed)
					return found;
			return default (T);
		}

		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void StartCoroutine (IEnumerator routine) { Engine.StartCoroutine (this, routine); }
		public static void print (object message) { Debug.Log (message); }
	}

	/// <summary>
	/// Positions are translations only: a child's position is its parent's plus its local one.
	/// Setting parent keeps the local position.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (!(_parent is null)) _parent.children.Remove (this);
				_parent = value;
				if (!(value is null)) value.children.Add (this);
			}
		}

		public Vector3 position
		{
			get { return _parent is null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent is null ? value : value - _parent.position; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		/// <summary>
		/// Only direct children are matched, by name. Unity's Transform.Find also accepts a
		/// slash-separated path.
		/// </summary>
		public Transform Find (string name) { return children.FirstOrDefault (c => c.name == name); }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float k) { return new Vector3 (a.x * k, a.y * k, a.z * k); }
		public override string ToString () { return "(" + x.ToString ("0.#") + ", " + y.ToString ("0.#") + ", " + z.ToString ("0.#") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color grey { get { return new Color (0.5f, 0.5f, 0.5f); } }
		public static Color white { get { return new Color (1, 1, 1); } }
		public static Color Lerp (Color from, Color to, float k)
		{
			return new Color (from.r + (to.r - from.r) * k, from.g + (to.g - from.g) * k, from.b + (to.b - from.b) * k, from.a + (to.a - from.a) * k);
		}
		/// <summary>
		/// Only r, g and b are printed; Unity's Color.ToString also prints alpha.
		/// </summary>
		public override string ToString () { return "(" + r.ToString ("0.##") + ", " + g.ToString ("0.##") + ", " + b.ToString ("0.##") + ")"; }
	}

	public record struct Rect (float x, float y, float width, float height);

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
		internal bool Overlaps2D (Bounds o) { return min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y; }
	}

	/// <summary>Points p with Dot(normal, p) + distance &gt;= 0 are on the inner side.</summary>
	public struct Plane
	{
		public Vector3 normal;
		public float distance;
		public Plane (Vector3 normal, float distance) { this.normal = normal; this.distance = distance; }
	}

	public static class GeometryUtility
	{
		/// <summary>The six planes of an orthographic camera looking along +z.</summary>
		public static Plane[] CalculateFrustumPlanes (Camera camera)
		{
			Vector3 lo = camera.ViewportToWorldPoint (new Vector3 (0, 0, camera.nearClipPlane));
			Vector3 hi = camera.ViewportToWorldPoint (new Vector3 (1, 1, camera.farClipPlane));
			return new[] {
				new Plane (new Vector3 (1, 0, 0), -lo.x), new Plane (new Vector3 (-1, 0, 0), hi.x),
				new Plane (new Vector3 (0, 1, 0), -lo.y), new Plane (new Vector3 (0, -1, 0), hi.y),
				new Plane (new Vector3 (0, 0, 1), -lo.z), new Plane (new Vector3 (0, 0, -1), hi.z),
			};
		}

		public static bool TestPlanesAABB (Plane[] planes, Bounds bounds)
		{
			foreach (Plane p in planes) {
				Vector3 n = p.normal, far = new Vector3 (n.x >= 0 ? bounds.max.x : bounds.min.x, n.y >= 0 ? bounds.max.y : bounds.min.y, n.z >= 0 ? bounds.max.z : bounds.min.z);
				if (n.x * far.x + n.y * far.y + n.z * far.z + p.distance < 0)
					return false;
			}
			return true;
		}
	}

	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public Rect rect = new Rect (0, 0, 1, 1);

		public static Camera main
		{
			// This takes the first active camera, whatever its tag or enabled flag. Unity's
			// Camera.main takes an enabled camera tagged MainCamera.
			get { return Engine.objects.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}

		float halfWidth { get { return orthographicSize * Screen.width * rect.width / (Screen.height * rect.height); } }

		public Vector3 ViewportToWorldPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 (c.x + (2 * p.x - 1) * halfWidth, c.y + (2 * p.y - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 ((rect.x + ((p.x - c.x) / halfWidth + 1) / 2 * rect.width) * Screen.width,
				(rect.y + ((p.y - c.y) / orthographicSize + 1) / 2 * rect.height) * Screen.height, p.z - c.z);
		}
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public class Renderer : Component
	{
		public Vector3 size = Vector3.one;
		/// <summary>
		/// The box size is a plain field defaulting to 1 by 1 by 1, not taken from the sprite as in
		/// Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds (transform.position, size); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
	}

	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public Bounds bounds { get { return new Bounds (transform.position, size); } }
	}

	/// <summary>
	/// A trigger meeting a collider that is not one sends OnTriggerEnter2D to both objects, once
	/// until they part (as if the collider's object had a Rigidbody2D).
	/// </summary>
	public class Collider2D : Behaviour
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public Bounds bounds { get { return new Bounds (transform.position, size); } }
	}

	public class AudioSource : Behaviour
	{
		public void Play () { Debug.Log ("[AudioSource] play " + name); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		/// <summary>Registers an asset; a GameObject leaves the scene and runs no messages.</summary>
		public static void Add (string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject go)
				Engine.MakeAsset (go);
		}

		public static Object Load (string path)
		{
			Object asset;
			return assets.TryGetValue (path, out asset) ? asset : null;
		}

		public static T Load<T> (string path) where T : Object { return Load (path) as T; }
	}

	/// <summary>Kept in a JSON file: $PLAYERPREFS_PATH, else playerprefs.json in the working folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _prefs;
		static string path { get { return Environment.GetEnvironmentVariable ("PLAYERPREFS_PATH") ?? "playerprefs.json"; } }
		static Dictionary<string, string> prefs
		{
			get { return _prefs ??= File.Exists (path) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (path)) : new Dictionary<string, string> (); }
		}

		public static string GetString (string key) { string v; return prefs.TryGetValue (key, out v) ? v : ""; }
		public static void SetString (string key, string value) { prefs[key] = value; }
		/// <summary>
		/// Every value is stored as a string, so GetInt reads a number saved with SetString. Unity
		/// keeps the types apart, and GetInt on a string key gives 0.
		/// </summary>
		public static int GetInt (string key) { int v; int.TryParse (GetString (key), out v); return v; }
		public static void SetInt (string key, int value) { SetString (key, value.ToString ()); }
		/// <summary>
		/// Prefs reach the file only when Save is called. Unity also writes them when the
		/// application quits, which Quit here does not.
		/// </summary>
		public static void Save () { File.WriteAllText (path, JsonSerializer.Serialize (prefs)); }
	}

	public enum KeyCode { Escape, KeypadEnter }
	public enum TouchPhase { Began }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		public static bool GetKeyUp (KeyCode key) { return Engine.keysUp.Contains (key); }
		public static int touchCount { get { return Engine.touches.Count; } }
		public static Touch GetTouch (int index) { return Engine.touches[index]; }
	}

	public enum RuntimePlatform { Android, IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel (int index) { Engine.levelToLoad = index; }
		public static void Quit () { Debug.Log ("[Application] quit"); Engine.quit = true; }
		/// <summary>
		/// This only logs the URL; no browser opens, unlike Unity.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log ("[Application] open URL " + url); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("ERROR " + message); }
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>A real HTTP GET; text is empty when it failed.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		readonly Task<string> _download;

		public WWW (string url)
		{
			_download = client.GetStringAsync (url).ContinueWith (t => t.IsCompletedSuccessfully ? t.Result : "");
		}

		public bool isDone { get { return _download.IsCompleted; } }
		public string text { get { return isDone ? _download.Result : ""; } }
	}

	[AttributeUsage (AttributeTargets.Field)] public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class RequireComponent : Attribute { public RequireComponent (Type type) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }

	/// <summary>
	/// What host/ drives: the scene's objects, the frame loop and the level loader. A frame runs
	/// Start (once, before the first Update), Update, coroutines, LateUpdate and 2D trigger enters on
	/// active objects and enabled behaviours, then the destroys that are due and a pending LoadLevel.
	/// </summary>
	public static class Engine
	{
		public const float step = 1f / 60f;
		public static Action<int> levelLoader;
		public static bool quit;
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static readonly List<KeyCode> keysUp = new List<KeyCode> ();
		public static readonly List<Touch> touches = new List<Touch> ();
		internal static int? levelToLoad;
		static int frame;
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float until;
			public int frame;
		}

		public static void LoadLevel (int index)
		{
			foreach (GameObject g in objects.ToList ())
				Kill (g);
			routines.Clear ();
			doomed.Clear ();
			touching.Clear ();
			levelLoader (index);
		}

		public static void Frame ()
		{
			frame++;
			// Every frame advances exactly 1/60 s of game time, whatever the wall time, where
			// Unity measures the real frame length.
			Time.deltaTime = step;
			Time.time += step;
			List<MonoBehaviour> live = objects.ToList ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour b in live)
				if (Runs (b) && !b.started) {
					b.started = true;
					Send (b, "Start");
				}
			foreach (MonoBehaviour b in live)
				if (Runs (b))
					Send (b, "Update");
			foreach (Routine r in routines.ToList ()) {
				// Only WWW and WaitForSeconds are waited on. Anything else yielded, including
				// another IEnumerator, resumes next frame, where Unity would wait for the nested
				// coroutine to finish.
				if (!r.owner || !r.owner.gameObject.activeInHierarchy)
					routines.Remove (r);
				else if (r.frame < frame && (r.steps.Current is WWW w ? w.isDone : Time.time >= r.until) && !Advance (r))
					routines.Remove (r);
			}
			foreach (MonoBehaviour b in live)
				if (Runs (b))
					Send (b, "LateUpdate");
			Triggers ();

			foreach (var d in doomed.ToList ())
				if (d.Value <= Time.time) {
					doomed.Remove (d);
					Kill (d.Key);
				}
			if (levelToLoad.HasValue) {
				int index = levelToLoad.Value;
				levelToLoad = null;
				LoadLevel (index);
			}
			keysUp.Clear ();
			touches.Clear ();
		}

		static bool Runs (MonoBehaviour b) { return b && b.enabled && !b.gameObject.asset && b.gameObject.activeInHierarchy; }

		/// <summary>Calls the named method, of any visibility, if the object has one; an exception is logged.</summary>
		public static void Send (Component c, string message, params object[] args)
		{
			for (Type t = c.GetType (); t != typeof (Component); t = t.BaseType) {
				MethodInfo m = t.GetMethods (BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault (x => x.Name == message && x.GetParameters ().Length == args.Length);
				if (m == null)
					continue;
				try {
					m.Invoke (c, args);
				} catch (TargetInvocationException e) {
					Debug.LogError (e.InnerException);
				}
				return;
			}
		}

		internal static void Wake (GameObject g)
		{
			if (g.asset || g.destroyed || !g.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToList ())
				if (!b.awoken) {
					b.awoken = true;
					Send (b, "Awake");
				}
			foreach (Transform child in g.transform)
				Wake (child.gameObject);
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator steps)
		{
			var r = new Routine { owner = owner, steps = steps };
			if (Advance (r))
				routines.Add (r);
		}

		static bool Advance (Routine r)
		{
			try {
				if (!r.steps.MoveNext ())
					return false;
			} catch (Exception e) {
				Debug.LogError (e);
				return false;
			}
			r.frame = frame;
			r.until = r.steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			return true;
		}

		static void Triggers ()
		{
			// Only trigger against non-trigger pairs count, and only OnTriggerEnter2D is sent.
			// Unity also sends OnTriggerStay2D and OnTriggerExit2D.
			List<Collider2D> all = objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<Collider2D> ()).Where (c => c.enabled).ToList ();
			var now = new HashSet<(Collider2D, Collider2D)> ();
			foreach (Collider2D trigger in all.Where (c => c.isTrigger))
				foreach (Collider2D other in all.Where (c => !c.isTrigger && c.bounds.Overlaps2D (trigger.bounds))) {
					now.Add ((trigger, other));
					if (touching.Contains ((trigger, other)))
						continue;
					foreach (MonoBehaviour b in trigger.gameObject.components.OfType<MonoBehaviour> ().ToList ())
						Send (b, "OnTriggerEnter2D", other);
					foreach (MonoBehaviour b in other.gameObject.components.OfType<MonoBehaviour> ().ToList ())
						Send (b, "OnTriggerEnter2D", trigger);
				}
			touching = now;
		}

		internal static void Destroy (Object obj, float t)
		{
			doomed.Add (new KeyValuePair<Object, float> (obj, Time.time + t));
		}

		static void Kill (Object o)
		{
			o.destroyed = true;
			if (o is Component c) {
				c.gameObject.components.Remove (c);
			} else if (o is GameObject g) {
				foreach (Transform child in g.transform)
					Kill (child.gameObject);
				foreach (Component k in g.components)
					k.destroyed = true;
				g.transform.parent = null;
				objects.Remove (g);
			}
		}

		internal static void MakeAsset (GameObject g)
		{
			g.asset = true;
			objects.Remove (g);
			foreach (Transform child in g.transform)
				MakeAsset (child.gameObject);
		}

		/// <summary>Copies a hierarchy; references inside it point at the copies.</summary>
		internal static GameObject Copy (GameObject original)
		{
			var map = new Dictionary<Object, Object> ();
			GameObject copy = Clone (original, map);
			foreach (Component c in map.Values.OfType<Component> ().Where (c => !(c is Transform)))
				for (Type t = c.GetType (); t != typeof (Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
						Object to;
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out to))
							f.SetValue (c, to);
					}
			Wake (copy);
			return copy;
		}

		static GameObject Clone (GameObject g, Dictionary<Object, Object> map)
		{
			// The copy keeps the original's name, where Unity adds (Clone) to the root. This is
			// why GameObject.Find("Spirit") finds spawned copies here.
			var copy = new GameObject (g.name) { active = g.active };
			map[g] = copy;
			map[g.transform] = copy.transform;
			copy.transform.localPosition = g.transform.localPosition;
			copy.transform.localRotation = g.transform.localRotation;
			copy.transform.localScale = g.transform.localScale;
			foreach (Component c in g.components.Skip (1)) {
				// MemberwiseClone is shallow: lists and other non-Object references stay shared
				// with the prefab. Copy remaps only fields holding a single Object, whereas Unity
				// duplicates serialized lists and remaps references inside them.
				var k = (Component)c.Duplicate ();
				k.gameObject = copy;
				if (k is MonoBehaviour m)
					m.awoken = m.started = false;
				copy.components.Add (k);
				map[c] = k;
			}
			foreach (Transform child in g.transform)
				Clone (child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}
	}
}
