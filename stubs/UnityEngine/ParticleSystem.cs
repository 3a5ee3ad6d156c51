// Stand-in for Unity's ParticleSystem: keeps the play state over its duration in game time; emits nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		private bool? m_Playing;
		[System.NonSerialized] private float m_StartTime = Time.time;

		public bool isPlaying { get { return (m_Playing ?? playOnAwake) && (loop || Time.time - m_StartTime < duration); } }

		public void Play() { if (!isPlaying) m_StartTime = Time.time; m_Playing = true; }
		public void Stop() { m_Playing = false; }
		public void Clear() { }
		// fast-forwards by t and leaves the system paused
		public void Simulate(float t, bool withChildren, bool restart) { m_Playing = false; }
	}
}
