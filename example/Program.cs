// The example that starts the game. It does the host's part, as Unity would: it registers the
// scenes, feeds the keyboard and mouse from standard input one line a frame, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Game.Start(args.Length > 0 ? args[0] : "0");
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            Game.Step(line);
        }
    }
}

public static class Game
{
    // The mouse, in world units; it stays where it was last put.
    static Vector3 mouse;

    static Game()
    {
        Scenes.Register();
    }

    /// <summary>Loads a scene by build index or name.</summary>
    public static void Start(string scene)
    {
        // A player build ships an empty SavedRockets folder beside the player.
        Directory.CreateDirectory("SavedRockets");
        Engine.Boot(int.TryParse(scene, out int index) ? index : Array.IndexOf(Scenes.Names, scene));
    }

    /// <summary>Takes one line of input: see the README.</summary>
    public static void Step(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "show":
                Show();
                return;
            case "type":
                Engine.Guard(() => GameObject.Find("TextMeshPro - InputField").GetComponent<TMP_InputField>().text = rest);
                return;
            case "press":
                Engine.Guard(() => GameObject.Find(rest).GetComponent<Mouseover>().Mousedown());
                return;
            case "release":
                Engine.Guard(() =>
                {
                    GameObject button = GameObject.Find(rest);
                    button.GetComponent<Mouseover>().Mouseup();
                    Scenes.Clicks[rest](button.GetComponent<Buttons>());
                });
                return;
            case "scroll":
                Frame(new KeyCode[0], float.Parse(rest, CultureInfo.InvariantCulture));
                return;
        }
        int frames = 1;
        var keys = new List<KeyCode>();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] xy = word.Split(',');
            if (xy.Length == 2)
            {
                mouse = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
            }
            else if (int.TryParse(word, out int count))
            {
                frames = count;
            }
            else if (Enum.TryParse(word, out KeyCode key))
            {
                keys.Add(key);
            }
            else
            {
                Console.WriteLine("? " + word);
                return;
            }
        }
        for (int i = 0; i < frames && !Engine.Quitting; i++)
        {
            Frame(keys, 0);
        }
    }

    static void Frame(IEnumerable<KeyCode> keys, float scroll)
    {
        Camera camera = Camera.main;
        Input.Feed(keys, camera == null ? Vector3.zero : camera.WorldToScreenPoint(mouse), scroll);
        Engine.Frame();
    }

    // The active objects with their world position and z rotation, texts and sprites.
    static void Show()
    {
        foreach (GameObject g in Engine.Live())
        {
            Vector3 p = g.transform.position;
            string text = g.GetComponent<TMP_Text>()?.text ?? g.GetComponent<TMP_InputField>()?.text ?? g.GetComponent<Text>()?.text;
            SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##}) {3:0.#}°", g.name, p.x, p.y, g.transform.eulerAngles.z)
                + (text == null ? string.Empty : " \"" + text + "\"")
                + (sprite == null ? string.Empty : sprite.enabled ? " sprite shown" : " sprite hidden"));
        }
    }
}
