// Small working replacement for the GameSecurity library's number types: safeInt, safeDouble and
// safeFloat are value types that hold their number and convert to and from it implicitly.
namespace GameSecurity
{
	public struct safeInt
	{
		int m_Value;
		public safeInt(int value) { m_Value = value; }
		public static implicit operator safeInt(int value) { return new safeInt(value); }
		public static implicit operator int(safeInt value) { return value.m_Value; }
		public override string ToString() { return m_Value.ToString(); }
		public string ToString(string format) { return m_Value.ToString(format); }
	}

	public struct safeDouble
	{
		double m_Value;
		public safeDouble(double value) { m_Value = value; }
		public static implicit operator safeDouble(double value) { return new safeDouble(value); }
		public static implicit operator double(safeDouble value) { return value.m_Value; }
		public override string ToString() { return m_Value.ToString(); }
		public string ToString(string format) { return m_Value.ToString(format); }
	}

	public struct safeFloat
	{
		float m_Value;
		public safeFloat(float value) { m_Value = value; }
		public static implicit operator safeFloat(float value) { return new safeFloat(value); }
		public static implicit operator float(safeFloat value) { return value.m_Value; }
		public override string ToString() { return m_Value.ToString(); }
		public string ToString(string format) { return m_Value.ToString(format); }
	}
}
