// Stand-in for UnityEngine's physics.
namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) { }
		public void AddForceAtPosition(Vector3 f, Vector3 p, ForceMode mode = ForceMode.Force) { }
		public Vector3 GetPointVelocity(Vector3 p) { return velocity; }
	}

	public class Collider : Component { public bool isTrigger; }
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody;
	}

	public class Collision { public Vector3 relativeVelocity; public Collider collider; }

	public static class Physics
	{
		internal static void Step(float dt) { }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask = -1) { hit = new RaycastHit(); return false; }
	}
}
