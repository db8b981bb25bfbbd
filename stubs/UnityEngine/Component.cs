// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and the Transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public Component() { m_GameObject = Engine.s_NextOwner; }

		internal override bool IsAlive { get { return !m_Destroyed && m_GameObject is object && !m_GameObject.m_Destroyed; } }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject?.m_Transform; } }
		public override string name { get { return m_GameObject?.name; } set { if (m_GameObject is object) m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour b) Engine.Refresh(b);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject is object && m_GameObject.activeInHierarchy; } }
	}

	// World position is the parent's world position plus the local position (scale and parent rotation are not applied to it).
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Quaternion m_LocalRotation = Quaternion.identity;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set
			{
				float n = value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w;
				m_LocalRotation = n < 1e-12f ? Quaternion.identity : value;
			}
		}
		public Vector3 position
		{
			get { return m_Parent is null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent is null ? value : value - m_Parent.position; }
		}
		public Quaternion rotation
		{
			get { return m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public void Rotate(Vector3 eulers) { localRotation = m_LocalRotation * Quaternion.Euler(eulers); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

		public Transform parent { get { return m_Parent; } set { SetParentInternal(value, true); } }
		public Transform root { get { var t = this; while (t.m_Parent is object) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws a UnityException reporting the child out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return m_Children[index]; }
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.m_Children) if (c.m_GameObject.name == part) { next = c; break; }
				if (next is null) return null;
				t = next;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		internal void SetParentInternal(Transform p, bool keepWorld)
		{
			if (p is object && p.m_Destroyed) p = null;
			if (ReferenceEquals(p, m_Parent)) return;
			for (var a = p; a is object; a = a.m_Parent)
				if (ReferenceEquals(a, this)) { Engine.Log?.Invoke("Cannot make a transform the child of its own descendant."); return; }
			Vector3 wp = position;
			Quaternion wr = rotation;
			if (m_Parent is object) m_Parent.m_Children.Remove(this);
			else Engine.s_Roots.Remove(m_GameObject);
			m_Parent = p;
			if (p is object) p.m_Children.Add(this);
			else if (!m_GameObject.m_Asset && !m_GameObject.m_Destroyed) Engine.s_Roots.Add(m_GameObject);
			if (keepWorld) { position = wp; rotation = wr; }
			Engine.RefreshTree(m_GameObject);
		}
	}
}
