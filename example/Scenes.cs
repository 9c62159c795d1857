/*
 * Builds each scene in code: Register stores one builder per name in build order, and a scene load
 * runs the matching builder, which creates objects with Make and Panel and fills their fields.
 * Music is built once, before any scene. Fields are set right after AddComponent, which has
 * already run Awake and OnEnable on the active object, so scripts see those values only from
 * Start, on the next frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// The build's scenes, in build order, each made in code with the objects that the scripts look up
/// or are handed, filled in as the inspector would.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Position in this array is the build index, so Manager.LoadNextScene from 0_Tutorial (index
    /// 1) loads EndGame (index 2). Print also checks these names as PlayerPrefs keys.
    /// </summary>
    public static readonly string[] names = { "MainMenu", "0_Tutorial", "EndGame" };

    public static void Register()
    {
        Engine.AddScene(names[0], MainMenu);
        Engine.AddScene(names[1], Tutorial);
        Engine.AddScene(names[2], EndGame);
    }

    /// <summary>
    /// The background music, made once before the first scene; its own DontDestroyOnLoad keeps it.
    /// </summary>
    public static BMusicManager Music()
    {
        // Tagged so that Print can find it. The AudioSource goes on before BMusicManager, so it
        // already exists when that script is added and woken.
        GameObject go = Make("BgMusicManager");
        go.tag = "BgMusicManager";
        go.AddComponent<AudioSource>();
        BMusicManager music = go.AddComponent<BMusicManager>();
        music.bgMusics = new[] { Clip("track1", 3f), Clip("track2", 4f), Clip("track3", 5f) };
        music.happybgMusics = Clip("happy", 6f);
        return music;
    }

    static void MainMenu()
    {
        MainMenuManager menu = Make("MainMenuManager").AddComponent<MainMenuManager>();
        menu.fadePanel = Panel("FadePanel");
        menu.selectLevelPanel = Panel("SelectLevelPanel");
        menu.optionPanel = Panel("OptionPanel");
    }

    static void Tutorial()
    {
        GameManager game = Make("GameManager").AddComponent<GameManager>();
        game.normalWorld = Make("NormalWorld");
        game.happyWorld = Make("HappyWorld");
        // The profile must exist before Add. It holds the ColorAdjustments whose hue shift Print
        // reports; without it, TryGet finds nothing.
        game.happyWorld.AddComponent<Volume>().profile = new VolumeProfile();
        game.happyWorld.GetComponent<Volume>().profile.Add<ColorAdjustments>();
        game.happyWorld.AddComponent<HappyScript>();

        GuiManager gui = Make("GuiManager").AddComponent<GuiManager>();
        gui.losePanel = Panel("LosePanel");
        gui.levelEndPanel = Panel("LevelEndPanel");
        gui.gameoverPanel = Panel("GameoverPanel");
        gui.pausaPanel = Panel("PausaPanel");
        gui.fadePanel = Panel("FadePanel");

        // Tagged Player for Execute and Print. PlayerController's Start runs on the next frame,
        // after every component here is added, so it finds the Rigidbody, Animator and Collider
        // and also the PlayerAbility added last.
        GameObject player = Make("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<PlayerController>();
        AnimatorHook hook = player.AddComponent<AnimatorHook>();
        hook.footstepAudio = Clip("footstep", 0.3f);
        hook.jumpAudio = Clip("jump", 0.5f);
        hook.landingAudio = Clip("landing", 0.4f);
        hook.deadAudio = Clip("dead", 1f);
        hook.runningAudio = Clip("running", 0.6f);
        player.AddComponent<PlayerAbility>();

        // The checkpoint is at x 10 with its anchor one unit above it, the spikes are at 15 and
        // the level end is at 50.
        Checkpoint checkpoint = Make("Checkpoint", 10).AddComponent<Checkpoint>();
        checkpoint.anchor = Make("CheckpointAnchor", 10, 1, checkpoint.transform).transform;
        Make("Spikes", 15).AddComponent<Killer>();
        Make("EndLevel", 50).AddComponent<EndLevel>();

        Transform path = Make("EnemyPath").transform;
        // Both waypoints are children of EnemyPath, at x 20 and 26. The enemy starts on the first,
        // and its pathContainer is their parent.
        Make("Waypoint1", 20, 0, path).AddComponent<PathWaypoint>().spotTime = 1f;
        Make("Waypoint2", 26, 0, path).AddComponent<PathWaypoint>();
        Enemy("Enemy", 20, new NpcLocomotion { followPath = true, pathContainer = path, waypoints = new List<PathWaypoint>() },
            new NpcReact { chaseSight = 3f, chaseTargetList = new GameObject[0] });
        Enemy("Wanderer", 40, new NpcLocomotion { sight = 3f, waypoints = new List<PathWaypoint>() },
            new NpcReact { chase = false, chaseTargetList = new GameObject[0] });
    }

    static void EndGame()
    {
        EndGameManager end = Make("EndGameManager").AddComponent<EndGameManager>();
        end.fadePanel = Panel("FadePanel");
        end.resultSaveTheWorldPanel = Panel("SaveTheWorldPanel", 0f);
        end.resultBeHappyPanel = Panel("BeHappyPanel", 0f);
    }

    static void Enemy(string name, float x, NpcLocomotion locomotion, NpcReact react)
    {
        GameObject go = Make(name, x);
        go.AddComponent<Rigidbody>();
        go.AddComponent<Collider>();
        // At speed 2 an agent covers 0.04 units per 0.02 second frame at time scale 1.
        go.AddComponent<NavMeshAgent>().speed = 2f;
        NpcController npc = go.AddComponent<NpcController>();
        npc.idleStatus = new NpcIdle();
        npc.locomotionStatus = locomotion;
        npc.ReactStatus = react;
    }

    /// <summary>
    /// x and y are stored as the world position, even when a parent is given.
    /// </summary>
    static GameObject Make(string name, float x = 0f, float y = 0f, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.transform.SetParent(parent);
        return go;
    }

    static CanvasGroup Panel(string name, float alpha = 1f)
    {
        CanvasGroup panel = Make(name).AddComponent<CanvasGroup>();
        panel.alpha = alpha;
        // Panels start inactive, so Print does not list them until they are opened. The EndGame
        // result panels also start at alpha 0.
        panel.gameObject.SetActive(false);
        return panel;
    }

    /// <summary>
    /// A blank placeholder clip of the given length.
    /// </summary>
    static AudioClip Clip(string name, float seconds)
    {
        // Mono at 44100 samples per second, so 0.5 seconds is 22050 samples and the clip reports a
        // length of 0.5.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
