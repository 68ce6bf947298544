// Stand-in for UnityEngine's Random (no Unity here): a seedable generator; Range(int,int) excludes max, Range(float,float) includes it.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed = Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);

		/// 0..1, both ends included.
		public static float value { get { return (float)(s_Rng.Next(0x1000001) / (double)0x1000000); } }

		public static int Range(int min, int max)
		{
			if (min < max) return min + s_Rng.Next(max - min);
			if (min > max) return min - s_Rng.Next(min - max);
			return min;
		}

		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
