// Stand-in for Unity's Random: Range over one shared System.Random, written from how the game calls it.
namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random _random = new System.Random();

		// min inclusive, max exclusive; min when the range is empty.
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return _random.Next(min, max);
		}

		// Between min and max, both inclusive.
		public static float Range(float min, float max)
		{
			return min + (float)_random.NextDouble() * (max - min);
		}
	}
}
