/*
 * Drives the whole game through Host on the level that Level.Build makes. Each test sets the
 * mouse, axes, keys or buttons, then advances frames with Run or Host.Step. It then checks
 * positions, the view-cone mesh, wall colours, the enemy's sprite and sound, or the game-over
 * text. The static helpers turn world points into mouse pixels, find walls by exact position and
 * tell whether a wall shows its highlighted colour.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1-7: the game on the example's level, with the player at (-2, -1).</summary>
public class GameTests : SceneTest
{
    /// <summary>Puts the mouse on a world point: the level's camera shows 120 pixels a unit.</summary>
    static void Aim(float x, float y)
    {
        // World (0, 0) sits at pixel (400, 300), so Aim(2, -1) puts the mouse at (640, 180).
        Host.SetMousePosition(new Vector3(400 + x * 120, 300 + y * 120));
    }

    static void Move(float h, float v)
    {
        Host.SetAxis("Horizontal", h);
        Host.SetAxis("Vertical", v);
    }

    /// <summary>
    /// Positions are matched exactly, so the coordinates must be the very floats the level used;
    /// First throws if no wall is there.
    /// </summary>
    static Wall WallAt(float x, float y)
    {
        return GameObject.FindGameObjectsWithTag("Wall").Select(w => w.GetComponent<Wall>())
            .First(w => w.transform.position.x == x && w.transform.position.y == y);
    }

    static bool Lit(Wall wall)
    {
        return wall.GetComponent<SpriteRenderer>().color == wall.highlightedColour;
    }

    static string Text()
    {
        GameObject text = Find("GameController").GetComponent<Game>().gameOverText;
        return text.activeSelf ? text.GetComponent<GUIText>().text : null;
    }

    [Fact]
    public void PlayerMovesAtItsSpeedAimsAtTheMouseAndIsStoppedByWalls()
    {
        Level.Build();
        Transform player = Find("Player").transform;
        PlayerController controller = player.GetComponent<PlayerController>();
        Aim(0, 0);
        Move(1, 1);
        // One second is run before measuring, and the next must cover 0.7 units with equal x and
        // y, so diagonal input is scaled to 0.7 overall rather than 0.7 on each axis.
        Run(1);
        Vector2 before = player.position;
        Run(1);
        Vector2 moved = (Vector2)player.position - before;
        Assert.Equal(0.7f, moved.magnitude, 3);
        Assert.Equal(moved.x, moved.y, 4);
        Vector2 aim = ((Vector2)player.position * -1).normalized;
        Assert.Equal(aim.x, controller.AimDir.x, 4);
        Assert.Equal(aim.y, controller.AimDir.y, 4);

        // Five seconds at 0.7 would carry the player 3.5 units left; a wall holds it between x =
        // -2.9 and -2.88 instead.
        Move(-1, 0);
        Run(5);
        Assert.InRange(player.position.x, -2.9f, -2.88f);

        controller.GameOver();
        Vector3 stopped = player.position;
        Run(1);
        Assert.Equal(stopped, player.position);
        controller.Reset();
        Assert.Equal(new Vector3(-2, -1), player.position);
    }

    [Fact]
    public void ViewConeIsAClockwiseOpenFanLightingTheWallsItHits()
    {
        Level.Build();
        // Aiming at (2, -1) from the player at (-2, -1) looks straight right, so the fan runs from
        // 27.5 degrees above that line to 27.5 below it.
        Aim(2, -1);
        Run(0.1f);
        Mesh mesh = Find("Player").GetComponent<PlayerController>().fieldOfView.GetComponent<MeshFilter>().mesh;
        Vector3[] v = mesh.vertices;
        int n = v.Length;
        Assert.True(n > 3);
        Assert.Equal(new Vector3(-2, -1, 0.1f), v[n - 1]);
        Assert.All(v, p => Assert.Equal(0.1f, p.z));
        Vector2 origin = new Vector2(-2, -1);
        Assert.Equal(0f, Vector2.Angle((Vector2)v[0] - origin, Vector2.right.RotatedBy(27.5f)), 2);
        Assert.Equal(0f, Vector2.Angle((Vector2)v[n - 2] - origin, Vector2.right.RotatedBy(-27.5f)), 2);
        // Maths.Angle measures clockwise from the first edge, so a sorted list proves the vertices
        // go clockwise.
        float[] clockwise = v.Take(n - 1).Select(p => Maths.Angle((Vector2)v[0] - origin, (Vector2)p - origin)).ToArray();
        Assert.Equal(clockwise.OrderBy(a => a), clockwise);
        // There are n - 2 triangles (i, i + 1, centre) and none from the last edge back to the
        // first, so the fan is left open.
        Assert.Equal(Enumerable.Range(0, n - 2).SelectMany(i => new[] { i, i + 1, n - 1 }), mesh.triangles);

        Assert.True(Lit(WallAt(3.1f, 0)));
        Assert.True(Lit(WallAt(0, -2.1f)));
        Assert.True(Lit(WallAt(0, 1)));
        Assert.False(Lit(WallAt(-3.1f, 0)));
        Assert.False(Lit(WallAt(0, 2.1f)));

        // Awake nudged each corner 0.001 outward once.
        WallCorner corner = WallAt(0, 1).wallCorners.Select(c => c.GetComponent<WallCorner>()).First(c => c.Top && !c.Left);
        Assert.Equal(0.101f, corner.transform.position.x, 5);
        Assert.Equal(2.001f, corner.transform.position.y, 5);
    }

    [Fact]
    public void CompleteViewWrapsTheFanRoundTheCircle()
    {
        Level.Build();
        Run(0.1f);
        GameObject fieldOfView = Find("Player").GetComponent<PlayerController>().fieldOfView;
        fieldOfView.GetComponent<FieldOfView>().GenerateCompleteFieldOfViewMesh(new Vector3(-2, -1));
        Mesh mesh = fieldOfView.GetComponent<MeshFilter>().mesh;
        int n = mesh.vertices.Length;
        // The index (i + 1) % (n - 1) brings the last triangle back to vertex 0, closing the
        // circle that the view cone leaves open.
        Assert.Equal(Enumerable.Range(0, n - 1).SelectMany(i => new[] { i, (i + 1) % (n - 1), n - 1 }), mesh.triangles);
    }

    [Fact]
    public void WallFadesBackOnlyTwoSecondsAfterItsLastHighlight()
    {
        Level.Build();
        Aim(2, -1);
        Run(0.1f);
        Wall wall = WallAt(-3.1f, 0);
        wall.Highlight();
        Run(1.9f);
        Assert.True(Lit(wall));
        Run(0.2f);
        Assert.False(Lit(wall));
        // Gap is how far red still is from the level's wall colour; three more seconds must shrink
        // it by at least 1% but not to zero, so the colour fades gradually rather than snapping
        // back.
        float Gap() { Color c = wall.GetComponent<SpriteRenderer>().color; return c.r - Level.WallColour.r; }
        float gap = Gap();
        Run(3);
        Assert.InRange(Gap(), 0.001f, gap * 0.99f);
    }

    [Fact]
    public void WallOrdersItsCornersAtMostOnceAFrame()
    {
        Level.Build();
        Wall wall = WallAt(0, 1);
        Run(0.1f);
        Assert.False(wall.HasOrderedCornersThisFrame);
        // Seen from (-2, 1), left of the wall, the first corner is top-left and the last is
        // bottom-left.
        wall.OrderCorners(new Vector3(-2, 1));
        WallCorner[] corners = wall.wallCorners.Select(c => c.GetComponent<WallCorner>()).ToArray();
        WallCorner first = corners.Single(c => c.IsFirstCorner), last = corners.Single(c => c.IsLastCorner);
        Assert.True(first.Top && first.Left);
        Assert.True(!last.Top && last.Left);
        // A second call in the same frame, from the other side, changes nothing; once Host.Step
        // starts a new frame, the same call reorders the corners.
        wall.OrderCorners(new Vector3(2, 1));
        Assert.True(first.IsFirstCorner && last.IsLastCorner);
        Host.Step(1f / 60f);
        wall.OrderCorners(new Vector3(2, 1));
        Assert.False(first.IsFirstCorner);
    }

    /// <summary>Lets the player at (1, -1) see the enemy, then look away until it wakes.</summary>
    static Enemy WakeEnemy()
    {
        Level.Build();
        // Two seconds of looking left leave the enemy at (2, 1.5), unmoved and hidden, because the
        // player has not yet seen it.
        Aim(-3, -1);
        Run(2);
        Enemy enemy = Find("Enemy").GetComponent<Enemy>();
        Assert.Equal(new Vector3(2, 1.5f), enemy.transform.position);
        Assert.False(enemy.GetComponent<SpriteRenderer>().enabled);
        Find("Player").transform.position = new Vector3(1, -1);
        Aim(2, 1.5f);
        Run(0.1f);
        Assert.True(enemy.GetComponent<SpriteRenderer>().enabled);
        Assert.True(enemy.audio.isPlaying);
        Assert.InRange(enemy.audio.volume, 0.05f, 0.1f);
        // The enemy is still in place and hidden 0.75 seconds after the player looks away; the
        // further 0.5 seconds lets it wake.
        Aim(-3, -1);
        Run(0.75f);
        Assert.Equal(new Vector3(2, 1.5f), enemy.transform.position);
        Assert.False(enemy.GetComponent<SpriteRenderer>().enabled);
        Run(0.5f);
        return enemy;
    }

    [Fact]
    public void EnemyHiddenUntilSeenThenChasesThePlayerWhileUnseen()
    {
        Enemy enemy = WakeEnemy();
        Vector3 before = enemy.transform.position;
        // One frame at 60 a second covers 0.45 / 60 units, so the chase speed is 0.45 units a
        // second.
        Host.Step(1f / 60f);
        Assert.Equal(0.45f / 60f, Vector3.Distance(before, enemy.transform.position), 4);
        float distance = Vector3.Distance(enemy.transform.position, new Vector3(1, -1));
        Run(1);
        Assert.True(Vector3.Distance(enemy.transform.position, new Vector3(1, -1)) < distance - 0.3f);
        Assert.InRange(enemy.audio.volume, 0.5f, 1f);
    }

    [Fact]
    public void EnemySeenAgainFallsAsleepStopsAndComesBackQuietly()
    {
        Enemy enemy = WakeEnemy();
        // Aiming back at the enemy stops it and its sound at once; half a second later it stands
        // where it stopped and plays again at 0.05.
        Aim(enemy.transform.position.x, enemy.transform.position.y);
        Run(0.1f);
        Vector3 stopped = enemy.transform.position;
        Assert.False(enemy.audio.isPlaying);
        Assert.True(enemy.GetComponent<SpriteRenderer>().enabled);
        Run(0.5f);
        Assert.Equal(stopped, enemy.transform.position);
        Assert.True(enemy.audio.isPlaying);
        Assert.Equal(0.05f, enemy.audio.volume);

        // Caught while in view, it keeps its sound as it is rather than starting it again.
        Vector2 toEnemy = (stopped - Find("Player").transform.position).ToVector2().normalized;
        Move(toEnemy.x, toEnemy.y);
        for (int i = 0; i < 300 && Text() == null; i++) Host.Step(1f / 60f);
        Run(0.1f);
        Assert.NotNull(Text());
        Assert.Equal(0.05f, enemy.audio.volume);
    }

    [Fact]
    public void WalledOffEnemyLogsPathErrorsEvery1Point5SecondsOr0Point3WhenClose()
    {
        foreach (bool close in new[] { false, true })
        {
            Host.Clear();
            Level.Build();
            // Four thin walls box in the enemy at (2, 1.5), so no path to the player can be found.
            Level.Wall(2f, 1.15f, 0.8f, 0.1f);
            Level.Wall(2f, 1.85f, 0.8f, 0.1f);
            Level.Wall(1.65f, 1.5f, 0.1f, 0.6f);
            Level.Wall(2.35f, 1.5f, 0.1f, 0.6f);
            if (close) Find("Player").transform.position = new Vector3(1.2f, 0.8f);
            // The split count minus one is how often the message occurs. Within 0.95 seconds, one
            // error every 1.5 seconds gives 1, and one every 0.3 seconds gives 4, at 0, 0.3, 0.6
            // and 0.9.
            string errors = Errors(() => Run(0.95f));
            Assert.Equal(close ? 4 : 1, errors.Split("Some kind of path error!").Length - 1);
        }
    }

    [Fact]
    public void CaughtPlayerLosesAndAClickAfterASecondRestarts()
    {
        Level.Build();
        GameObject enemy = Find("Enemy"), player = Find("Player");
        // The enemy starts half a unit right of the player, who walks into it at 0.7 units a
        // second, well within 0.6 seconds.
        enemy.transform.position = new Vector3(-1.5f, -1);
        Aim(-3, -1);
        Move(1, 0);
        Run(0.6f);
        Assert.Equal("www.gamesite.example\n\n\n\n\nYou didn't make it.", Text());
        Assert.True(enemy.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(Vector2.zero, enemy.GetComponent<Rigidbody2D>().velocity);
        Vector3 caught = player.transform.position;
        Move(0, 0);
        // A click before the restart prompt shows is ignored: the player stays put and no prompt
        // appears.
        Host.PressButton("Fire1");
        Run(0.5f);
        Assert.Equal(caught, player.transform.position);
        Assert.DoesNotContain("Click", Text());

        Run(0.5f);
        Assert.EndsWith("You didn't make it.\nClick to restart.", Text());
        // Once the prompt shows, a click and one frame clear the text and put player and enemy
        // back on their start points, with the enemy hidden again.
        Host.PressButton("Fire1");
        Host.Step(1f / 60f);
        Assert.Null(Text());
        Assert.Equal(new Vector3(-2, -1), player.transform.position);
        Assert.Equal(new Vector3(-1.5f, -1), enemy.transform.position);
        Assert.False(enemy.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void ReachingTheExitWinsAndRevealsTheLevelUntilARestart()
    {
        Level.Build();
        Wall[] walls = GameObject.FindGameObjectsWithTag("Wall").Select(w => w.GetComponent<Wall>()).ToArray();
        Aim(-3, -2);
        Move(-1, -1);
        // Walking down and left reaches the exit; the loop stops on the first frame with text,
        // after two seconds at most.
        for (int i = 0; i < 120 && Text() == null; i++) Host.Step(1f / 60f);
        Move(0, 0);
        Assert.Equal("www.gamesite.example\n\n\n\n\nYou made it!", Text());
        Assert.True(Find("Enemy").GetComponent<SpriteRenderer>().enabled);
        int lit = walls.Count(Lit);
        Assert.True(lit < walls.Length);
        // One frame after the win lights one more wall, and within three seconds every wall is
        // lit.
        Host.Step(1f / 60f);
        Assert.Equal(lit + 1, walls.Count(Lit));
        Run(3);
        Assert.All(walls, w => Assert.True(Lit(w)));

        Host.PressButton("Fire1");
        // 2.5 seconds after the restart, past the two-second fade delay, at least one wall is dark
        // again.
        Run(2.5f);
        Assert.Null(Text());
        Assert.Contains(walls, w => !Lit(w));
    }

    [Fact]
    public void WallStaysLitWhileThePlayerPushesAgainstIt()
    {
        Level.Build();
        // Aiming straight up from (-2, -1) leaves the bottom wall at (0, -2.1) outside the cone.
        // Pushing down for 4 seconds, twice the fade delay, must still keep that wall lit, with
        // the player held near y = -1.89.
        Aim(-2, 2.5f);
        Move(0, -1);
        Run(4);
        Assert.InRange(Find("Player").transform.position.y, -1.9f, -1.88f);
        Assert.True(Lit(WallAt(0, -2.1f)));
        Assert.True(Lit(WallAt(0, 1)));
    }

    [Fact]
    public void KeyMTogglesTheSound()
    {
        Level.Build();
        // Each M press flips AudioListener.volume between 1 and 0, checked after a few frames.
        AudioListener.volume = 1;
        Host.PressKey(KeyCode.M);
        Run(0.1f);
        Assert.Equal(0f, AudioListener.volume);
        Host.PressKey(KeyCode.M);
        Run(0.1f);
        Assert.Equal(1f, AudioListener.volume);
    }
}
