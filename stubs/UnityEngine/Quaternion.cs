// Stand-in for Unity's Quaternion: rotations, exact for rotations about z.
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion Euler(float x, float y, float z)
		{
			if (x == 0f && y == 0f)
			{
				// Wrapping z into 0..360 can give the negated quaternion of Unity's for the same
				// rotation: z = -90 gives (0, 0, 0.707, -0.707), where Unity gives (0, 0, -0.707,
				// 0.707).
				float a = Mathf.Repeat(z, 360f);
				if (a == 0f) return new Quaternion(0f, 0f, 0f, 1f);
				if (a == 180f) return new Quaternion(0f, 0f, 1f, 0f);
				double h = a * Math.PI / 360.0;
				return new Quaternion(0f, 0f, (float)Math.Sin(h), (float)Math.Cos(h));
			}
			double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
			double cx = Math.Cos(hx), sx = Math.Sin(hx), cy = Math.Cos(hy), sy = Math.Sin(hy), cz = Math.Cos(hz), sz = Math.Sin(hz);
			// Unity applies z, then x, then y
			return new Quaternion((float)(sx * cy * cz + cx * sy * sz), (float)(cx * sy * cz - sx * cy * sz),
				(float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3((1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
				(xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
				(xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
		}
	}
}
