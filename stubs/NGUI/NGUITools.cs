// Stand-in for the NGUI UI plug-in: its static helpers (NGUITools, NGUIText).
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
}

public static class NGUIText
{
	// NGUI's inline markup: [-], [b] [i] [u] [s] [c] [sub] [sup] [url=..] and their closings, [rrggbb], [rrggbbaa], [aa].
	static readonly Regex Symbol = new Regex(@"\[(?:-|/?(?:b|i|u|s|c|sub|sup|url)|url=[^\]]*|[0-9A-Fa-f]{2}|[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8})\]");

	public static string StripSymbols(string text) { return text == null ? null : Symbol.Replace(text, ""); }
}
