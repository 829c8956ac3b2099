// Stand-in for the Unity engine (UnityEngine), not the engine itself: the player's frame loop
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy in Unity's order), coroutines, Invoke,
// SendMessage, deferred Destroy, scene loading by build index and assets by path. The host drives
// it: it registers the scenes and prefabs that the editor would hold and calls Tick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double resumeAt;
		internal int resumeFrame;
		internal Coroutine waitFor;
		internal bool done;
	}

	public static class Engine
	{
		class Invocation { public MonoBehaviour owner; public string method; public double at; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Action> posted = new List<Action>();
		static readonly List<GameObject> createdWhileLoading = new List<GameObject>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static int loading, buildingAsset;
		static int? pendingScene;

		public static double Time;
		/// <summary>
		/// Each frame moves the clock on by this fixed step, 0.02 seconds unless the host sets
		/// another. Unity's deltaTime is instead the measured length of the last frame.
		/// </summary>
		public static float DeltaTime = 0.02f;
		public static int FrameCount;
		public static int ActiveScene = -1;
		public static bool QuitRequested;
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
		public static string DataPath = Path.Combine(AppContext.BaseDirectory, "Assets");

		/// <summary>What the player saw or heard, and what was asked of the device, in order.</summary>
		public static readonly List<string> Events = new List<string>();
		/// <summary>Exceptions thrown by scripts; Unity logs them and goes on, and so does this.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static event Action<GameObject, bool> ActiveChanged;
		public static event Action Resetting;
		/// <summary>Other work that keeps the player busy, such as running tweens.</summary>
		public static readonly List<Func<bool>> PendingChecks = new List<Func<bool>>();

		public static void Report(string what) { Events.Add(what); }

		public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }

		/// <summary>Drops every object and all pending work, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); coroutines.Clear(); invocations.Clear(); destroyQueue.Clear(); posted.Clear();
			assets.Clear(); keysDown.Clear(); Events.Clear(); Errors.Clear(); createdWhileLoading.Clear();
			loading = 0; buildingAsset = 0; pendingScene = null;
			Time = 0; FrameCount = 0; ActiveScene = -1; QuitRequested = false;
			// Each reset seeds UnityEngine.Random with 0, so runs repeat the same numbers. Unity
			// seeds it differently each time the player starts.
			Random.InitState(0);
			if (Resetting != null) Resetting();
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed) yield return go;
		}

		internal static void Register(GameObject go)
		{
			if (buildingAsset > 0) { go.isAsset = true; return; }
			objects.Add(go);
			if (loading > 0) createdWhileLoading.Add(go);
		}

		//==== lifecycle

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			if (c is MonoBehaviour b) UpdateState(b);
			return c;
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.active == value) return;
			go.active = value;
			RefreshTree(go);
			if (ActiveChanged != null && !go.isAsset && loading == 0) ActiveChanged(go, value);
		}

		internal static void RefreshTree(GameObject go)
		{
			if (loading > 0 || go.isAsset) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b) UpdateState(b);
			foreach (Transform child in go.transform.children.ToArray())
				RefreshTree(child.gameObject);
		}

		/// <summary>Calls Awake the first time the object is active, and OnEnable or OnDisable when the
		/// script's enabled state in the hierarchy changes; leaving the hierarchy stops its coroutines.</summary>
		internal static void UpdateState(MonoBehaviour b)
		{
			GameObject go = b.gameObject;
			if (loading > 0 || go.isAsset || b.destroyed) return;
			bool active = go.activeInHierarchy;
			if (active && !b.awoken) { b.awoken = true; CallMessage(b, "Awake"); }
			bool on = active && b.enabled;
			if (on && !b.onEnabled) { b.onEnabled = true; CallMessage(b, "OnEnable"); }
			else if (!on && b.onEnabled) { b.onEnabled = false; CallMessage(b, "OnDisable"); }
			if (!active) StopCoroutines(b, c => true);
		}

		static void BeginLoad() { loading++; }
		static void EndLoad()
		{
			if (--loading > 0) return;
			GameObject[] created = createdWhileLoading.ToArray();
			createdWhileLoading.Clear();
			foreach (GameObject go in created)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b) UpdateState(b);
		}

		internal static Object Instantiate(Object original)
		{
			GameObject prefab = original as GameObject;
			// Only a prefab loaded through Resources can be cloned here, and the clone is built
			// again from its factory. Unity's Instantiate copies any object, including scene
			// objects and components, where this throws.
			if (prefab == null || prefab.prefabFactory == null)
				throw new NotSupportedException("only prefabs loaded from Resources can be instantiated here");
			BeginLoad();
			GameObject clone;
			try { clone = prefab.prefabFactory(); }
			finally { EndLoad(); }
			clone.name = prefab.name + "(Clone)";
			return clone;
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null || obj is GameObject g && g.isAsset) return;
			if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b)
				{
					if (b.onEnabled) { b.onEnabled = false; CallMessage(b, "OnDisable"); }
					if (b.awoken) CallMessage(b, "OnDestroy");
					StopCoroutines(b, x => true);
					invocations.RemoveAll(i => i.owner == b);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Any object is kept by marking its root, children included. Unity keeps only root
			// objects and components on them, and warns when given a child.
			if (go != null && !go.isAsset) go.transform.root.gameObject.keepOnLoad = true;
		}

		//==== scenes and assets

		public static void RequestScene(int buildIndex) { pendingScene = buildIndex; }

		/// <summary>Replaces every object not kept by DontDestroyOnLoad with the scene registered for the index.</summary>
		public static void LoadSceneNow(int buildIndex)
		{
			Action build;
			if (!scenes.TryGetValue(buildIndex, out build))
				throw new ArgumentException("no scene with build index " + buildIndex);
			foreach (GameObject go in LiveObjects())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			ActiveScene = buildIndex;
			BeginLoad();
			try { build(); }
			finally { EndLoad(); }
		}

		internal static Object LoadAsset(string path, Type type)
		{
			Object asset;
			if (!assets.TryGetValue(path, out asset))
			{
				asset = LoadAssetNow(path);
				assets[path] = asset;
			}
			return asset != null && (type == null || type.IsInstanceOfType(asset)) ? asset : null;
		}

		static Object LoadAssetNow(string path)
		{
			Func<GameObject> factory;
			if (prefabs.TryGetValue(path, out factory))
			{
				buildingAsset++;
				GameObject prefab;
				try { prefab = factory(); }
				finally { buildingAsset--; }
				prefab.prefabFactory = factory;
				prefab.name = Path.GetFileName(path);
				return prefab;
			}
			string dir = Path.Combine(DataPath, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				Object loaded;
				switch (Path.GetExtension(file).ToLowerInvariant())
				{
					case ".wav": loaded = AudioClip.FromWav(File.ReadAllBytes(file)); break;
					// A PNG gives a blank 1 by 1 texture and the file's pixels are never read.
					// Unity loads the imported image at its own size.
					case ".png": loaded = new Texture2D(1, 1); break;
					default: loaded = new TextAsset(File.ReadAllBytes(file)); break;
				}
				loaded.name = Path.GetFileName(path);
				return loaded;
			}
			return null;
		}

		//==== messages

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + "." + name + "/" + argCount;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
			methodCache[key] = found;
			return found;
		}

		static object Call(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Errors.Add(e.InnerException); return null; }
		}

		/// <summary>Calls an engine message such as Update if the script has it; one that returns
		/// IEnumerator runs as a coroutine, as Unity does for Start.</summary>
		static void CallMessage(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 0);
			if (m == null) return;
			IEnumerator routine = Call(m, b, null) as IEnumerator;
			if (routine != null) StartCoroutine(b, routine);
		}

		internal static object CallMethod(MonoBehaviour b, string name, object value, bool withValue)
		{
			MethodInfo m = FindMethod(b.GetType(), name, withValue ? 1 : 0) ?? FindMethod(b.GetType(), name, withValue ? 0 : 1);
			if (m == null) throw new MissingMethodException(b.GetType().Name, name);
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return Call(m, b, args);
		}

		/// <summary>Calls the method on every script of an active object that has it; a method that
		/// returns IEnumerator runs as a coroutine.</summary>
		internal static void SendMessage(GameObject go, string name, object value, bool withValue, SendMessageOptions options)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				MethodInfo m = FindMethod(b.GetType(), name, withValue ? 1 : 0) ?? FindMethod(b.GetType(), name, withValue ? 0 : 1);
				if (m == null) continue;
				received = true;
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
				IEnumerator routine = Call(m, b, args) as IEnumerator;
				if (routine != null) StartCoroutine(b, routine);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver on " + go.name);
		}

		/// <summary>Runs the action at the start of the next frame, as a message from another thread would.</summary>
		public static void Post(Action action) { posted.Add(action); }

		//==== coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			c.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
				return c;
			}
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		/// <summary>Runs the coroutine to its next yield: null waits a frame, WaitForSeconds the engine
		/// clock, a Coroutine its end, and a nested IEnumerator runs inside it.</summary>
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Errors.Add(e); c.done = true; break; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitFor = yielded as Coroutine;
				c.resumeAt = yielded is WaitForSeconds w ? Time + w.seconds - 1e-6 : 0;
				c.resumeFrame = FrameCount + 1;
				break;
			}
			if (c.done) coroutines.Remove(c);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == owner && match(c)) { c.done = true; coroutines.Remove(c); }
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay)
		{
			invocations.Add(new Invocation { owner = owner, method = method, at = Time + delay - 1e-6 });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invocations.Exists(i => i.owner == owner && i.method == method);
		}

		//==== the frame

		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		internal static bool IsKeyDown(KeyCode key) { return keysDown.Contains(key); }

		/// <summary>True while a coroutine, Invoke, message, tween, Destroy or scene load is waiting.</summary>
		public static bool Busy
		{
			get
			{
				if (coroutines.Count > 0 || invocations.Count > 0 || posted.Count > 0 || destroyQueue.Count > 0 || pendingScene != null)
					return true;
				foreach (Func<bool> check in PendingChecks) if (check()) return true;
				foreach (GameObject go in objects)
					foreach (Component c in go.components)
						if (c is MonoBehaviour b && b.onEnabled && !b.started) return true;
				return false;
			}
		}

		public static void Tick()
		{
			Time += DeltaTime;
			FrameCount++;

			Action[] messages = posted.ToArray();
			posted.Clear();
			foreach (Action a in messages)
			{
				try { a(); } catch (Exception e) { Errors.Add(e); }
			}

			List<MonoBehaviour> running = new List<MonoBehaviour>();
			foreach (GameObject go in LiveObjects())
				foreach (Component c in go.components)
					if (c is MonoBehaviour b && b.onEnabled) running.Add(b);
			foreach (MonoBehaviour b in running)
				if (!b.destroyed && b.onEnabled && !b.started) { b.started = true; CallMessage(b, "Start"); }
			foreach (MonoBehaviour b in running)
				if (!b.destroyed && b.onEnabled && b.started) CallMessage(b, "Update");

			foreach (Invocation i in invocations.ToArray())
			{
				if (i.at > Time || !invocations.Contains(i)) continue;
				invocations.Remove(i);
				if (!i.owner.destroyed) CallMethod(i.owner, i.method, null, false);
			}

			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || FrameCount < c.resumeFrame || Time < c.resumeAt) continue;
				if (c.waitFor != null && !c.waitFor.done) continue;
				Advance(c);
			}

			keysDown.Clear();
			Object[] doomed = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in doomed) DestroyNow(o);

			if (pendingScene != null)
			{
				int index = pendingScene.Value;
				pendingScene = null;
				LoadSceneNow(index);
			}
		}
	}
}
