// Stand-in for the Unity engine (UnityEngine): MonoBehaviour with coroutines, Invoke and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awake, m_Live, m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Start(routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Engine.FindMessage(GetType(), methodName);
			if (m == null) { Engine.Log?.Invoke("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var r = m.Method.Invoke(this, m.Params == 1 ? new[] { value } : null) as IEnumerator;
			return r == null ? null : Start(r, methodName);
		}
		Coroutine Start(IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_GameObject == null || !m_GameObject.activeInHierarchy || !IsAlive)
			{
				Engine.Log?.Invoke("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine, methodName);
			Engine.s_Coroutines.Add(c);
			c.Advance();
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in Engine.s_Coroutines) if (c.m_Owner == this && ReferenceEquals(c.m_Root, routine)) c.m_Done = true;
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine is object && routine.m_Owner == this) routine.m_Done = true;
		}
		public void StopCoroutine(string methodName)
		{
			foreach (var c in Engine.s_Coroutines) if (c.m_Owner == this && c.m_Name == methodName) c.m_Done = true;
		}
		public void StopAllCoroutines()
		{
			foreach (var c in Engine.s_Coroutines) if (c.m_Owner == this) c.m_Done = true;
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.s_Invokes.Add(new Engine.Invocation { owner = this, name = methodName, at = Time.s_Time + time, rate = repeatRate });
		}
		public void CancelInvoke()
		{
			foreach (var i in Engine.s_Invokes) if (i.owner == this) i.cancelled = true;
		}
		public void CancelInvoke(string methodName)
		{
			foreach (var i in Engine.s_Invokes) if (i.owner == this && i.name == methodName) i.cancelled = true;
		}
		public bool IsInvoking(string methodName)
		{
			foreach (var i in Engine.s_Invokes) if (i.owner == this && i.name == methodName && !i.cancelled) return true;
			return false;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal readonly string m_Name;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done, m_EndOfFrame, m_YieldInEndOfFrame;
		internal int m_Frame;
		internal Func<bool> m_Waiting;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			m_Owner = owner;
			m_Root = routine;
			m_Name = name;
			m_Stack.Push(routine);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (m_Done) return false;
			if (!m_Owner.IsAlive) { m_Done = true; return false; }
			if (m_EndOfFrame != endOfFrame) return false;
			if (Time.frameCount <= m_Frame && !(endOfFrame && !m_YieldInEndOfFrame)) return false;
			return m_Waiting == null || !m_Waiting();
		}

		internal void Advance()
		{
			while (!m_Done)
			{
				if (m_Stack.Count == 0) { m_Done = true; return; }
				var top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { m_Done = true; Engine.LogException(e, m_Owner, "coroutine"); return; }
				if (m_Done) return;
				if (!more) { m_Stack.Pop(); continue; }
				object y = top.Current;
				m_Frame = Time.frameCount;
				m_YieldInEndOfFrame = Engine.s_InEndOfFrame;
				m_EndOfFrame = y is WaitForEndOfFrame;
				m_Waiting = null;
				if (y is WaitForSeconds w)
				{
					double until = Time.s_Time + w.m_Seconds;
					m_Waiting = () => Time.s_Time < until;
				}
				else if (y is CustomYieldInstruction cy)
				{
					if (!cy.keepWaiting) continue;
					m_Waiting = () => cy.keepWaiting;
				}
				else if (y is Coroutine other) m_Waiting = () => !other.m_Done;
				else if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// Advance has no case for this type, so yielding it resumes the coroutine on a later frame
	/// like any other plain yield, while Unity resumes it after the next fixed-timestep physics
	/// update.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}
}
