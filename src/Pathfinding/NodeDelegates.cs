using UnityEngine;
using Debug = UnityEngine.Debug;
using Pathfinding;
using Pathfinding.Util;

namespace Pathfinding {
	/// <summary>Called for a graph node</summary>
	public delegate void GraphNodeDelegate (GraphNode node);
	
	/// <summary>Called for a graph node. Return false if the loop should be broken</summary>
	public delegate bool GraphNodeDelegateCancelable (GraphNode node);
}

public delegate void OnVoidDelegate ();

/// <summary>Called for a node</summary>
public delegate void NodeDelegate (GraphNode node);
