using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// List extensions.
/// </summary>
public static class ListExtensions
{
	/// <summary>
	/// Adds the same item count times, so reference types share one instance. A count of zero or
	/// less adds nothing.
	/// </summary>
	public static void Populate<T>(this List<T> list, T item, int count)
	{
		for(int i = 0; i < count; i++)
		{
			list.Add(item);
		}
	}
}


/// <summary>
/// Array extensions.
/// </summary>
public static class ArrayExtensions
{
	public static void Populate<T>(this T[] a, T value)
	{
		for(int i = 0; i < a.Length; i++)
		{
			a[i] = value;
		}
	}
}


/// <summary>
/// Dictionary extensions.
/// </summary>
public static class DictionaryExtensions
{
	/// <summary>
	/// An empty dictionary gets one entry per enum value of TKey. System.Enum.GetValues throws if
	/// TKey is not an enum. A non-empty dictionary only has its existing keys overwritten.
	/// </summary>
	public static void Populate<TKey, T>(this Dictionary<TKey, T> d, T value)
	{
		// If dictionary isn't filled with anything...
		if (d.Count == 0)
		{
			// If an enum exists, use it to fill the dictionary.
			if (System.Enum.GetValues(typeof(TKey)).Length > 0)
			{
				foreach (TKey key in System.Enum.GetValues(typeof(TKey)))
				{
					d[key] = value;
				}
			}
		}
		else // Otherwise, just set the already present values
		{
			// Keys are copied first, because assigning through the indexer while enumerating
			// d.Keys can invalidate the enumerator.
			foreach (TKey key in new List<TKey>(d.Keys))
			{
				d[key] = value;
			}
		}
	}
}


/// <summary>
/// Vector2 extensions.
/// </summary>
public static class Vector2Extensions
{
	/// <summary>
	/// Gets the clockwise perpendicular of whatever vector this is called on.
	/// </summary>
	/// <returns>A vector perpendicular to <c>v</c>.</returns>
	public static Vector2 ClockwisePerpendicular(this Vector2 v)
	{
		// Example: (1,0) becomes (0,-1).
		return new Vector2(v.y, v.x * -1f);
	}


	/// <summary>
	/// Returns a Vector2 that is a rotated version of this vector.
	/// </summary>
	/// <returns>A rotated version of <c>v</c>.</returns>
	/// <param name="angle">Angle.</param>
	public static Vector2 RotatedBy(this Vector2 v, float angle)
	{
		// The angle is in degrees, with positive values counterclockwise. Example: (1,0) rotated
		// by 90 gives (0,1).
		return Quaternion.Euler (0, 0, angle) * v;
	}


	/// <summary>
	/// Returns true if v is within a given angle and direction from an origin.
	/// </summary>
	/// <returns><c>true</c>, if angle was fielded, <c>false</c> otherwise.</returns>
	/// <param name="v">V.</param>
	/// <param name="origin">Origin.</param>
	/// <param name="direction">Direction.</param>
	/// <param name="angle">Angle.</param>
	public static bool WithinAngle(this Vector2 v, Vector2 origin, Vector2 direction, float angle)
	{
		// angle is the full cone width, so each side allows half. With 55 that is 27.5 degrees. A
		// point exactly on the edge counts as outside.
		return Vector2.Angle(v - origin, direction) < (angle * 0.5f);
	}
}


/// <summary>
/// Vector3 extensions.
/// </summary>
public static class Vector3Extensions
{
	/// <summary>
	/// Converts a Vector3 to a Vector2 (loses z component).
	/// </summary>
	/// <returns>A Vector2 representing this vectors x and y component.</returns>
	public static Vector2 ToVector2(this Vector3 v)
	{
		return new Vector2(v.x, v.y);
	}
}


/// <summary>
/// Physics2D extensions.
/// </summary>
public static class Physics2DExtensions
{
	/// <summary>
	/// Adds a force to a Rigidbody2D.
	/// </summary>
	/// <param name="rigidbody2D"><c>Rigidbody2D</c> to add the force to.</param>
	/// <param name="force"><c>Vector2</c> representation of the force being applied.</param>
	/// <param name="mode">Force mode.</param>
	public static void AddForce(this Rigidbody2D rigidbody2D, Vector2 force, ForceMode mode = ForceMode.Force)
	{
		switch (mode)
		{
		case ForceMode.Force:
			rigidbody2D.AddForce(force);
			break;

		case ForceMode.Impulse:
			// Emulates the 3D ForceMode on a Rigidbody2D, assuming it is applied over one fixed
			// step. Example: impulse (1,0) with a fixedDeltaTime of 0.02 applies force (50,0).
			rigidbody2D.AddForce(force / Time.fixedDeltaTime);
			break;

		case ForceMode.Acceleration:
			// Scaling by mass cancels the body's mass, so the result is a pure acceleration.
			rigidbody2D.AddForce(force * rigidbody2D.mass);
			break;

		case ForceMode.VelocityChange:
			rigidbody2D.AddForce((force * rigidbody2D.mass) / Time.fixedDeltaTime);
			break;
		}
	}


	/// <summary>
	/// Adds a force to a Rigidbody2D.
	/// </summary>
	/// <param name="rigidbody2D"><c>Rigidbody2D</c> to add the force to.</param>
	/// <param name="x">Horizontal component of the force being applied.</param>
	/// <param name="y">Vertical component of the force being applied.</param>
	/// <param name="mode">Force mode.</param>
	public static void AddForce(this Rigidbody2D rigidbody2D, float x, float y, ForceMode mode = ForceMode.Force)
	{
		AddForce(rigidbody2D, new Vector2(x, y), mode);
	}
}


/// <summary>
/// Camera extensions.
/// </summary>
public static class CameraExtensions
{
	/// <summary>
	/// Converts the camera view bounds minimum to a Vector2 (loses z component).
	/// </summary>
	/// <returns>A <c>Vector2</c> representing the minimum of <c>Camera.bounds</c>.</returns>
	public static Vector2 BoundsMin(this Camera camera)
	{
		return camera.transform.position.ToVector2() - camera.Extents ();
	}


	/// <summary>
	/// Converts the camera view bounds maximum to a Vector2 (loses z component).
	/// </summary>
	/// <returns>A <c>Vector2</c> representing the maximum of <c>Camera.bounds</c>.</returns>
	public static Vector2 BoundsMax(this Camera camera)
	{
		return camera.transform.position.ToVector2() + camera.Extents ();
	}


	/// <summary>
	/// Gets the extents of an orthographic camera as a <c>Vector2</c>.
	/// </summary>
	/// <returns>The size in 2D that is visible</returns>
	public static Vector2 Extents(this Camera camera)
	{
		if (camera.orthographic == true)
		{
			// orthographicSize is half the view height, and the half width scales by aspect.
			// Example: size 5 at 1920x1080 gives about (8.89, 5).
			return new Vector2(camera.orthographicSize * Screen.width / Screen.height, camera.orthographicSize);
		}
		else
		{
			Debug.LogError("Camera is not orthographic!", camera);
			// A perspective camera logs an error and yields zero extents, so BoundsMin and
			// BoundsMax both return the camera position.
			return new Vector2();
		}
	}
}
