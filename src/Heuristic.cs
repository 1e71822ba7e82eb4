using UnityEngine;

/// <summary>
/// Heuristic to use for A*.
/// </summary>
public enum Heuristic {
	/// <summary>
	/// Manhattan distance.
	/// Adds the absolute values of differences in all axes
	/// </summary>
	Manhattan,

	/// <summary>
	/// Diagonal Manhattan distance.
	/// </summary>
	DiagonalManhattan,

	/// <summary>
	/// Euclidean distance.
	/// Simple straight line distance
	/// </summary>
	Euclidean,

	/// <summary>
	/// No heuristic used, the result is just based on the Dijkstra algorithm
	/// </summary>
	None
}
