// Stand-in for Unity's Sprite: a blank placeholder with a size in world units, pivot at its centre.
namespace UnityEngine
{
	public class Sprite : Object
	{
		private Bounds m_Bounds;

		public Sprite(float width, float height) { m_Bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0f)); }

		public Bounds bounds { get { return m_Bounds; } }
	}
}
