using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// Holds the position of the vertices that are part of some navmesh tile.
	/// </summary>
	public interface INavmeshHolder {
		/// <summary>
		/// Position of the vertex with the given index.
		/// </summary>
		Int3 GetVertex (int i);
		
		int GetVertexArrayIndex (int index);
		
		/// <summary>
		/// Get the coordinates of the tile with the given index.
		/// </summary>
		void GetTileCoordinates (int tileIndex, out int x, out int z);
	}
}
