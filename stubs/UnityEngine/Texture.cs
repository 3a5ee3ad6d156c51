// Stand-in for Unity's Texture: the base of textures, with a size in pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
}
