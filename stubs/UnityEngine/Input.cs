// Stand-in for the Unity engine (UnityEngine): Input, fed by the host through SetPointer (one pointer, mirrored as one touch).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly Queue<KeyValuePair<Vector3, bool>> s_Pending = new Queue<KeyValuePair<Vector3, bool>>();
		static Vector3 s_Position;
		static bool s_Pressed, s_Down, s_Up;

		public static Vector3 mousePosition { get { return s_Position; } }
		public static bool GetMouseButton(int button) { return button == 0 && s_Pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }

		// Stand-in only, for tests: the pointer is a mouse with no touch mirrored, as on a desktop.
		public static bool TestOnlyNoTouch;

		public static Touch[] touches
		{
			get
			{
				if (TestOnlyNoTouch || (!s_Pressed && !s_Up)) return new Touch[0];
				var phase = s_Down ? TouchPhase.Began : s_Up ? TouchPhase.Ended : TouchPhase.Moved;
				return new[] { new Touch { fingerId = 0, position = s_Position, phase = phase } };
			}
		}
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// Stand-in only: the host moves the pointer and presses or releases it; each call takes effect at the start of a later frame, one per frame.
		public static void SetPointer(Vector3 screenPos, bool down)
		{
			s_Pending.Enqueue(new KeyValuePair<Vector3, bool>(screenPos, down));
		}

		internal static void NextFrame()
		{
			s_Down = s_Up = false;
			if (s_Pending.Count == 0) return;
			var e = s_Pending.Dequeue();
			s_Position = e.Key;
			s_Down = e.Value && !s_Pressed;
			s_Up = !e.Value && s_Pressed;
			s_Pressed = e.Value;
		}

		internal static void Reset()
		{
			s_Pending.Clear();
			s_Position = Vector3.zero;
			s_Pressed = s_Down = s_Up = TestOnlyNoTouch = false;
		}
	}
}
