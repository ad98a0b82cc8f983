// Stand-in for the Unity engine, not Unity itself: its object model, the player loop with its
// messages, coroutines and timers in scaled time, and scenes put together by the host from a
// build list. Only what the game's scripts call, each doing simply what Unity does with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Only this conversion checks destroyed, so a destroyed object still differs from null
		/// under == here, while Unity's own == makes it equal null.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// Destruction here sends no OnDisable or OnDestroy, both of which Unity sends.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) { Engine.After(t, null, () => Engine.Kill(obj)); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			Engine.objects.Add(this);
			AddComponent<Transform>();
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			// Only a hidden object that shows can bring behaviours that have not had Awake into play.
			bool wasActive = active;
			// Neither switch sends OnEnable or OnDisable in this stub, as Unity does.
			active = value;
			if (value && !wasActive) Engine.Wake();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			if (c is Transform t) transform = t;
			Engine.Wake();
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		/// <summary>
		/// An undefined tag gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Engine.After(time, this, () => Engine.Send(this, methodName)); }

		/// <summary>
		/// This stub starts a coroutine even on an inactive object, where Unity refuses and logs an
		/// error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Run(this, routine); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Engine.Find(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}
	}

	public class Transform : Component
	{
		Vector3 local;
		public Transform parent;
		public Vector3 forward = Vector3.forward;

		// A child keeps its offset from its parent, so it moves with it.
		public Vector3 position
		{
			get { return parent ? parent.position + local : local; }
			set { local = parent ? value - parent.position : value; }
		}

		public void SetParent(Transform p)
		{
			Vector3 world = position;
			parent = p;
			position = world;
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		/// <summary>
		/// worldUp is ignored in this stub, whereas Unity uses it to set the roll.
		/// </summary>
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position); }
		public void LookAt(Vector3 point)
		{
			if (point != position) forward = (point - position).normalized;
		}
	}

	public class YieldInstruction
	{
		internal virtual bool keepWaiting { get { return false; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		double until;
		/// <summary>
		/// The wait counts from construction here, while Unity counts from the yield, so a stored
		/// instance yielded again ends at once.
		/// </summary>
		public WaitForSeconds(float seconds) { until = Engine.clock + seconds; }
		internal override bool keepWaiting { get { return !Engine.Reached(until); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public float progress;
		public bool isDone { get { return progress >= 1f; } }
		internal override bool keepWaiting { get { return !isDone; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		MonoBehaviour owner;
		IEnumerator routine;
		bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
		internal override bool keepWaiting { get { return !done; } }

		internal void Step()
		{
			// Only destruction stops a coroutine here; Unity also stops an object's coroutines
			// when it is deactivated.
			if (!owner) done = true;
			else if (!(routine.Current is YieldInstruction y && y.keepWaiting))
			{
				try { done = !routine.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); done = true; }
			}
			if (done) Engine.coroutines.Remove(this);
		}
	}

	/// <summary>
	/// The player loop. The host fills buildList, starts a scene and runs frames of 1/30 s.
	/// </summary>
	public static class Engine
	{
		public static List<(string name, Action build)> buildList = new List<(string, Action)>();
		public static List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static int sceneIndex;
		internal static double clock;
		static List<(double due, Object owner, Action act)> timers = new List<(double, Object, Action)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int pending = -1;
		static AsyncOperation pendingOperation;
		static bool loading;

		public static void Start(string scene)
		{
			Time.timeScale = 1f;
			Time.time = 0f;
			clock = 0;
			quit = false;
			pending = -1;
			Request(scene);
			if (pending < 0) return;
			Load();
			Frame();
		}

		public static void Press(KeyCode key) { keys.Add(key); }

		// Input (the host's clicks and keys) comes after Start and before Update, as in Unity.
		public static void Frame(Action input = null)
		{
			Time.deltaTime = Time.timeScale / 30f;
			clock += Time.timeScale / 30.0;
			Time.time = (float)clock;
			Time.frameCount++;
			StartAll();
			if (input != null) input();
			foreach (Component c in Live()) if (c.started && Alive(c)) Send(c, "Update");
			foreach (Coroutine co in coroutines.ToArray()) co.Step();
			foreach (var t in timers.Where(t => Reached(t.due)).ToList())
			{
				timers.Remove(t);
				if (t.owner == null || t.owner) t.act();
			}
			keys.Clear();
			if (pending >= 0) Load();
		}

		// Scene changes take effect at the end of the frame; a name not in the list loads nothing.
		internal static AsyncOperation Request(string scene) { return Request(buildList.FindIndex(s => s.name == scene), scene); }

		internal static AsyncOperation Request(int index, string label = null)
		{
			AsyncOperation operation = new AsyncOperation();
			if (index < 0 || index >= buildList.Count)
				Debug.LogError("Scene '" + (label ?? "" + index) + "' couldn't be loaded because it has not been added to the build settings");
			else
			{
				pending = index;
				pendingOperation = operation;
			}
			return operation;
		}

		static void Load()
		{
			foreach (GameObject o in objects) Mark(o);
			objects.Clear();
			timers.Clear();
			coroutines.Clear();
			sceneIndex = pending;
			pending = -1;
			loading = true;
			buildList[sceneIndex].build();
			loading = false;
			pendingOperation.progress = 1f;
			Wake();
			StartAll();
		}

		// Start comes before a behaviour's first Update; a loaded scene starts before the next input.
		static void StartAll()
		{
			foreach (Component c in Live()) if (!c.started) { c.started = true; Send(c, "Start"); }
		}

		// Awake, in creation order, for every behaviour that is active in the hierarchy and has not had it.
		internal static void Wake()
		{
			if (loading) return;
			foreach (GameObject o in objects.ToArray())
				foreach (Component c in o.components.ToArray())
					if (!c.awoken && c && o.activeInHierarchy)
					{
						c.awoken = true;
						Send(c, "Awake");
					}
		}

		static Component[] Live() { return objects.SelectMany(o => o.components).Where(Alive).ToArray(); }

		static bool Alive(Component c)
		{
			return c && c.awoken && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
		}

		// Scaled time, kept exact so that a wait of whole frames ends on its frame.
		internal static bool Reached(double time) { return clock + 1e-6 >= time; }

		internal static void After(float delay, Object owner, Action act) { timers.Add((clock + delay, owner, act)); }

		static void Mark(GameObject o)
		{
			o.destroyed = true;
			o.components.ForEach(c => c.destroyed = true);
		}

		internal static void Kill(Object obj)
		{
			obj.destroyed = true;
			if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (GameObject o in objects)
				for (Transform t = o.transform; t != null; t = t.parent)
					if (t.gameObject.destroyed) Mark(o);
			objects.RemoveAll(o => o.destroyed);
		}

		internal static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (!methods.TryGetValue((type, name), out m))
				methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		public static void Send(Component c, string message, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), message);
			if (m != null) Call(c, m, args);
		}

		// As in Unity, an exception in a script is logged and the loop goes on.
		public static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}
	}
}
