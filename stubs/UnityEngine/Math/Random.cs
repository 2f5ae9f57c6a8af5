// Stand-in for UnityEngine.Random: seedable xorshift128 generator; the same seed gives the same sequence.
namespace UnityEngine
{
	public static class Random
	{
		private static uint s0, s1, s2, s3;

		static Random()
		{
			seed = 0;
		}

		public static int seed
		{
			set
			{
				s0 = (uint)value;
				s1 = s0 * 1812433253u + 1u;
				s2 = s1 * 1812433253u + 1u;
				s3 = s2 * 1812433253u + 1u;
			}
		}

		private static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// Uniform in [0, 1], both ends included.
		public static float value
		{
			get { return (Next() & 0x7FFFFFu) / 8388607f; }
		}

		// Float range: both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// Int range: max excluded (min when min == max; (max, min] when min > max).
		public static int Range(int min, int max)
		{
			long span = (long)max - min;
			if (span == 0)
			{
				return min;
			}
			return span > 0 ? (int)(min + Next() % span) : (int)(min - Next() % -span);
		}
	}
}
