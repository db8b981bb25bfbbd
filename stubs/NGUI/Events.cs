// Stand-in for the NGUI UI plug-in: event delivery (UICamera.Notify, UIEventListener, EventDelegate)
// and the controls that raise events (UIButton, UIInput). Clicks and presses come from the host
// through UICamera.Notify, as NGUI's camera sends them after its raycast.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// NGUI's raycast only hits objects whose collider is on; with no collider the stand-in lets it through.
	internal static bool ColliderOn(Component c)
	{
		Collider col = c.GetComponent<Collider>();
		return col == null || col.enabled;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;
	public FloatDelegate onScroll;

	void OnClick() { if (UICamera.ColliderOn(this) && onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (UICamera.ColliderOn(this) && onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (UICamera.ColliderOn(this) && onDrag != null) onDrag(gameObject, delta); }
	void OnScroll(float delta) { if (UICamera.ColliderOn(this) && onScroll != null) onScroll(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

// A call to a public method of a component by name, as set up in the scene.
[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	// Calls the method with no arguments, or with its one argument at its default value.
	public bool Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		MethodInfo best = null;
		foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
		{
			if (m.Name != methodName) continue;
			int n = m.GetParameters().Length;
			if (n == 0) { best = m; break; }
			if (n == 1 && best == null) best = m;
		}
		if (best == null) { Debug.Log("EventDelegate: no public " + methodName + " on " + target.GetType().Name); return false; }
		object[] args = null;
		if (best.GetParameters().Length == 1)
		{
			System.Type t = best.GetParameters()[0].ParameterType;
			args = new object[] { t.IsValueType ? System.Activator.CreateInstance(t) : null };
		}
		best.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		return true;
	}

	// As NGUI does, an exception in one call is logged and the others still run.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			try { if (del != null) del.Execute(); }
			catch (System.Exception e) { Debug.LogError(e.GetType().Name + " in " + del.methodName + ": " + e.Message + "\n" + e.StackTrace); }
		}
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled { get { return enabled && UICamera.ColliderOn(this); } }

	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIInput : MonoBehaviour
{
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public bool isSelected;
	[SerializeField] string mValue = "";

	// Setting a different text raises onChange, as typing does.
	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}

	public void Submit() { if (NGUITools.GetActive(this)) EventDelegate.Execute(onSubmit); }
}
