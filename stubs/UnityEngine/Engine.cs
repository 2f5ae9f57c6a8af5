// Stand-in for the Unity player loop and the host API: scenes, object registry, messages, coroutines, Invoke, frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private sealed class Message
		{
			public MethodInfo method;
			public Type parameter;
		}

		private sealed class PendingInvoke
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		// Every component but Transforms, in creation order.
		internal static readonly List<Component> components = new List<Component>();
		// While > 0 (scene build, Instantiate) Awake/OnEnable/OnDisable are held back.
		internal static int deferring;
		private static readonly List<string> sceneNames = new List<string>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<(Type, string, bool), Message> messages = new Dictionary<(Type, string, bool), Message>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		private static readonly List<Object> pendingDestroy = new List<Object>();
		private static string pendingScene;
		private static bool pendingShown;
		private static AsyncOperation pendingOperation;
		private static TextWriter log = Console.Out;

		public static TextWriter Log
		{
			get { return log; }
			set { log = value ?? TextWriter.Null; }
		}

		public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityPersistentData");

		public static bool QuitRequested { get; internal set; }

		public static string LoadedScene { get; private set; }

		// ---- world ----

		public static void Reset()
		{
			deferring = 0;
			foreach (GameObject go in objects.ToArray())
			{
				if ((object)go.transform.parentTransform == null)
				{
					DestroyNow(go);
				}
			}
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			pendingScene = null;
			pendingOperation = null;
			LoadedScene = null;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			// A fixed seed of 0 makes each reset repeat the same random numbers; Unity does not
			// start from a fixed seed.
			Random.seed = 0;
			LayerMask.Reset();
			Physics.Reset();
		}

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
			{
				sceneNames.Add(name);
			}
			scenes[name] = build;
		}

		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && (object)go.transform.parentTransform == null && !go.asset && !go.keepOnLoad)
				{
					DestroyNow(go);
				}
			}
			Purge();
			LoadedScene = name;
			Time.levelStart = Time.time;
			deferring++;
			try
			{
				build();
			}
			catch (Exception e)
			{
				LogException(e, "building scene " + name);
			}
			finally
			{
				deferring--;
			}
			RefreshObjects(objects.ToArray());
			// The level number sent is the scene's place in registration order, where Unity sends
			// its index in the build settings.
			SendToAll("OnLevelWasLoaded", sceneNames.IndexOf(name));
		}

		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.asset = true;
			return go;
		}

		public static void AddLayer(int index, string name)
		{
			LayerMask.Add(index, name);
		}

		// ---- frames ----

		public static void Step(float dt)
		{
			Time.Advance(dt);
			RunStarts();
			foreach (MonoBehaviour m in LiveBehaviours())
			{
				if (m.live && m.started)
				{
					Call(m, "Update");
				}
			}
			RunCoroutines(false);
			RunInvokes();
			foreach (Component c in components.ToArray())
			{
				if (c is Animation)
				{
					((Animation)c).Advance(Time.deltaTime);
				}
				else if (c is AudioSource)
				{
					((AudioSource)c).Advance(dt);
				}
			}
			// Physics.Simulate is called once a frame, after Update, coroutines, Invoke and
			// animation; Unity steps physics at a fixed rate, with FixedUpdate, before Update.
			Physics.Simulate();
			foreach (MonoBehaviour m in LiveBehaviours())
			{
				if (m.live && m.started)
				{
					Call(m, "LateUpdate");
				}
			}
			RunCoroutines(true);
			for (int i = 0; i < pendingDestroy.Count; i++)
			{
				DestroyNow(pendingDestroy[i]);
			}
			pendingDestroy.Clear();
			Purge();
			// An async load lets the frame that asked for it be seen, and loads at the end of the next one.
			if (pendingScene != null && !pendingShown)
			{
				pendingShown = true;
			}
			else if (pendingScene != null)
			{
				string scene = pendingScene;
				AsyncOperation op = pendingOperation;
				pendingScene = null;
				LoadScene(scene);
				RunStarts();
				op.isDone = true;
			}
			Input.EndFrame();
		}

		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0f; t + dt * 0.5f < seconds && !QuitRequested; t += dt)
			{
				Step(dt);
			}
		}

		// ---- input ----

		public static void PressKey(KeyCode key)
		{
			Input.PressOnce(key);
		}

		public static void SetMousePosition(Vector3 p)
		{
			Input.mousePosition = p;
		}

		public static void SetAcceleration(Vector3 a)
		{
			Input.acceleration = a;
		}

		// ---- application and lookup ----

		public static void SendToAll(string message, object arg = null)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.activeInHierarchy)
				{
					Send(go, message, arg, arg != null, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		public static List<GameObject> SceneObjects()
		{
			return objects.FindAll(g => !g.destroyed && !g.IsAsset);
		}

		public static GameObject Find(string name)
		{
			return objects.Find(g => g.activeInHierarchy && g.name == name);
		}

		internal static AsyncOperation LoadLater(string name)
		{
			pendingScene = name;
			pendingShown = false;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		// ---- lifecycle ----

		internal static List<GameObject> Collect(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			CollectInto(root, list);
			return list;
		}

		private static void CollectInto(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
			{
				CollectInto(child.owner, list);
			}
		}

		// Brings one component in line with "enabled and active in hierarchy": Awake once, then OnEnable/OnDisable.
		internal static void Refresh(Component c)
		{
			if (deferring > 0 || c.destroyed || c is Transform)
			{
				return;
			}
			GameObject go = c.owner;
			MonoBehaviour m = c as MonoBehaviour;
			bool active = go.activeInHierarchy;
			if (active && !c.awoken)
			{
				c.awoken = true;
				if ((object)m != null)
				{
					Call(m, "Awake");
				}
				active = go.activeInHierarchy;
			}
			if (!active && (object)m != null)
			{
				StopCoroutines(m);
			}
			bool want = active && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled);
			if (want != c.live)
			{
				c.live = want;
				if ((object)m != null)
				{
					Call(m, want ? "OnEnable" : "OnDisable");
				}
			}
		}

		internal static void RefreshTree(GameObject root)
		{
			RefreshObjects(Collect(root));
		}

		private static void RefreshObjects(IEnumerable<GameObject> list)
		{
			if (deferring > 0)
			{
				return;
			}
			foreach (GameObject go in list)
			{
				foreach (Component c in go.components.ToArray())
				{
					Refresh(c);
				}
			}
		}

		private static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in components)
			{
				if (c.live && c is MonoBehaviour)
				{
					list.Add((MonoBehaviour)c);
				}
			}
			return list;
		}

		private static void RunStarts()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour m in LiveBehaviours())
				{
					if (!m.started && m.live)
					{
						m.started = true;
						any = true;
						Call(m, "Start");
					}
				}
				if (!any)
				{
					break;
				}
			}
		}

		internal static void DestroyLater(Object obj)
		{
			if ((object)obj != null && !obj.destroyed && !pendingDestroy.Contains(obj))
			{
				pendingDestroy.Add(obj);
			}
		}

		// OnDisable for everything enabled, then OnDestroy for everything awoken, then the objects turn null.
		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
			{
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			List<Component> list = new List<Component>();
			GameObject go = obj as GameObject;
			List<GameObject> tree = null;
			if ((object)go != null)
			{
				tree = Collect(go);
				foreach (GameObject g in tree)
				{
					g.dying = true;
					list.AddRange(g.components);
				}
			}
			else if (obj is Component)
			{
				list.Add((Component)obj);
			}
			foreach (Component c in list)
			{
				if (c.live)
				{
					c.live = false;
					if (c is MonoBehaviour)
					{
						Call((MonoBehaviour)c, "OnDisable");
					}
				}
			}
			foreach (Component c in list)
			{
				if (c is MonoBehaviour)
				{
					StopCoroutines((MonoBehaviour)c);
					invokes.RemoveAll(p => (object)p.owner == (object)c);
					if (c.awoken)
					{
						Call((MonoBehaviour)c, "OnDestroy");
					}
				}
			}
			if (tree != null)
			{
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components)
					{
						c.destroyed = true;
					}
					g.destroyed = true;
				}
				go.transform.Attach(null);
			}
			else if (obj is Component)
			{
				obj.destroyed = true;
				((Component)obj).owner.components.Remove((Component)obj);
			}
			obj.destroyed = true;
		}

		private static void Purge()
		{
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		// ---- messages ----

		internal static Type FindComponentType(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t != null && t.Name == className && typeof(Component).IsAssignableFrom(t))
					{
						return t;
					}
				}
			}
			return null;
		}

		// Instance method by name, any accessibility, most derived declaration first; one taking a value is preferred when one is given.
		private static Message FindMessage(Type type, string name, bool withValue)
		{
			Message found;
			if (messages.TryGetValue((type, name, withValue), out found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					ParameterInfo[] ps = mi.GetParameters();
					if (mi.Name != name || mi.IsGenericMethodDefinition || ps.Length > 1)
					{
						continue;
					}
					if (found == null || (ps.Length == 1) == withValue)
					{
						found = new Message { method = mi, parameter = ps.Length == 1 ? ps[0].ParameterType : null };
					}
				}
			}
			messages[(type, name, withValue)] = found;
			return found;
		}

		// Calls the method on the script; exceptions are logged like Unity does. False when it has no such method.
		internal static bool Call(MonoBehaviour target, string name, object value = null, bool hasValue = false)
		{
			Message msg = FindMessage(target.GetType(), name, hasValue);
			if (msg == null)
			{
				return false;
			}
			object[] args = null;
			if (msg.parameter != null)
			{
				args = new object[] { value ?? (msg.parameter.IsValueType ? Activator.CreateInstance(msg.parameter) : null) };
			}
			try
			{
				IEnumerator routine = msg.method.Invoke(target, args) as IEnumerator;
				if (routine != null)
				{
					StartCoroutine(target, routine);
				}
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException, target.GetType().Name + "." + name);
			}
			catch (ArgumentException e)
			{
				LogException(e, target.GetType().Name + "." + name);
			}
			return true;
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour && !c.destroyed && Call((MonoBehaviour)c, name, value, hasValue))
					{
						received = true;
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		internal static void LogException(Exception e, string where)
		{
			string frame = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + where + ")" + frame);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines)
			{
				if ((object)c.owner == owner)
				{
					c.done = true;
				}
			}
		}

		// Runs one step and records what the coroutine now waits for; a finished coroutine resumes the one waiting on it at once.
		private static void Resume(Coroutine c)
		{
			c.frame = -1;
			c.resumeAt = -1f;
			c.endOfFrame = false;
			c.child = null;
			c.operation = null;
			object y;
			try
			{
				if (!c.routine.MoveNext())
				{
					Finish(c);
					return;
				}
				y = c.routine.Current;
			}
			catch (Exception e)
			{
				LogException(e, c.owner.GetType().Name + " coroutine");
				Finish(c);
				return;
			}
			if (c.done)
			{
				return;
			}
			if (y is WaitForSeconds)
			{
				c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				c.endOfFrame = true;
			}
			else if (y is Coroutine || y is IEnumerator)
			{
				Coroutine child = y as Coroutine ?? StartCoroutine(c.owner, (IEnumerator)y);
				if (child != null && child.done)
				{
					Resume(c);
					return;
				}
				c.child = child;
				if (child != null)
				{
					child.waiter = c;
				}
			}
			else if (y is AsyncOperation)
			{
				c.operation = (AsyncOperation)y;
			}
			if (c.child == null && c.operation == null && c.resumeAt < 0f && !c.endOfFrame)
			{
				c.frame = Time.frame;
			}
		}

		private static void Finish(Coroutine c)
		{
			c.done = true;
			Coroutine w = c.waiter;
			if (w != null && !w.done && w.child == c)
			{
				Resume(w);
			}
		}

		private static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.done || c.endOfFrame != endOfFrame)
			{
				return false;
			}
			if (endOfFrame)
			{
				return true;
			}
			if (c.child != null)
			{
				return c.child.done;
			}
			if (c.operation != null)
			{
				return c.operation.isDone;
			}
			if (c.resumeAt >= 0f)
			{
				return Time.time + 1e-5f >= c.resumeAt;
			}
			return c.frame < Time.frame;
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (Ready(c, endOfFrame))
				{
					Resume(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- Invoke (scaled time; runs on inactive objects too, cancelled on destroy) ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			invokes.Add(new PendingInvoke { owner = owner, method = method, time = Time.time + delay });
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(p => (object)p.owner == owner && p.method == method);
		}

		private static void RunInvokes()
		{
			foreach (PendingInvoke p in invokes.Where(p => Time.time + 1e-5f >= p.time).OrderBy(p => p.time).ToArray())
			{
				if (!invokes.Remove(p) || p.owner.destroyed)
				{
					continue;
				}
				if (!Call(p.owner, p.method))
				{
					Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
				}
			}
		}
	}
}
