// Small working replacement for the GameSecurity library's hash helper: the MD5 digest of a text.
using System.Security.Cryptography;
using System.Text;

namespace GameSecurity
{
	public static class EncryptionHash
	{
		// Lower-case hex MD5 of the text's UTF-8 bytes.
		public static string Md5Sum(string strToEncrypt)
		{
			byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt ?? ""));
			var sb = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash) sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}
}
