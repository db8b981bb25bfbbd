using System;
using System.Globalization;

/// <summary>
/// Short text for the big numbers on coin, damage and HP labels. Below 1000 the whole number is
/// shown; above it three significant digits and a unit: K, M, B, T, then aa, ab ... az, ba ...
/// Example: 999 gives "999", 1234 gives "1.23K", 45678901 gives "45.6M", 1e15 gives "1.00aa".
/// </summary>
public class ACValue {

	public static ACValue instance = new ACValue();

	private static readonly string[] m_Units = { "", "K", "M", "B", "T" };

	public string SetString(double i_Value)
	{
		if (double.IsNaN(i_Value) || double.IsInfinity(i_Value))
		{
			return i_Value.ToString(CultureInfo.InvariantCulture);
		}
		if (i_Value < 0)
		{
			return "-" + SetString(-i_Value);
		}
		if (i_Value < 1000)
		{
			return Math.Floor(i_Value).ToString("0", CultureInfo.InvariantCulture);
		}

		// Powers of 1000: 1234 is 1.234 x 1000^1, so unit 1 (K).
		int _unit = (int)Math.Floor(Math.Log10(i_Value) / 3);
		double _num = i_Value / Math.Pow(1000, _unit);
		if (_num >= 1000) { _num /= 1000; _unit++; }
		else if (_num < 1) { _num *= 1000; _unit--; }

		// Digits are cut, not rounded, so 999.9K stays "999K" rather than becoming "1000K".
		string _text;
		if (_num < 10) _text = Math.Min(Math.Floor(_num * 100 + 1e-9) / 100, 9.99).ToString("0.00", CultureInfo.InvariantCulture);
		else if (_num < 100) _text = Math.Min(Math.Floor(_num * 10 + 1e-9) / 10, 99.9).ToString("0.0", CultureInfo.InvariantCulture);
		else _text = Math.Min(Math.Floor(_num + 1e-9), 999).ToString("0", CultureInfo.InvariantCulture);

		return _text + UnitName(_unit);
	}

	/// <summary>
	/// Units past T are two letters: 5 is "aa", 30 is "az", 31 is "ba".
	/// </summary>
	private static string UnitName(int i_Unit)
	{
		if (i_Unit < m_Units.Length)
		{
			return m_Units[i_Unit];
		}
		int _idx = i_Unit - m_Units.Length;
		return "" + (char)('a' + _idx / 26) + (char)('a' + _idx % 26);
	}
}
