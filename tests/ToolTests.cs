/*
 * Drives the House scene with scripted Run commands (scene, click, press, release, tap, wait) and
 * checks door, safe and alarm state, the player's progress bar, the context panel and playing
 * clips. Each test records Heat and Time.time, lets the game run, then compares NoiseSince with a
 * GameRules per-second rate within 0.1.
 */
using System.Globalization;
using System.Linq;
using HouseScene;
using UnityEngine;
using Xunit;

/// <summary>The held tools of the House scene: crowbar on the door, blow torch on the safe, hack on the alarm.</summary>
public class ToolTests : GameTest
{
    /// <summary>
    /// Prefix for buttons spawned under the context panel clone, joined with a button name for
    /// Find, press and release.
    /// </summary>
    const string Panel = "ContextButtonPanel(Clone)/";

    /// <summary>The centre of tile (i, j) of the ground floor.</summary>
    static Vector2 Centre(int i, int j) => new Vector2(0.5f * (i - j), 0.25f * (i + j + 1));

    /// <summary>Starts the House scene and puts the player on tile (i, j), as a walk there would.</summary>
    static void StartAt(int i, int j)
    {
        Run("scene House", "wait 0.1");
        Player.Instance.transform.position = Centre(i, j);
        // Moving the transform directly does not update the room, so the current room is
        // recomputed here.
        House.Instance.UpdateCurrentRoom();
    }

    /// <summary>
    /// Invariant culture keeps the decimal point in wait and tap arguments, so 1.5 never becomes
    /// 1,5 under a comma locale.
    /// </summary>
    static string F(float f) => f.ToString(CultureInfo.InvariantCulture);

    static float Heat => Hud.Instance.heatMeter.Heat;

    /// <summary>Heat gained since (heat, time) beyond the one a second that heist time adds: the noise.</summary>
    static float NoiseSince(float heat, float time) => Heat - heat - (Time.time - time);

    /// <summary>
    /// Searches every AudioSource in the scene and matches by clip name, so any source playing that
    /// clip counts.
    /// </summary>
    static bool Playing(string clip) =>
        Object.FindObjectsOfType<AudioSource>().Any(s => s.clip != null && s.clip.name == clip && s.isPlaying);

    [Fact]
    public void CrowbarHeldOpensTheDoorWithNoiseEachSecondAndReleaseCancels()
    {
        StartAt(-6, -2);
        Door door = Find("House/Floor0/Entrances/Door").GetComponent<Door>();
        Run("click House/Floor0/Entrances/Door", "wait 2");
        Assert.NotNull(Find(Panel + "ButtonLockPick(Clone)"));

        // Releasing after one second, before the timer ends, must leave no progress bar, no
        // BreakDoorAction and the door still interactive.
        Run("press " + Panel + "ButtonCrowbar(Clone)", "wait 1", "release " + Panel + "ButtonCrowbar(Clone)");
        Assert.False(Player.Instance.progressBar.fill.enabled);
        Assert.Null(Find("BreakDoorAction(Clone)"));
        Assert.Equal(Entrance.eState.INTERACTIVE, door.State);

        float heat = Heat, time = Time.time;
        // Stops half a second short of the crowbar time for this door. The table is indexed with
        // level - 1 here, while the safe table is indexed with level directly.
        Run("press " + Panel + "ButtonCrowbar(Clone)", "wait " + F(GameRules.TIME_CROWBAR_DOOR_[door.level - 1] - 0.5f));
        Assert.True(Player.Instance.progressBar.fill.enabled);
        Assert.Equal(Entrance.eState.INTERACTIVE, door.State);
        Assert.Equal(3 * GameRules.NOISE_PER_SEC_CROWBAR, NoiseSince(heat, time), 0.1f);

        // Waiting 0.6 passes the remaining 0.5 seconds, so the timer completes.
        Run("wait 0.6");
        Assert.Equal(Entrance.eState.NON_INTERACTIVE, door.State);
        Assert.False(Player.Instance.progressBar.fill.enabled);
        Assert.Null(Find("ContextButtonPanel(Clone)"));

        // Tile (-2, -2) is the vault centre. Reaching it within 0.05 and entering the Vault room
        // shows the opened door no longer blocks the walk.
        Vector2 vault = Centre(-2, -2);
        Run("tap " + F(vault.x) + " " + F(vault.y), "wait 3");
        Assert.InRange(Vector2.Distance(vault, Player.Instance.transform.position), 0, 0.05f);
        Assert.Equal("Vault", House.Instance.currentMap.currentRoom.name);
    }

    [Fact]
    public void BlowTorchHeldOpensTheSafeWithNoiseEachSecond()
    {
        StartAt(-2, -2);
        SafeBox safe = Find("House/Floor0/Vault/Items/SafeBox").GetComponent<SafeBox>();
        Run("click House/Floor0/Vault/Items/SafeBox", "wait 2");
        Assert.NotNull(Find(Panel + "ButtonSafeBoxKit(Clone)"));

        float heat = Heat, time = Time.time;
        Run("press " + Panel + "ButtonBlowTorch(Clone)", "wait " + F(GameRules.TIME_BLOW_SAFE_BOX[safe.level] - 0.5f));
        Assert.True(Playing("blow_torch"));
        Assert.Equal(5 * GameRules.NOISE_PER_SEC_BLOW_TORCH, NoiseSince(heat, time), 0.1f);

        Run("wait 0.6");
        Assert.False(Playing("blow_torch"));
        Assert.False(Player.Instance.progressBar.fill.enabled);
        Assert.Null(Find("ContextButtonPanel(Clone)"));
        // Clicking the opened safe again must open no panel.
        Run("click House/Floor0/Vault/Items/SafeBox", "wait 0.5");
        Assert.Null(Find("ContextButtonPanel(Clone)"));
    }

    [Fact]
    public void FiredAlarmAddsNoiseEachSecondUntilHackedForGood()
    {
        // Breaking the window glass fires the alarm.
        Run("scene House", "wait 0.1", "click House/Floor0/Entrances/Window", "wait 2", "click " + Panel + "ButtonBreakGlass(Clone)");
        Assert.True(Playing("alarm"));
        float heat = Heat, time = Time.time;
        Run("wait 2.5");
        Assert.Equal(2 * GameRules.NOISE_PER_SEC_ALARM, NoiseSince(heat, time), 0.1f);

        Run("click House/Floor0/AlarmPanel", "wait 3", "press " + Panel + "ButtonHackAlarm(Clone)", "wait " + F(GameRules.TIME_HACK_ALARM - 0.5f));
        Assert.True(Playing("alarm"));
        Run("wait 0.6");
        Assert.False(Playing("alarm"));
        Assert.Null(Find("ContextButtonPanel(Clone)"));

        heat = Heat;
        time = Time.time;
        // Firing the alarm after the hack must neither play the clip nor add noise beyond heist
        // time.
        Find("House/Floor0/AlarmPanel").GetComponent<AlarmPanel>().Fire();
        Run("wait 2.5");
        Assert.False(Playing("alarm"));
        Assert.Equal(0, NoiseSince(heat, time), 0.1f);
    }
}
