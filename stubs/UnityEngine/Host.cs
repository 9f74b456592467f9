// Stand-in for the Unity player itself (the host's part): the scene's objects, the frame loop with
// Unity's messages and coroutines, destroy at the end of the frame, level loading and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		static List<Coroutine> _coroutines = new List<Coroutine>();
		static Dictionary<string, MethodInfo> _messages = new Dictionary<string, MethodInfo>();
		static int _frame;
		internal static int pendingLevel = -1;

		/// <summary>The level builders: Application.LoadLevel(n) runs Levels[n] once the old scene is gone.</summary>
		public static Dictionary<int, Action> Levels = new Dictionary<int, Action>();

		/// <summary>Components of type T on active objects of the scene, in creation order.</summary>
		public static IEnumerable<T> Find<T>()
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.inScene || !g.activeInHierarchy) continue;
				if (g is T asObject) yield return asObject;
				foreach (Component c in g.components.ToArray())
				{
					if (!c.destroyed && c is T found) yield return found;
				}
			}
		}

		/// <summary>An object kept out of the scene, like a prefab asset: no messages, only cloned.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			g.asset = true;
			return g;
		}

		/// <summary>Runs one frame: Start, Update, coroutines, animators, LateUpdate, destroys, then a requested level load.</summary>
		public static void Step(float deltaTime)
		{
			_frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in Find<MonoBehaviour>())
			{
				if (b.enabled && b.awoken) live.Add(b);
			}
			foreach (MonoBehaviour b in live)
			{
				if (!b.started && running(b)) { b.started = true; Send(b, "Start"); }
			}
			foreach (MonoBehaviour b in live) if (running(b)) Send(b, "Update");
			foreach (Coroutine co in _coroutines.ToArray())
			{
				if (!co.owner.gameObject.inScene || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) _coroutines.Remove(co);
				else if (co.frame < _frame && (!(co.waitingFor is WaitForSeconds) || Time.time >= co.resumeAt)) advance(co);
			}
			foreach (Animator a in Find<Animator>()) if (a.enabled) a.update();
			foreach (MonoBehaviour b in live) if (running(b)) Send(b, "LateUpdate");
			flushDestroyed();
			Input.endFrame();
			if (pendingLevel >= 0) Load(pendingLevel);
		}

		static bool running(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy; }

		/// <summary>Destroys every object that DontDestroyOnLoad did not keep, then builds level n.</summary>
		public static void Load(int level)
		{
			pendingLevel = -1;
			Application.loadedLevel = level;
			foreach (GameObject g in objects.ToArray())
			{
				if (g.transform.parent == null && !g.keptOnLoad) destroyNow(g);
			}
			flushDestroyed();
			Action build;
			if (Levels.TryGetValue(level, out build)) build();
		}

		/// <summary>Starts over as a new run of the player: no objects, no time, no input.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) destroyNow(g);
			objects.Clear();
			destroyQueue.Clear();
			_coroutines.Clear();
			pendingLevel = -1;
			Time.time = 0f;
			Input.clear();
		}

		internal static void Awake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Send(b, "Awake");
		}

		internal static void AwakeTree(GameObject g)
		{
			if (!g.inScene) return;
			foreach (Component c in g.components.ToArray()) Awake(c);
			foreach (Transform child in g.transform)
			{
				if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
			}
		}

		/// <summary>Calls a message by name, private or inherited; an exception is logged and the frame goes on.</summary>
		static void Send(MonoBehaviour b, string message)
		{
			string key = b.GetType().FullName + "." + message;
			MethodInfo method;
			if (!_messages.TryGetValue(key, out method))
			{
				for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				}
				_messages[key] = method;
			}
			if (method == null) return;
			try { method.Invoke(b, null); }
			catch (TargetInvocationException e) { logException(e.InnerException, b.GetType().Name + "." + message); }
		}

		static void logException(Exception e, string where)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			_coroutines.Add(co);
			advance(co);
			return co;
		}

		/// <summary>Runs a coroutine up to its next yield: null waits a frame, WaitForSeconds its time, a WWW its download.</summary>
		static void advance(Coroutine co)
		{
			co.frame = _frame;
			try
			{
				if (!co.routine.MoveNext()) { _coroutines.Remove(co); return; }
			}
			catch (Exception e)
			{
				logException(e, co.owner.GetType().Name + " coroutine");
				_coroutines.Remove(co);
				return;
			}
			co.waitingFor = co.routine.Current;
			WaitForSeconds wait = co.waitingFor as WaitForSeconds;
			if (wait != null) co.resumeAt = Time.time + wait.seconds;
		}

		static void flushDestroyed()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o is GameObject) destroyNow((GameObject)o);
				else if (o is Component) destroyNow((Component)o);
			}
		}

		static void destroyNow(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Transform child in g.transform) destroyNow(child.gameObject);
			foreach (Component c in g.components.ToArray()) destroyNow(c);
			g.destroyed = true;
			if (g.transform.parent != null) g.transform.SetParent(null);
			objects.Remove(g);
		}

		static void destroyNow(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Send((MonoBehaviour)c, "OnDestroy");
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		/// <summary>
		/// Instantiate: copies the object's whole tree with its components and their serialized fields
		/// (public or [SerializeField]); references into the original tree point into the copy.
		/// </summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = cloneTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = position.HasValue ? rotation : source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component) copyFields(pair.Key, pair.Value, map);
			}
			if (copy.activeInHierarchy) AwakeTree(copy);
			return map[original];
		}

		static GameObject cloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelfValue = source.activeSelf;
			copy.layer = source.layer;
			map[source] = copy;
			foreach (Component c in source.components)
			{
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				Transform t = c as Transform;
				if (t != null)
				{
					Transform ct = (Transform)cc;
					copy.components[0] = ct;
					ct.localPosition = t.localPosition;
					ct.localRotation = t.localRotation;
					ct.localScale = t.localScale;
				}
				else copy.components.Add(cc);
				cc.gameObject = copy;
				map[c] = cc;
			}
			// Without worldPositionStays the child keeps its local position, rotation and scale.
			foreach (Transform child in source.transform) cloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		static void copyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (!serialized || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(Events.UnityEvent)) continue;
					f.SetValue(to, mapValue(f.GetValue(from), map));
				}
			}
		}

		static object mapValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if ((object)o != null && map.TryGetValue(o, out mapped)) return mapped;
			Array array = value as Array;
			if (array == null) return value;
			Array copy = (Array)array.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(mapValue(copy.GetValue(i), map), i);
			return copy;
		}
	}
}
