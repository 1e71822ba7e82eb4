using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// Base interface for graphs that are based on a navmesh.
	/// </summary>
	public interface INavmesh {
		/// <summary>
		/// Calls a delegate with all nodes.
		/// </summary>
		void GetNodes (GraphNodeDelegateCancelable del);
	}
}
