// Stand-in for the Unity engine (UnityEngine): Camera, renderers, colliders, Animator, ParticleSystem, Gizmos, Application, Screen, enums, attributes and SceneManager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		// The enabled camera tagged MainCamera on an active object (or, failing that, the first such camera).
		public static Camera main
		{
			get
			{
				var found = new List<GameObject>();
				foreach (var r in Engine.s_Roots.ToArray()) GameObject.Search(r, g => g.GetComponent<Camera>() is Camera c && c.enabled, found, false);
				foreach (var g in found) if (g.tag == "MainCamera") return g.GetComponent<Camera>();
				return found.Count > 0 ? found[0].GetComponent<Camera>() : null;
			}
		}

		// Orthographic: the screen's height spans 2 * orthographicSize world units around the camera's position.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float w = Screen.width, h = Screen.height;
			Vector3 c = transform.position;
			// Camera rotation is ignored, and so is the projection: the point is always mapped as
			// if orthographic, whereas Unity applies the camera's full view and projection.
			return new Vector3(c.x + (position.x / w * 2f - 1f) * orthographicSize * w / h, c.y + (position.y / h * 2f - 1f) * orthographicSize, c.z + position.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		/// <summary>
		/// Every plain renderer reports an empty box at its position here, while Unity computes
		/// bounds from the rendered geometry.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	// A placeholder sprite counts as one world unit square.
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds(transform.position, sprite == null ? Vector3.zero : new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f));
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider { }

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public bool GetBool(string name) { return m_Bools.TryGetValue(name, out var v) && v; }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public Vector3 startRotation3D;
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		/// <summary>
		/// Both draw calls do nothing in this stub, where Unity draws the shape in the editor.
		/// </summary>
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate = -1;
		// Stand-in only: the last address given to OpenURL.
		public static string LastOpenedURL;
		public static void OpenURL(string url) { LastOpenedURL = url; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, settable sizes here, while in Unity width and height are read-only and
		/// give the actual screen size.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German,
		Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
		SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name;
		public bool isLoaded;
	}

	// There are no engine scenes: a load is only recorded (the host builds what a scene holds).
	public static class SceneManager
	{
		// Stand-in only: every scene load asked for, by name (an index as "#1").
		public static readonly List<string> LoadRequests = new List<string>();
		static readonly HashSet<string> s_Loaded = new HashSet<string>();

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene("#" + sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			LoadRequests.Add(sceneName);
			if (mode == LoadSceneMode.Single) s_Loaded.Clear();
			s_Loaded.Add(sceneName);
		}
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
			return new AsyncOperation();
		}
		public static Scene GetSceneByName(string name) { return new Scene { name = name, isLoaded = s_Loaded.Contains(name) }; }

		internal static void Clear() { LoadRequests.Clear(); s_Loaded.Clear(); }
	}
}
