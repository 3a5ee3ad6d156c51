// Stand-in for Unity's Rigidbody2D: keeps the velocity that forces give it (one 0.02 s physics step, mass 1); no simulation.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;

		public void AddForce(Vector2 force) { velocity = velocity + force * 0.02f; }
		public void AddTorque(float torque) { angularVelocity += torque * 0.02f; }
	}
}
