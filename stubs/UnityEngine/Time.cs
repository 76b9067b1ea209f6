// Stands in for Unity's Time, Random and Screen (engine stand-in; no Unity here)
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; } = 1f / 30;
		public static float time { get; internal set; }
		internal static int frameCount;
	}

	/// <summary>Its own System.Random, seeded by Host.Seed (0 after Host.Reset).</summary>
	public static class Random
	{
		internal static System.Random rng = new System.Random(0);
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
		public static float value => (float)rng.NextDouble();
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}
}
