// Stand-in for the Unity engine (UnityEngine): the frame loop and message dispatch (Engine is the host's side), Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float FrameTime = 1f / 30f;
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Func<Type, string, Object> PrefabFactory = DefaultPrefab;
		public static Action<string> Log = s => Console.Error.WriteLine(s);
		public static IList<GameObject> Roots { get { return s_Roots.AsReadOnly(); } }

		internal static readonly List<GameObject> s_Roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
		internal static int s_Building, s_Suppress, s_AssetMode;
		internal static bool s_InEndOfFrame;
		internal static GameObject s_NextOwner;
		static List<MonoBehaviour> s_BuildList;

		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public double at;
			public float rate;
			public bool cancelled;
		}

		public static void BuildScene(Action build)
		{
			if (s_Building > 0) { build(); return; }
			s_Building++;
			s_BuildList = new List<MonoBehaviour>();
			var list = s_BuildList;
			try { build(); }
			finally { s_Building--; s_BuildList = null; }
			foreach (var b in list) Refresh(b);
		}

		public static void Step()
		{
			Time.Advance(FrameTime);
			Input.NextFrame();
			var list = s_Behaviours.ToArray();
			foreach (var b in list)
				if (b.m_Live && !b.m_Started && b.IsAlive) { b.m_Started = true; Send(b, "Start", null); }
			foreach (var b in list)
				if (b.m_Live && b.m_Started) Send(b, "Update", null);
			foreach (var i in s_Invokes.ToArray())
			{
				if (i.cancelled || i.at > Time.s_Time) continue;
				if (!i.owner.IsAlive) { i.cancelled = true; continue; }
				if (i.rate > 0f) i.at += i.rate; else i.cancelled = true;
				if (!Send(i.owner, i.name, null)) Log?.Invoke("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
			}
			s_Invokes.RemoveAll(i => i.cancelled);
			RunCoroutines(false);
			foreach (var b in list)
				if (b.m_Live && b.m_Started) Send(b, "LateUpdate", null);
			s_InEndOfFrame = true;
			try { RunCoroutines(true); }
			finally { s_InEndOfFrame = false; }
			FlushDestroy(false);
		}

		public static void Run(float seconds)
		{
			double passed = 0;
			while (passed < seconds - 1e-6)
			{
				Step();
				passed += Time.timeScale > 0f ? Time.deltaTime : Time.unscaledDeltaTime;
			}
		}

		public static void Reset()
		{
			foreach (var r in s_Roots.ToArray()) DestroyNow(r);
			s_Roots.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingDestroy.Clear();
			Time.Reset();
			Input.Reset();
			Resources.Clear();
			SceneManagement.SceneManager.Clear();
		}

		static Object DefaultPrefab(Type type, string path)
		{
			var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && !type.IsAbstract) go.AddComponent(type);
			return go;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in s_Coroutines.ToArray())
			{
				bool ready;
				try { ready = c.Ready(endOfFrame); }
				catch (Exception e) { c.m_Done = true; LogException(e, c.m_Owner, "coroutine"); continue; }
				if (ready) c.Advance();
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// --- components and their messages ---

		internal static Component CreateComponent(GameObject go, Type type, bool addRequired)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) throw new ArgumentException("AddComponent: " + type + " is not a component type");
			if (addRequired)
				foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
					foreach (var t in new[] { req.m_Type0, req.m_Type1 })
						if (t != null && go.GetComponent(t) == null) go.AddComponent(t);
			var saved = s_NextOwner;
			s_NextOwner = go;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { throw e.InnerException ?? e; }
			finally { s_NextOwner = saved; }
			c.m_GameObject = go;
			Serial.InitDefaults(c);
			go.m_Components.Add(c);
			if (c is MonoBehaviour b)
			{
				s_Behaviours.Add(b);
				if (s_BuildList != null) s_BuildList.Add(b);
			}
			return c;
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's state.
		internal static void Refresh(MonoBehaviour b)
		{
			if (s_Building > 0 || s_Suppress > 0 || b.m_Destroyed || b.m_GameObject == null) return;
			var go = b.m_GameObject;
			bool active = go.activeInHierarchy && go.InScene;
			if (active && !b.m_Awake)
			{
				b.m_Awake = true;
				Send(b, "Awake", null);
				if (b.m_Destroyed) return;
				active = go.activeInHierarchy && go.InScene;
			}
			bool live = active && b.m_Enabled;
			if (live && !b.m_Live) { b.m_Live = true; Send(b, "OnEnable", null); }
			else if (!live && b.m_Live) { b.m_Live = false; Send(b, "OnDisable", null); }
			if (!go.activeInHierarchy) b.StopAllCoroutines();
		}

		internal static void RefreshTree(GameObject go)
		{
			if (s_Building > 0 || s_Suppress > 0 || go.m_Destroyed) return;
			foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour b) Refresh(b);
			foreach (var ch in go.m_Transform.m_Children.ToArray()) RefreshTree(ch.m_GameObject);
		}

		internal sealed class Message
		{
			public MethodInfo Method;
			public int Params;
			public Type ParamType;
		}
		static readonly Dictionary<(Type, string), Message> s_Messages = new Dictionary<(Type, string), Message>();

		internal static Message FindMessage(Type type, string name)
		{
			if (s_Messages.TryGetValue((type, name), out var msg)) return msg;
			for (var k = type; msg == null && k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
			{
				foreach (var mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					var ps = mi.GetParameters();
					if (ps.Length > 1 || (msg != null && msg.Params <= ps.Length)) continue;
					msg = new Message { Method = mi, Params = ps.Length, ParamType = ps.Length == 1 ? ps[0].ParameterType : null };
				}
			}
			s_Messages[(type, name)] = msg;
			return msg;
		}

		// Calls the message on the behaviour if it has it; exceptions are logged and the frame goes on.
		internal static bool Send(MonoBehaviour b, string name, object value)
		{
			var m = FindMessage(b.GetType(), name);
			if (m == null) return false;
			object[] args = null;
			if (m.Params == 1)
			{
				if (value == null && m.ParamType.IsValueType) value = Activator.CreateInstance(m.ParamType);
				args = new[] { value };
			}
			try
			{
				if (m.Method.Invoke(b, args) is IEnumerator e) b.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e, b, name); }
			catch (ArgumentException e) { LogException(e, b, name); }
			return true;
		}

		internal static void LogException(Exception e, Object where, string what)
		{
			Log?.Invoke((e.GetType().Name + " in " + (where is null ? "?" : where.GetType().Name) + "." + what + ": " + e.Message + "\n" + e.StackTrace).TrimEnd());
		}

		// --- destruction ---

		static void FlushDestroy(bool all)
		{
			while (true)
			{
				var due = s_PendingDestroy.FindAll(p => all || p.Value <= Time.s_Time + 1e-9);
				if (due.Count == 0) break;
				s_PendingDestroy.RemoveAll(p => all || p.Value <= Time.s_Time + 1e-9);
				foreach (var p in due)
				{
					if (p.Key is GameObject go) DestroyNow(go);
					else if (p.Key is Component c) DestroyNow(c);
					else p.Key.m_Destroyed = true;
				}
			}
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		static void DestroyNow(GameObject go)
		{
			if (go.m_Destroyed) return;
			SendDestroyMessages(go);
			MarkDestroyed(go);
			var p = go.m_Transform.m_Parent;
			if (p is object) p.m_Children.Remove(go.m_Transform);
			else s_Roots.Remove(go);
		}

		static void SendDestroyMessages(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray())
				if (c is MonoBehaviour b && !b.m_Destroyed)
				{
					if (b.m_Live) { b.m_Live = false; Send(b, "OnDisable", null); }
					if (b.m_Awake) Send(b, "OnDestroy", null);
				}
			foreach (var ch in go.m_Transform.m_Children.ToArray()) SendDestroyMessages(ch.m_GameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (var c in go.m_Components) Kill(c);
			foreach (var ch in go.m_Transform.m_Children) MarkDestroyed(ch.m_GameObject);
		}

		static void Kill(Component c)
		{
			c.m_Destroyed = true;
			if (c is MonoBehaviour b) { b.m_Live = false; b.StopAllCoroutines(); b.CancelInvoke(); }
		}

		static void DestroyNow(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is Transform) { Log?.Invoke("Can't destroy Transform component of '" + c.name + "'."); return; }
			if (c is MonoBehaviour b)
			{
				if (b.m_Live) { b.m_Live = false; Send(b, "OnDisable", null); }
				if (b.m_Awake) Send(b, "OnDestroy", null);
			}
			Kill(c);
			c.m_GameObject?.m_Components.Remove(c);
		}
	}

	public static class Time
	{
		internal static double s_Time, s_Unscaled, s_Real;
		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get { return (float)s_Unscaled; } }
		/// <summary>
		/// In this stub realtimeSinceStartup only moves on by FrameTime at each Step and goes back
		/// to zero in Reset, unlike Unity, where it follows the real clock from startup and is
		/// never reset.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_Real; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		// Stand-in only: this machine's clock at the start, moved on by the frames run since (kept across
		// resets), so that game time and the server stand-in's clock go together however fast the host runs.
		static readonly DateTime s_Started = DateTime.Now;
		static double s_Total;
		internal static DateTime Clock { get { return s_Started.AddSeconds(s_Total); } }

		internal static void Advance(float frame)
		{
			frameCount++;
			unscaledDeltaTime = frame;
			// deltaTime is always the host's fixed FrameTime times timeScale, so with the default
			// 1/30 and timeScale 0.5 each frame adds about 0.0167 to time; in Unity it is the
			// measured length of the last frame.
			deltaTime = frame * timeScale;
			s_Time += deltaTime;
			s_Unscaled += frame;
			s_Real += frame;
			s_Total += frame;
		}
		internal static void Reset()
		{
			s_Time = s_Unscaled = s_Real = 0;
			deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Every level only hands one line of text to Engine.Log, the level shown by a "Warning: "
		/// or "Error: " prefix, whereas Unity records a log type and a stack trace with each
		/// message.
		/// </summary>
		public static void Log(object message) { Engine.Log?.Invoke(message?.ToString() ?? "Null"); }
		public static void LogWarning(object message) { Engine.Log?.Invoke("Warning: " + message); }
		public static void LogError(object message) { Engine.Log?.Invoke("Error: " + message); }
	}
}
