// Stand-in for the Unity engine (UnityEngine): Object with Unity's null semantics, Instantiate (cloning with reference remap) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		internal virtual bool IsAlive { get { return !m_Destroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null, bn = b is null;
			if (an && bn) return true;
			if (bn) return !a.IsAlive;
			if (an) return !b.IsAlive;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o == null); }
		public override bool Equals(object o) { return o is Object x ? this == x : (o == null && !IsAlive); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj is null) return;
			Engine.s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
		}

		public static Object Instantiate(Object original) { return Clone(original, null, 0, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, 1, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, 2, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, 2, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, 0, default(Vector3), default(Quaternion)); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, 1, default(Vector3), default(Quaternion)); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, 2, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, 2, position, rotation); }

		// mode 0: at the original's world place, 1: original's local place under parent, 2: at the given world place
		static Object Clone(Object original, Transform parent, int mode, Vector3 pos, Quaternion rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component))
			{
				// Any other object is copied field by field with MemberwiseClone, so the arrays,
				// lists and class instances it holds are shared with the original, while Unity
				// instantiates such assets with their serialized data copied.
				var copy = (Object)original.MemberwiseClone();
				copy.m_Name = original.name + "(Clone)";
				return copy;
			}
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			Engine.s_Suppress++;
			try
			{
				root = CloneTree(src, map);
				foreach (var pair in map)
				{
					if (pair.Key is Component a && !(a is Transform))
					{
						var b = (Component)pair.Value;
						Serial.CopyFields(a, b, map);
						if (a is Behaviour ba) ((Behaviour)b).m_Enabled = ba.m_Enabled;
					}
				}
				root.name = src.name + "(Clone)";
				Transform t = root.m_Transform, st = src.m_Transform;
				if (mode == 0) { t.localPosition = st.position; t.localRotation = st.rotation; }
				if (parent is object) t.SetParentInternal(parent, false);
				if (mode == 2) { t.position = pos; t.rotation = rot; }
			}
			finally { Engine.s_Suppress--; }
			Engine.RefreshTree(root);
			if (original is GameObject) return root;
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name);
			g.m_ActiveSelf = src.m_ActiveSelf;
			g.tag = src.tag;
			g.layer = src.layer;
			map[src] = g;
			Transform st = src.m_Transform, t = g.m_Transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.localScale = st.localScale;
			foreach (var c in src.m_Components.ToArray())
				if (!(c is Transform) && !c.m_Destroyed) map[c] = Engine.CreateComponent(g, c.GetType(), false);
			foreach (var ch in st.m_Children.ToArray())
			{
				if (ch.gameObject.m_Destroyed) continue;
				var cg = CloneTree(ch.gameObject, map);
				Engine.s_Roots.Remove(cg);
				cg.m_Transform.m_Parent = t;
				t.m_Children.Add(cg.m_Transform);
			}
			return g;
		}
	}

	// Unity's serialization rules, as far as cloning and fresh components need them: public or [SerializeField] fields of
	// serializable types (primitives, enums, strings, engine objects, structs, [Serializable] classes, arrays and lists of them).
	internal static class Serial
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] Fields(Type type)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(type, out var f)) return f;
				var list = new List<FieldInfo>();
				for (var k = type; k != null && k != typeof(object) && k != typeof(Object) && k != typeof(Component) && k != typeof(Behaviour) && k != typeof(MonoBehaviour); k = k.BaseType)
				{
					bool engine = k.Namespace == "UnityEngine";
					foreach (var fi in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (fi.IsDefined(typeof(NonSerializedAttribute), false) || fi.IsInitOnly || typeof(Delegate).IsAssignableFrom(fi.FieldType)) continue;
						if (engine || ((fi.IsPublic || fi.IsDefined(typeof(SerializeField), true)) && IsSerializableField(fi.FieldType))) list.Add(fi);
					}
				}
				return s_Fields[type] = list.ToArray();
			}
		}

		static bool IsGameClass(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
		}

		static bool IsSerializable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t == typeof(AnimationCurve)
				|| (t.IsValueType && t.Assembly == typeof(Object).Assembly) || IsGameClass(t);
		}

		static bool IsSerializableField(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			return IsSerializable(t);
		}

		internal static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
		{
			foreach (var fi in Fields(from.GetType())) fi.SetValue(to, CopyValue(fi.GetValue(from), map, depth));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Array a && t.GetArrayRank() == 1)
			{
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) l.Add(CopyValue(e, map, depth));
				return l;
			}
			if (v is AnimationCurve ac) return new AnimationCurve((Keyframe[])ac.keys.Clone());
			// Beyond eight nested levels the instance is shared rather than copied, while Unity's
			// serializer goes ten levels deep before it stops.
			if (IsGameClass(t) && depth < 8)
			{
				var n = NewInstance(t);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return v;
		}

		static object NewInstance(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		// Unity's serializer leaves no serialized string, array, list, curve or serializable class null.
		internal static void InitDefaults(object obj, int depth = 0)
		{
			foreach (var fi in Fields(obj.GetType()))
			{
				if (fi.DeclaringType.Namespace == "UnityEngine" || fi.GetValue(obj) != null) continue;
				var t = fi.FieldType;
				if (t == typeof(string)) fi.SetValue(obj, "");
				else if (t.IsArray) fi.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) fi.SetValue(obj, Activator.CreateInstance(t));
				else if (t == typeof(AnimationCurve)) fi.SetValue(obj, new AnimationCurve());
				else if (IsGameClass(t) && depth < 7) { var n = NewInstance(t); InitDefaults(n, depth + 1); fi.SetValue(obj, n); }
			}
		}
	}
}
