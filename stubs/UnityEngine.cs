/*
 * Stand-in for the Unity engine, the host of the game (not rebuilt): only the types and members
 * that the scripts call. Objects form a hierarchy of transforms; MonoBehaviours get Awake, Start,
 * FixedUpdate, Update and LateUpdate as in Unity, coroutines, SendMessage, and the messages of
 * touches, triggers and collisions that the host reports through Engine. No physics engine, no
 * renderer and no sound: a Rigidbody moves by its velocity, a Renderer and an AudioSource only hold
 * their state. World positions ignore the parents' scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed, kept;

		public virtual string name { get => _name; set => _name = value; }

		// A plain copy of the object and its children, named as Unity names a clone.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// Only a GameObject can be copied here, and any other original fails on the cast's
			// null, unlike Unity, which also clones a component passed alone along with its
			// object.
			GameObject copy = Copy(original as GameObject, null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Awaken(copy);
			return copy as T;
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			copy.SetActive(original.activeSelf);
			// Each component is copied with MemberwiseClone, so any reference it holds still
			// points at the original's objects, unlike Unity, which points references inside the
			// copied hierarchy to the clone.
			foreach (Component c in original.components.Where(c => !(c is Transform)))
				copy.Attach((Component)c.MemberwiseClone());
			for (int i = 0; i < original.transform.childCount; i++)
				Copy(original.transform.GetChild(i).gameObject, copy.transform);
			return copy;
		}

		public static void DontDestroyOnLoad(Object target) => target.kept = true;

		/// <summary>
		/// Destroy acts at once here, unlike Unity, which delays it until the current update loop
		/// is over.
		/// </summary>
		public static void Destroy(Object obj) => DestroyImmediate(obj);

		public static void DestroyImmediate(Object obj)
		{
			if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject go = (GameObject)obj;
			while (go.transform.childCount > 0) DestroyImmediate(go.transform.GetChild(0).gameObject);
			go.transform.SetParent(null, false);
			go.destroyed = true;
			foreach (Component component in go.components) component.destroyed = true;
			Engine.objects.Remove(go);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) Engine.Awaken(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = Attach(new T());
			Engine.Awaken(this);
			return component;
		}

		internal T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour b)
			{
				b.awoken = b.started = false;
				Engine.behaviours.Add(b);
			}
			return component;
		}

		// Active objects only; "a/b" is the child b of an object a.
		public static GameObject Find(string name) => Engine.Find(name, false);

		public void SendMessage(string methodName) => Engine.Send(this, methodName);
		public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, new[] { value });
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		Transform _parent;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent => _parent;

		// Keeps the local position, rotation and scale (Unity's worldPositionStays false).
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			_parent?.children.Remove(this);
			_parent = parent;
			parent?.children.Add(this);
		}

		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
			set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
		}

		public Quaternion rotation
		{
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;
		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		// Inactive children too; "a/b" follows the path.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
				if ((t = t.children.Find(c => c.name == part)) == null) return null;
			return t;
		}

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass, velocity;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Material : Object
	{
	}

	public class Renderer : Component
	{
		public Material material;
		/// <summary>
		/// Bounds here are a unit box centred on the transform's position and sized by lossyScale,
		/// unlike Unity, which takes them from the rendered mesh.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	// An orthographic camera looking along z: orthographicSize world units above its centre fill
	// half the screen's height.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float pixels = Screen.height / (2 * orthographicSize);
			return new Vector3(Screen.width / 2f + p.x * pixels, Screen.height / 2f + p.y * pixels, p.z);
		}
	}

	public static class Time
	{
		public static int frameCount;
		public static float timeScale = 1;
		/// <summary>
		/// deltaTime stays 0.02 whatever timeScale holds, unlike Unity, where it is scaled by
		/// timeScale and is zero when timeScale is zero.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float fixedDeltaTime => 0.02f;
		public static float time => frameCount * 0.02f;
		static System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary for the process, unlike Unity, which keeps them on
		/// the device between runs.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static void DeleteAll() => prefs.Clear();
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static int GetInt(string key) => prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static float GetFloat(string key) => prefs.TryGetValue(key, out object v) && v is float f ? f : 0;
		public static string GetString(string key) => prefs.TryGetValue(key, out object v) && v is string s ? s : "";
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public enum KeyCode { Space, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { Android, OSXEditor }
	public enum DeviceOrientation { Unknown, LandscapeLeft, LandscapeRight }
	public enum ScreenOrientation { LandscapeLeft, LandscapeRight }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// Device state that the host sets.
	public static class Input
	{
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration, mousePosition;
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;

		public static bool GetKey(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// GetAxis always gives 0 and the mouse-button checks always give false here, unlike Unity,
		/// which reads the input devices.
		/// </summary>
		public static float GetAxis(string axisName) => 0;
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string loadedLevelName = "";
		public static void LoadLevel(string name) => Engine.LoadScene(name);

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
	}
}
