// Stand-in for the Unity engine: the transform tree. Each transform keeps its local position,
// rotation and scale; world values are worked out through the parents.
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		private Vector3 _localPosition;
		private Quaternion _localRotation = Quaternion.identity;
		private Vector3 _localScale = Vector3.one;

		protected Transform() { }

		/// <summary>Iterates over a copy of the children, so reparenting inside the loop is safe.</summary>
		IEnumerator IEnumerable.GetEnumerator() { return _children.ToArray().GetEnumerator(); }

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return _parent is null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent is null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent is null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		/// <summary>World scale, approximated per axis as the engine does.</summary>
		public Vector3 lossyScale { get { return _parent is null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent { get { return _parent; } set { SetParent(value); } }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = _localPosition + _localRotation * Vector3.Scale(_localScale, position);
			return _parent is null ? p : _parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = _parent is null ? position : _parent.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(_localRotation) * (p - _localPosition), _localScale);
		}

		public void Rotate(Vector3 eulerAngles) { _localRotation = _localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
		public void Rotate(Vector3 axis, float angle) { _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis); }
		/// <summary>Moves along the transform's own axes.</summary>
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if(d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		/// <summary>Child by name, or by a path of names such as "a/b".</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach(string part in name.Split('/'))
			{
				t = t._children.Find(c => c.gameObject.name == part);
				if(t is null) return null;
			}
			return t;
		}

		/// <summary>
		/// Internal in this stub, unlike Unity, where SetParent is public; both keep the world
		/// position, rotation and scale unless the second argument is false.
		/// </summary>
		internal void SetParent(Transform inParent, bool inKeepWorld = true)
		{
			if(ReferenceEquals(inParent, _parent)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if(_parent is not null) _parent._children.Remove(this);
			_parent = inParent;
			if(inParent is not null) inParent._children.Add(this);
			if(inKeepWorld)
			{
				position = pos;
				rotation = rot;
				_localScale = inParent is null ? scale : Divide(scale, inParent.lossyScale);
			}
			if(gameObject.activeInHierarchy) Engine.Wake(gameObject);
		}

		private static Vector3 Divide(Vector3 inA, Vector3 inB)
		{
			return new Vector3(inB.x == 0f ? 0f : inA.x / inB.x, inB.y == 0f ? 0f : inA.y / inB.y, inB.z == 0f ? 0f : inA.z / inB.z);
		}
	}
}
