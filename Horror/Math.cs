using UnityEngine;

namespace Horror
{
	/// <summary>
	/// Geometry helpers on Vector3, plus the small serializable value types used in the inspector.
	/// </summary>
	public static class EMath
	{
		public static Vector3 GetClosestPointBetween(Vector3 point, Line3D line)
		{
			return GetClosestPointBetween(point, line.start, line.end);
		}

		/// <summary>
		/// Возвращает ближайшую точку на прямой линии находящейся между заданными точками
		/// </summary>
		public static Vector3 GetClosestPointBetween(Vector3 point, Vector3 start, Vector3 end)
		{
			// The clamp is per axis to the box spanned by the endpoints, not along the segment
			// itself.
			return ClampPointBetween(GetClosestPointBetweenUnclamped(point, start, end), start, end);
		}

		public static Vector3 GetClosestPointBetweenUnclamped(Vector3 point, Line3D line)
		{
			return GetClosestPointBetweenUnclamped(point, line.start, line.end);
		}

		/// <summary>
		/// Возвращает ближайшую точку на прямой линии
		/// </summary>
		public static Vector3 GetClosestPointBetweenUnclamped(Vector3 point, Vector3 start, Vector3 end)
		{
			// Находим вектор между start и point
			Vector3 v = point - start;

			// calculate the direction between our two world positions
			Vector3 dirN = (end - start);

			// calculate the squared length of the line
			float sqrMagnitude = dirN.x * dirN.x + dirN.y * dirN.y + dirN.z * dirN.z;

			// calculate the dot product, this will be the length along our "infinite line" that we need to travel
			float dotP = v.x * dirN.x + v.y * dirN.y + v.z * dirN.z;

			// the percentage along the line
			float step = dotP / sqrMagnitude;

			// return the closest point
			return start + dirN * step;
		}

		public static Vector3 ClampPointBetween(Vector3 point, Line3D line)
		{
			return ClampPointBetween(point, line.start, line.end);
		}

		/// <summary>
		/// Принимает любую координату, возвращает ближайщую координату в пределах конечных точек
		/// </summary>
		public static Vector3 ClampPointBetween(Vector3 point, Vector3 start, Vector3 end)
		{
			Vector3 min = Vector3.Min(start, end);
			Vector3 max = Vector3.Max(start, end);

			// Worked example: start (0,0,0), end (2,1,0), point (3,-1,5) gives (2,0,0).
			return Vector3.Min(Vector3.Max(min, point), max);
		}

		/// <summary>
		/// A negative angle is first shifted into 0..360. Above 180 it is held at or above
		/// 360+from; otherwise it is held at or below to.
		/// </summary>
		public static float ClampAngle(float angle, float from, float to)
		{
			// Worked example: -10 becomes 350. With from = -30 it stays 350 (Max(350, 330)). An
			// input of 200 would become 330.
			if (angle < 0f)
			{
				angle = 360 + angle;
			}
			if (angle > 180f)
			{
				return Mathf.Max(angle, 360 + from);
			}
			return Mathf.Min(angle, to);
		}

		/// <summary>
		/// Возвращает угол между направлениями в плоскости, заданной нормалью
		/// </summary>
		public static float AngleInPlane(Transform from, Vector3 to, Vector3 planeNormal)
		{
			Vector3 direction = to - from.position;
			Vector3 directionInPlane = Project(direction, planeNormal);
			Vector3 forwardInPlane = Project(from.forward, planeNormal);

			// Unsigned result in 0..180 degrees, so it does not tell left from right.
			return Vector3.Angle(directionInPlane, forwardInPlane);
		}

		/// <summary>
		/// Проекция вектора v на плоскость, определенную нормалью
		/// </summary>
		/// <param name="v">Вектор для проекции</param>
		/// <param name="onto">Нормаль плоскости</param>
		public static Vector3 Project(Vector3 v, Vector3 onto)
		{
			// Removes the part of v along the normal. The normal must be non-zero, or the division
			// gives NaN.
			return v - (Vector3.Dot(v, onto) / Vector3.Dot(onto, onto)) * onto;
		}
	}

	[System.Serializable]
	public struct Limit
	{
		[SerializeField]
		public float min;
		[SerializeField]
		public float max;

		public float Evaluate(float time)
		{
			// Mathf.Lerp clamps time to 0..1, so the result stays between min and max.
			return Mathf.Lerp(min, max, time);
		}
	}

	[System.Serializable]
	public struct Line3D
	{
		[SerializeField]
		public Vector3 start;
		[SerializeField]
		public Vector3 end;

		public Line3D(Vector3 start, Vector3 end)
		{
			this.start = start;
			this.end = end;
		}
	}

	[System.Serializable]
	public struct Range
	{
		[SerializeField]
		public float min;
		[SerializeField]
		public float max;

		public float Random
		{
			get
			{
				// The float overload of Random.Range can return either bound.
				return UnityEngine.Random.Range(min, max);
			}
		}

		public float Evaluate(float value)
		{
			return Mathf.Lerp(min, max, value);
		}
	}
}
