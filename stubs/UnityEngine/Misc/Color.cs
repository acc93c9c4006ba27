// Stand-in for Unity's Color and ColorUtility (engine not available here): an RGBA value of floats 0..1, the named
// colors the game uses, and the HTML color text conversions.
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }

		public static Color operator *(Color c, float f)
		{
			return new Color(c.r * f, c.g * f, c.b * f, c.a * f);
		}
	}

	public static class ColorUtility
	{
		/// <summary>Reads "#RGB", "#RGBA", "#RRGGBB" or "#RRGGBBAA".</summary>
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = new Color(0f, 0f, 0f, 1f);
			// Only '#' hex text parses in this stub; Unity also accepts color names such as red
			// without the '#'.
			if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#')
			{
				return false;
			}
			string hex = htmlString.Substring(1);
			if (hex.Length == 3 || hex.Length == 4)
			{
				string wide = "";
				foreach (char c in hex)
				{
					wide += new string(c, 2);
				}
				hex = wide;
			}
			if (hex.Length == 6)
			{
				hex += "FF";
			}
			uint rgba;
			if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out rgba))
			{
				return false;
			}
			color = new Color((rgba >> 24) / 255f, ((rgba >> 16) & 0xFF) / 255f, ((rgba >> 8) & 0xFF) / 255f, (rgba & 0xFF) / 255f);
			return true;
		}

		/// <summary>"RRGGBBAA" in capital hex digits.</summary>
		public static string ToHtmlStringRGBA(Color color)
		{
			return Byte(color.r) + Byte(color.g) + Byte(color.b) + Byte(color.a);
		}

		private static string Byte(float f)
		{
			return ((int)System.Math.Round(System.Math.Clamp(f, 0f, 1f) * 255f)).ToString("X2");
		}
	}
}
