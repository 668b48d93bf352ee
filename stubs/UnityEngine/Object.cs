// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour (Unity can't run here): scene objects, components, destroy and null semantics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public string name
		{
			get => this is Component c && c.gameObject != null ? c.gameObject.name : _name;
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else _name = value; }
		}
		internal static bool Alive(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !Alive(a), bNull = !Alive(b);
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && !Alive(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => Alive(this) ? $"{name} ({GetType().Name})" : "null";

		public static Object Instantiate(Object original, Transform parent) => UnityHost.Instantiate(original, parent, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => UnityHost.Instantiate(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => UnityHost.Instantiate(original, parent, true, position, rotation);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

		/// Destroyed at the end of the frame (at once when called outside a frame), or after t seconds.
		public static void Destroy(Object obj, float t = 0f) => UnityHost.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the object's root, so a child is kept with its whole hierarchy, whereas Unity
			// keeps only root objects and only warns for a child.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => UnityHost.Find(type).FirstOrDefault();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool isAsset, keepOnLoad, active = true;
		internal Func<GameObject> factory;
		internal Transform tr;

		public GameObject(string name)
		{
			this.name = name;
			isAsset = UnityHost.assetDepth > 0;
			if (!isAsset) UnityHost.objects.Add(this);
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
		}
		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (active != value) UnityHost.ChangeActive(tr, () => active = value);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			if (type == typeof(RectTransform) && !(tr is RectTransform))
			{
				var rt = new RectTransform();
				tr.MoveTo(rt);
				comps[comps.IndexOf(tr)] = rt;
				tr.destroyed = true;
				tr = rt;
				return rt;
			}
			if (typeof(Transform).IsAssignableFrom(type)) return GetComponent(type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour m) UnityHost.Added(m);
			return c;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => comps.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();

		/// Calls the method (any visibility) on every behaviour of this object; its one parameter gets value.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			if (activeInHierarchy)
				foreach (var m in comps.OfType<MonoBehaviour>().ToArray())
				{
					MethodInfo mi = UnityHost.Method(m.GetType(), methodName, value);
					if (mi == null) continue;
					got = true;
					UnityHost.Call(m, mi, mi.GetParameters().Length == 1 ? new[] { value } : null);
				}
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError($"SendMessage {methodName} has no receiver!");
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Only checks that the object is active in the hierarchy; Unity's also requires the
		/// behaviour to be enabled.
		/// </summary>
		public bool isActiveAndEnabled => go != null && go.activeInHierarchy;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type t) { m_Type0 = t; }
	}
}
