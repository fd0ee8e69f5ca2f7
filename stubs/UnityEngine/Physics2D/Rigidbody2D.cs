// Stands in for UnityEngine.Rigidbody2D: a body moved by Physics2D.Step with its velocity and gravity.
namespace UnityEngine
{
	public enum ForceMode2D { Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;

		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force / mass; }
	}
}
