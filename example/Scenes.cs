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
        GameObject go = Make("BgMusicManager", Vector3.zero);
        go.tag = "BgMusicManager";
        go.AddComponent<AudioSource>();
        BMusicManager music = go.AddComponent<BMusicManager>();
        music.bgMusics = new[] { Clip("track1", 3f), Clip("track2", 4f), Clip("track3", 5f) };
        music.happybgMusics = Clip("happy", 6f);
        return music;
    }

    static void MainMenu()
    {
        MainMenuManager menu = Make("MainMenuManager", Vector3.zero).AddComponent<MainMenuManager>();
        menu.fadePanel = Panel("FadePanel");
        menu.selectLevelPanel = Panel("SelectLevelPanel");
        menu.optionPanel = Panel("OptionPanel");
    }

    static void Tutorial()
    {
        GameManager game = Make("GameManager", Vector3.zero).AddComponent<GameManager>();
        game.normalWorld = Make("NormalWorld", Vector3.zero);
        game.happyWorld = Make("HappyWorld", Vector3.zero);
        game.happyWorld.AddComponent<Volume>().profile = new VolumeProfile();
        game.happyWorld.GetComponent<Volume>().profile.Add<ColorAdjustments>();
        game.happyWorld.AddComponent<HappyScript>();

        GuiManager gui = Make("GuiManager", Vector3.zero).AddComponent<GuiManager>();
        gui.losePanel = Panel("LosePanel");
        gui.levelEndPanel = Panel("LevelEndPanel");
        gui.gameoverPanel = Panel("GameoverPanel");
        gui.pausaPanel = Panel("PausaPanel");
        gui.fadePanel = Panel("FadePanel");

        GameObject player = Make("Player", Vector3.zero);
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

        Checkpoint checkpoint = Make("Checkpoint", new Vector3(10, 0, 0)).AddComponent<Checkpoint>();
        checkpoint.anchor = Make("CheckpointAnchor", new Vector3(10, 1, 0)).transform;
        checkpoint.anchor.SetParent(checkpoint.transform);
        Make("Spikes", new Vector3(15, 0, 0)).AddComponent<Killer>();
        Make("EndLevel", new Vector3(50, 0, 0)).AddComponent<EndLevel>();

        Transform path = Make("EnemyPath", Vector3.zero).transform;
        Make("Waypoint1", new Vector3(20, 0, 0)).AddComponent<PathWaypoint>().spotTime = 1f;
        Make("Waypoint2", new Vector3(26, 0, 0)).AddComponent<PathWaypoint>();
        GameObject.Find("Waypoint1").transform.SetParent(path);
        GameObject.Find("Waypoint2").transform.SetParent(path);
        Enemy("Enemy", new Vector3(20, 0, 0), new NpcLocomotion { followPath = true, pathContainer = path, waypoints = new List<PathWaypoint>() },
            new NpcReact { chaseSight = 3f, chaseTargetList = new GameObject[0] });
        Enemy("Wanderer", new Vector3(40, 0, 0), new NpcLocomotion { sight = 3f, waypoints = new List<PathWaypoint>() },
            new NpcReact { chase = false, chaseTargetList = new GameObject[0] });
    }

    static void EndGame()
    {
        EndGameManager end = Make("EndGameManager", Vector3.zero).AddComponent<EndGameManager>();
        end.fadePanel = Panel("FadePanel");
        end.resultSaveTheWorldPanel = Panel("SaveTheWorldPanel", 0f);
        end.resultBeHappyPanel = Panel("BeHappyPanel", 0f);
    }

    static void Enemy(string name, Vector3 position, NpcLocomotion locomotion, NpcReact react)
    {
        GameObject go = Make(name, position);
        go.AddComponent<Rigidbody>();
        go.AddComponent<Collider>();
        go.AddComponent<NavMeshAgent>().speed = 2f;
        NpcController npc = go.AddComponent<NpcController>();
        npc.idleStatus = new NpcIdle();
        npc.locomotionStatus = locomotion;
        npc.ReactStatus = react;
    }

    static GameObject Make(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    static CanvasGroup Panel(string name, float alpha = 1f)
    {
        CanvasGroup panel = Make(name, Vector3.zero).AddComponent<CanvasGroup>();
        panel.alpha = alpha;
        panel.gameObject.SetActive(false);
        return panel;
    }

    /// <summary>
    /// A blank placeholder clip of the given length.
    /// </summary>
    static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
