namespace Pathfinding {

	/// <summary>
	/// Number of neighbours a grid node connects to.
	/// </summary>
	public enum NumNeighbours {
		/// <summary>
		/// Four links only straight neighbours, while Eight adds diagonals.
		/// </summary>
		Four,
		Eight
	}

	/// <summary>
	/// Direction of a ray.
	/// </summary>
	public enum RayDirection {
		Up,
		Down,
		Both
	}
}
