// Stand-in for the Unity engine: layers, colliders and ray casts against box colliders. Bodies
// keep their values but are not simulated, and no collision messages are sent.
using System;
namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"UIMask", "groundPlane", "groundDecals", "shrap", "nonRenderShrap", "solidColliders" };
		/// <summary>Layer number of a name, or -1.</summary>
		public static int NameToLayer(string layerName) { return layerName == "" ? -1 : Array.IndexOf(_names, layerName); }
	}

	public class Collider : Component
	{
		internal bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		/// <summary>World-space box around the collider.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		private Vector3 _center, _size = Vector3.one;
		public Vector3 center { get { return _center; } set { _center = value; } }
		public Vector3 size { get { return _size; } set { _size = value; } }
		public override Bounds bounds { get { return new Bounds(_center, _size).Through(transform); } }

		/// <summary>
		/// Distance along the ray to where it enters this box (oriented by the transform), or -1.
		/// A box of zero thickness is still hit by a ray through it.
		/// </summary>
		internal float Hit(Ray inRay, out Vector3 outNormal)
		{
			Transform t = transform;
			Vector3 c = t.TransformPoint(_center), scale = t.lossyScale;
			Quaternion rot = t.rotation;
			Vector3[] axes = { rot * Vector3.right, rot * Vector3.up, rot * Vector3.forward };
			float[] half = { Math.Abs(_size.x * scale.x) * 0.5f, Math.Abs(_size.y * scale.y) * 0.5f, Math.Abs(_size.z * scale.z) * 0.5f };
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			outNormal = Vector3.zero;
			for(int i = 0; i < 3; i++)
			{
				float e = Vector3.Dot(axes[i], c - inRay.origin), f = Vector3.Dot(axes[i], inRay.direction);
				if(Math.Abs(f) < 1E-07f)
				{
					if(Math.Abs(e) > half[i] + 1E-05f) return -1f;
					continue;
				}
				float t1 = (e - half[i]) / f, t2 = (e + half[i]) / f;
				if(t1 > t2) (t1, t2) = (t2, t1);
				if(t1 > tMin)
				{
					tMin = t1;
					outNormal = f > 0f ? -axes[i] : axes[i];
				}
				tMax = Math.Min(tMax, t2);
				if(tMin > tMax + 1E-05f) return -1f;
			}
			return tMin >= 0f ? tMin : -1f;
		}
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		/// <summary>Changes the velocity as a force over one physics step of 0.02 s on a mass of 1.</summary>
		public void AddForce(Vector3 force) { velocity = velocity + force * 0.02f; }
		public void AddTorque(Vector3 torque, ForceMode mode) { }
	}

	public struct ContactPoint { public Collider otherCollider { get; internal set; } }
	public class Collision { public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0]; }

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>
		/// Nearest enabled box collider on an active object in the layer mask that the ray enters
		/// within the distance.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach(BoxCollider box in Engine._boxes)
			{
				if(box._destroyed || !box._enabled || (layerMask & (1 << box._gameObject.layer)) == 0 || !box._gameObject.activeInHierarchy) continue;
				float d = box.Hit(ray, out Vector3 normal);
				if(d < 0f || d > distance || d >= best) continue;
				best = d;
				hitInfo = new RaycastHit { collider = box, point = ray.GetPoint(d), normal = normal, distance = d };
			}
			return hitInfo.collider is not null;
		}
	}

	public enum ForceMode { Impulse = 1 }
}
