// Small working replacement for the GameSecurity library's cipher. The older encrypted save
// format and its key are not known, so this reads only a format of its own, unencrypted text
// after the marker "plain:", and throws on any other text (the caller then falls back).
// Nothing writes this format.
using System;

namespace GameSecurity
{
	public static class StringCipher
	{
		const string Marker = "plain:";

		public static string Decrypt(string cipherText)
		{
			if (cipherText == null || !cipherText.StartsWith(Marker, StringComparison.Ordinal))
				throw new FormatException("StringCipher: not a known format");
			return cipherText.Substring(Marker.Length);
		}
	}
}
