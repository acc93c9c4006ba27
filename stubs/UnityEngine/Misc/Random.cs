// Stand-in for Unity's Random (engine not available here): a shared random source; the int range leaves out its
// maximum, the float range includes it.
namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random s_Random = new System.Random();

		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive)
			{
				return minInclusive;
			}
			return s_Random.Next(minInclusive, maxExclusive);
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);
		}
	}
}
