// A plain stand-in of the Unity engine, for running the game's scripts on .NET.
// This file holds what sees and is seen: Physics.Raycast against box colliders, RaycastHit,
// Collider and BoxCollider, Camera (a perspective projection onto the 1280x720 screen),
// Renderer, Material and Texture (kept as references, nothing is drawn).
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }

		public Vector3 point { get; internal set; }

		public float distance { get; internal set; }

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		// The nearest of the enabled BoxColliders on active objects whose layer is in the mask;
		// a ray starting inside a box hits it at distance 0.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit ();
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (GameObject go in Engine.objects) {
				if (!go.IsLive || ((1 << go.layer) & layerMask) == 0) {
					continue;
				}
				foreach (Component c in go.components) {
					BoxCollider box = c as BoxCollider;
					float d;
					if (box != null && box.enabled && HitBox (box, origin, dir, maxDistance, out d) && (!found || d < hitInfo.distance)) {
						found = true;
						hitInfo = new RaycastHit { collider = box, point = origin + dir * d, distance = d };
					}
				}
			}
			return found;
		}

		// Slab test in the box's space (turned by the object's rotation, scaled by its lossyScale).
		static bool HitBox (BoxCollider box, Vector3 origin, Vector3 dir, float maxDistance, out float distance)
		{
			distance = 0f;
			Transform t = box.transform;
			Quaternion inverse = Quaternion.Inverse (t.rotation);
			Vector3 scale = t.lossyScale;
			Vector3 o = inverse * (origin - t.position);
			Vector3 d = inverse * dir;
			Vector3 center = Vector3.Scale (box.center, scale);
			Vector3 size = Vector3.Scale (box.size, scale);
			double near = double.NegativeInfinity, far = double.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				double half = Math.Abs (size [i]) / 2.0;
				double lo = center [i] - half, hi = center [i] + half;
				if (Math.Abs (d [i]) < 1e-9) {
					if (o [i] < lo || o [i] > hi) {
						return false;
					}
					continue;
				}
				double t1 = (lo - o [i]) / d [i], t2 = (hi - o [i]) / d [i];
				if (t1 > t2) {
					double swap = t1;
					t1 = t2;
					t2 = swap;
				}
				near = Math.Max (near, t1);
				far = Math.Min (far, t2);
				if (near > far) {
					return false;
				}
			}
			if (far < 0) {
				return false;
			}
			distance = near > 0 ? (float)near : 0f;
			return distance <= maxDistance;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// Pixels from the bottom left of the screen; z is the depth in front of the camera.
		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 p = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			float focal = 1f / (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2f);
			float aspect = (float)Screen.width / Screen.height;
			float x = (p.x * focal / aspect / p.z * 0.5f + 0.5f) * Screen.width;
			float y = (p.y * focal / p.z * 0.5f + 0.5f) * Screen.height;
			return new Vector3 (x, y, p.z);
		}
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		Material own;

		public bool enabled { get; set; } = true;

		// One Material per renderer, made on first use.
		public Material material {
			get {
				if (own == null) {
					own = new Material ();
				}
				return own;
			}
			set { own = value; }
		}

		internal override Component CloneFor (GameObject go)
		{
			Renderer r = (Renderer)base.CloneFor (go);
			if (own != null) {
				r.own = new Material { name = own.name, mainTexture = own.mainTexture, color = own.color };
			}
			return r;
		}
	}
}
