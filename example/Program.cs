// The host's part of the Unity engine for one level: builds its objects as the scene would, then runs
// a frame of 0.1 s for each line of standard input and prints the level's state after it.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Every object made by Create, keyed by name, so a trigger verb can find its target; a
    /// repeated name would keep only the last object.
    /// </summary>
    private static readonly Dictionary<string, GameObject> Level = new Dictionary<string, GameObject>();
    /// <summary>
    /// Input verbs that become trigger messages, each sent with the player's collider, so "enter
    /// Button" acts as if the player had walked onto the button.
    /// </summary>
    private static readonly Dictionary<string, string> Triggers = new Dictionary<string, string>
    {
        ["enter"] = "OnTriggerEnter",
        ["stay"] = "OnTriggerStay",
        ["exit"] = "OnTriggerExit"
    };

    public static void Main()
    {
        var player = Create("Player", 0f, 0f, 0f);
        player.tag = "Player";
        var body = player.AddComponent<Rigidbody>();
        var playerCollider = player.AddComponent<Collider>();
        // Adding a component to an active object runs its Awake at once, before the Engine.Set
        // calls below; Start runs only in the first frame, after them.
        var playerScript = player.AddComponent<Player>();
        Engine.Set(playerScript, "_speed", 1f);
        Engine.Set(playerScript, "_force", 5f);

        // The enemy starts on its own home point, 6 units from the player and so beyond its
        // distance of 4.
        var enemy = Create("Enemy", 6f, 0f, 0f).AddComponent<EnemyMove>();
        enemy.igrok = player.transform;
        enemy.point = Create("EnemyHome", 6f, 0f, 0f).transform;
        enemy.distance = 4;
        enemy.speed = 1.5f;
        enemy.speedHouse = 1f;

        var moveCam = Create("Camera", 0f, 0f, -8f).AddComponent<MoveCam>();
        Engine.Set(moveCam, "_player", player.transform);
        Engine.Set(moveCam, "_minX", -10f);
        Engine.Set(moveCam, "_maxX", 10f);
        Engine.Set(moveCam, "_maxY", 5f);
        Engine.Set(moveCam, "_minZ", -20f);
        Engine.Set(moveCam, "_maxZ", 10f);

        var button = Create("Button", 0f, 0f, 3f);
        var animator = button.AddComponent<Animator>();
        var onOff = button.AddComponent<ON_OFF>();
        var platform = Create("Platform", 0f, 0f, 5f);
        Engine.Set(onOff, "_platform", platform.transform);
        // _point[0] is the platform's start and _point[1] lies 3 above it; in the tests the
        // platform rises to the second while pressed and sinks back after exit.
        Engine.Set(onOff, "_point", new[] { Create("PlatformDown", 0f, 0f, 5f).transform, Create("PlatformUp", 0f, 3f, 5f).transform });
        Engine.Set(onOff, "_speed", 1f);
        Engine.Set(onOff, "_animator", animator);

        Create("Teleport", -3f, 0f, 0f).AddComponent<teleport>()._pointTeleport = Create("TeleportPoint", 10f, 0f, 10f).transform;

        var manager = Create("GameManager", 0f, 0f, 0f).AddComponent<GameManager>();
        // The panel starts hidden and transparent; in the tests StartGame and Exit show it and
        // fade it in before the load or quit.
        manager._panel = Create("Panel", 0f, 0f, 0f);
        var fade = manager._panel.AddComponent<CanvasGroup>();
        fade.alpha = 0f;
        manager._panel.SetActive(false);
        manager._panelPause = Create("PanelPause", 0f, 0f, 0f);
        manager._panelPause.SetActive(false);

        var door = Create("Door", 2f, 0f, 8f);
        var leaf = Create("Leaf", 0f, 0f, 0f).transform;
        // Leaf is parented first, since adding SapAnimator to the active Door runs its Awake at
        // once.
        leaf.parent = door.transform;
        var doorAnimator = door.AddComponent<SapAnimator>();

        string line;
        // One frame per line, numbered from 1, until input ends; an empty line still runs a frame
        // with no keys.
        for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
        {
            var keys = new List<KeyCode>();
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string verb = null, name = null;
            for (int i = 0; i < words.Length; i++)
            {
                // Only the first verb counts, and it takes the next word as its name whatever that
                // word is: in "play W" the W is a name; a verb as the last word is reported as
                // unknown.
                if (verb == null && i + 1 < words.Length && (Triggers.ContainsKey(words[i]) || words[i] is "click" or "play" or "stop"))
                {
                    verb = words[i];
                    name = words[++i];
                }
                else if (Array.IndexOf(Enum.GetNames<KeyCode>(), words[i]) >= 0)
                {
                    keys.Add(Enum.Parse<KeyCode>(words[i]));
                }
                else
                {
                    Console.WriteLine("Unknown word: " + words[i]);
                }
            }

            if (verb == "play")
            {
                doorAnimator.PlayAnimation(name);
            }
            else if (verb == "stop")
            {
                doorAnimator.StopAnimation(name);
            }
            else if (verb == "click" && name is "StartGame" or "Exit" or "MenuGame")
            {
                manager.gameObject.SendMessage(name);
            }
            else if (verb != null && Triggers.TryGetValue(verb, out string message) && Level.TryGetValue(name, out var target))
            {
                target.SendMessage(message, playerCollider);
            }
            else if (verb != null)
            {
                Console.WriteLine("Unknown word: " + name);
            }

            // Scaled by Time.timeScale, so while paused the scripts see a deltaTime of 0.
            Engine.Frame(0.1f, keys.ToArray());

            Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "frame {0}: player {1} v {2} | enemy {3} | camera {4} | platform {5} | luk {6} | pause {7} | timeScale {8} | cursor {9} | fade {10:F2} | scene {11} | quit {12} | leaf {13}",
                frame, player.transform.position, body.velocity, enemy.transform.position, moveCam.transform.position,
                platform.transform.position, animator.GetBool("luk"), manager._panelPause.activeSelf ? "on" : "off",
                Time.timeScale, Cursor.lockState, fade.alpha, SceneManager.lastLoaded, Application.quitCalled, leaf.localPosition));
        }
    }

    private static GameObject Create(string name, float x, float y, float z)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, z);
        Level[name] = gameObject;
        return gameObject;
    }
}
