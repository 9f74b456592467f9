// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
// Only what the scripts call; the frame loop and scene handling are in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool alive(Object o) { return (object)o != null && !o.destroyed; }

		public static implicit operator bool(Object o) { return alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (!alive(a) || !alive(b)) return !alive(a) && !alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Compares references only, so a destroyed object's Equals(null) is false here, while
		/// Unity's Equals makes the same check as == and gives true.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { Host.destroyQueue.Add(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			g.root.keptOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (T found in Host.Find<T>()) return found;
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Host.Clone(original, position, rotation);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, asset, keptOnLoad;
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal GameObject root { get { Transform t = transform; while (t.parent != null) t = t.parent; return t.gameObject; } }
		internal bool inScene { get { return !destroyed && !root.asset; } }

		/// <summary>Activating runs the Awake that was put off while the object was inactive.</summary>
		public void SetActive(bool value)
		{
			activeSelfValue = value;
			if (activeInHierarchy) Host.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in req.types)
				{
					if (needed != null && !needed.IsAbstract && GetComponent(needed) == null) AddComponent(needed);
				}
			}
			Component c;
			if (type == typeof(RectTransform))
			{
				c = new RectTransform();
				((Transform)c).takeOver(transform);
				components[0] = c;
			}
			else
			{
				c = (Component)Activator.CreateInstance(type, true);
				components.Add(c);
			}
			c.gameObject = this;
			if (activeInHierarchy && inScene) Host.Awake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: setting it calls no OnEnable or OnDisable, unlike Unity's enabled
		/// property, which does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
	}

	/// <summary>A running coroutine; it resumes after what it last yielded.</summary>
	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingFor;
		internal float resumeAt;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		internal Type[] types;
		public RequireComponent(Type type, Type type2 = null, Type type3 = null) { types = new[] { type, type2, type3 }; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
