using UnityEngine;
using System;
using Debug = UnityEngine.Debug;

using Pathfinding;

namespace Pathfinding
{
	/// <summary>
	/// Shape used for collision checks.
	/// </summary>
	public enum ColliderType
	{
		/// <summary>
		/// A sphere in 3D and circle in 2D space.
		/// </summary>
		Sphere,

		/// <summary>
		/// A capsule in 3D and rounded square in 2D space.
		/// </summary>
		Capsule,

		/// <summary>
		/// A single line ray.
		/// </summary>
		Ray
	}
}

/// <summary>
/// Delegate called when a graph is updated.
/// </summary>
public delegate void OnGraphDelegate(NavGraph graph);

/// <summary>
/// Receives progress updates while graphs are scanned.
/// </summary>
public delegate void OnScanStatus(Progress progress);

/// <summary>Called for each graph before it is scanned</summary>
public delegate void OnScanDelegate(AstarPath script);

/// <summary>
/// Options for the debugging system.
/// </summary>
public enum GraphDebugMode
{
	Areas,
	G,
	H,
	F,
	Penalty,
	Connections,
	Tags
}

public delegate Vector3[] GetNextTargetDelegate(Path p, Vector3 currentPosition);

public enum ConnectionType
{
	Connection,
	ModifyNode
}

public enum GraphUpdateThreading
{
	/// <summary>
	/// Where a graph update runs, on Unity's thread, a separate thread, or a separate thread after
	/// initialisation on Unity's.
	/// </summary>
	UnityThread,
	SeparateThread,
	SeparateAndUnityInit
}

/// <summary>
/// Callback for when the path is calculated.
/// </summary>
public delegate void OnPathDelegate(Path p);

/// <summary>
/// Complete state for a path.
/// </summary>
public enum PathCompleteState
{
	/// <summary>
	/// NotCalculated is 0, so it is the default value of this enum.
	/// </summary>
	NotCalculated,
	Error,
	Complete,
	Partial
}

/// <summary>
/// Debugging verbosity.
/// Controls if debug logs are created during the scanning of graphs
/// and each time a paths is calculated.
/// </summary>
public enum PathLog {
	/// <summary>
	/// No logging.
	/// </summary>
	None,

	/// <summary>
	/// Normal logging, shows basic info.
	/// </summary>
	Normal,

	/// <summary>
	/// Normal, plus searched nodes and some other debug info.
	/// </summary>
	Heavy,
	
	InGame,

	/// <summary>
	/// Logs only errors.
	/// </summary>
	OnlyErrors
}

/// <summary>
/// State of a path.
/// </summary>
public enum PathState {
	/// <summary>
	/// Values are explicit and follow a path's lifecycle from creation to return, so reordering
	/// members keeps stored numbers.
	/// </summary>
	Created = 0,
	PathQueue = 1,
	Processing = 2,
	ReturnQueue = 3,
	Returned = 4,
}
