// Small working replacement for the SimpleJSON library: a JSON tree (objects, arrays, values kept
// as text) with a parser and a writer. Reading a missing key gives a placeholder node that equals
// null and reads as 0/false/""; assigning through it creates the missing object or array.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
	}

	public abstract class JSONNode
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(this, aKey); } set { } }
		public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(this, aIndex); } set { } }
		public virtual int Count { get { return 0; } }
		public virtual string Value { get { return ""; } set { } }
		public virtual void Add(string aKey, JSONNode aItem) { }
		public virtual void Add(JSONNode aItem) { Add(null, aItem); }
		public virtual JSONNode Remove(string aKey) { return null; }
		public virtual string getKeyAt(int aIndex) { return null; }
		// true for a missing key and for JSON null: such a node compares equal to null
		internal virtual bool IsNull { get { return false; } }
		// set through the As* setters: a number or boolean, written without quotes
		internal virtual void SetBare(string aValue) { Value = aValue; }

		public int AsInt {
			get {
				int i; double d;
				// Text such as "3.7" fails the int parse, falls back to the double parse and is
				// cut to 3. SimpleJSON's own AsInt gives 0 for any text that int.TryParse rejects.
				if (int.TryParse(Value, NumberStyles.Integer, Inv, out i)) return i;
				return double.TryParse(Value, NumberStyles.Float, Inv, out d) ? (int)d : 0;
			}
			set { SetBare(value.ToString(Inv)); }
		}
		public float AsFloat {
			get { float f; return float.TryParse(Value, NumberStyles.Float, Inv, out f) ? f : 0f; }
			set { SetBare(value.ToString("R", Inv)); }
		}
		public double AsDouble {
			get { double d; return double.TryParse(Value, NumberStyles.Float, Inv, out d) ? d : 0.0; }
			set { SetBare(value.ToString("R", Inv)); }
		}
		public bool AsBool {
			// Text other than "true" or "false" reads as true unless it is empty or "0", so "0"
			// gives false here. SimpleJSON's own AsBool gives true for any non-empty text.
			get { bool b; return bool.TryParse(Value, out b) ? b : !string.IsNullOrEmpty(Value) && Value != "0"; }
			set { SetBare(value ? "true" : "false"); }
		}
		public JSONArray AsArray { get { return this as JSONArray; } }
		public JSONClass AsObject { get { return this as JSONClass; } }

		public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
		internal abstract void Write(StringBuilder sb);

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return ((object)d == null || d.IsNull) ? null : d.Value; }
		public static bool operator ==(JSONNode a, string b) {
			if ((object)a == null || a.IsNull) return b == null;
			return b != null && a is JSONData && a.Value == b;
		}
		public static bool operator !=(JSONNode a, string b) { return !(a == b); }
		public override bool Equals(object obj) { return ReferenceEquals(this, obj) || (obj is string && this == (string)obj); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal static void WriteString(StringBuilder sb, string s) {
			sb.Append('"');
			foreach (char c in s) {
				switch (c) {
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		// Empty or blank text gives null; anything that is not JSON throws.
		public static JSONNode Parse(string aJSON) {
			if (string.IsNullOrWhiteSpace(aJSON)) return null;
			int i = 0;
			JSONNode n = ParseValue(aJSON, ref i);
			SkipWhite(aJSON, ref i);
			if (i < aJSON.Length) throw new FormatException("JSON Parse: unexpected '" + aJSON[i] + "' at " + i);
			return n;
		}

		static void SkipWhite(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

		static Exception Fail(string s, int i) {
			return new FormatException(i < s.Length ? "JSON Parse: unexpected '" + s[i] + "' at " + i : "JSON Parse: unexpected end");
		}

		static JSONNode ParseValue(string s, ref int i) {
			SkipWhite(s, ref i);
			if (i >= s.Length) throw Fail(s, i);
			char c = s[i];
			if (c == '{') {
				var obj = new JSONClass();
				i++; SkipWhite(s, ref i);
				if (i < s.Length && s[i] == '}') { i++; return obj; }
				while (true) {
					SkipWhite(s, ref i);
					if (i >= s.Length || s[i] != '"') throw Fail(s, i);
					string key = ParseString(s, ref i);
					SkipWhite(s, ref i);
					if (i >= s.Length || s[i] != ':') throw Fail(s, i);
					i++;
					obj.Add(key, ParseValue(s, ref i));
					SkipWhite(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					if (i < s.Length && s[i] == '}') { i++; return obj; }
					throw Fail(s, i);
				}
			}
			if (c == '[') {
				var arr = new JSONArray();
				i++; SkipWhite(s, ref i);
				if (i < s.Length && s[i] == ']') { i++; return arr; }
				while (true) {
					arr.Add(ParseValue(s, ref i));
					SkipWhite(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					if (i < s.Length && s[i] == ']') { i++; return arr; }
					throw Fail(s, i);
				}
			}
			if (c == '"') return new JSONData(ParseString(s, ref i));
			int start = i;
			while (i < s.Length && !char.IsWhiteSpace(s[i]) && ",:]}[{\"".IndexOf(s[i]) < 0) i++;
			string token = s.Substring(start, i - start);
			if (token == "null") return new JSONData(null);
			double d;
			if (token == "true" || token == "false" || double.TryParse(token, NumberStyles.Float, Inv, out d)) {
				var data = new JSONData(token);
				data.m_Quoted = false;
				return data;
			}
			throw Fail(s, start);
		}

		static string ParseString(string s, ref int i) {
			var sb = new StringBuilder();
			i++;
			while (i < s.Length) {
				char c = s[i++];
				if (c == '"') return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				if (i >= s.Length) break;
				char e = s[i++];
				switch (e) {
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (i + 4 > s.Length) throw Fail(s, i);
						sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber, Inv));
						i += 4;
						break;
					default: sb.Append(e); break;
				}
			}
			throw Fail(s, i);
		}
	}

	// An object: keys kept in the order they were added (getKeyAt and this[int] follow that order).
	public class JSONClass : JSONNode
	{
		readonly List<string> m_Keys = new List<string>();
		readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey] {
			get { JSONNode n; return aKey != null && m_Dict.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(this, aKey); }
			set { Add(aKey, value); }
		}
		public override JSONNode this[int aIndex] {
			get { return aIndex >= 0 && aIndex < m_Keys.Count ? m_Dict[m_Keys[aIndex]] : new JSONLazyCreator(this, aIndex); }
			set { if (aIndex >= 0 && aIndex < m_Keys.Count) m_Dict[m_Keys[aIndex]] = value ?? new JSONData(null); else Add(value); }
		}
		public override int Count { get { return m_Keys.Count; } }
		public override string getKeyAt(int aIndex) { return m_Keys[aIndex]; }

		public override void Add(string aKey, JSONNode aItem) {
			if (aKey == null) { aKey = m_Keys.Count.ToString(); while (m_Dict.ContainsKey(aKey)) aKey += "_"; }
			if (!m_Dict.ContainsKey(aKey)) m_Keys.Add(aKey);
			m_Dict[aKey] = aItem ?? new JSONData(null);
		}
		public override JSONNode Remove(string aKey) {
			JSONNode n;
			if (aKey == null || !m_Dict.TryGetValue(aKey, out n)) return null;
			m_Dict.Remove(aKey);
			m_Keys.Remove(aKey);
			return n;
		}

		public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() {
			foreach (string k in m_Keys.ToArray()) yield return new KeyValuePair<string, JSONNode>(k, m_Dict[k]);
		}

		internal override void Write(StringBuilder sb) {
			sb.Append('{');
			for (int i = 0; i < m_Keys.Count; i++) {
				if (i > 0) sb.Append(',');
				WriteString(sb, m_Keys[i]);
				sb.Append(':');
				m_Dict[m_Keys[i]].Write(sb);
			}
			sb.Append('}');
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex] {
			get { return aIndex >= 0 && aIndex < m_List.Count ? m_List[aIndex] : new JSONLazyCreator(this, aIndex); }
			set { if (aIndex >= 0 && aIndex < m_List.Count) m_List[aIndex] = value ?? new JSONData(null); else Add(value); }
		}
		public override int Count { get { return m_List.Count; } }
		public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem ?? new JSONData(null)); }

		public IEnumerator<JSONNode> GetEnumerator() { return new List<JSONNode>(m_List).GetEnumerator(); }

		internal override void Write(StringBuilder sb) {
			sb.Append('[');
			for (int i = 0; i < m_List.Count; i++) {
				if (i > 0) sb.Append(',');
				m_List[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	// A single value, kept as text; a null string stands for JSON null.
	public class JSONData : JSONNode
	{
		string m_Data;
		internal bool m_Quoted = true;

		public JSONData(string aData) { m_Data = aData; }
		public override string Value { get { return m_Data ?? ""; } set { m_Data = value; m_Quoted = true; } }
		internal override bool IsNull { get { return m_Data == null; } }
		internal override void SetBare(string aValue) { m_Data = aValue; m_Quoted = !IsBare(aValue); }

		static bool IsBare(string v) {
			return v == "true" || v == "false" || (v.Length > 0 && (char.IsDigit(v[0]) || (v[0] == '-' && v.Length > 1 && char.IsDigit(v[1]))));
		}

		/// <summary>
		/// A value parsed bare or set through an As* setter is written without quotes; for example,
		/// AsInt = 5 writes 5. SimpleJSON's own JSONData writes every value in quotes.
		/// </summary>
		internal override void Write(StringBuilder sb) {
			if (m_Data == null) sb.Append("null");
			else if (m_Quoted) WriteString(sb, m_Data);
			else sb.Append(m_Data);
		}
	}

	// What reading a missing key or index gives: reads as empty, and assigning through it
	// (a value, an As* setter, or a further key/index) creates the node in its parent.
	internal class JSONLazyCreator : JSONNode
	{
		JSONNode m_Parent;
		readonly string m_Key;
		readonly int m_Index = -1;

		public JSONLazyCreator(JSONNode aParent, string aKey) { m_Parent = aParent; m_Key = aKey; }
		public JSONLazyCreator(JSONNode aParent, int aIndex) { m_Parent = aParent; m_Index = aIndex; }

		internal override bool IsNull { get { return true; } }

		void Set(JSONNode aVal) {
			if ((object)m_Parent == null) return;
			if (m_Key != null) m_Parent.Add(m_Key, aVal);
			else m_Parent[m_Index] = aVal;
			m_Parent = null;
		}

		public override JSONNode this[string aKey] {
			get { return new JSONLazyCreator(this, aKey); }
			set { var n = new JSONClass(); n.Add(aKey, value); Set(n); }
		}
		public override JSONNode this[int aIndex] {
			get { return new JSONLazyCreator(this, aIndex); }
			set { var n = new JSONArray(); n.Add(value); Set(n); }
		}
		public override void Add(string aKey, JSONNode aItem) {
			if (aKey == null) { var a = new JSONArray(); a.Add(aItem); Set(a); }
			else { var n = new JSONClass(); n.Add(aKey, aItem); Set(n); }
		}
		public override string Value { get { return ""; } set { Set(new JSONData(value)); } }
		internal override void SetBare(string aValue) { var d = new JSONData(null); d.SetBare(aValue); Set(d); }
		internal override void Write(StringBuilder sb) { }
	}
}
