// Stand-in for Unity's GUIStyle: keeps its font size.
namespace UnityEngine
{
	[System.Serializable]
	public class GUIStyle
	{
		private static readonly GUIStyle s_None = new GUIStyle();

		public int fontSize;

		public static GUIStyle none { get { return s_None; } }
	}
}
