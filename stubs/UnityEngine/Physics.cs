// Stands in for Unity's physics: rigid bodies moved in the fixed step, box colliders, ray casts and
// contact messages. Plain code: boxes only; contacts push bodies apart and stop their approach, with
// no friction, bounce or spin from the contact.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		internal Vector3 force, torque; // summed since the last step, in newtons and newton-metres
		Vector3? com;

		// The centre of mass in local space, that the body turns about: its BoxCollider's centre unless set.
		public Vector3 centerOfMass
		{
			get { BoxCollider bc = GetComponent<BoxCollider>(); return com ?? (bc != null ? bc.center : Vector3.zero); }
			set { com = value; }
		}
		Vector3 Center { get { return transform.TransformPoint(centerOfMass); } }

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) { Add(f, Vector3.zero, mode); }
		public void AddForceAtPosition(Vector3 f, Vector3 p, ForceMode mode = ForceMode.Force) { Add(f, Vector3.Cross(p - Center, f), mode); }
		public Vector3 GetPointVelocity(Vector3 p) { return velocity + Vector3.Cross(angularVelocity, p - Center); }

		// Acceleration and VelocityChange ignore the mass: they act as f times the mass (force or impulse).
		void Add(Vector3 f, Vector3 t, ForceMode mode)
		{
			float m = mode == ForceMode.Acceleration || mode == ForceMode.VelocityChange ? mass : 1;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) { force += f * m; torque += t * m; }
			else { velocity += f * (m / mass); angularVelocity += Spin(t * m); }
		}

		// Turns a torque (or angular impulse) into angular acceleration (or velocity change) through the
		// inertia of a solid box: this object's BoxCollider, or a unit box, times the scale.
		internal Vector3 Spin(Vector3 t)
		{
			BoxCollider bc = GetComponent<BoxCollider>();
			Box b = Box.Of(transform, bc != null ? bc.center : Vector3.zero, bc != null ? bc.size : Vector3.one);
			float x = 4 * b.e[0] * b.e[0], y = 4 * b.e[1] * b.e[1], z = 4 * b.e[2] * b.e[2], k = mass / 12;
			Quaternion r = transform.rotation;
			Vector3 l = Quaternion.Inverse(r) * t;
			l = new Vector3(l.x / Mathf.Max(k * (y + z), 1e-6f), l.y / Mathf.Max(k * (x + z), 1e-6f), l.z / Mathf.Max(k * (x + y), 1e-6f));
			return r * l;
		}

		internal void Integrate(float dt)
		{
			velocity += (Physics.gravity + force / mass) * dt;
			angularVelocity += Spin(torque) * dt;
			angularVelocity *= Mathf.Clamp01(1 - 0.05f * dt); // Unity's default angular drag
			if (angularVelocity.magnitude > 7) angularVelocity = angularVelocity.normalized * 7; // and maxAngularVelocity
			force = torque = Vector3.zero;
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w < 1e-4f) return;
			Quaternion q = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			float n = Mathf.Sqrt(Quaternion.Dot(q, q)); // keep it unit length
			Vector3 c = Center;
			transform.rotation = new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
			transform.position += c - Center;
		}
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

	// A box in world space: centre c, unit axes u and half-extents e.
	struct Box
	{
		public Vector3 c;
		public Vector3[] u;
		public float[] e;

		public static Box Of(BoxCollider bc) { return Of(bc.transform, bc.center, bc.size); }
		public static Box Of(Transform t, Vector3 center, Vector3 size)
		{
			Box b = new Box { c = t.TransformPoint(center), u = new Vector3[3], e = new float[3] };
			for (int i = 0; i < 3; i++)
			{
				Vector3 d = t.TransformPoint(center + Part(size / 2, i)) - b.c;
				b.e[i] = d.magnitude;
				b.u[i] = b.e[i] > 1e-6f ? d / b.e[i] : t.rotation * Part(Vector3.one, i);
			}
			return b;
		}

		static Vector3 Part(Vector3 v, int i) { return i == 0 ? new Vector3(v.x, 0, 0) : i == 1 ? new Vector3(0, v.y, 0) : new Vector3(0, 0, v.z); }

		public float Radius(Vector3 n) { return e[0] * Mathf.Abs(Vector3.Dot(u[0], n)) + e[1] * Mathf.Abs(Vector3.Dot(u[1], n)) + e[2] * Mathf.Abs(Vector3.Dot(u[2], n)); }
		public float Reach { get { return Mathf.Sqrt(e[0] * e[0] + e[1] * e[1] + e[2] * e[2]); } }

		public bool Contains(Vector3 p)
		{
			for (int i = 0; i < 3; i++) if (Mathf.Abs(Vector3.Dot(p - c, u[i])) > e[i]) return false;
			return true;
		}
	}

	public static class Physics
	{
		internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static Rigidbody BodyOf(Collider c)
		{
			Rigidbody rb = c.GetComponent<Rigidbody>();
			return rb != null ? rb : c.transform.root.gameObject.GetComponent<Rigidbody>();
		}

		static List<BoxCollider> Colliders()
		{
			List<BoxCollider> list = new List<BoxCollider>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is BoxCollider bc && !bc.destroyed) list.Add(bc);
			return list;
		}

		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (c is Rigidbody rb && !rb.destroyed) rb.Integrate(dt);
			Contacts();
		}

		// Finds the overlapping pairs, pushes solid ones apart, then sends the messages for new ones.
		static void Contacts()
		{
			List<BoxCollider> cs = Colliders();
			List<Box> boxes = cs.ConvertAll(Box.Of);
			List<Rigidbody> bodies = cs.ConvertAll(c => BodyOf(c));
			var now = new HashSet<(Collider, Collider)>();
			var messages = new List<(GameObject, string, object)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					BoxCollider a = cs[i], b = cs[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == null && rb == null || a.transform.root == b.transform.root) continue;
					if ((boxes[i].c - boxes[j].c).magnitude > boxes[i].Reach + boxes[j].Reach) continue;
					Vector3 n; float depth;
					if (!Overlap(boxes[i], boxes[j], out n, out depth)) continue;
					now.Add((a, b));
					bool fresh = !touching.Contains((a, b)) && !touching.Contains((b, a));
					if (a.isTrigger || b.isTrigger)
					{
						if (fresh) { Tell(messages, a, ra, "OnTriggerEnter", b); Tell(messages, b, rb, "OnTriggerEnter", a); }
						continue;
					}
					if (fresh)
					{
						Vector3 va = ra ? ra.velocity : Vector3.zero, vb = rb ? rb.velocity : Vector3.zero;
						Tell(messages, a, ra, "OnCollisionEnter", new Collision { relativeVelocity = vb - va, collider = b });
						Tell(messages, b, rb, "OnCollisionEnter", new Collision { relativeVelocity = va - vb, collider = a });
					}
					Push(ra, rb, n, depth);
					for (int k = 0; k < cs.Count; k++) // the moved bodies' boxes are now elsewhere
						if (bodies[k] != null && (bodies[k] == ra || bodies[k] == rb)) boxes[k] = Box.Of(cs[k]);
				}
			touching = now;
			foreach ((GameObject go, string method, object arg) in messages) Engine.Send(go, method, arg);
		}

		// To the collider's object, and to its body's object if that is another one.
		static void Tell(List<(GameObject, string, object)> messages, Collider c, Rigidbody rb, string method, object arg)
		{
			messages.Add((c.gameObject, method, arg));
			if (rb != null && rb.gameObject != c.gameObject) messages.Add((rb.gameObject, method, arg));
		}

		// Separating-axis test of two boxes; on overlap, the axis of least penetration (from a to b).
		static bool Overlap(Box a, Box b, out Vector3 normal, out float depth)
		{
			normal = Vector3.zero; depth = 0;
			float best = float.MaxValue;
			Vector3 d = b.c - a.c;
			for (int k = 0; k < 15; k++)
			{
				Vector3 axis = k < 3 ? a.u[k] : k < 6 ? b.u[k - 3] : Vector3.Cross(a.u[(k - 6) / 3], b.u[(k - 6) % 3]);
				if (axis.sqrMagnitude < 1e-6f) continue; // parallel edges: covered by the face axes
				axis = axis.normalized;
				float along = Vector3.Dot(d, axis), o = a.Radius(axis) + b.Radius(axis) - Mathf.Abs(along);
				if (o <= 0) return false;
				float score = k < 6 ? o : o * 1.1f + 1e-3f; // prefer faces to edges
				if (score < best) { best = score; depth = o; normal = along < 0 ? -axis : axis; }
			}
			return true;
		}

		// Moves the bodies apart by the depth (by inverse mass; a static side does not move) and removes
		// their approaching velocity along the normal n, which points from a to b.
		static void Push(Rigidbody ra, Rigidbody rb, Vector3 n, float depth)
		{
			float wa = ra ? 1 / ra.mass : 0, wb = rb ? 1 / rb.mass : 0, w = wa + wb;
			if (ra) ra.transform.position -= n * (depth * wa / w);
			if (rb) rb.transform.position += n * (depth * wb / w);
			float vn = Vector3.Dot((rb ? rb.velocity : Vector3.zero) - (ra ? ra.velocity : Vector3.zero), n);
			if (vn >= 0) return;
			if (ra) ra.velocity += n * (vn * wa / w);
			if (rb) rb.velocity -= n * (vn * wb / w);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask = -1)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			bool found = false;
			foreach (BoxCollider bc in Colliders())
			{
				if (bc.isTrigger || (layerMask & (1 << bc.gameObject.layer)) == 0) continue;
				Box b = Box.Of(bc);
				if (b.Contains(origin)) continue; // a ray never hits the box it starts in
				float tIn = 0, tOut = found ? hit.distance : distance;
				int face = -1;
				for (int i = 0; i < 3 && tIn <= tOut; i++)
				{
					float o = Vector3.Dot(origin - b.c, b.u[i]), v = Vector3.Dot(dir, b.u[i]);
					if (Mathf.Abs(v) < 1e-8f) { if (Mathf.Abs(o) > b.e[i]) tOut = -1; continue; }
					float t1 = (-b.e[i] - o) / v, t2 = (b.e[i] - o) / v;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tIn) { tIn = t1; face = i; }
					tOut = Mathf.Min(tOut, t2);
				}
				if (face < 0 || tIn > tOut) continue;
				found = true;
				Vector3 nrm = Vector3.Dot(dir, b.u[face]) > 0 ? -b.u[face] : b.u[face];
				hit = new RaycastHit { point = origin + dir * tIn, normal = nrm, distance = tIn, collider = bc, rigidbody = BodyOf(bc) };
			}
			return found;
		}
	}
}
