// Stand-in for Unity's Hash128 (engine not available here): a 128-bit hash read from and written as 32 hex digits
// (missing or non-hex digits count as 0).
namespace UnityEngine
{
	public struct Hash128 : System.IEquatable<Hash128>
	{
		private readonly string m_Hex;

		private Hash128(string hex)
		{
			m_Hex = hex;
		}

		public static Hash128 Parse(string hashString)
		{
			char[] digits = new char[32];
			for (int i = 0; i < digits.Length; i++)
			{
				char c = hashString != null && i < hashString.Length ? char.ToLowerInvariant(hashString[i]) : '0';
				digits[i] = System.Uri.IsHexDigit(c) ? c : '0';
			}
			return new Hash128(new string(digits));
		}

		public override string ToString()
		{
			return m_Hex ?? new string('0', 32);
		}

		public bool Equals(Hash128 other)
		{
			return ToString() == other.ToString();
		}

		public override bool Equals(object obj)
		{
			return obj is Hash128 && Equals((Hash128)obj);
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}
	}
}
