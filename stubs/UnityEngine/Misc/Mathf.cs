// Stand-in for Unity's Mathf (engine not available here): the float roundings the game uses (halves go to the
// even number, as System.Math.Round does).
namespace UnityEngine
{
	public struct Mathf
	{
		public static float Round(float f)
		{
			return (float)System.Math.Round(f);
		}

		public static int RoundToInt(float f)
		{
			return (int)System.Math.Round(f);
		}

		public static int FloorToInt(float f)
		{
			return (int)System.Math.Floor(f);
		}

		public static int CeilToInt(float f)
		{
			return (int)System.Math.Ceiling(f);
		}
	}
}
