using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: starts the first scene, runs frames at 60 a second of game time and takes
/// the typed commands.
/// </summary>
public static class Host
{
    public const float frameTime = 1 / 60f;

    public static bool autoplay;
    public static bool mobile;

    static Host()
    {
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[scene] " + scene.name);
    }

    /// <summary>
    /// A fresh start of the program: no objects, the Steam client started (or not running), and the
    /// first scene loaded with the persistent Overlord object in it.
    /// </summary>
    public static void Boot(string firstScene = "Splash", bool autoplay = false, bool noSteam = false, bool mobile = false)
    {
        Host.autoplay = autoplay;
        Host.mobile = mobile;
        Engine.Reset();
        InProcessSteam.Start(!noSteam);
        Scenes.Register();
        SceneManager.LoadScene(firstScene);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / frameTime); i++)
            Engine.Frame(frameTime);
    }

    /// <summary>
    /// Runs one command; false when it is quit.
    /// </summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "keys":
                foreach (string name in words.Skip(1))
                {
                    if (Enum.TryParse(name, true, out KeyCode key))
                        Input.QueueKey(key);
                    else
                        Console.WriteLine("unknown key " + name);
                }
                break;
            case "touch" when words.Length == 3:
                Input.QueueTouch(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
                break;
            case "wait" when words.Length == 2:
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "screen":
                Console.Write(Screen());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: keys K..., touch X Y, wait SECONDS, screen, quit");
                break;
        }
        return true;
    }

    /// <summary>
    /// The active scene, then every active object that shows something: its path, and its text or
    /// its sprite's name and position.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("Scene: " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            Describe(root, root.name, screen);
        return screen.ToString();
    }

    private static void Describe(GameObject go, string path, StringBuilder screen)
    {
        if (!go.activeInHierarchy)
            return;

        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled && text.text != "")
            screen.Append(path + ": \"" + text.text + "\"" + Alpha(text.color) + "\n");

        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null && sprite.enabled && sprite.sprite != null)
            screen.Append(path + " " + go.transform.position + ": " + sprite.sprite.name + Alpha(sprite.color) + "\n");

        Image image = go.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null)
            screen.Append(path + ": " + image.sprite.name + Alpha(image.color) + "\n");

        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            Describe(child, path + "/" + child.name, screen);
        }
    }

    private static string Alpha(Color color) => color.a < 1 ? string.Format(CultureInfo.InvariantCulture, " (alpha {0:0.00})", color.a) : "";
}
