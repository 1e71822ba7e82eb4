using UnityEngine;

namespace Pathfinding {

	/// <summary>
	/// Interface for graphs that can be updated.
	/// </summary>
	public interface IUpdatableGraph {
		void UpdateArea (GraphUpdateObject o);

		void UpdateAreaInit (GraphUpdateObject o);

		/// <summary>
		/// Returns one of the GraphUpdateThreading modes for this update.
		/// </summary>
		GraphUpdateThreading CanUpdateAsync (GraphUpdateObject o);
	}
}
