// Stand-in for the Unity engine (UnityEngine): GameObject with its components, activation, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_Asset;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when a tag not defined
		/// in the project's tag list is set.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Asset = Engine.s_AssetMode > 0;
			m_Transform = (Transform)Engine.CreateComponent(this, typeof(Transform), false);
			if (!m_Asset) Engine.s_Roots.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return !m_Destroyed && m_ActiveSelf && (m_Transform.m_Parent is null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
		}
		// in the scene (not a Resources asset) and not destroyed
		internal bool InScene { get { return !m_Destroyed && !m_Transform.root.m_GameObject.m_Asset; } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			var c = Engine.CreateComponent(this, componentType, true);
			if (c is MonoBehaviour b) Engine.Refresh(b);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list, true);
			return list.Count > 0 ? list[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list, false);
			return list.ToArray();
		}
		static bool Collect<T>(GameObject go, bool inactive, List<T> list, bool first)
		{
			if (!inactive && !go.activeInHierarchy) return false;
			foreach (var c in go.m_Components)
				if (c is T t && !c.m_Destroyed) { list.Add(t); if (first) return true; }
			foreach (var ch in go.m_Transform.m_Children)
				if (Collect(ch.m_GameObject, inactive, list, first) && first) return true;
			return false;
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool got = Deliver(this, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Engine.Log?.Invoke("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool got = Broadcast(this, methodName, parameter);
			if (!got && options == SendMessageOptions.RequireReceiver) Engine.Log?.Invoke("BroadcastMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool got = false;
			for (var t = m_Transform; t is object; t = t.m_Parent) got |= Deliver(t.m_GameObject, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Engine.Log?.Invoke("SendMessageUpwards " + methodName + " has no receiver!");
		}
		static bool Deliver(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool got = false;
			foreach (var c in go.m_Components.ToArray())
				if (c is MonoBehaviour b && !b.m_Destroyed) got |= Engine.Send(b, name, value);
			return got;
		}
		static bool Broadcast(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool got = Deliver(go, name, value);
			foreach (var ch in go.m_Transform.m_Children.ToArray()) got |= Broadcast(ch.m_GameObject, name, value);
			return got;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split('/');
				foreach (var r in Engine.s_Roots)
				{
					if (r.name != parts[0] || !r.activeInHierarchy) continue;
					var t = r.m_Transform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if (parts.Length == 1) t = r.m_Transform;
					if (t is object && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
				}
				return null;
			}
			var found = new List<GameObject>();
			foreach (var r in Engine.s_Roots.ToArray()) Search(r, x => x.name == name, found, true);
			return found.Count > 0 ? found[0] : null;
		}
		/// <summary>
		/// A tag that no active object has simply gives an empty array in this stub; Unity throws
		/// when the tag is not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			foreach (var r in Engine.s_Roots.ToArray()) Search(r, x => x.tag == tag, found, false);
			return found.ToArray();
		}
		internal static void Search(GameObject go, Predicate<GameObject> match, List<GameObject> found, bool first)
		{
			if (!go.activeInHierarchy || (first && found.Count > 0)) return;
			if (match(go)) found.Add(go);
			foreach (var ch in go.m_Transform.m_Children) Search(ch.m_GameObject, match, found, first);
		}
	}
}
