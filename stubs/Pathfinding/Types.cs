// Replacement for the outside path-finding library: the types that src/Pathfinding only names
// (empty), the path, and the GUID helper. Own code, written from the project's callers.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class GraphNode { }
    public class NavGraph { }
    public struct Progress { }
    public class AstarPath { }
    public struct Int3 { }
    public struct GraphHitInfo { }
    public class GraphUpdateObject { }

    /// <summary>A path found by a Seeker; error is set where no route was found.</summary>
    public class Path
    {
        public bool error;
        public List<Vector3> vectorPath = new List<Vector3>();
        /// <summary>The next path in a LockFreeStack's chain.</summary>
        public Path next;
        readonly HashSet<object> claimers = new HashSet<object>();

        public void Claim(object o) { claimers.Add(o); }
        public void Release(object o) { claimers.Remove(o); }
    }
}

namespace Pathfinding.Util
{
    public static class Guid
    {
        public static System.Guid NewGuid() { return System.Guid.NewGuid(); }
    }
}
