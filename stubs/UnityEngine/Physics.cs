// Stands in for the Unity engine: cameras, rays and box colliders. Nothing collides or falls;
// a ray meets the boxes of active colliders on the layers asked for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get { GameObject g = GameObject.FindWithTag("MainCamera"); return g ? g.GetComponent<Camera>() : null; }
		}

		// A perspective ray from the camera through a point of the screen, in pixels.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float t = (float)Math.Tan(fieldOfView * Math.PI / 360);
			Vector3 d = new Vector3((2 * position.x / Screen.width - 1) * t * Screen.width / Screen.height, (2 * position.y / Screen.height - 1) * t, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.GetComponent<Rigidbody>(); } }
	}

	// A box of the given size around its object's position.
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public Vector3 force;
		public void AddForceAtPosition(Vector3 force, Vector3 position) { this.force = this.force + force; }
	}

	public class CharacterController : Component
	{
		public void Move(Vector3 motion) { transform.position = transform.position + motion; }
	}

	public static class Physics
	{
		internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int layer1, int layer2) { ignored.Add((layer1, layer2)); }

		// Hits come in scene order, not by distance.
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject g in Engine.Scene)
			{
				Collider c = g.GetComponent<Collider>();
				if (c == null || !g.activeInHierarchy || (layerMask & 1 << g.layer) == 0) continue;
				Vector3 low = g.transform.position - c.size / 2, high = g.transform.position + c.size / 2;
				float near = 0, far = distance;
				for (int i = 0; i < 3; i++)
				{
					float o = ray.origin[i], d = ray.direction[i];
					if (Math.Abs(d) < 1e-8f) { if (o < low[i] || o > high[i]) far = -1; continue; }
					float t1 = (low[i] - o) / d, t2 = (high[i] - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far) hits.Add(new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near });
			}
			return hits.ToArray();
		}
	}
}
