/*
 * Tests the game's menus, levels, player, enemies, music and ending by loading its real scenes and
 * advancing time through Engine instead of waiting in real time. Each test class derives from
 * World, whose constructor clears Engine, PlayerPrefs-driven progress hooks and GameManager's
 * static events, then registers the scenes. Tests then step time, poke objects through SendMessage
 * or direct calls, and assert on scene names, panel state, positions and audio clips. Test
 * parallelization is disabled because Engine, GameManager and PlayerPrefs are shared static state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;
using static NpcController;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A cleared world with the start's own scenes, driven as the start's commands do.
/// </summary>
public abstract class World
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one and stops any test
    /// seeing another's leftovers.
    /// </summary>
    protected World()
    {
        Engine.Reset();
        // The events are static, so handlers added by earlier tests, such as the counting lambdas
        // below, would otherwise keep firing and inflate later counts.
        GameManager.OnLevelStartEvent = GameManager.OnLockGameObjectsEvent = GameManager.OnLevelCompleteEvent = GameManager.OnGameOverEvent = null;
        Scenes.Register();
    }

    protected static void Load(string scene)
    {
        // LoadScene completes on the next frame, so one engine step makes the new scene active and
        // its objects findable before the caller looks them up.
        SceneManager.LoadScene(scene);
        Engine.Run(Engine.step);
    }

    protected static void Run(float seconds) { Engine.Run(seconds); }
    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }
    protected static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
    /// <summary>
    /// GameObject.Find returns null for an unknown name, so a misspelled name fails here with a
    /// null reference rather than an assertion.
    /// </summary>
    protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static void Send(string name, string method, object value = null) { GameObject.Find(name).SendMessage(method, value); }
    /// <summary>
    /// Calls the trigger handler directly with the player's collider, so no physics overlap is
    /// needed.
    /// </summary>
    protected static void Touch(string name) { Send(name, "OnTriggerEnter", Player.GetComponent<Collider>()); }
    protected static void Move(float x, float y) { Player.transform.position = new Vector3(x, y, 0); }
    /// <summary>
    /// The true argument includes inactive objects, because hidden panels are deactivated and would
    /// otherwise be missed; First throws if no panel has that name.
    /// </summary>
    protected static CanvasGroup Panel(string name) { return Object.FindObjectsOfType<CanvasGroup>(true).First(p => p.name == name); }
    protected static bool Shown(string name) { return Panel(name).gameObject.activeSelf; }
    protected static float X(string name) { return GameObject.Find(name).transform.position.x; }
    protected static NpcState State(string name) { return Get<NpcController>(name).status; }
}

public class MenuAndLevelTests : World
{
    [Fact]
    public void MainMenuFadesInOpensAndClosesPanelsWipesProgressLoadsAndQuits()
    {
        Load("MainMenu");
        Run(1f);
        Assert.False(Shown("FadePanel"));
        // The panel is the message argument, and one second of fading brings its alpha to 1.
        Send("MainMenuManager", "OpenMenuPanel", Panel("OptionPanel"));
        Run(1f);
        Assert.Equal(1f, Panel("OptionPanel").alpha);
        Send("MainMenuManager", "CloseMenuPanel", Panel("OptionPanel"));
        // A progress key is stored first so the wipe has something to remove.
        PlayerPrefs.SetInt("0_Tutorial", 1);
        Send("MainMenuManager", "DeletePlayerPrefs");
        Run(1f);
        Assert.True(!Shown("OptionPanel") && !PlayerPrefs.HasKey("0_Tutorial"));
        Send("MainMenuManager", "LoadLevel", "0_Tutorial");
        Run(1f);
        Assert.Equal("0_Tutorial", Scene);
        Load("MainMenu");
        Send("MainMenuManager", "CloseApp");
        Run(1f);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LevelOpensOnTheLosePanelAndStartsOnlyAfterStartGame()
    {
        // The counters are subscribed before Load so they catch events raised while the scene
        // starts.
        int locks = 0, starts = 0;
        GameManager.OnLockGameObjectsEvent += () => locks++;
        GameManager.OnLevelStartEvent += () => starts++;
        Load("0_Tutorial");
        Run(1f);
        Assert.True(PlayerPrefs.HasKey("0_Tutorial") && GameObject.Find("NormalWorld") && !GameObject.Find("HappyWorld") && Shown("LosePanel") && starts == 0);
        Send("GameManager", "StartGame");
        // At 0.06 s the lock event has fired but the start has not, so the start follows StartGame
        // after a delay within the next second.
        Run(0.06f);
        Assert.True(locks == 1 && starts == 0);
        Run(1f);
        Assert.True(starts == 1 && !Shown("LosePanel"));
    }

    [Fact]
    public void LevelStartsAtOnceWhenStartLosingSkillsIsOff()
    {
        int starts = 0;
        GameManager.OnLevelStartEvent += () => starts++;
        Load("0_Tutorial");
        // The flag is changed after the scene's first step but before time moves on, and the level
        // then starts with no StartGame call.
        GameManager.instance.startLosingSkills = false;
        Run(1f);
        Assert.True(starts == 1 && !Shown("LosePanel"));
    }

    [Fact]
    public void PauseFreezesFadesWaitsAndInvokesUntilUnpaused()
    {
        Load("0_Tutorial");
        Run(0.1f);
        float fade = Panel("FadePanel").alpha;
        // Pausing before StartGame shows that the requested start, the fades and the enemy's
        // patrol from x = 20 all wait for the unpause.
        Send("GuiManager", "TogglePausa");
        Send("GameManager", "StartGame");
        Run(2f);
        Assert.True(Time.timeScale == 0f && Shown("PausaPanel") && Panel("FadePanel").alpha == fade && Panel("LosePanel").alpha == 1f && X("Enemy") == 20f);
        Send("GuiManager", "TogglePausa");
        Run(2f);
        Assert.True(Time.timeScale == 1f && !Shown("PausaPanel") && !Shown("FadePanel") && !Shown("LosePanel") && X("Enemy") > 20f);
    }

    [Theory]
    [InlineData("LoadNextLevel", null, "EndGame")]
    [InlineData("RestartLevel", null, "0_Tutorial")]
    [InlineData("LoadMainMenu", null, "MainMenu")]
    [InlineData("LoadLevel", "EndGame", "EndGame")]
    public void LevelEndOpensItsPanelAndNavigationLoadsItsSceneAnewEvenWhenPaused(string method, string scene, string expected)
    {
        Load("0_Tutorial");
        Run(1f);
        Touch("EndLevel");
        Run(1f);
        Assert.Equal(1f, Panel("LevelEndPanel").alpha);
        // After a new scene loads, Unity's overloaded equality makes the destroyed manager compare
        // equal to null, which shows the scene really reloaded.
        GameManager first = GameManager.instance;
        Send("GuiManager", "TogglePausa");
        Send("GuiManager", method, scene);
        Run(1f);
        Assert.True(Scene == expected && Time.timeScale == 1f && first == null);
    }
}

public class PlayerTests : World
{
    /// <summary>
    /// Subclasses PlayerAbility only to compare its protected fields with the controller's own
    /// components.
    /// </summary>
    class Probe : PlayerAbility
    {
        public bool Fetched(PlayerController c) { return _controller == c && _rigidbody == c.GetComponent<Rigidbody>() && _animator == c.GetComponent<Animator>() && _collider == c.GetComponent<Collider>(); }
    }

    [Fact]
    public void KillersKillOnlyTheirTagAndCheckpointsSendThePlayerBackOrTheGameEnds()
    {
        Load("0_Tutorial");
        Run(1f);
        int activations = 0;
        Checkpoint checkpoint = Get<Checkpoint>("Checkpoint");
        Killer killer = Get<Killer>("Spikes");
        checkpoint.OnActivated.AddListener(() => activations++);
        killer.OnActivated.AddListener(() => activations++);
        // With the killer set to another tag, touching it leaves the player at x = 15 and the
        // game-over panel hidden.
        killer.tagname = "Enemy";
        Move(15, 0);
        Touch("Spikes");
        Assert.True(X("Player") == 15f && activations == 1 && !Shown("GameoverPanel"));
        killer.tagname = "Player";
        Touch("Checkpoint");
        Touch("Spikes");
        // After the checkpoint is touched, the kill moves the player back to (10, 1), and each
        // touch adds one activation.
        Assert.True(X("Player") == 10f && Player.transform.position.y == 1f && activations == 3);
        PlayerController controller = Player.GetComponent<PlayerController>();
        // With no anchor, the checkpoint's own transform becomes the player's respawn point.
        checkpoint.anchor = null;
        Touch("Checkpoint");
        Assert.Equal(checkpoint.transform, controller.checkpoint);
        // With no respawn point, a kill through the collision path ends the game.
        controller.checkpoint = null;
        killer.OnCollisionEnter(new Collision(Player));
        Run(1f);
        Assert.Equal(1f, Panel("GameoverPanel").alpha);
    }

    [Fact]
    public void AnimationEventsPlayTheirClips()
    {
        Load("0_Tutorial");
        Run(0.1f);
        // Each pair names an animation-event method and the clip it must load into the player's
        // AudioSource.
        foreach (var (method, clip) in new[] { ("PlayFootstepAudio", "footstep"), ("PlayJumpAudio", "jump"), ("PlayLandAudio", "landing"), ("PlayDeadAudio", "dead"), ("PlayRunAudio", "running") }) {
            Send("Player", method);
            Assert.Equal(clip, Player.GetComponent<AudioSource>().clip.name);
        }
    }

    [Fact]
    public void ControllerHandsItsComponentsToEveryAbility()
    {
        Load("0_Tutorial");
        // The probe is added before any time runs, so the controller's startup reaches it too.
        Probe probe = Player.AddComponent<Probe>();
        Run(0.1f);
        Assert.True(probe.Fetched(Player.GetComponent<PlayerController>()));
    }
}

public class EnemyTests : World
{
    [Fact]
    public void EnemiesPatrolWanderChaseAndIdleWhenTheLevelEnds()
    {
        Load("0_Tutorial");
        Vector3 home = GameObject.Find("Wanderer").transform.position;
        Run(2f);
        // The wanderer must have moved but stayed within 3 units of where it began.
        Assert.True(X("Enemy") > 20f && Vector3.Distance(home, GameObject.Find("Wanderer").transform.position) is > 0f and <= 3f);
        Move(X("Enemy") - 2f, 0);
        Run(0.5f);
        // A player 2 units to the enemy's left makes it react and face left, with scale x = -1.
        Assert.True(State("Enemy") == NpcState.React && GameObject.Find("Enemy").transform.localScale.x == -1f);
        Move(0, 0);
        Run(0.1f);
        Assert.Equal(NpcState.Locomotion, State("Enemy"));
        // The wanderer turns idle at once, without any time passing.
        Touch("EndLevel");
        Assert.Equal(NpcState.Idle, State("Wanderer"));
    }

    [Fact]
    public void PatrolWaitsTheReachedWaypointsSpotTimeOrTheDefaultAndLoops()
    {
        Load("0_Tutorial");
        // Over 9.5 s the patrol goes out past 20.5, reaches 26 by 5.5 s and is back at 20 by 9.5
        // s, so the route loops.
        Run(1.5f);
        Assert.True(X("Enemy") > 20.5f);
        Run(4f);
        Assert.Equal(26f, X("Enemy"));
        Run(4f);
        Assert.Equal(20f, X("Enemy"));
    }

    [Fact]
    public void EnemyThatStartsIdleRunsAndTheChaseFollowsTheNearestTarget()
    {
        Load("0_Tutorial");
        Get<NpcController>("Wanderer").startingStatus = NpcState.Idle;
        Get<NpcController>("Enemy").startingStatus = NpcState.Idle;
        // The decoy is 1.5 units from the enemy at (20, 0, 5), while the player at (22, 0, 0) is
        // √29 ≈ 5.4 away, so the enemy chases the decoy and its x drops below 20.
        new GameObject("Decoy") { tag = "Player" }.transform.position = new Vector3(18.5f, 0, 5);
        GameObject.Find("Enemy").transform.position = new Vector3(20, 0, 5);
        Move(22, 0);
        Run(0.3f);
        // An NPC that starts idle has its NavMeshAgent disabled.
        Assert.False(Get<NavMeshAgent>("Wanderer").enabled);
        Assert.True(State("Enemy") == NpcState.React && X("Enemy") < 20f);
    }

    [Fact]
    public void ChaseAfterPatrolStopsAtTheAuthoredStoppingDistanceAtAnyDepth()
    {
        Load("0_Tutorial");
        // With the player at x = 22 on the same depth and a stopping distance of 1, the enemy
        // should halt near x = 21.
        Get<NavMeshAgent>("Enemy").stoppingDistance = 1f;
        GameObject.Find("Enemy").transform.position = new Vector3(20, 0, 5);
        Player.transform.position = new Vector3(22, 0, 5);
        Run(2f);
        Assert.True(State("Enemy") == NpcState.React && X("Enemy") is > 20.5f and < 21.1f);
    }
}

public class MusicAndEndingTests : World
{
    /// <summary>
    /// Reads the name of the clip currently loaded in the music manager's AudioSource.
    /// </summary>
    static string Clip(BMusicManager music) { return music.GetComponent<AudioSource>().clip.name; }

    [Fact]
    public void MusicPlaysItsPlaylistInTurnKeepsOneRepeatWrapsAndSurvivesSceneLoads()
    {
        BMusicManager music = Scenes.Music();
        Load("MainMenu");
        Load("0_Tutorial");
        Run(4.5f);
        // The Unity bool conversion of music checks that the manager was not destroyed by either
        // scene load.
        Assert.True(music && Clip(music) == "track2");
        music.PlayMusic();
        Run(5f);
        Assert.Equal("track3", Clip(music));
        Run(1.1f);
        Assert.Equal("track1", Clip(music));
    }

    [Fact]
    public void SavingTheWorldReturnsToTheMenuEightSecondsAfterTheResult()
    {
        Load("EndGame");
        Run(1f);
        Assert.False(Shown("FadePanel"));
        Send("EndGameManager", "SaveTheWorld");
        // After 8.5 s the result is saved and shown but the scene is unchanged, and one second
        // later it is the menu, so the return falls between 8.5 and 9.5 s.
        Run(8.5f);
        Assert.True(PlayerPrefs.HasKey("WorldSaved") && Panel("SaveTheWorldPanel").alpha == 1f && Scene == "EndGame");
        Run(1f);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void BeingHappyWipesTheProgressAndLoadsTheHappyWorldWhoseHueShifts()
    {
        BMusicManager music = Scenes.Music();
        // Progress keys are stored first so BeHappy can be seen removing them.
        PlayerPrefs.SetInt("WorldSaved", 1);
        PlayerPrefs.SetInt("0_Tutorial", 1);
        Load("EndGame");
        Send("EndGameManager", "BeHappy");
        // This is checked before any time runs, so BeHappy changes the keys and the music at once.
        Assert.True(PlayerPrefs.HasKey("HappyWorld") && !PlayerPrefs.HasKey("WorldSaved") && !PlayerPrefs.HasKey("0_Tutorial") && Clip(music) == "happy");
        Run(1f);
        Assert.True(Scene == "0_Tutorial" && GameObject.Find("HappyWorld") && !GameObject.Find("NormalWorld"));
        Get<Volume>("HappyWorld").profile.TryGet(out ColorAdjustments colors);
        Assert.True(colors.hueShift.value > 0f);
        // Starting just below 180, one more second of shifting ends exactly at 180, the upper
        // bound of URP's hueShift parameter.
        colors.hueShift.value = 179.9f;
        Run(1f);
        Assert.Equal(180f, colors.hueShift.value);
    }
}
