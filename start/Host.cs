// The host: plays Unity's part around the game's scripts. It builds the scene (Scene.cs), runs the
// frames at 30 a second of game time, takes one typed command a line and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	public static readonly Vector3 BattlePoint = new Vector3(360, 700, 0);

	public static int Main(string[] args)
	{
		string data = Environment.GetEnvironmentVariable("PXTAP_DATA");
		if (!string.IsNullOrEmpty(data)) PlayerPrefs.FilePath = Path.Combine(data, "PlayerPrefs.json");
		Scene.Build();
		Engine.Run(1f);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			Execute(line, Console.Out);
		}
		return 0;
	}

	// Runs one command line; what it prints goes to i_out.
	public static void Execute(string i_line, TextWriter i_out)
	{
		string[] words = i_line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		try
		{
			switch (words[0])
			{
			case "tap":
				int n = words.Length > 1 ? int.Parse(words[1]) : 1;
				for (int i = 0; i < n; i++) Tap(BattlePoint);
				break;
			case "click":
				Click(Need(words, 2, i_out));
				break;
			case "type":
				GameObject field = Need(words, 2, i_out);
				UIInput input = field == null ? null : field.GetComponent<UIInput>();
				if (input == null) { if (field != null) i_out.WriteLine("no input at " + words[1]); break; }
				input.value = words.Length > 2 ? words[2] : string.Empty;
				Engine.Step();
				break;
			case "wait":
				Engine.Run(words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
				break;
			case "swipe":
				GameObject from = Need(words, 2, i_out);
				if (from != null) Swipe(from.transform.position, words.Length > 2 ? Find(words[2]) : null);
				break;
			case "scroll":
				string[] by = words.Length > 2 ? words[2].Split(' ') : new string[0];
				GameObject view = Need(words, 2, i_out);
				UIPanel clip = view == null ? null : view.GetComponent<UIPanel>();
				if (clip != null && by.Length == 2) Scroll(clip, new Vector2(float.Parse(by[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(by[1], System.Globalization.CultureInfo.InvariantCulture)));
				else if (view != null) i_out.WriteLine("scroll: a scroll view's panel and DX DY are needed");
				break;
			case "show":
				GameObject at = words.Length > 1 ? Need(words, 2, i_out) : null;
				if (words.Length > 1 && at == null) break;
				foreach (string s in Show(at)) i_out.WriteLine(s);
				break;
			default:
				i_out.WriteLine("unknown command: " + words[0]);
				break;
			}
		}
		catch (Exception e)
		{
			i_out.WriteLine("error: " + e.Message);
		}
	}

	static GameObject Need(string[] words, int n, TextWriter i_out)
	{
		if (words.Length < n) { i_out.WriteLine(words[0] + ": a path is needed"); return null; }
		GameObject go = Find(words[1]);
		if (go == null) i_out.WriteLine("no object at " + words[1]);
		return go;
	}

	public static void Tap(Vector3 i_pos)
	{
		Input.SetPointer(i_pos, true);
		Engine.Step();
		Input.SetPointer(i_pos, false);
	}

	// A press at i_from's screen point, a drag to i_to (or 300 pixels right), a release: a frame each step.
	public static void Swipe(Vector3 i_from, GameObject i_to)
	{
		Vector3 end = i_to != null ? i_to.transform.position : i_from + new Vector3(300, 0, 0);
		Input.SetPointer(i_from, true);
		Engine.Step();
		for (int i = 1; i <= 5; i++)
		{
			Input.SetPointer(Vector3.Lerp(i_from, end, i / 5f), true);
			Engine.Step();
		}
		Input.SetPointer(end, false);
		Engine.Step();
	}

	// A finger drags a scroll view's content by i_by pixels: as NGUI's UIScrollView does, the panel moves with it
	// and its clip offset the other way, showing what lies beyond.
	public static void Scroll(UIPanel i_panel, Vector2 i_by)
	{
		i_panel.transform.localPosition += new Vector3(i_by.x, i_by.y, 0);
		i_panel.clipOffset -= i_by;
		Engine.Step();
	}

	public static void Click(GameObject go)
	{
		if (go == null) return;
		// As Unity does for the collider under the pointer, the press and release also bring OnMouseDown and OnMouseUp.
		bool mouse = go.GetComponent<Collider>() != null && go.GetComponent<Collider>().enabled;
		UICamera.Notify(go, "OnPress", true);
		if (mouse && go.activeInHierarchy) go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		UICamera.Notify(go, "OnPress", false);
		if (mouse && go.activeInHierarchy) go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
		UICamera.Notify(go, "OnClick", null);
		Engine.Step();
	}

	// An object by its path from the root ("A/B/C"), or by a name that only one object has; active ones first.
	public static GameObject Find(string i_path)
	{
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject root in Engine.Roots) Collect(root.transform, all);
		GameObject byPath = all.FirstOrDefault(g => PathOf(g) == i_path && g.activeInHierarchy) ?? all.FirstOrDefault(g => PathOf(g) == i_path);
		if (byPath != null) return byPath;
		List<GameObject> named = all.Where(g => g.name == i_path || PathOf(g).EndsWith("/" + i_path)).ToList();
		List<GameObject> active = named.Where(g => g.activeInHierarchy).ToList();
		if (active.Count == 1) return active[0];
		return named.Count == 1 ? named[0] : null;
	}

	static void Collect(Transform t, List<GameObject> all)
	{
		all.Add(t.gameObject);
		foreach (Transform c in t) Collect(c, all);
	}

	public static string PathOf(GameObject go)
	{
		string path = go.name;
		for (Transform p = go.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
		return path;
	}

	// What the screen shows under i_at (or everywhere): active labels with text, and active sprites and textures with art.
	public static List<string> Show(GameObject i_at)
	{
		List<GameObject> all = new List<GameObject>();
		if (i_at != null) Collect(i_at.transform, all);
		else foreach (GameObject root in Engine.Roots) Collect(root.transform, all);
		List<string> lines = new List<string>();
		foreach (GameObject go in all)
		{
			if (!go.activeInHierarchy) continue;
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) lines.Add(PathOf(go) + ": " + label.text);
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) lines.Add(PathOf(go) + ": [" + sprite.spriteName + "]");
			UITexture texture = go.GetComponent<UITexture>();
			if (texture != null && texture.enabled && texture.mainTexture != null) lines.Add(PathOf(go) + ": [" + texture.mainTexture.name + "]");
		}
		if (i_at == null && Application.LastOpenedURL != null) lines.Add("opened URL: " + Application.LastOpenedURL);
		return lines;
	}
}
