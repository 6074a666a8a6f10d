/*
 * Stand-in for the Unity engine (not rebuilt): its player loop and the host's side of it. The host
 * registers a builder for each scene, loads one, runs frames and reports what a device and a physics
 * engine would: touches on objects, triggers entered or left, collisions begun or ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Coroutine> routines = new List<Coroutine>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string, int, Type), MethodInfo> methods = new Dictionary<(Type, string, int, Type), MethodInfo>();
		static string pending;
		static bool building;
		public static bool quit;

		public static void AddScene(string name, Action build) => scenes[name] = build;

		// Loaded at the end of the frame: what DontDestroyOnLoad did not keep is destroyed, the
		// builder runs, then Awake for everything active.
		public static void LoadScene(string name) => pending = name;

		static void Load(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.kept && go.transform.parent == null) Object.DestroyImmediate(go);
			Application.loadedLevelName = name;
			Debug.Log("Scene: " + name);
			building = true;
			scenes[name]();
			building = false;
			Awaken(null);
		}

		// Awake for the behaviours of go and its children (of every object when go is null) that
		// are active and not yet awake.
		internal static void Awaken(GameObject go)
		{
			if (building) return;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.awoken && b.gameObject.activeInHierarchy && (go == null || Under(b.transform, go.transform)))
				{
					b.awoken = true;
					Call(b, "Awake");
				}
		}

		static bool Under(Transform t, Transform root) => t != null && (t == root || Under(t.parent, root));

		static bool Running(MonoBehaviour b) => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy;

		static void Each(string method)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Running(b)) Call(b, method);
		}

		public static void Frame()
		{
			behaviours.RemoveAll(b => b.destroyed);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && Running(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			Each("FixedUpdate");
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy && go.GetComponent<Rigidbody>() is Rigidbody body)
					go.transform.position += body.velocity * Time.fixedDeltaTime;
			Each("Update");
			foreach (Coroutine c in routines.ToArray())
				if (c.frame < Time.frameCount && Time.time + 1e-4f >= c.resumeAt) Step(c);
			Each("LateUpdate");
			Time.frameCount++;
			if (pending != null)
			{
				string name = pending;
				pending = null;
				Load(name);
			}
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Step(c);
			return c;
		}

		// Runs the coroutine to its next yield; it ends with its object.
		static void Step(Coroutine c)
		{
			bool more = false;
			if (!c.owner.destroyed && c.owner.gameObject.activeInHierarchy)
			{
				try { more = c.routine.MoveNext(); }
				catch (Exception e) { Debug.Log("Exception: " + e); }
			}
			if (!more)
			{
				routines.Remove(c);
				return;
			}
			c.frame = Time.frameCount;
			c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
		}

		// Calls a method of the target by name, private ones too, chosen by the count of arguments;
		// an exception is logged as Unity logs it and the frame goes on.
		internal static object Call(object target, string method, params object[] args)
		{
			var key = (target.GetType(), method, args.Length, args.Length == 0 ? null : args[0]?.GetType());
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = key.Item1; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length
							&& (args.Length == 0 || args[0] == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])));
				methods[key] = m;
			}
			try { return m?.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.Log("Exception: " + e.InnerException); }
			return null;
		}

		internal static void Send(GameObject go, string method, params object[] args)
		{
			if (!go.activeInHierarchy) return;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) Call(b, method, args);
		}

		// The object at a path such as "level1/_startpos", preferring an active one.
		public static GameObject Find(string path, bool includeInactive)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			GameObject hidden = null;
			foreach (GameObject go in objects)
			{
				if (go.name != parts[0]) continue;
				GameObject found = parts.Length == 1 ? go : go.transform.Find(parts[1])?.gameObject;
				if (found != null && found.activeInHierarchy) return found;
				hidden = hidden ?? found;
			}
			return includeInactive ? hidden : null;
		}

		// A finger pressing (OnMouseDown) or leaving (OnMouseUp) the object, delivered as Unity
		// does for a collider under the pointer: only when it is active and its Collider enabled.
		public static bool Touch(GameObject go, bool down)
		{
			if (!go.activeInHierarchy || go.GetComponent<Collider>() is not Collider c || !c.enabled) return false;
			Send(go, down ? "OnMouseDown" : "OnMouseUp");
			return true;
		}

		// A contact between a and b: message is OnTriggerEnter, OnTriggerExit, OnCollisionEnter or
		// OnCollisionExit. Each side gets the other's Collider, or a Collision naming the other with
		// one contact point halfway between them. The host reports contacts of active objects only.
		public static void Contact(GameObject a, GameObject b, string message)
		{
			Vector3 point = (a.transform.position + b.transform.position) * 0.5f;
			foreach ((GameObject self, GameObject other) in new[] { (a, b), (b, a) })
				Send(self, message, message.StartsWith("OnTrigger") ? (object)other.GetComponent<Collider>()
					: new Collision { gameObject = other, contacts = new[] { new ContactPoint { point = point } } });
		}
	}
}
