using UnityEngine;
using System.Collections.Generic;

namespace Pathfinding {
	/// <summary>
	/// Interface for graphs that support the funnel algorithm.
	/// </summary>
	public interface IFunnelGraph {
		/// <summary>
		/// Builds a funnel corridor from a node list.
		/// </summary>
		void BuildFunnelCorridor (List<GraphNode> path, int sIndex, int eIndex, List<Vector3> left, List<Vector3> right);
		
		/// <summary>
		/// Add a connection between two nodes with a specific portal.
		/// </summary>
		void AddPortal (GraphNode n1, GraphNode n2, List<Vector3> left, List<Vector3> right);
	}
}
