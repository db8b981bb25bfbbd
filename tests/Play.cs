using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the scene that start/ builds, as a player does through the host's commands; each game
// keeps its prefs, save and server state in a folder of its own.
public static class Play
{
	public static void Fresh()
	{
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "pxtap-tests", Guid.NewGuid().ToString("N"), "PlayerPrefs.json");
		// The same rolls each run, so that a test's game goes the same way every time.
		UnityEngine.Random.InitState(7);
		Start();
	}

	// The host's start, as a new process: the scene is built and the login screen settles.
	public static void Start()
	{
		Engine.Reset();
		ResetStatics();
		ZallaDexLogin.GameServer.Release();
		ZallaDexLogin.GameServer.TestOnlyError = null;
		Scene.Build();
		PXSave.Reset();
		Engine.Run(1f);
	}

	// As in a new process, the static fields of the game's own classes hold their first values (kept at the first start).
	static Dictionary<FieldInfo, object> s_FirstStatics;

	static void ResetStatics()
	{
		if (s_FirstStatics == null) s_FirstStatics = typeof(HeroForm).Assembly.GetTypes().Where(t => t.Namespace == null && !t.IsGenericTypeDefinition)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null)));
		else foreach (KeyValuePair<FieldInfo, object> p in s_FirstStatics) p.Key.SetValue(null, Copy(p.Value));
	}

	static object Copy(object v)
	{
		return v is ArrayList ? new ArrayList((ArrayList)v) : v is Array ? ((Array)v).Clone() : v;
	}

	public static void NewAccount()
	{
		Fresh();
		Do("click NewAccountButton", "wait 1", "click CloseButton", "wait 5");
	}

	public static string Do(params string[] lines)
	{
		StringWriter w = new StringWriter();
		foreach (string l in lines) Host.Execute(l, w);
		return w.ToString();
	}

	// The text of the one active label whose path ends with i_path.
	public static string Label(string i_path)
	{
		return Host.Show(null).Where(l => l.Split(": ")[0].EndsWith(i_path)).Select(l => l.Substring(l.IndexOf(": ") + 2)).FirstOrDefault();
	}
}
