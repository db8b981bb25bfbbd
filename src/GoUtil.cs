using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// GameObject helpers. Delay runs on a hidden object of its own, so it goes on whatever the caller
/// does meanwhile; an action whose object was destroyed is dropped.
/// </summary>
public static class GoUtil {

	private class DelayRunner : MonoBehaviour {
	}

	private static DelayRunner m_Runner;

	/// <summary>
	/// Calls i_Action after i_Seconds; with i_Realtime the wait ignores Time.timeScale.
	/// </summary>
	public static void Delay(Action i_Action, float i_Seconds, bool i_Realtime)
	{
		if (m_Runner == null)
		{
			GameObject _go = new GameObject();
			_go.name = "GoUtil";
			m_Runner = _go.AddComponent<DelayRunner>();
		}
		m_Runner.StartCoroutine(DelayCall(i_Action, i_Seconds, i_Realtime));
	}

	private static IEnumerator DelayCall(Action i_Action, float i_Seconds, bool i_Realtime)
	{
		float _time = 0;
		while (_time < i_Seconds)
		{
			yield return null;
			_time += i_Realtime ? Time.unscaledDeltaTime : Time.deltaTime;
		}
		UnityEngine.Object _owner = i_Action.Target as UnityEngine.Object;
		if ((object)_owner != null && _owner == null)
		{
			yield break;
		}
		i_Action();
	}

	public static void SetActive(GameObject[] i_Objects, bool i_Active)
	{
		foreach (GameObject _go in i_Objects)
		{
			if (_go != null) _go.SetActive(i_Active);
		}
	}
}
