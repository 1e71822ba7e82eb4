// Replacement for the outside path-finding library's Seeker: A* over a grid laid on the walls.
// Own code, written from the project's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        /// <summary>Cell size and the walker's clearance from the walls; they fit the enemy.</summary>
        const float cellSize = 0.1f;
        const float clearance = 0.15f;

        /// <summary>
        /// Finds a path from start to end round the colliders of the "Walls" layer, hands it to the
        /// callback and returns it.
        /// </summary>
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            Path path = new Path();
            List<Vector3> route = Search(start, end);
            path.error = route == null;
            if (route != null) path.vectorPath = route;
            callback(path);
            return path;
        }

        List<Vector3> Search(Vector3 start, Vector3 end)
        {
            int layer = LayerMask.NameToLayer("Walls"), walls = 1 << layer;
            Vector2 min = new Vector2(Math.Min(start.x, end.x), Math.Min(start.y, end.y));
            Vector2 max = new Vector2(Math.Max(start.x, end.x), Math.Max(start.y, end.y));
            foreach (BoxCollider2D c in FindObjectsOfType(typeof(BoxCollider2D)).Cast<BoxCollider2D>().Where(c => c.gameObject.layer == layer))
            {
                Vector2 p = c.transform.position, e = c.size * 0.5f;
                min = new Vector2(Math.Min(min.x, p.x - e.x), Math.Min(min.y, p.y - e.y));
                max = new Vector2(Math.Max(max.x, p.x + e.x), Math.Max(max.y, p.y + e.y));
            }
            int w = (int)Math.Ceiling((max.x - min.x) / cellSize) + 1, h = (int)Math.Ceiling((max.y - min.y) / cellSize) + 1;
            Func<int, Vector3> centre = i => new Vector3(min.x + (i % w) * cellSize, min.y + (i / w) * cellSize);
            bool[] open = Enumerable.Range(0, w * h).Select(i => Physics2D.OverlapCircle(centre(i), clearance, walls) == null).ToArray();
            Func<Vector3, int> nearest = p => Enumerable.Range(0, w * h).Where(i => open[i])
                .OrderBy(i => (centre(i) - p).sqrMagnitude).DefaultIfEmpty(-1).First();
            int from = nearest(start), to = nearest(end);
            if (from < 0) return null;
            Vector3 goal = centre(to);

            float[] cost = Enumerable.Repeat(float.PositiveInfinity, w * h).ToArray();
            int[] previous = new int[w * h];
            PriorityQueue<int, float> queue = new PriorityQueue<int, float>();
            cost[from] = 0;
            queue.Enqueue(from, 0);
            while (queue.Count > 0)
            {
                int i = queue.Dequeue(), x = i % w, y = i / w;
                if (i == to) break;
                for (int dx = -1; dx <= 1; dx++)
                for (int dy = -1; dy <= 1; dy++)
                {
                    int nx = x + dx, ny = y + dy, n = ny * w + nx;
                    if ((dx == 0 && dy == 0) || nx < 0 || ny < 0 || nx >= w || ny >= h || !open[n]) continue;
                    // A diagonal step may not cut past a blocked cell.
                    if (!open[y * w + nx] || !open[ny * w + x]) continue;
                    float next = cost[i] + (float)Math.Sqrt(dx * dx + dy * dy) * cellSize;
                    if (next >= cost[n]) continue;
                    cost[n] = next;
                    previous[n] = i;
                    queue.Enqueue(n, next + (centre(n) - goal).magnitude);
                }
            }
            if (cost[to] == float.PositiveInfinity) return null;

            List<Vector3> route = new List<Vector3> { end };
            for (int i = to; i != from; i = previous[i])
            {
                if (i != to) route.Add(centre(i));
            }
            route.Add(start);
            route.Reverse();
            return route;
        }
    }
}
