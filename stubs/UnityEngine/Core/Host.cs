// The host's side of the engine stand-in: the program that plays Unity's part registers scenes in
// build order, sets input and physics events, and steps frames of 1/60 s. The loop calls the
// scripts' messages in Unity's order and prints what the program shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 60f;

		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due;
			internal float rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<GameObject> built = new List<GameObject>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static bool building;
		internal static int frame;
		internal static int pendingLoad = -1;
		internal static bool quitRequested;

		// Every line the program shows; the console gets them too while Echo is on.
		public static readonly List<string> Printed = new List<string>();
		public static bool Echo = true;

		public static bool QuitRequested { get { return quitRequested; } }

		public static void Print(string line)
		{
			Printed.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes.RemoveAll(s => s.Key == name);
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static int SceneIndex(string name)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			if (i < 0) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return i;
		}

		// Clears the whole engine: objects, time, input, prefs and output (scenes stay registered).
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyObject(go);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			loads.Clear();
			Printed.Clear();
			PlayerPrefs.DeleteAll();
			Input.held.Clear();
			Input.down.Clear();
			Input.up.Clear();
			Input.axes.Clear();
			Input.joysticks.Clear();
			Time.time = Time.unscaledTime = Time.realtimeSinceStartup = Time.fixedTime = 0f;
			Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			frame = 0;
			pendingLoad = -1;
			quitRequested = false;
			Application.loadedLevelName = "";
			Application.loadedLevel = -1;
		}

		// Loads a scene now, outside the frame loop (the host's start).
		public static void LoadScene(string name)
		{
			int i = SceneIndex(name);
			if (i >= 0) PerformLoad(i);
		}

		// ---- Host input ----

		public static void SetButton(string name, bool isDown)
		{
			if (isDown)
			{
				if (Input.held.Add(name)) Input.down.Add(name);
			}
			else if (Input.held.Remove(name)) Input.up.Add(name);
		}

		// An object of that name, active or not, for the host's show line.
		public static GameObject FindAny(string name) { return objects.Find(go => go.name == name && !go.destroyed); }

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }

		public static void ConnectJoystick(string name) { Input.joysticks.Add(name); }

		// Object a entered trigger b: both get OnTriggerEnter with the other's collider.
		public static void Trigger(GameObject a, GameObject b)
		{
			// No collider, trigger flag or rigidbody is checked, so both sides get the message
			// even with no collider (the argument is then null); Unity raises trigger events only
			// between colliders where one is a trigger and one side has a rigidbody.
			Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
			SendPhysics(a, "OnTriggerEnter", cb);
			SendPhysics(b, "OnTriggerEnter", ca);
		}

		public static void Collide(GameObject a, GameObject b)
		{
			SendPhysics(a, "OnCollisionEnter", new Collision { gameObject = b, collider = b.GetComponent<Collider>(), transform = b.transform });
			SendPhysics(b, "OnCollisionEnter", new Collision { gameObject = a, collider = a.GetComponent<Collider>(), transform = a.transform });
		}

		static void SendPhysics(GameObject go, string message, object arg)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed) Message(c, message, arg);
			}
		}

		// ---- The frame loop ----

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !quitRequested; i++) Step();
		}

		public static void Step()
		{
			frame++;
			Time.unscaledDeltaTime = FrameTime;
			Time.unscaledTime += FrameTime;
			Time.realtimeSinceStartup += FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;

			float frameDelta = Time.deltaTime;
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				ForEachBehaviour("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;

			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					Message(mb, "Start");
				}
			}
			ForEachBehaviour("Update");
			RunInvokes();
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && Alive(c) && c.ReadyInFrame()) c.Advance();
			}
			foreach (AsyncOperation op in loads)
			{
				// Loading is faked: each frame adds 0.3 up to the 0.9 cap, so 0 becomes 0.3, 0.6
				// and then 0.9 on the third frame; in Unity, progress follows the real loading
				// work.
				op.progress = Math.Min(0.9f, op.progress + 0.3f);
			}
			ForEachBehaviour("LateUpdate");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && Alive(c) && c.waitFor is WaitForEndOfFrame && c.yieldedFrame <= frame) c.Advance();
			}

			foreach (Object o in destroyQueue.ToArray()) Object.DestroyImmediate(o);
			destroyQueue.Clear();

			AsyncOperation ready = loads.Find(op => op.allowSceneActivation && op.progress >= 0.9f);
			if (ready != null)
			{
				loads.Remove(ready);
				pendingLoad = ready.sceneIndex;
				ready.progress = 1f;
				ready.isDone = true;
			}
			if (pendingLoad >= 0)
			{
				int index = pendingLoad;
				pendingLoad = -1;
				PerformLoad(index);
			}

			Input.down.Clear();
			Input.up.Clear();
		}

		static bool Alive(Coroutine c)
		{
			if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
			{
				c.Stop();
				return false;
			}
			return true;
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || Time.time < inv.due) continue;
				if (inv.owner == null)
				{
					invokes.Remove(inv);
					continue;
				}
				if (inv.rate > 0f) inv.due += inv.rate;
				else invokes.Remove(inv);
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.method);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else Call(inv.owner, m, null);
			}
		}

		static bool Runs(MonoBehaviour mb)
		{
			return mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
				}
			}
			return list;
		}

		static void ForEachBehaviour(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started && Runs(mb)) Message(mb, message);
			}
		}

		// ---- Scenes ----

		static void PerformLoad(int index)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.keptOnLoad) DestroyObject(go);
			}
			loads.Clear();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			Print("[scene] " + scenes[index].Key);

			List<GameObject> kept = new List<GameObject>(objects);
			built.Clear();
			building = true;
			try
			{
				scenes[index].Value();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in built.ToArray())
			{
				if (go.activeInHierarchy) WakeObject(go);
			}
			foreach (GameObject go in kept)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour) Message(c, "OnLevelWasLoaded", index);
				}
			}
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (building) built.Add(go);
		}

		internal static GameObject Instantiate(GameObject original)
		{
			GameObject go = new GameObject(original.name + "(Clone)", false);
			bool wasBuilding = building;
			building = true;
			// Only the component types are carried over: each new component starts with its
			// default field values and no children are cloned, where Unity's Instantiate copies
			// serialized values and the whole hierarchy.
			foreach (Type t in original.prefabComponents ?? original.components.ConvertAll(c => c.GetType()))
			{
				if (t != typeof(Transform) && go.GetComponent(t) == null) go.AddComponent(t);
			}
			building = wasBuilding;
			built.Remove(go);
			if (!building) WakeObject(go);
			return go;
		}

		// ---- Lifecycle ----

		static void WakeObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!c.awoken && !c.destroyed && go.activeInHierarchy) Wake(c);
			}
		}

		internal static void Wake(Component c)
		{
			c.awoken = true;
			Message(c, "Awake");
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Message(c, "OnEnable");
		}

		internal static void Activated(GameObject go)
		{
			if (building) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				if (!c.awoken) Wake(c);
				else if (c is Behaviour && ((Behaviour)c).enabled) Message(c, "OnEnable");
			}
		}

		internal static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken && c is Behaviour && ((Behaviour)c).enabled) Message(c, "OnDisable");
				if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
			}
		}

		internal static void DestroyObject(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) DestroyObject(child.gameObject);
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				// Only OnDisable is sent here, with no OnDestroy, which Unity calls on each awoken
				// script of a destroyed object.
				if (active && c.awoken && c is Behaviour && ((Behaviour)c).enabled) Message(c, "OnDisable");
				Forget(c);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			go.destroyed = true;
			objects.Remove(go);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			// As for whole objects, OnDisable is the only message here; Unity also calls OnDestroy
			// on the removed script.
			if (c.awoken && c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Message(c, "OnDisable");
			Forget(c);
			c.gameObject.components.Remove(c);
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			coroutines.RemoveAll(co => { if (co.owner == c) co.done = true; return co.owner == c; });
			invokes.RemoveAll(i => i.owner == c);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			co.Advance();
			return co;
		}

		// ---- Messages by reflection ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > 0)) found = m;
				}
			}
			methods[key] = found;
			return found;
		}

		internal static void Message(Component c, string name, object arg = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m != null) Call(c, m, arg);
		}

		// A message's exception is logged as an error and the frame goes on.
		internal static void Call(Component c, MethodInfo m, object arg)
		{
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { all = Array.FindAll(e.Types, t => t != null); }
				foreach (Type t in all)
				{
					if ((t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)) found = t;
				}
			}
			types[name] = found;
			return found;
		}
	}
}
