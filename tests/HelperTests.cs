/*
 * Calls the game's helpers and a few library pieces directly, without building the level. It
 * covers the maths and vector helpers, the Populate extensions, Rigidbody2D force modes, camera
 * extents, the object pooler, the path stack and the reference helper. Where a component needs its
 * start-up, the test steps Host one frame first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using Pathfinding.Util;
using UnityEngine;
using Xunit;

/// <summary>Jobs 8-15: the game's helpers, called directly.</summary>
public class HelperTests : SceneTest
{
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void MathsSortsNewListsClockwiseFromTheStartDirection()
    {
        // Angles run clockwise in degrees from 0 to 360: a quarter turn from right down to (0, -1)
        // is 90, and up is 270.
        Assert.Equal(90f, Maths.Angle(Vector2.right, new Vector2(0, -1)), 3);
        Assert.Equal(270f, Maths.Angle(Vector2.right, new Vector2(0, 1)), 3);

        // Up, left, down and right of (1, 1) come out right, down, left, up.
        List<Vector2> points = new List<Vector2> { new Vector2(1, 2), new Vector2(0, 1), new Vector2(1, 0), new Vector2(2, 1) };
        // Seen from (1, 1) with right as the start, the right point (index 3) comes at 0 degrees,
        // then down at 90, left at 180 and up at 270.
        int[] clockwise = { 3, 2, 1, 0 };
        List<Vector2> input = points.ToList();
        Assert.Equal(clockwise.Select(i => points[i]), Maths.ReorderPointsAccordingToAngle(input, Vector2.one, Vector2.right));
        // The input list is left unchanged, so the sorted points come back in a new list, whether
        // they are Vector2, Vector3 or GameObjects sorted by their positions.
        Assert.Equal(points, input);
        List<Vector3> points3 = points.Select(p => (Vector3)p).ToList();
        Assert.Equal(clockwise.Select(i => points3[i]), Maths.ReorderPointsAccordingToAngle(points3, Vector2.one, Vector2.right));
        List<GameObject> objects = points.Select(p => new GameObject { transform = { position = p } }).ToList();
        List<GameObject> sorted = Maths.ReorderPointsAccordingToAngle(objects, Vector2.one, Vector2.right);
        Assert.Equal(clockwise.Select(i => objects[i]), sorted);
        Assert.NotSame(objects, sorted);
    }

    [Fact]
    public void MathsFindsCentroidsClosestPointsCirclesAndOrientations()
    {
        Near(new Vector2(1, 1), Maths.GetCentroid(new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(1, 3) }));
        // (1, 1) and (-1, -1) both lie √2 from the origin; the one listed first is expected.
        Near(new Vector2(1, 1), Maths.GetClosestPosition(Vector2.zero, new[] { new Vector2(3, 0), new Vector2(1, 1), new Vector2(-1, -1) }));
        // The angle is in radians counterclockwise from +x: centre (1, 1), radius 2 and π/2 give
        // (1, 3).
        Near(new Vector3(1, 3), Maths.GetCoordinateOnCircle(Vector2.one, 2, Maths.HALFPI));
        Near(new Vector2(0, 1), Maths.GetOrientationInDirectionOfMovement(new Vector2(0, 2)) * Vector2.right);
        Near(new Vector2(0, -1), Maths.GetClockwisePerpendicular(Vector2.right));
    }

    [Fact]
    public void VectorExtensionsTurnAndTestTheCone()
    {
        Near(new Vector2(0, -1), Vector2.right.ClockwisePerpendicular());
        Near(new Vector2(0, 1), Vector2.right.RotatedBy(90));
        // The angle is the cone's full width, with the edge left out. (1, 0.9) is about 42 degrees
        // off, inside 45; (0, 1) is 90 off, outside half of 180 but inside half of 181.
        Assert.True(new Vector2(1, 0.9f).WithinAngle(Vector2.zero, Vector2.right, 90));
        Assert.False(new Vector2(0, 1).WithinAngle(Vector2.zero, Vector2.right, 180));
        Assert.True(new Vector2(0, 1).WithinAngle(Vector2.zero, Vector2.right, 181));
        Assert.Equal(new Vector2(1, 2), new Vector3(1, 2, 3).ToVector2());
    }

    enum Side { Left, Right }

    [Fact]
    public void PopulateFillsListsArraysAndEmptyEnumDictionaries()
    {
        List<string> list = new List<string> { "a" };
        // On a list, Populate appends count copies; on an array, it fills every existing slot.
        list.Populate("b", 2);
        Assert.Equal(new[] { "a", "b", "b" }, list);
        int[] array = new int[3];
        array.Populate(7);
        Assert.Equal(new[] { 7, 7, 7 }, array);
        Dictionary<Side, int> sides = new Dictionary<Side, int>();
        // An empty dictionary keyed by an enum gets one entry for each enum value.
        sides.Populate(4);
        Assert.Equal(new Dictionary<Side, int> { [Side.Left] = 4, [Side.Right] = 4 }, sides);
    }

    [Fact]
    public void PopulateOverwritesOnlyTheKeysOfAFilledDictionaryAndNeedsAnEnumForAnEmptyOne()
    {
        Dictionary<Side, int> sides = new Dictionary<Side, int> { [Side.Right] = 1 };
        // A filled dictionary keeps its keys and only has their values replaced; an empty one
        // whose key is not an enum throws ArgumentException.
        sides.Populate(4);
        Assert.Equal(new Dictionary<Side, int> { [Side.Right] = 4 }, sides);
        Assert.Throws<ArgumentException>(() => new Dictionary<string, int>().Populate(4));
    }

    [Fact]
    public void AddForceModesScaleTheForce()
    {
        Rigidbody2D body = new GameObject().AddComponent<Rigidbody2D>();
        body.mass = 2;
        // The plain call acts as Force: 1 / 2 times the 0.02 fixed step gives 0.01.
        body.AddForce(new Vector2(1, 0));
        Near(new Vector2(0.01f, 0), body.velocity);
        // For a force of 1 on mass 2, Impulse divides by mass only (0.5), Acceleration multiplies
        // by the step only (0.02), and VelocityChange adds the force as it is (1).
        foreach ((ForceMode mode, float change) in new[] { (ForceMode.Impulse, 0.5f), (ForceMode.Acceleration, 0.02f), (ForceMode.VelocityChange, 1f) })
        {
            body.velocity = Vector2.zero;
            body.AddForce(0, 1, mode);
            Near(new Vector2(0, change), body.velocity);
        }
    }

    [Fact]
    public void CameraExtentsFollowTheOrthographicSizeAndScreen()
    {
        Screen.SetResolution(800, 600, false);
        Camera camera = Level.Camera(3);
        camera.transform.position = new Vector3(1, 1, -10);
        // The half-height of 3 times the 800/600 aspect gives a half-width of 4; around the camera
        // at (1, 1), that spans (-3, -2) to (5, 4).
        Near(new Vector2(4, 3), camera.Extents());
        Near(new Vector2(-3, -2), camera.BoundsMin());
        Near(new Vector2(5, 4), camera.BoundsMax());
    }

    [Fact]
    public void PerspectiveCameraLogsAnErrorAndHasNoExtents()
    {
        Camera camera = Level.Camera(3);
        camera.orthographic = false;
        Vector2 extents = Vector2.one;
        Assert.Contains("Camera is not orthographic!", Errors(() => extents = camera.Extents()));
        Assert.Equal(Vector2.zero, extents);
    }

    static ObjectPooler Pool(bool willGrow)
    {
        GameObject template = new GameObject("Line");
        template.AddComponent<SpriteRenderer>();
        template.SetActive(false);
        ObjectPooler pooler = new GameObject("Pool").AddComponent<ObjectPooler>();
        pooler.pooledObject = template;
        pooler.pooledAmount = 2;
        pooler.growAmount = 3;
        pooler.willGrow = willGrow;
        Host.Step(1f / 60f);
        return pooler;
    }

    static GameObject Take(ObjectPooler pooler)
    {
        GameObject taken = pooler.GetPooledObject();
        taken?.SetActive(true);
        return taken;
    }

    [Fact]
    public void PoolerHandsOutInactiveCopiesGrowsAndDisablesThem()
    {
        ObjectPooler pooler = Pool(true);
        // Copies that are asked for but not activated stay free, so the same first copy comes back
        // each time; only Take, which activates them, claims one.
        GameObject[] taken = Enumerable.Range(0, 5).Select(i => pooler.GetPooledObject()).ToArray();
        Assert.Same(taken[0], taken[4]);
        Assert.False(taken[0].activeSelf);
        Assert.Same(pooler.transform, taken[0].transform.parent);
        Assert.NotSame(pooler.pooledObject.GetComponent<SpriteRenderer>(), taken[0].GetComponent<SpriteRenderer>());

        // Five active copies from a pool of 2 show that it grew by its growAmount of 3.
        taken = Enumerable.Range(0, 5).Select(i => Take(pooler)).ToArray();
        Assert.Equal(5, taken.Distinct().Count());
        pooler.DisableAll();
        Assert.All(taken, t => Assert.False(t.activeSelf));

        Take(pooler);
        // SafeDisableAll leaves the copy active until the next frame, unlike DisableAll, which
        // acts at once.
        pooler.SafeDisableAll();
        Assert.True(taken[0].activeSelf);
        Host.Step(1f / 60f);
        Assert.False(taken[0].activeSelf);
    }

    [Fact]
    public void FullPoolThatMayNotGrowGivesNull()
    {
        ObjectPooler pooler = Pool(false);
        Assert.NotNull(Take(pooler));
        Assert.NotNull(Take(pooler));
        Assert.Null(Take(pooler));
    }

    [Fact]
    public void LockFreeStackPopsTheWholeChainLastPushedFirst()
    {
        LockFreeStack stack = new LockFreeStack();
        Path a = new Path(), b = new Path(), c = new Path();
        stack.Push(a);
        stack.Push(b);
        stack.Push(c);
        // PopAll hands back the newest path, linked by next down to the first one pushed, whose
        // next is null, and leaves the stack empty.
        Path popped = stack.PopAll();
        Assert.Same(c, popped);
        Assert.Same(b, popped.next);
        Assert.Same(a, popped.next.next);
        Assert.Null(a.next);
        Assert.Null(stack.PopAll());
    }

    [Fact]
    public void ReferenceHelperGivesNewGuidsAndRenewsSharedOnes()
    {
        UnityReferenceHelper first = new GameObject().AddComponent<UnityReferenceHelper>();
        // No GUID exists until a frame runs. A copy made by Instantiate starts with the same GUID
        // and gets a fresh one on its first frame, while calling Awake again on the original keeps
        // its own.
        Assert.Null(first.GetGUID());
        Host.Step(1f / 60f);
        string guid = first.GetGUID();
        Assert.True(System.Guid.TryParse(guid, out _));

        UnityReferenceHelper copy = ((GameObject)UnityEngine.Object.Instantiate(first.gameObject)).GetComponent<UnityReferenceHelper>();
        Assert.Equal(guid, copy.GetGUID());
        Host.Step(1f / 60f);
        Assert.NotEqual(guid, copy.GetGUID());
        first.Awake();
        Assert.Equal(guid, first.GetGUID());
    }
}
