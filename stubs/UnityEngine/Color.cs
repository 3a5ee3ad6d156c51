// Stand-in for Unity's Color: RGBA in 0..1.
namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
	}
}
