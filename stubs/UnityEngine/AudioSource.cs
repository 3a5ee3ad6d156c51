// Stand-in for Unity's AudioSource: keeps its volume and the last clip played; plays nothing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public AudioClip lastClipPlayed { get; private set; }

		public void PlayOneShot(AudioClip clip) { lastClipPlayed = clip; }
	}
}
