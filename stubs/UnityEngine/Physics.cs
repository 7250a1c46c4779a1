// Stand-in for Unity's physics: rigidbodies drift with their velocity (no gravity, no contacts) and
// raycasts test boxes and spheres; no physics engine is rebuilt.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic, freezeRotation;
		public float mass = 1f, drag;
		public bool useGravity = true;
		public Vector3 velocity;

		// Forces are taken as applied over one fixed step.
		public void AddForce (Vector3 force)
		{
			if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
		}
	}

	// A box in the object's own space.
	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool enabled = true;
		public bool isTrigger;

		// Slab test in local space; the local ray is mapped with InverseTransformPoint so that its
		// parameter stays the world distance (dir is normalized), scale included.
		internal virtual bool Raycast (Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 lo = transform.InverseTransformPoint(origin);
			Vector3 ld = transform.InverseTransformPoint(origin + dir) - lo;
			float[] o = { lo.x, lo.y, lo.z }, d = { ld.x, ld.y, ld.z };
			float[] c = { center.x, center.y, center.z }, h = { Mathf.Abs(size.x) / 2, Mathf.Abs(size.y) / 2, Mathf.Abs(size.z) / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(d[i]) < 1e-8f) {
					if (o[i] < c[i] - h[i] || o[i] > c[i] + h[i]) return false;
					continue;
				}
				float t1 = (c[i] - h[i] - o[i]) / d[i], t2 = (c[i] + h[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > near) { near = t1; axis = i; }
				if (t2 < far) far = t2;
			}
			// A ray starting inside the box does not hit it, as in Unity.
			if (near > far || near < 0 || near > maxDistance) return false;
			float sign = d[axis] > 0 ? -1f : 1f;
			Vector3 n = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
			hit.point = origin + dir * near;
			hit.normal = transform.TransformDirection(n).normalized;
			hit.distance = near;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		// The sphere's world centre and radius (scaled by the largest scale component), then the quadratic.
		internal override bool Raycast (Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 c = transform.TransformPoint(center);
			Vector3 oc = origin - c;
			float b = Vector3.Dot(oc, dir), cc = Vector3.Dot(oc, oc) - r * r;
			float disc = b * b - cc;
			if (cc <= 0 || disc < 0) return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0 || t > maxDistance) return false;
			hit.point = origin + dir * t;
			hit.normal = (hit.point - c).normalized;
			hit.distance = t;
			return true;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Transform transform;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform;
	}

	public static class Physics
	{
		// Nearest hit among enabled colliders on active objects; triggers are hit too, as by default in Unity.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Collider col in Object.FindObjectsOfType<Collider>()) {
				RaycastHit h;
				if (!col.enabled || !col.Raycast(origin, dir, maxDistance, out h)) continue;
				if (found && h.distance >= hitInfo.distance) continue;
				h.collider = col;
				h.transform = col.transform;
				hitInfo = h;
				found = true;
			}
			return found;
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance);
		}

		// Called by the frame loop once per fixed step: drag, then the move; gravity is not applied (no ground).
		internal static void Simulate (float dt)
		{
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) {
				if (rb.isKinematic) continue;
				rb.velocity *= Mathf.Clamp01(1f - rb.drag * dt);
				rb.transform.position += rb.velocity * dt;
			}
		}
	}
}
