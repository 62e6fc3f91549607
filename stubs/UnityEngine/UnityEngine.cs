// A plain stand-in for the Unity engine, which can't run here: only the members that src/ calls,
// and the little that the host (the example, the tests) needs to drive them. No physics and no
// rendering: the host says which objects touch, and which are clicked, by sending the messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// false for null or destroyed, as in Unity
		public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

		// an active copy of a GameObject, with copies of its components, in the scene
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.transform.position = source.transform.position;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return copy;
		}

		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
			{
				GameObject.scene.Remove(go);
				go.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.kept = true;
		}

		// the components of type T on the active scene objects
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in GameObject.scene)
				if (go.activeSelf)
					foreach (Component c in go.components)
						if (c is T t) found.Add(t);
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;	// by DontDestroyOnLoad
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		// a prefab: an asset, outside the scene, that only Instantiate brings in
		public static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name);
			scene.Remove(prefab);
			return prefab;
		}

		public GameObject gameObject => this;
		public Renderer renderer => GetComponent<Renderer>();

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return null;
		}

		public static GameObject Find(string name) => scene.Find(go => go.activeSelf && go.name == name);

		// calls the method, public or private, on each MonoBehaviour of this object
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour ? c.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) : null;
				if (m != null)
					m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Collider2D collider2D => GetComponent<Collider2D>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		Vector3 localPosition;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		// in the world: a child moves with its parent
		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		// setting it keeps the world position; null lets go
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Transform Find(string name) => children.Find(t => t.gameObject.name == name);

		public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 up => new Vector2(0, 1);
		public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Bounds
	{
		public Vector3 min, max;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth = 800, pixelHeight = 600;	// the screen, set by the host
		public float aspect => (float)pixelWidth / pixelHeight;

		// the camera of the active object tagged MainCamera
		public static Camera main => Array.Find(FindObjectsOfType<Camera>(), c => c.tag == "MainCamera");

		// orthographic: the view is 2·orthographicSize high and aspect times as wide, centred on the camera
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * 2 * orthographicSize * aspect,
				c.y + (p.y / pixelHeight - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public virtual Bounds bounds => new Bounds { min = transform.position, max = transform.position };
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		// centred on the transform
		public override Bounds bounds
		{
			get
			{
				Vector3 half = new Vector3(size.x / 2, size.y / 2, 0);
				return new Bounds { min = transform.position - half, max = transform.position + half };
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class Collision2D
	{
		public GameObject gameObject { get; }	// the other object
		public Collision2D(GameObject other) { gameObject = other; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * Time.deltaTime, velocity.y + force.y * Time.deltaTime);
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
	}

	public class Renderer : Behaviour
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();
		public static Vector3 mousePosition;	// in screen pixels, set by the host

		public static bool GetKey(string key) => held.Contains(key);
		public static bool GetKeyDown(string key) => downFrame.TryGetValue(key, out int frame) && frame == Time.frameCount;
		public static bool anyKey => held.Count > 0;

		// the host presses and releases keys
		public static void Press(string key) { held.Add(key); downFrame[key] = Time.frameCount; }
		public static void Release(string key) => held.Remove(key);

		internal static void Reset() { held.Clear(); downFrame.Clear(); mousePosition = default; }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float unscaledDeltaTime = 0.02f;	// the frame's time, set by the host
		public static int frameCount;			// counted by the host
		public static float deltaTime => unscaledDeltaTime * timeScale;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public static class Application
	{
		public static string[] levels = new string[0];	// the build's levels, set by the host
		public static event Action levelLoaded;		// the host builds the loaded level's objects
		public static event Action quitting;
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName => levels[loadedLevel];
		public static int levelCount => levels.Length;

		public static void Quit() => quitting?.Invoke();

		public static void LoadLevel(string name) => LoadLevel(Array.IndexOf(levels, name));

		// destroys every scene object not kept by DontDestroyOnLoad, then the host builds the level
		public static void LoadLevel(int index)
		{
			foreach (GameObject go in GameObject.scene.ToArray())
				if (!go.kept) Object.Destroy(go);
			loadedLevel = index;
			levelLoaded?.Invoke();
		}

		// the host starts afresh: an empty scene, no keys held, time running
		public static void Reset()
		{
			GameObject.scene.Clear();
			Input.Reset();
			levels = new string[0];
			levelLoaded = null;
			quitting = null;
			loadedLevel = 0;
			Time.timeScale = 1;
			Time.unscaledDeltaTime = 0.02f;
			Time.frameCount = 0;
		}
	}
}
