// Stand-in for Unity's immediate-mode GUI: keeps colour, skin and scroll positions; draws nothing, no button is pressed.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = new Color(1f, 1f, 1f, 1f);
		public static GUISkin skin;

		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
