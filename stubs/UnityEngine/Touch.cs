// Stand-in for Unity's Touch: one finger's state in a frame, as the host gives it.
namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}
}
