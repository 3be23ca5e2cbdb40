// Stand-in for the game engine's script API (UnityEngine), not the engine: bodies that move by
// their velocity, box colliders and rays. No contacts, gravity or spin are simulated.
using System;

namespace UnityEngine
{
	public enum ForceMode { Impulse }

	public struct LayerMask
	{
		public int value;

		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public struct Bounds
	{
		public Vector3 center, extents;

		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
	}

	// An axis-aligned box of the host's size around the object's position.
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);

		public Bounds bounds => new Bounds { center = transform.position, extents = size * 0.5f };
	}

	public class CharacterController : Collider
	{
		public Vector3 velocity;
	}

	// A body of mass 1 that moves by its velocity each physics step.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float maxAngularVelocity = 7;

		public Vector3 position { get => transform.position; set => transform.position = value; }

		public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

		public Vector3 GetPointVelocity(Vector3 worldPoint) => velocity;

		public void AddRelativeTorque(float x, float y, float z) { }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public Collider collider;

		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.rigidbody;
	}

	public static class Physics
	{
		public static void IgnoreCollision(Collider collider1, Collider collider2) { }

		// The nearest box entered along the ray within maxDistance, of the objects whose layer is in
		// the mask; a ray that starts inside a box does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			float nearest = maxDistance;
			foreach (Collider c in Engine.Live<Collider>())
			{
				if ((layerMask & 1 << c.gameObject.layer) == 0 || !c.gameObject.active) continue;
				Bounds b = c.bounds;
				float enter = 0, exit = nearest;
				Vector3 normal = Vector3.zero;
				for (int i = 0; i < 3; i++)
				{
					if (d[i] == 0)
					{
						if (origin[i] < b.min[i] || origin[i] > b.max[i]) exit = -1;
						continue;
					}
					float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
					if (Math.Min(t1, t2) > enter)
					{
						enter = Math.Min(t1, t2);
						normal = Vector3.zero;
						normal[i] = -Math.Sign(d[i]);
					}
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter > exit || normal.sqrMagnitude == 0) continue;
				nearest = enter;
				hitInfo = new RaycastHit { point = origin + d * enter, normal = normal, collider = c };
			}
			return hitInfo.collider != null;
		}
	}
}
