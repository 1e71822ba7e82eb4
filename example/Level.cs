using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;

/// <summary>
/// Builds through the engine stand-in what a scene would hold: the objects, their components and
/// their inspector fields.
/// </summary>
public static class Level
{
    public static readonly Color WallColour = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// The level: a 6 by 4 room round the origin, an inner wall from its top down to y = 0 at
    /// x = 0, the player at (-2, -1), the enemy at (2, 1.5) and the exit in the bottom-left corner.
    /// </summary>
    public static void Build()
    {
        Screen.SetResolution(800, 600, false);
        Camera(2.5f);
        Game();
        Wall(-3.1f, 0f, 0.2f, 4.4f);
        Wall(3.1f, 0f, 0.2f, 4.4f);
        Wall(0f, 2.1f, 6.4f, 0.2f);
        Wall(0f, -2.1f, 6.4f, 0.2f);
        Wall(0f, 1f, 0.2f, 2f);
        Enemy(2f, 1.5f, Player(-2f, -1f));
        Exit(-2.7f, -1.7f);
    }

    public static Camera Camera(float orthographicSize)
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Camera component = camera.AddComponent<Camera>();
        component.orthographic = true;
        component.orthographicSize = orthographicSize;
        return component;
    }

    public static Game Game()
    {
        GameObject game = new GameObject("Game") { tag = "GameController" };
        Game component = game.AddComponent<Game>();
        component.gameOverText = new GameObject("Game Over Text");
        component.gameOverText.AddComponent<GUIText>();
        return component;
    }

    public static GameObject Player(float x, float y)
    {
        GameObject player = Box("Player", x, y, 0.2f, 0.2f);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        player.AddComponent<Rigidbody2D>();
        GameObject fieldOfView = new GameObject("Field Of View");
        fieldOfView.AddComponent<MeshFilter>();
        fieldOfView.AddComponent<FieldOfView>();
        player.AddComponent<PlayerController>().fieldOfView = fieldOfView;
        return player;
    }

    /// <summary>A wall with a corner object at each of its four corners.</summary>
    public static Wall Wall(float x, float y, float width, float height)
    {
        GameObject wall = Box("Wall", x, y, width, height);
        wall.tag = "Wall";
        wall.layer = LayerMask.NameToLayer("Walls");
        wall.AddComponent<SpriteRenderer>().color = WallColour;
        Wall component = wall.AddComponent<Wall>();
        component.highlightedColour = new Color(1f, 0.9f, 0.5f);
        component.wallCorners = new List<GameObject>();
        foreach (bool top in new[] { true, false })
        foreach (bool left in new[] { true, false })
        {
            GameObject corner = new GameObject("Wall Corner") { tag = "WallCorner" };
            corner.transform.position = new Vector3(x + (left ? -width : width) / 2, y + (top ? height : -height) / 2);
            WallCorner wallCorner = corner.AddComponent<WallCorner>();
            wallCorner.Wall = wall;
            wallCorner.Top = top;
            wallCorner.Left = left;
            component.wallCorners.Add(corner);
        }
        return component;
    }

    public static Enemy Enemy(float x, float y, GameObject player)
    {
        GameObject enemy = Box("Enemy", x, y, 0.2f, 0.2f);
        enemy.tag = "Enemy";
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<Seeker>();
        Enemy component = enemy.AddComponent<Enemy>();
        component.player = player;
        // Missing art: a blank half-second clip stands in for the sleep sound.
        component.sleepClip = AudioClip.Create("Sleep", 22050, 1, 44100, false);
        return component;
    }

    public static Exit Exit(float x, float y)
    {
        GameObject exit = Box("Exit", x, y, 0.4f, 0.4f);
        exit.GetComponent<BoxCollider2D>().isTrigger = true;
        return exit.AddComponent<Exit>();
    }

    static GameObject Box(string name, float x, float y, float width, float height)
    {
        GameObject box = new GameObject(name);
        box.transform.position = new Vector3(x, y);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    /// <summary>How many walls are not at their own colour.</summary>
    public static int LitWalls()
    {
        return GameObject.FindGameObjectsWithTag("Wall").Count(w => w.GetComponent<SpriteRenderer>().color != WallColour);
    }
}
