// Stand-in for Unity's TextMesh: keeps the text and its layout settings; draws nothing.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextMesh : Component
	{
		public string text;
		public float characterSize = 1f;
		public int fontSize;
		public TextAnchor anchor = TextAnchor.UpperLeft;
	}
}
