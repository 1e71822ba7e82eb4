using UnityEngine;


/// <summary>
/// IsFirstCorner and IsLastCorner are rewritten by Wall.OrderCorners each time it sorts.
/// </summary>
public class WallCorner : MonoBehaviour 
{
	public GameObject Wall; // The game object this corner is attached to.
	public bool Top; // Whether this corner is part of the top of a the wall it is attached to.
	public bool Left; // Whether this corner is part of the left of a the wall it is attached to.
	public bool IsFirstCorner; // Whether this corner is the first corner of a wall when sorted by angle from a given origin.
	public bool IsLastCorner; // Whether this corner is the last corner of a wall when sorted by angle from a given origin.
}
