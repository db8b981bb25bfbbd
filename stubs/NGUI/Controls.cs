// Stand-in for the NGUI UI plug-in: panels, lists and value controls (UIPanel, UIScrollView, UIGrid,
// UITable, UIProgressBar, UISlider, UIPopupList, UITextList, UITooltip). They keep the values the game
// sets; nothing is clipped, laid out or drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
	public Vector4 baseClipRegion;   // x, y: centre; z, w: width and height of the clipped area
	public Transform cachedTransform { get { return transform; } }
}

public class UIScrollView : MonoBehaviour
{
	// Nothing moves: the view keeps whether it is pressed or dragged and the scroll it was given.
	public bool isDragging;
	public float scroll;
	bool mPressed;

	public void Press(bool pressed) { mPressed = pressed; if (!pressed) isDragging = false; }
	public void Drag() { if (mPressed) isDragging = true; }
	public void Scroll(float delta) { scroll += delta; }
	public void ResetPosition() { scroll = 0f; }
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	void Update() { repositionNow = false; }   // the reposition happens; there is no layout to do
}

public class UITable : MonoBehaviour
{
	public bool repositionNow;
	void Update() { repositionNow = false; }
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	// A changed value raises onChange, as dragging the thumb does.
	public float value { get { return mValue; } set { if (mValue == Mathf.Clamp01(value)) return; mValue = Mathf.Clamp01(value); EventDelegate.Execute(onChange); } }
}

public class UISlider : UIProgressBar { }

public class UIPopupList : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelectedItem;

	// Choosing a different item raises onChange, as a pick from the list does.
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UITextList : MonoBehaviour
{
	public int paragraphHistory = 100;
	public List<string> lines = new List<string>();   // what was added, oldest first

	public void Add(string text)
	{
		lines.Add(text);
		while (lines.Count > paragraphHistory) lines.RemoveAt(0);
	}

	public void Clear() { lines.Clear(); }
}

public static class UITooltip
{
	public static string text;   // the tooltip shown, null when hidden

	public static void Show(string tooltipText) { text = string.IsNullOrEmpty(tooltipText) ? null : tooltipText; }
	public static void Hide() { text = null; }
}
