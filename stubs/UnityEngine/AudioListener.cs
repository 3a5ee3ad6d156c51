// Stand-in for Unity's AudioListener: the global volume (0 = muted).
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
