// Small working replacement for the SimpleMath helper library: a cubic Bezier curve and the 2D
// overlap tests of Actor hitboxes (x and y only; z is depth in this 2D game).
using UnityEngine;

namespace SimpleMath
{
	public class BezierCurve
	{
		public Vector3 p0, p1, p2, p3;

		public BezierCurve(Vector3 start, Vector3 control1, Vector3 control2, Vector3 end) { p0 = start; p1 = control1; p2 = control2; p3 = end; }

		// The point at time t (0 = start, 1 = end).
		public Vector3 GetPointAtTime(float t)
		{
			float u = 1f - t;
			return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
		}

		// A control point: the point at fraction `along` of start..end, moved sideways (to the left of
		// the start->end direction, in x/y) by `side` times the length of start..end.
		public static Vector3 GetOffsetPoint(Vector3 start, Vector3 end, float along, float side)
		{
			Vector3 d = end - start;
			return start + d * along + new Vector3(-d.y, d.x, 0f) * side;
		}
	}

	public static class CollisonCheck
	{
		// Circles by centre and radius; rectangles by centre and full size, axis-aligned.
		public static bool CircleAndCircle(Vector3 c1, float r1, Vector3 c2, float r2)
		{
			float dx = c1.x - c2.x, dy = c1.y - c2.y, r = r1 + r2;
			return dx * dx + dy * dy <= r * r;
		}

		public static bool CircleAndRect(Vector3 circle, float radius, Vector3 rect, Vector3 size)
		{
			float dx = circle.x - Mathf.Clamp(circle.x, rect.x - size.x / 2f, rect.x + size.x / 2f);
			float dy = circle.y - Mathf.Clamp(circle.y, rect.y - size.y / 2f, rect.y + size.y / 2f);
			return dx * dx + dy * dy <= radius * radius;
		}

		public static bool RectAndRect(Vector3 c1, Vector3 s1, Vector3 c2, Vector3 s2)
		{
			return Mathf.Abs(c1.x - c2.x) <= (s1.x + s2.x) / 2f && Mathf.Abs(c1.y - c2.y) <= (s1.y + s2.y) / 2f;
		}
	}
}
