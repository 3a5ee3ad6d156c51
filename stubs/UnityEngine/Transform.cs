// Stand-in for Unity's Transform: parent and children; local and world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Setting parent keeps the world pose as Unity does. lossyScale differs: here it is the
	/// per-axis product of the scales up the chain with rotation ignored, while Unity derives it
	/// from the world matrix, so a rotated child under a non-uniformly scaled parent gets other
	/// values.
	/// </summary>
	public class Transform : Component
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPos;
		internal Quaternion localRot = new Quaternion(0f, 0f, 0f, 1f);
		internal Vector3 localScl = new Vector3(1f, 1f, 1f);

		public bool hasChanged = true;

		// Setting the parent keeps the world position, rotation and scale, as in Unity
		public Transform parent
		{
			get { return parentTr; }
			set
			{
				if (ReferenceEquals(value, parentTr)) return;
				Vector3 pos = position, scl = lossyScale;
				Quaternion rot = rotation;
				bool wasActive = owner.activeInHierarchy;
				SetParentRaw(value);
				position = pos;
				rotation = rot;
				localScl = parentTr == null ? scl : Divide(scl, parentTr.lossyScale);
				if (owner.activeInHierarchy != wasActive) owner.ActiveChanged(!wasActive);
			}
		}

		internal void SetParentRaw(Transform p)
		{
			if (parentTr != null) parentTr.children.Remove(this);
			parentTr = p;
			if (p != null) p.children.Add(this);
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; hasChanged = true; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; hasChanged = true; } }
		public Vector3 lossyScale { get { return parentTr == null ? localScl : Scale(parentTr.lossyScale, localScl); } }

		public Vector3 position
		{
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); hasChanged = true; }
		}

		public Quaternion rotation
		{
			get { return parentTr == null ? localRot : Multiply(parentTr.rotation, localRot); }
			set { localRot = parentTr == null ? value : Multiply(Inverse(parentTr.rotation), value); hasChanged = true; }
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			for (Transform t = this; t != null; t = t.parentTr) p = t.localPos + Rotate(t.localRot, Scale(t.localScl, p));
			return p;
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTr != null) p = parentTr.InverseTransformPoint(p);
			return Divide(Rotate(Inverse(localRot), p - localPos), localScl);
		}

		static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		static Quaternion Multiply(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f, xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2, wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3((1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
				(xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z, (xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
		}
		static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}

		// A child by name or "a/b" path, inactive children included
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.owner.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		/// <summary>
		/// An index out of range throws List's ArgumentOutOfRangeException here, unlike Unity,
		/// which throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public int childCount { get { return children.Count; } }

		internal Transform Root()
		{
			Transform t = this;
			while (t.parentTr != null) t = t.parentTr;
			return t;
		}
	}
}
