// Stand-in for Unity's AudioSource: keeps its volume; plays nothing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		public void PlayOneShot(AudioClip clip) { }
	}
}
