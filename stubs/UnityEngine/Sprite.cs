// Stand-in for Unity's Sprite: a blank placeholder with a size in world units, pivot at its centre unless given (0..1 of its size).
namespace UnityEngine
{
	public class Sprite : Object
	{
		private Bounds m_Bounds;

		public Sprite(float width, float height) : this(width, height, 0.5f, 0.5f) { }

		public Sprite(float width, float height, float pivotX, float pivotY)
		{
			m_Bounds = new Bounds(new Vector3((0.5f - pivotX) * width, (0.5f - pivotY) * height, 0f), new Vector3(width, height, 0f));
		}

		public Bounds bounds { get { return m_Bounds; } }
	}
}
