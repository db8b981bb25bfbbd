// Stand-in for the Unity engine (UnityEngine): Resources (text files from Engine.ResourcesRoot, blank placeholder art, host-made prefab assets) and the asset types.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;
		public TextAsset(string text) { m_Text = text ?? ""; }
		public string text { get { return m_Text; } }
		public override string ToString() { return m_Text; }
	}

	public class Sprite : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly string[] s_TextExtensions = { "", ".json", ".txt", ".bytes", ".csv", ".xml" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// Untyped loads give the text file when there is one, otherwise art (a blank texture).
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				var text = Cached("text:" + path, () => LoadText(path));
				if (text != null || type == typeof(TextAsset)) return text;
				type = typeof(Texture2D);
			}
			// A sprite or texture at any path gives a blank object named after the path's last
			// part, where Unity returns null when no asset exists.
			if (type == typeof(Sprite)) return Cached("sprite:" + path, () => new Sprite { name = LastPart(path) });
			if (typeof(Texture).IsAssignableFrom(type)) return Cached("texture:" + path, () => new Texture2D { name = LastPart(path) });
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var asset = Cached("prefab:" + path, () =>
				{
					Engine.s_AssetMode++;
					try { return Engine.PrefabFactory(type, path); }
					finally { Engine.s_AssetMode--; }
				});
				var go = asset as GameObject ?? (asset as Component)?.gameObject;
				if (go == null || type == typeof(GameObject)) return go;
				var c = go.GetComponent(type);
				if (c == null && !type.IsAbstract)
				{
					Engine.s_AssetMode++;
					try { c = go.AddComponent(type); }
					finally { Engine.s_AssetMode--; }
				}
				return c;
			}
			return null;
		}

		/// <summary>
		/// Nothing is unloaded and the operation is already done, unlike Unity.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static Object Cached(string key, Func<Object> make)
		{
			if (s_Cache.TryGetValue(key, out var o) && o != null) return o;
			o = make();
			if (o != null) s_Cache[key] = o;
			return o;
		}

		static TextAsset LoadText(string path)
		{
			foreach (var ext in s_TextExtensions)
			{
				var file = Path.Combine(Engine.ResourcesRoot, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = LastPart(path) };
			}
			return null;
		}

		static string LastPart(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

		internal static void Clear() { s_Cache.Clear(); }
	}
}
