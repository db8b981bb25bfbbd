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
			case "press":
				GameObject held = Need(words, 2, i_out);
				if (held != null) Press(held, words.Length > 2 ? float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture) : 1f);
				break;
			case "type":
				GameObject field = Need(words, 2, i_out);
				UIInput input = field == null ? null : field.GetComponent<UIInput>();
				UIProgressBar bar = field == null ? null : field.GetComponent<UIProgressBar>();
				UIPopupList popup = field == null ? null : field.GetComponent<UIPopupList>();
				if (input == null && bar == null && popup == null) { if (field != null) i_out.WriteLine("no input at " + words[1]); break; }
				if (bar != null) bar.value = float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture);
				else if (popup != null) popup.value = words.Length > 2 ? words[2] : string.Empty;
				else input.value = words.Length > 2 ? words[2] : string.Empty;
				Engine.Step();
				break;
			case "submit":
				GameObject sent = Need(words, 2, i_out);
				if (sent != null && sent.GetComponent<UIInput>() != null) { sent.GetComponent<UIInput>().Submit(); Engine.Step(); }
				else if (sent != null) i_out.WriteLine("no input at " + words[1]);
				break;
			case "wait":
				Engine.Run(words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
				break;
			case "swipe":
				GameObject from = Need(words, 2, i_out);
				if (from != null) Swipe(from, words.Length > 2 ? Find(words[2]) : null);
				break;
			case "drag":
				string[] to = words.Length > 2 ? words[2].Split(' ') : new string[0];
				GameObject dragged = Need(words, 2, i_out);
				if (dragged != null && to.Length == 2) Drag(dragged, new Vector3(float.Parse(to[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(to[1], System.Globalization.CultureInfo.InvariantCulture), 0));
				else if (dragged != null) i_out.WriteLine("drag: a screen point X Y is needed");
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
		// A scene load the game asked for (a restart, the reload): the scene is built anew, as Unity loads it.
		if (UnityEngine.SceneManagement.SceneManager.LoadRequests.Exists(n => n != "audio"))
		{
			Scene.Build();
			Engine.Run(1f);
		}
	}

	static GameObject Need(string[] words, int n, TextWriter i_out)
	{
		if (words.Length < n) { i_out.WriteLine(words[0] + ": a path is needed"); return null; }
		GameObject go = Find(words[1]);
		if (go == null) i_out.WriteLine("no object at " + words[1]);
		return go;
	}

	// A touch: the finger down for a frame, then up for a frame.
	public static void Tap(Vector3 i_pos)
	{
		Input.SetPointer(i_pos, true);
		Engine.Step();
		Input.SetPointer(i_pos, false);
		Engine.Step();
	}

	// A press on i_from (NGUI's OnPress to it) at its screen point, a drag to i_to's (or 300 pixels right), a release: a frame each step.
	public static void Swipe(GameObject i_from, GameObject i_to)
	{
		Vector3 start = ScreenPoint(i_from.transform.position);
		Vector3 end = i_to != null ? ScreenPoint(i_to.transform.position) : start + new Vector3(300, 0, 0);
		Input.SetPointer(start, true);
		Engine.Step();
		UICamera.Notify(i_from, "OnPress", true);
		for (int i = 1; i <= 5; i++)
		{
			Input.SetPointer(Vector3.Lerp(start, end, i / 5f), true);
			Engine.Step();
		}
		Input.SetPointer(end, false);
		Engine.Step();
		UICamera.Notify(i_from, "OnPress", false);
	}

	// A press on the object (Unity's OnMouseDown to the collider under the pointer), the pointer moved to
	// screen point i_to over five frames, a release (OnMouseUp).
	public static void Drag(GameObject go, Vector3 i_to)
	{
		Vector3 from = Input.mousePosition;
		Input.SetPointer(from, true);
		Engine.Step();
		go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		for (int i = 1; i <= 5; i++)
		{
			Input.SetPointer(Vector3.Lerp(from, i_to, i / 5f), true);
			Engine.Step();
		}
		go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
		Input.SetPointer(i_to, false);
		Engine.Step();
	}

	// Where Camera.main (orthographic) shows a world point on the screen.
	static Vector3 ScreenPoint(Vector3 i_world)
	{
		Camera cam = Camera.main;
		if (cam == null) return i_world;
		float w = Screen.width, h = Screen.height, size = cam.orthographicSize;
		Vector3 c = cam.transform.position;
		return new Vector3(((i_world.x - c.x) / (size * w / h) + 1f) * w / 2f, ((i_world.y - c.y) / size + 1f) * h / 2f, 0f);
	}

	// A finger drags a scroll view's content by i_by pixels: as NGUI's UIScrollView does, the panel moves with it
	// and its clip offset the other way, showing what lies beyond.
	public static void Scroll(UIPanel i_panel, Vector2 i_by)
	{
		i_panel.transform.localPosition += new Vector3(i_by.x, i_by.y, 0);
		i_panel.clipOffset -= i_by;
		Engine.Step();
	}

	// NGUI's press, release and click; an object with a collider on also gets Unity's OnMouseDown and OnMouseUp.
	public static void Click(GameObject go)
	{
		if (go == null) return;
		Collider col = go.GetComponent<Collider>();
		bool mouse = col != null && col.enabled;
		if (mouse) go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
		UICamera.Notify(go, "OnPress", true);
		UICamera.Notify(go, "OnPress", false);
		UICamera.Notify(go, "OnClick", null);
		if (mouse && go.activeInHierarchy) go.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
		Engine.Step();
	}

	// A long press: held for that much game time, then released; NGUI sends a click on the release as on any press.
	public static void Press(GameObject go, float i_seconds)
	{
		UICamera.Notify(go, "OnPress", true);
		Engine.Run(i_seconds);
		UICamera.Notify(go, "OnPress", false);
		UICamera.Notify(go, "OnClick", null);
		Engine.Step();
	}

	// An object by its path from the root ("A/B/C"), or by a name that only one object has; active ones first.
	// "PATH#N" is the Nth of the objects at PATH (of rows with one name), active ones counted first.
	public static GameObject Find(string i_path)
	{
		int mark = i_path.LastIndexOf('#'), nth;
		if (mark > 0 && int.TryParse(i_path.Substring(mark + 1), out nth) && nth > 0) i_path = i_path.Substring(0, mark);
		else nth = 0;
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject root in Engine.Roots) Collect(root.transform, all);
		GameObject byPath = all.Where(g => PathOf(g) == i_path).OrderBy(g => !g.activeInHierarchy).ElementAtOrDefault(Math.Max(nth - 1, 0));
		if (byPath != null) return byPath;
		List<GameObject> named = all.Where(g => g.name == i_path || PathOf(g).EndsWith("/" + i_path)).ToList();
		List<GameObject> active = named.Where(g => g.activeInHierarchy).ToList();
		if (nth > 0) return named.OrderBy(g => !g.activeInHierarchy).ElementAtOrDefault(nth - 1);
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

	// What the screen shows under i_at (or everywhere): active labels with text, active sprites (with their atlas, if set)
	// and textures with art, inputs' and text lists' text, sliders and bars with their value, and Spine animations.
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
			if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) lines.Add(PathOf(go) + ": [" + (sprite.atlas != null ? sprite.atlas.name + "/" : "") + sprite.spriteName + "]");
			UIInput input = go.GetComponent<UIInput>();
			if (input != null && input.value != "") lines.Add(PathOf(go) + ": " + input.value);
			UITextList list = go.GetComponent<UITextList>();
			if (list != null) foreach (string l in list.lines) lines.Add(PathOf(go) + ": " + l);
			UIProgressBar bar = go.GetComponent<UIProgressBar>();
			if (bar != null) lines.Add(PathOf(go) + ": (" + bar.value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
			UITexture texture = go.GetComponent<UITexture>();
			if (texture != null && texture.enabled && texture.mainTexture != null) lines.Add(PathOf(go) + ": [" + texture.mainTexture.name + "]");
			Spine.Unity.SkeletonAnimation spine = go.GetComponent<Spine.Unity.SkeletonAnimation>();
			if (spine != null && spine.enabled && !string.IsNullOrEmpty(spine.AnimationName)) lines.Add(PathOf(go) + ": <" + spine.AnimationName + ">");
		}
		if (i_at == null && Application.LastOpenedURL != null) lines.Add("opened URL: " + Application.LastOpenedURL);
		if (i_at == null && UITooltip.text != null) lines.Add("tooltip: " + UITooltip.text);
		return lines;
	}
}
