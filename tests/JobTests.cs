/*
 * Drives the level's scripts frame by frame through the host engine and checks the positions and
 * state they change. The constructor clears the engine's static, shared state before each test,
 * which is also why the assembly runs its tests one at a time. Fields are set with Engine.Set as a
 * scene would, and SendMessage delivers triggers and clicks. Each Engine.Frame holds only the keys
 * given to it, so a key must be left out for a frame before it can go down again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    public JobTests()
    {
        Engine.Reset();
    }

    [Fact]
    public void PlayerWalksRunsAndJumps()
    {
        var player = new GameObject("Player");
        var body = player.AddComponent<Rigidbody>();
        var script = player.AddComponent<Player>();
        Engine.Set(script, "_speed", 3f);
        Engine.Set(script, "_force", 5f);
        // No frame has run yet, so the lock comes from Awake, which AddComponent runs at once.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // W for 0.5 s at speed 3 gives z 1.5; D with LeftShift for 0.5 s gives x 3, twice the
        // walking distance.
        Engine.Frame(0.5f, KeyCode.W);
        Engine.Frame(0.5f, KeyCode.D, KeyCode.LeftShift);
        Assert.Equal(3f, player.transform.position.x, 3);
        Assert.Equal(1.5f, player.transform.position.z, 3);

        // Space held over two frames is expected to give one impulse: 5 on a mass of 1 makes
        // velocity 5, not 10.
        Engine.Frame(0.1f, KeyCode.Space);
        Engine.Frame(0.1f, KeyCode.Space);
        Assert.Equal(5f, body.velocity.y, 3);
    }

    [Fact]
    public void EnemyChasesThePlayerNearbyElseWalksHome()
    {
        var player = new GameObject("Player");
        var home = new GameObject("Home");
        var enemy = new GameObject("Enemy").AddComponent<EnemyMove>();
        enemy.igrok = player.transform;
        enemy.point = home.transform;
        enemy.distance = 5;
        enemy.speed = 2f;
        enemy.speedHouse = 1f;
        enemy.transform.position = new Vector3(3f, 0f, 0f);

        // The player at the origin is 3 away, within 5, so the enemy closes 2 × 0.5 = 1 and
        // reaches x 2.
        Engine.Frame(0.5f);
        Assert.Equal(2f, enemy.transform.position.x, 3);

        // Now 12 away, beyond 5, the enemy heads home at speedHouse: 1 × 0.5 = 0.5 towards x 4
        // gives 2.5.
        player.transform.position = new Vector3(-10f, 0f, 0f);
        home.transform.position = new Vector3(4f, 0f, 0f);
        Engine.Frame(0.5f);
        Assert.Equal(2.5f, enemy.transform.position.x, 3);
    }

    [Fact]
    public void CameraFollowsThePlayerWithinBounds()
    {
        var player = new GameObject("Player");
        player.transform.position = new Vector3(20f, 1f, 3f);
        var cam = new GameObject("Camera").AddComponent<MoveCam>();
        Engine.Set(cam, "_player", player.transform);
        Engine.Set(cam, "_minX", -5f);
        Engine.Set(cam, "_maxX", 5f);
        Engine.Set(cam, "_maxY", 10f);
        Engine.Set(cam, "_minZ", -20f);

        // x is clamped from 20 to 5; _maxZ is never set, so it stays 0 and z -5 lies within [-20,
        // 0].
        Engine.Frame(0.1f);
        Assert.Equal("(5.00, 1.00, -5.00)", cam.transform.position.ToString());
    }

    [Fact]
    public void ButtonRaisesThePlatformWhilePressed()
    {
        var platform = new GameObject("Platform");
        var up = new GameObject("Up");
        up.transform.position = new Vector3(0f, 4f, 0f);
        var button = new GameObject("Button");
        var animator = button.AddComponent<Animator>();
        var onOff = button.AddComponent<ON_OFF>();
        Engine.Set(onOff, "_platform", platform.transform);
        Engine.Set(onOff, "_point", new[] { new GameObject("Down").transform, up.transform });
        Engine.Set(onOff, "_speed", 2f);
        Engine.Set(onOff, "_animator", animator);
        var player = new GameObject("Player").AddComponent<Collider>();

        button.SendMessage("OnTriggerEnter", player);
        Assert.True(animator.GetBool("luk"));
        // 25 frames are 2.5 s; at speed 2 the 4 units up take 2 s, so the platform has arrived.
        Frames(25);
        Assert.Equal(4f, platform.transform.position.y, 3);

        button.SendMessage("OnTriggerExit", player);
        Assert.False(animator.GetBool("luk"));
        Frames(25);
        Assert.Equal(0f, platform.transform.position.y, 3);
    }

    [Fact]
    public void TeleportMovesOnlyThePlayerWhenEGoesDown()
    {
        var target = new GameObject("Target");
        target.transform.position = new Vector3(5f, 0f, 5f);
        var zone = new GameObject("Teleport");
        zone.AddComponent<teleport>()._pointTeleport = target.transform;
        var player = new GameObject("Player") { tag = "Player" }.AddComponent<Collider>();
        var box = new GameObject("Box").AddComponent<Collider>();

        // The untagged box is in the zone when E goes down, and must not move.
        zone.SendMessage("OnTriggerStay", box);
        Engine.Frame(0.1f, KeyCode.E);
        // The box leaving must not clear the player; this frame without E lets E go down again in
        // the next one.
        zone.SendMessage("OnTriggerStay", player);
        zone.SendMessage("OnTriggerExit", box);
        Engine.Frame(0.1f);
        Assert.Equal(0f, box.transform.position.x);
        Assert.Equal(0f, player.transform.position.x);

        // E goes down afresh, so the player jumps to the target's x 5.
        Engine.Frame(0.1f, KeyCode.E);
        Assert.Equal(5f, player.transform.position.x);

        player.transform.position = default;
        zone.SendMessage("OnTriggerExit", player);
        Engine.Frame(0.1f);
        Engine.Frame(0.1f, KeyCode.E);
        Assert.Equal(0f, player.transform.position.x);
    }

    [Fact]
    public void EscapePausesAndResumesAndMenuLoadsSceneZero()
    {
        var manager = Manager(out _);

        // The second Escape is held, not down, so only one toggle happens: paused, time stopped,
        // cursor free.
        Engine.Frame(0.1f, KeyCode.Escape);
        Engine.Frame(0.1f, KeyCode.Escape);
        Assert.True(manager._panelPause.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        Engine.Frame(0.1f);
        Engine.Frame(0.1f, KeyCode.Escape);
        Assert.False(manager._panelPause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Engine.Frame(0.1f, KeyCode.Escape);
        manager.gameObject.SendMessage("MenuGame");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, SceneManager.lastLoaded);
    }

    [Theory]
    [InlineData("StartGame")]
    [InlineData("Exit")]
    public void StartGameAndExitFadeInOverASecondFirst(string button)
    {
        var manager = Manager(out var fade);
        Engine.Frame(0.1f);
        manager.gameObject.SendMessage(button);
        Assert.True(manager._panel.activeSelf);
        // After 0.8 s the fade is near 0.9 and nothing has happened; four more frames reach 1, and
        // only then the load or quit.
        Frames(8);
        Assert.InRange(fade.alpha, 0.85f, 0.95f);
        Assert.Equal(-1, SceneManager.lastLoaded);
        Assert.False(Application.quitCalled);

        Frames(4);
        Assert.True(fade.alpha >= 1f);
        Assert.Equal(button == "StartGame" ? 1 : -1, SceneManager.lastLoaded);
        Assert.Equal(button == "Exit", Application.quitCalled);
    }

    internal static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(0.1f);
        }
    }

    private static GameManager Manager(out CanvasGroup fade)
    {
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager._panel = new GameObject("Panel");
        fade = manager._panel.AddComponent<CanvasGroup>();
        fade.alpha = 0f;
        manager._panel.SetActive(false);
        manager._panelPause = new GameObject("PanelPause");
        manager._panelPause.SetActive(false);
        return manager;
    }
}
