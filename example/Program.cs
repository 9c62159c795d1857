/*
 * Drives the game from text in place of a player. Main registers the scenes, makes the music
 * object, requests the first scene and runs one frame so it gets built. It then takes one command
 * a line from standard input until input ends or the game quits. Each line is echoed and handed to
 * Execute, which sends messages to named objects, moves the player or runs frames. Print then
 * writes the resulting state.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the Unity player's part, and reads the player's clicks and moves from standard
/// input, one command a line, printing the state after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Fixes number parsing and formatting to the invariant culture, so "move 1.5 0 0" reads
        // the same and output uses dots whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Scenes.Music();
        SceneManager.LoadScene(Scenes.names[0]);
        // LoadScene only takes effect at the end of a frame, so one 0.02 second frame is run to
        // build the main menu before the first Print.
        Engine.Run(Engine.step);
        Print();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) {
            Console.WriteLine("> " + line);
            try {
                Execute(line, line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            } catch (FormatException) {
                Console.WriteLine("not a number: " + line);
            }
            Print();
        }
    }

    static void Execute(string line, string[] words)
    {
        string command = words.Length > 0 ? words[0] : "";
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Only an active object can be found by name, so an object that is still inactive cannot
        // be a target.
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        if ((command == "send" || command == "touch") && words.Length > 1 && target == null) {
            Console.WriteLine("no active object named " + words[1]);
        } else if (command == "send" && words.Length > 2) {
            // A button's argument names a panel, or is passed on as it is.
            object argument = words.Length > 3 ? Object.FindObjectsOfType<CanvasGroup>(true).FirstOrDefault(p => p.name == words[3]) ?? (object)words[3] : null;
            target.SendMessage(words[2], argument);
        } else if (command == "touch" && words.Length == 2 && player != null) {
            // Stands in for the player walking into a trigger: the target's OnTriggerEnter gets
            // the player's collider.
            target.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        } else if (command == "move" && words.Length == 4 && player != null) {
            player.transform.position = new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]));
        } else if (command == "wait" && words.Length == 2) {
            // Runs seconds/0.02 frames, rounded: "wait 1" runs 50 frames. With time scale 0 those
            // frames still run, but game time stays put.
            Engine.Run(float.Parse(words[1]));
        } else {
            Console.WriteLine("unknown command: " + line);
        }
    }

    static void Print()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name} | time {Time.time:F2} | time scale {Time.timeScale}");
        // Only active panels are listed, so a panel drops off this line once it is deactivated.
        Console.WriteLine("panels: " + string.Join(", ", Object.FindObjectsOfType<CanvasGroup>().Select(p => $"{p.name} {p.alpha:F2}")));
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null) {
            Transform checkpoint = player.GetComponent<PlayerController>().checkpoint;
            AudioClip clip = player.GetComponent<AudioSource>().clip;
            Console.WriteLine($"player {player.transform.position} | checkpoint {(checkpoint != null ? checkpoint.name : "none")} | clip {(clip != null ? clip.name : "none")}");
        }
        foreach (NpcController npc in Object.FindObjectsOfType<NpcController>()) {
            Console.WriteLine($"enemy {npc.name} {npc.status} {npc.transform.position}");
        }
        GameObject music = GameObject.FindGameObjectWithTag("BgMusicManager");
        Console.WriteLine("music " + (music != null ? music.GetComponent<AudioSource>().clip.name : "none"));
        Console.WriteLine("prefs: " + string.Join(", ", new[] { "WorldSaved", "HappyWorld" }.Concat(Scenes.names).Where(PlayerPrefs.HasKey)));
        foreach (Volume volume in Object.FindObjectsOfType<Volume>()) {
            volume.profile.TryGet(out ColorAdjustments colors);
            Console.WriteLine($"hue shift {colors.hueShift.value:F2}");
        }
        Console.WriteLine();
    }
}
