// Stand-in for Unity's Gizmos: editor-only drawing, nothing is drawn here.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color = new Color(1f, 1f, 1f, 1f);

		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
