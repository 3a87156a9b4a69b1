/*
 * Vector helpers that write their results through ref parameters rather than returning them; the
 * overloads accept either vectors or separate float components.
 */
#pragma warning disable 0162

using UnityEngine;

namespace Polybrush
{
	public static class z_Vector
	{
		/// <summary>
		/// Standard cross product a × b; for example, (1,0,0) × (0,1,0) gives (0,0,1).
		/// </summary>
		public static void Cross(Vector3 a, Vector3 b, ref float x, ref float y, ref float z)
		{
            x = a.y * b.z - a.z * b.y;
            y = a.z * b.x - a.x * b.z;
            z = a.x * b.y - a.y * b.x;
		}

        public static void Cross(Vector3 a, Vector3 b, ref Vector3 res)
		{
            res.x = ((a.y * b.z) - (a.z * b.y));
            res.y = ((a.z * b.x) - (a.x * b.z));
            res.z = ((a.x * b.y) - (a.y * b.x));
		}

		public static void Cross(float ax, float ay, float az, float bx, float by, float bz, ref float x, ref float y, ref float z)
		{
            x = ay * bz - az * by;
            y = az * bx - ax * bz;
            z = ax * by - ay * bx;
		}

		/// <summary>
		/// Computes b minus a, not a minus b: a=(1,1,1) and b=(3,2,1) give (2,1,0).
		/// </summary>
		public static void Subtract(Vector3 a, Vector3 b, ref Vector3 res)
		{
            res.x = b.x - a.x;
            res.y = b.y - a.y;
            res.z = b.z - a.z;
		}
	}
}
