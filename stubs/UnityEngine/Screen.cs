// Stand-in for Unity's Screen: a size the host sets (portrait phone by default).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static int sleepTimeout { get; set; }
	}
}
