using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the level, then plays it from commands read one a line from standard input,
/// printing after each what the screen would show.
/// </summary>
public static class Program
{
    const string Commands = "commands: move H V | mouse X Y | key M | click | wait S";
    const float Frame = 1f / 60f;

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Level.Build();
        Host.Step(Frame);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0) continue;
            if (!Run(word))
            {
                Console.WriteLine(Commands);
                continue;
            }
            Console.WriteLine(Show());
        }
    }

    static bool Run(string[] word)
    {
        float[] n = word.Skip(1).Select(w => float.TryParse(w, out float v) ? v : float.NaN).ToArray();
        bool numbers = n.All(v => !float.IsNaN(v));
        switch (word[0])
        {
            case "move" when n.Length == 2 && numbers:
                Host.SetAxis("Horizontal", Math.Clamp(n[0], -1f, 1f));
                Host.SetAxis("Vertical", Math.Clamp(n[1], -1f, 1f));
                return true;
            case "mouse" when n.Length == 2 && numbers:
                Host.SetMousePosition(new Vector3(n[0], n[1]));
                return true;
            case "key" when word.Length == 2 && word[1] == "M":
                Host.PressKey(KeyCode.M);
                Host.Step(Frame);
                return true;
            case "click" when word.Length == 1:
                Host.PressButton("Fire1");
                Host.Step(Frame);
                return true;
            case "wait" when n.Length == 1 && numbers:
                for (int i = 0; i < Math.Round(n[0] / Frame); i++) Host.Step(Frame);
                return true;
        }
        return false;
    }

    static string Show()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");
        GameObject text = GameObject.FindGameObjectWithTag("GameController").GetComponent<Game>().gameOverText;
        string shown = text.activeSelf ? " text=\"" + text.GetComponent<GUIText>().text.Replace("\n\n\n\n\n", " ").Replace("\n", " ") + "\"" : "";
        return string.Format("t={0:F2} player={1} aim={2} enemy={3} {4} view={5} lit={6} volume={7}{8}",
            Time.time, player.transform.position.ToVector2(), player.GetComponent<PlayerController>().AimDir,
            enemy.transform.position.ToVector2(), enemy.GetComponent<SpriteRenderer>().enabled ? "shown" : "hidden",
            player.GetComponent<PlayerController>().fieldOfView.GetComponent<MeshFilter>().mesh.vertices.Length, Level.LitWalls(), AudioListener.volume, shown);
    }
}
