/*
 * Static 2D geometry helpers: points on a circle, facing rotations, a centroid, the nearest point,
 * and a clockwise angle that the three ReorderPointsAccordingToAngle overloads use to sort points
 * around an origin.
 */
using UnityEngine;
using System.Collections.Generic;


public static class Maths
{
	public const float HALFPI = Mathf.PI / 2;
	public const float TWOPI = Mathf.PI * 2;


	/// <summary>
	/// The angle is in radians and z is 0; for example, origin (1,1), radius 2 and angle HALFPI
	/// give about (1,3,0).
	/// </summary>
	public static Vector3 GetCoordinateOnCircle(Vector2 origin, float radius, float angle)
	{
		return new Vector3(origin.x + radius * Mathf.Cos(angle), origin.y + radius * Mathf.Sin(angle));
	}


	/// <summary>
	/// Atan2 gives the heading in radians, which is converted to degrees as a rotation about z;
	/// velocity (0,1) gives 90 degrees and (-1,0) gives 180.
	/// </summary>
	public static Quaternion GetOrientationInDirectionOfMovement(Vector2 velocity)
	{
		return Quaternion.Euler (new Vector3(0f,0f, Mathf.Atan2 (velocity.y, velocity.x) * Mathf.Rad2Deg));
	}


	public static Vector2 GetClockwisePerpendicular(Vector2 v)
	{
		return new Vector2 (v.y, v.x * -1f);
	}


	/// <summary>
	/// Gets the centroid of an array of vectors.
	/// </summary>
	/// <returns>The centroid.</returns>
	/// <param name="vectors">Vectors.</param>
	public static Vector2 GetCentroid(Vector2[] vectors)
	{
		Vector2 total = Vector2.zero;
		foreach (Vector2 v in vectors)
		{
			total += v;
		}
		return total / vectors.Length;
	}


	/// <summary>
	/// Gets the closest position (of many).
	/// </summary>
	/// <returns>The closest position.</returns>
	/// <param name="originPos">Origin position.</param>
	/// <param name="positions">Positions.</param>
	public static Vector2 GetClosestPosition(Vector2 originPos, Vector2[] positions)
	{
		float closestSoFarSqrDist = float.MaxValue;
		Vector2 closestSoFarPosition = new Vector2(float.MaxValue, float.MaxValue);
		foreach (Vector2 candidatePosition in positions)
		{
			// Squared distances keep the same order as distances without needing a square root.
			// Ties keep the earlier position, and an empty array returns (MaxValue, MaxValue).
			float candidateSqrDistance = (candidatePosition - originPos).sqrMagnitude;
			if (candidateSqrDistance < closestSoFarSqrDist)
			{
				closestSoFarSqrDist = candidateSqrDistance;
				closestSoFarPosition = candidatePosition;
			}
		}
		return closestSoFarPosition;
	}


	/// <summary>
	/// Angle between two direction vectors, in degrees (0-360).
	/// </summary>
	public static float Angle(Vector2 from, Vector2 to)
	{
		// The cross product's z is positive when to lies counterclockwise of from, and that case
		// becomes 360 minus the unsigned angle. The result is therefore the clockwise turn from
		// from to to: with from (1,0), to (0,1) gives 270 and to (0,-1) gives 90.
		return Vector3.Cross(from, to).z > 0 ? 360 - Vector2.Angle(from, to) : Vector2.Angle(from, to);
	}


	public static List<Vector3> ReorderPointsAccordingToAngle(List<Vector3> originalList, Vector3 origin, Vector3 startAngle)
	{
		List<KeyValuePair<int, float>> anglelist = new List<KeyValuePair<int, float>>();

		for(var i = 0; i < originalList.Count; i++)
		{
			// Each point is paired with its original index and its clockwise angle from
			// startAngle, measured from origin. Sorting these pairs in ascending order and reading
			// the points back by index orders them clockwise from startAngle. List.Sort is not
			// stable, so points at equal angles may come out in any order.
			anglelist.Add(new KeyValuePair<int, float>(i, Angle(startAngle, originalList[i] - origin)));
		}

		anglelist.Sort((x, y) => x.Value.CompareTo(y.Value));

		List<Vector3> newList = new List<Vector3>();
		for (int i = 0; i < originalList.Count; i++)
		{
			newList.Add (originalList[anglelist[i].Key]);
		}

		return newList;
	}


	public static List<Vector2> ReorderPointsAccordingToAngle(List<Vector2> originalList, Vector2 origin, Vector2 startAngle)
	{
		List<KeyValuePair<int, float>> anglelist = new List<KeyValuePair<int, float>>();

		for(var i = 0; i < originalList.Count; i++)
		{
			anglelist.Add(new KeyValuePair<int, float>(i, Angle(startAngle, originalList[i] - origin)));
		}

		anglelist.Sort((x, y) => x.Value.CompareTo(y.Value));

		List<Vector2> newList = new List<Vector2>();
		for (int i = 0; i < originalList.Count; i++)
		{
			newList.Add (originalList[anglelist[i].Key]);
		}

		return newList;
	}


	public static List<GameObject> ReorderPointsAccordingToAngle(List<GameObject> originalList, Vector3 origin, Vector3 startAngle)
	{
		List<KeyValuePair<int, float>> anglelist = new List<KeyValuePair<int, float>>();
		
		for(var i = 0; i < originalList.Count; i++)
		{
			anglelist.Add(new KeyValuePair<int, float>(i, Angle(startAngle, originalList[i].transform.position - origin)));
		}
		
		anglelist.Sort((x, y) => x.Value.CompareTo(y.Value));
		
		List<GameObject> newList = new List<GameObject>();
		for (int i = 0; i < originalList.Count; i++)
		{
			newList.Add (originalList[anglelist[i].Key]);
		}

		return newList;
	}
}
