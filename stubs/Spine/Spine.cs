// Stand-in for the Spine runtime (Spine, Spine.Unity): skeleton animations that keep the animation
// name and the colour the game sets. Nothing is animated or drawn.
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		public float r = 1f, g = 1f, b = 1f, a = 1f;

		public void SetColor(Color color) { r = color.r; g = color.g; b = color.b; a = color.a; }
	}
}

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
		Skeleton mSkeleton;   // made on first use, like Spine's Initialize; not copied by Instantiate

		public Skeleton skeleton { get { if (mSkeleton == null) mSkeleton = new Skeleton(); return mSkeleton; } }
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		public string AnimationName;   // the looping animation playing
	}

	public class SkeletonAnimator : SkeletonRenderer { }
}
