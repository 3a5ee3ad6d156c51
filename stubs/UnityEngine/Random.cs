// Stand-in for Unity's Random: a seedable System.Random so that runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		private static int s_Seed = System.Environment.TickCount;
		private static System.Random s_Rng = new System.Random(s_Seed);

		public static int seed { get { return s_Seed; } set { InitState(value); } }
		/// <summary>
		/// A given seed gives different numbers here than in Unity, whose generator is not
		/// System.Random.
		/// </summary>
		public static void InitState(int seed) { s_Seed = seed; s_Rng = new System.Random(seed); }

		public static int Range(int min, int max) { return min < max ? s_Rng.Next(min, max) : min > max ? max + 1 + s_Rng.Next(min - max) : min; }
		public static float Range(float min, float max) { return min + (max - min) * (float)(s_Rng.Next(0x1000001) / (double)0x1000000); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				double r = System.Math.Sqrt(s_Rng.NextDouble()), a = s_Rng.NextDouble() * 2.0 * System.Math.PI;
				return new Vector2((float)(r * System.Math.Cos(a)), (float)(r * System.Math.Sin(a)));
			}
		}
	}
}
