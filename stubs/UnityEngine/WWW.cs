// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm without a network: a request sends nothing and ends at once with an offline error.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly Dictionary<string, string> m_Fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { m_Fields[fieldName] = value; }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		public WWW(string url) { this.url = url; }
		public WWW(string url, WWWForm form) : this(url) { }

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return "Cannot connect to destination host (offline)"; } }
		public string text { get { return ""; } }
		public Texture2D texture { get { return null; } }
		public override bool keepWaiting { get { return false; } }
		public void Dispose() { }
	}
}
