// A stand-in for the Unity engine: the host side, which is not Unity API. It does what the Unity player, a scene file,
// the editor and the player's hands would: runs frames and the scripts' callbacks, copies objects, loads scenes
// through builders registered per build index, and feeds input. Tests and the example drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
	public static class Host
	{
		internal class Pending { public MonoBehaviour target; public string method; public float due; }

		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static int pendingScene = -1;
		internal static float scaledTime;
		static bool inFrame;
		static Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
		static HashSet<int> pendingClicks = new HashSet<int>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static float frameTime = 0.02f;
		public static float time;
		public static List<int> loadedScenes = new List<int>();
		public static bool quit;
		public static List<Exception> exceptions = new List<Exception>();

		public static void Reset()
		{
			Unload();
			builders.Clear();
			destroyQueue.Clear();
			frameTime = 0.02f;
			time = 0;
			scaledTime = 0;
			Time.timeScale = 1;
			Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); Input.mouseDown.Clear(); Input.axes.Clear();
			pendingDown.Clear(); pendingUp.Clear(); pendingClicks.Clear();
			PlayerPrefs.keys.Clear();
			AudioListener.pause = false;
			AudioListener.volume = 1;
			RenderSettings.Reset();
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
			// Seeding with 0 makes every reset replay the same random numbers; Unity picks a
			// varying seed at startup.
			Seed(0);
			loadedScenes.Clear();
			quit = false;
			exceptions.Clear();
		}

		public static void Seed(int seed) { Random.rng = new System.Random(seed); }

		public static GameObject MakePrefab(GameObject go)
		{
			foreach (GameObject g in Tree(go)) { g.asset = true; scene.Remove(g); }
			return go;
		}

		public static void RegisterScene(int index, Action build) { builders[index] = build; }

		public static void LoadScene(int index)
		{
			Unload();
			if (builders.TryGetValue(index, out Action build)) build();
		}

		static void Unload()
		{
			foreach (GameObject g in scene)
			{
				// Old-scene objects are only marked destroyed; Unity also calls OnDestroy on them
				// when a scene unloads.
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			scene.Clear();
			invokes.Clear();
			Physics.touching.Clear();
			Physics.ignored.Clear();
			pendingScene = -1;
		}

		public static void HoldKey(KeyCode k) { if (Input.held.Add(k)) pendingDown.Add(k); }
		public static void ReleaseKey(KeyCode k) { if (Input.held.Remove(k)) pendingUp.Add(k); }
		public static void Click(int button) { pendingClicks.Add(button); }
		public static void SetAxis(string name, float v) { Input.axes[name] = v; }

		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / frameTime);
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Frame()
		{
			inFrame = true;
			Time.unscaledDeltaTime = frameTime;
			// Every frame lasts exactly frameTime; Unity's deltaTime follows the real time each
			// frame took.
			Time.deltaTime = frameTime * Time.timeScale;
			time += frameTime;
			scaledTime += Time.deltaTime;
			Swap(pendingDown, Input.down);
			Swap(pendingUp, Input.up);
			Input.mouseDown.Clear();
			Input.mouseDown.UnionWith(pendingClicks);
			pendingClicks.Clear();

			Sweep();
			foreach (MonoBehaviour b in Behaviours<MonoBehaviour>())
				if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
			// FixedUpdate runs once per frame here and not at all while timeScale is 0; Unity runs
			// it on its own fixed timestep, zero or several times a frame.
			if (Time.timeScale > 0) Each("FixedUpdate");
			foreach (GameObject g in new List<GameObject>(scene))
				foreach (Component c in g.components.ToArray())
				{
					// A rigidbody just moves by its velocity, with no gravity or collision
					// response, both of which Unity's physics gives a default rigidbody.
					if (c is Rigidbody rb && !rb.destroyed && g.activeInHierarchy)
						g.transform.position = g.transform.position + rb.velocity * Time.deltaTime;
					else if (c is NavMeshAgent agent) agent.Step(Time.deltaTime);
				}
			Physics.Triggers();
			Each("Update");
			List<Pending> due = invokes.FindAll(p => p.due <= scaledTime);
			invokes.RemoveAll(p => p.due <= scaledTime);
			foreach (Pending p in due) if (!p.target.destroyed) Call(p.target, p.method);
			foreach (GameObject g in scene)
				foreach (Component c in g.components) if (c is AudioSource a) a.Advance(frameTime);
			EndOfFrame();
			inFrame = false;
		}

		static void Swap(HashSet<KeyCode> pending, HashSet<KeyCode> now)
		{
			now.Clear();
			now.UnionWith(pending);
			pending.Clear();
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour b in Behaviours<MonoBehaviour>()) if (b.live && b.started) Call(b, method);
		}

		static List<T> Behaviours<T>() where T : Behaviour
		{
			List<T> list = new List<T>();
			foreach (GameObject g in scene)
				foreach (Component c in g.components) if (c is T b) list.Add(b);
			return list;
		}

		static void EndOfFrame()
		{
			List<Object> queue = new List<Object>(destroyQueue);
			destroyQueue.Clear();
			foreach (Object o in queue)
			{
				// A Transform passed to Destroy falls through to the last branch and is only
				// marked destroyed while staying attached; Unity refuses to destroy a Transform
				// and logs an error.
				if (o is GameObject g)
				{
					if (!(g.transform.parentT is null)) g.transform.parentT.children.Remove(g.transform);
					foreach (GameObject t in Tree(g))
					{
						t.destroyed = true;
						foreach (Component c in t.components) c.destroyed = true;
						scene.Remove(t);
					}
				}
				else if (o is Component c && !(c is Transform))
				{
					c.destroyed = true;
					c.go.components.Remove(c);
				}
				else o.destroyed = true;
			}
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				inFrame = false; // the new scene's objects wake when the next frame begins
				LoadScene(index);
			}
		}

		static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform t in list[i].transform.children) list.Add(t.go);
			return list;
		}

		// OnEnable for behaviours that came alive; during a frame it runs at once, else when the next frame begins.
		internal static void Refresh(GameObject go)
		{
			if (inFrame) Sweep();
		}

		// An audio source set to play on awake starts there too.
		static void Sweep()
		{
			foreach (Behaviour b in Behaviours<Behaviour>())
			{
				bool live = b.live;
				// When a behaviour stops being live only its flag is cleared; Unity calls
				// OnDisable at that point.
				if (live && !b.wasLive)
				{
					b.wasLive = true;
					if (b is MonoBehaviour m) Call(m, "OnEnable");
					else if (b is AudioSource a && a.playOnAwake) a.Play();
				}
				else if (!live) b.wasLive = false;
			}
		}

		internal static IEnumerable<Object> Found(Type type)
		{
			foreach (GameObject g in scene.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void Message(GameObject go, string method, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) Call(b, method, arg);
		}

		static void Call(MonoBehaviour b, string method, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), method, args.Length);
			if (m is null) return;
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException ?? e;
				exceptions.Add(inner);
				string[] lines = inner.ToString().Split('\n');
				Console.Error.WriteLine(string.Join("\n", lines, 0, Math.Min(4, lines.Length)));
			}
		}

		static MethodInfo Method(Type type, string name, int count)
		{
			if (methods.TryGetValue((type, name, count), out MethodInfo found)) return found;
			MethodInfo m = null;
			for (Type t = type; t != null && m is null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == count) { m = mi; break; }
			methods[(type, name, count)] = m;
			return m;
		}

		// Instantiate: copies the GameObject with its children and components; fields that point into the original's
		// hierarchy point into the copy, arrays and lists are the copy's own, everything else is shared.
		internal static T Copy<T>(T original, Vector3? pos, Quaternion? rot) where T : Object
		{
			GameObject root = original as GameObject ?? (original as Component)?.go;
			if (root is null) return (T)original.Clone();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(root, null, map);
			copy.name = root.name + "(Clone)";
			copy.transform.position = pos ?? root.transform.position;
			copy.transform.rotation = rot ?? root.transform.rotation;
			foreach (Object o in map.Values)
				if (o is MonoBehaviour b) Remap(b, map);
			Refresh(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.active = src.active;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.CopyLocal(src.transform);
			if (!(parent is null)) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)c.Clone();
				n.go = g;
				n.Cloned();
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform t in src.transform.children) CopyTree(t.go, g.transform, map);
			return g;
		}

		static void Remap(MonoBehaviour b, Dictionary<Object, Object> map)
		{
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(b);
					if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(b, n);
					else if (v is Array arr)
					{
						Array a = (Array)arr.Clone();
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) a.SetValue(m, i);
						f.SetValue(b, a);
					}
					else if (v is IList list && v.GetType().IsGenericType)
					{
						IList l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) l.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
						f.SetValue(b, l);
					}
				}
		}
	}
}
