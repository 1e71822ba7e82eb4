/*
 * Builds a 2D visibility polygon from an origin by raycasting against walls toward every tagged
 * wall corner. GeneratePartialFieldOfViewMesh sorts the corners by angle, GenerateVertices
 * collects the hit points in that order (plus two edge rays for a partial cone), the origin is
 * appended last, and GenerateTriangles fans every rim vertex to it. Awake must run first so the
 * corner list exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldOfView : MonoBehaviour
{
    private List<GameObject> wallCorners;
    public GameObject linePool;
    public GameObject lineNumberPool;

    private void Awake()
    {
        GetWallCorners();

        Mesh mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;
    }

    private void GetWallCorners()
    {
        wallCorners = new List<GameObject>();

        GameObject[] corners = GameObject.FindGameObjectsWithTag("WallCorner");
        for (int i = 0; i < corners.Length; i++)
        {
            Vector2 v = corners[i].transform.position;
            Vector2 wallOffset = new Vector2();
            // Moves the corner object itself by 0.001 units: left corners go −x and others +x; top
            // corners go +y and others −y.
            wallOffset.x = corners[i].GetComponent<WallCorner>().Left ? -0.001f : 0.001f;
            wallOffset.y = corners[i].GetComponent<WallCorner>().Top ? 0.001f : -0.001f;
            corners[i].transform.position = v + wallOffset;

            wallCorners.Add(corners[i]);
        }
    }

    /// <summary>
    /// Disables every pooled line and label, then draws one line from origin to each vertex with
    /// its index shown at the vertex's viewport position.
    /// </summary>
    private void DrawDebugInfo(Vector2 origin, List<Vector3> meshVerts)
    {
        linePool.GetComponent<ObjectPooler>().DisableAll();
        lineNumberPool.GetComponent<ObjectPooler>().DisableAll();

        for (int i = 0; i < meshVerts.Count; i++)
        {
            GameObject lineRenderer = linePool.GetComponent<ObjectPooler>().GetPooledObject();
            lineRenderer.GetComponent<LineRenderer>().SetPosition(0, origin);
            lineRenderer.GetComponent<LineRenderer>().SetPosition(1, meshVerts[i]);
            lineRenderer.SetActive(true);

            GameObject lineNumber = lineNumberPool.GetComponent<ObjectPooler>().GetPooledObject();
            lineNumber.GetComponent<GUIText>().text = i + string.Empty;
            lineNumber.GetComponent<GUIText>().color = Color.yellow;
            lineNumber.GetComponent<GUIText>().alignment = TextAlignment.Left;
            lineNumber.GetComponent<GUIText>().anchor = TextAnchor.LowerRight;
            lineNumber.transform.position = Camera.main.WorldToViewportPoint(meshVerts[i]);
            lineNumber.SetActive(true);
        }
    }

    // Controls field of view's polygon mesh
    public void GeneratePartialFieldOfViewMesh(Vector3 origin, float viewAngle, Vector2 direction)
    {
        // Taking the remainder by 361 keeps 360 as a full circle while 361 wraps to 0; 400 becomes
        // 39.
        viewAngle %= 361;
        // Corner order becomes vertex order and so decides which rim vertices GenerateTriangles
        // joins; the ordering is measured against the reverse of the view direction.
        wallCorners = Maths.ReorderPointsAccordingToAngle(wallCorners, origin, direction * -1);

        List<Vector3> meshVerts = GenerateVertices(origin, viewAngle, direction);
        // The origin goes last because GenerateTriangles uses index Count − 1 as the fan centre.
        meshVerts.Add(origin);

        PushVerticesBehind(meshVerts);
        List<int> meshTriangles = GenerateTriangles(meshVerts, viewAngle == 360f);

        Mesh mesh = GetComponent<MeshFilter>().mesh;
        // Clearing first keeps the old triangles from indexing past a shorter new vertex array
        // while vertices are assigned.
        mesh.Clear();
        mesh.vertices = meshVerts.ToArray();
        mesh.triangles = meshTriangles.ToArray();
    }

    public void GenerateCompleteFieldOfViewMesh(Vector3 origin)
    {
        // At 360 every corner is used and no edge rays are cast, so Vector2.right only serves as
        // the sorting reference.
        GeneratePartialFieldOfViewMesh(origin, 360, Vector2.right);
    }


    private List<Vector3> GenerateVertices(Vector3 origin, float angle, Vector2 direction)
    {
        List<Vector3> meshVerts = new List<Vector3>();

        // One-slot buffer reused for every ray, so only one hit is kept per ray.
        RaycastHit2D[] raycastData = new RaycastHit2D[1];

        // Start
        if (angle < 360)
        {
            // Edge rays at plus and minus half the view angle bound the cone: a 90° view casts at
            // +45° and −45°.
            Physics2D.RaycastNonAlloc(origin, (direction.RotatedBy(angle * 0.5f)), raycastData, Mathf.Infinity, (1 << LayerMask.NameToLayer("Walls")));
            Debug.DrawRay(origin, direction.RotatedBy(angle * 0.5f));
            meshVerts.Add(raycastData[0].point);
            raycastData[0].collider.gameObject.GetComponent<Wall>().Highlight();
        }

        // Middle
        for (int i = 0; i < wallCorners.Count; i++)
        {
            if (angle == 360 ||
                wallCorners[i].transform.position.ToVector2().WithinAngle(origin, direction, angle))
            {
                // Called before this corner's IsLastCorner and IsFirstCorner flags are read below.
                wallCorners[i].GetComponent<WallCorner>().Wall.GetComponent<Wall>().OrderCorners(origin);

                Physics2D.RaycastNonAlloc(origin,
                                          (wallCorners[i].transform.position - origin),
                                          raycastData,
                                          Mathf.Infinity,
                                          (1 << LayerMask.NameToLayer("Walls")));

                Debug.DrawRay(origin, (wallCorners[i].transform.position - origin));

                // Begin
                if (wallCorners[i].GetComponent<WallCorner>().IsLastCorner)
                {
                    // Adds an extra vertex when the ray ran past the corner to a farther wall. A
                    // corner 3 units away (9) with a hit at 5 (25) gives 24.9 > 9, so a point at
                    // the corner's distance, rotated 0.1 off the ray, goes before the hit point; a
                    // hit at the corner itself fails the test.
                    if ((origin - (Vector3)raycastData[0].point).sqrMagnitude - 0.1f >
                          (origin - wallCorners[i].transform.position).sqrMagnitude)
                    {
                        meshVerts.Add(origin.ToVector2() + (wallCorners[i].transform.position - origin).ToVector2().RotatedBy(0.1f));
                    }
                }

                // Middle
                meshVerts.Add(raycastData[0].point);
                raycastData[0].collider.gameObject.GetComponent<Wall>().Highlight();

                // End
                if (wallCorners[i].GetComponent<WallCorner>().IsFirstCorner)
                {
                    // Mirror of the last-corner case: here the extra point is rotated −0.1 and
                    // added after the hit point.
                    if ((origin - (Vector3)raycastData[0].point).sqrMagnitude - 0.1f >
                          (origin - wallCorners[i].transform.position).sqrMagnitude)
                    {
                        meshVerts.Add(origin.ToVector2() + (wallCorners[i].transform.position - origin).ToVector2().RotatedBy(-0.1f));
                    }
                }
            }
        }

        // Ending
        if (angle < 360)
        {
            Physics2D.RaycastNonAlloc(origin, (direction.RotatedBy(angle * -0.5f)), raycastData, Mathf.Infinity, (1 << LayerMask.NameToLayer("Walls")));
            Debug.DrawRay(origin, direction.RotatedBy(angle * -0.5f));
            meshVerts.Add(raycastData[0].point);
            raycastData[0].collider.gameObject.GetComponent<Wall>().Highlight();
        }

        return meshVerts;
    }

    private void PushVerticesBehind(List<Vector3> meshVerts)
    {
        // Pushes mesh behind all walls
        for (int i = 0; i < meshVerts.Count; i++)
        {
            Vector3 pos = meshVerts[i];
            pos.z = 0.1f;
            meshVerts[i] = pos;
        }
    }

    /// <summary>
    /// Fans rim vertices around the final one. Five vertices give (0,1,4), (1,2,4), (2,3,4); with
    /// wrap a fourth, (3,0,4), closes the circle since (3+1) % 4 = 0.
    /// </summary>
    private List<int> GenerateTriangles(List<Vector3> meshVerts, bool wrap = false)
    {
        List<int> meshTriangles = new List<int>();
        if (wrap)
        {
            for (int i = 0; i < meshVerts.Count - 1; i++)
            {
                meshTriangles.Add(i);
                meshTriangles.Add((i + 1) % (meshVerts.Count - 1));
                meshTriangles.Add(meshVerts.Count - 1);
            }
        }
        else
        {
            for (int i = 0; i < meshVerts.Count - 2; i++)
            {
                meshTriangles.Add(i);
                meshTriangles.Add(i + 1);
                meshTriangles.Add(meshVerts.Count - 1);
            }
        }

        return meshTriangles;
    }
}
