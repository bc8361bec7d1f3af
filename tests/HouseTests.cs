/*
 * Scene-level tests that load the House through typed commands (scene, wait, tap at world
 * coordinates, click on a hierarchy path, set gameState) and then check the Player, House, Hud,
 * SoundManager and main-camera singletons. Helpers turn grid cells into world points and tap
 * commands, pick floors and rooms out of the House hierarchy, and read a room's brightness from
 * the red channel of its first floor sprite, which the tests expect to be 1 when the room is shown
 * and 0 when it is hidden. StartOn places the player directly on a tile so that tests need not
 * walk there first. The last tests call PathFinder, MinHeap, MapPathFinder and Room directly.
 */
using System.Globalization;
using System.Linq;
using HouseScene;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The House scene: walking, rooms, stairs, windows, heat, dialogs, camera, music and map helpers.</summary>
public class HouseTests : GameTest
{
    /// <summary>The centre of the tile at cartesian cell (i, j) of a floor, in world units.</summary>
    static Vector2 Tile(int i, int j, int floor = 0) => new Vector2(0.5f * (i - j), 0.25f * (i + j + 1) + 10 * floor);

    /// <summary>
    /// InvariantCulture keeps a dot as the decimal separator, so Tile(-1, -3) always gives "tap 1
    /// -0.75", whatever the machine's culture.
    /// </summary>
    static string Tap(Vector2 p) => string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y);

    /// <summary>
    /// Inactive children are included so the hidden upper floor is found too; the tests use index 0
    /// as the ground floor.
    /// </summary>
    static Map Floor(int floor) => House.Instance.GetComponentsInChildren<Map>(true)[floor];

    static Room RoomNamed(string name) => House.Instance.GetComponentsInChildren<Room>(true).First(r => r.name == name);

    static float Bright(string room) => RoomNamed(room).floorGroup.transform.GetChild(0).GetComponent<SpriteRenderer>().color.r;

    static HeatMeter Heat => Hud.Instance.heatMeter;

    static Vector2 PlayerAt => Player.Instance.transform.position;

    /// <summary>Loads the House and puts the player on a tile, as if it had walked there.</summary>
    static void StartOn(Vector2 tile)
    {
        // The short wait lets the scene start before the player is moved; UpdateCurrentRoom then
        // takes the new position into account, and the last wait lets the room display settle.
        Run("scene House", "wait 0.1");
        Player.Instance.transform.position = tile;
        House.Instance.UpdateCurrentRoom();
        Run("wait 1");
    }

    [Fact]
    public void FloorTapWalksRoundWallsWithStepsAndShowsTheNewRoom()
    {
        // The player starts in the Hall at Tile(-6, -2), and the door is opened so the walk to the
        // Vault can pass through it.
        StartOn(Tile(-6, -2));
        Object.FindObjectOfType<Door>().Open();
        Vector3 cameraBefore = Camera.main.transform.position;
        string output = Run(Tap(Tile(-1, -3)));
        // (-1.00, -1.25) is Tile(-4, -2), a cell the MapPathFinder test finds blocked in a freshly
        // loaded scene, so the printed path must cross it once the door is open.
        Assert.Contains("(-1.00, -1.25)", output.Split('\n').First(l => l.StartsWith("Path:")));
        Assert.NotEmpty(Object.FindObjectsOfType<OrientedSprite>());

        // The step markers must all be gone on arrival, and the camera must end nearer the goal
        // than it started.
        Run("wait 6");
        Assert.True(Vector2.Distance(PlayerAt, Tile(-1, -3)) < 0.05f);
        Assert.Equal("Vault", TextOf("HUD/HouseHud/RoomLabel"));
        Assert.Equal(1f, Bright("Vault"));
        Assert.Equal(0f, Bright("Hall"));
        Assert.Empty(Object.FindObjectsOfType<OrientedSprite>());
        Assert.True(Vector2.Distance(Camera.main.transform.position, Tile(-1, -3)) < Vector2.Distance(cameraBefore, Tile(-1, -3)));
    }

    [Fact]
    public void TapOnAWallOrOffTheMapMovesNobody()
    {
        StartOn(Tile(-6, -2));
        // Tile(-4, -3) is a wall and (30, 30) lies off the map, so neither tap may print a path or
        // move the player.
        string output = Run(Tap(Tile(-4, -3)), Tap(new Vector2(30, 30)), "wait 1");
        Assert.DoesNotContain("Path:", output);
        Assert.True(Vector2.Distance(PlayerAt, Tile(-6, -2)) < 0.01f);
    }

    [Fact]
    public void PeekingThroughADoorwayShowsBothRooms()
    {
        StartOn(Tile(-6, -2));
        Object.FindObjectOfType<Door>().Open();
        // Tile(-5, -2) is next to the doorway cell Tile(-4, -2), and there both rooms are shown;
        // walking back to Tile(-7, -2) hides the Vault again.
        Run(Tap(Tile(-5, -2)), "wait 2");
        Assert.Equal(1f, Bright("Hall"));
        Assert.Equal(1f, Bright("Vault"));

        Run(Tap(Tile(-7, -2)), "wait 2");
        Assert.Equal(0f, Bright("Vault"));
        Assert.Equal("Hall", TextOf("HUD/HouseHud/RoomLabel"));
    }

    [Fact]
    public void StairsTakeThePlayerUpAndDownShowingOnlyThatFloor()
    {
        StartOn(Tile(-6, -2));
        // Tile(-8, -1) holds the stairs: the player lands on Tile(-2, -2) of floor 1, ten units
        // higher, with only that floor active, and Tile(-2, -1) of floor 1 leads back down to
        // Tile(-8, -2).
        Run(Tap(Tile(-8, -1)), "wait 4");
        Assert.True(Floor(1).gameObject.activeSelf);
        Assert.False(Floor(0).gameObject.activeSelf);
        Assert.Equal("Attic", TextOf("HUD/HouseHud/RoomLabel"));
        Assert.True(Vector2.Distance(PlayerAt, Tile(-2, -2, 1)) < 0.05f);

        Run(Tap(Tile(-2, -1, 1)), "wait 4");
        Assert.True(Floor(0).gameObject.activeSelf);
        Assert.False(Floor(1).gameObject.activeSelf);
        Assert.Equal("Hall", TextOf("HUD/HouseHud/RoomLabel"));
        Assert.True(Vector2.Distance(PlayerAt, Tile(-8, -2)) < 0.05f);

        // A teleport to a point off the map must still leave the state at HEIST once the 2.1 s
        // wait has covered the fade.
        Player.Instance.TeleportWithFade(new Vector2(50, 50));
        Run("wait 2.1");
        Assert.Equal(Persistence.State.HEIST, Persistence.GameData.gameState);
    }

    [Fact]
    public void WindowIsReachedBrokenWithNoiseAndAlarmThenClimbedThrough()
    {
        // Clicking the window walks the player to it; after two seconds the context panel must
        // offer breaking the glass.
        Run("scene House", "wait 0.1", "click House/Floor0/Entrances/Window", "wait 2");
        Assert.NotNull(Find("ContextButtonPanel(Clone)/ButtonBreakGlass(Clone)"));
        float heat = Heat.Heat;

        Run("click ContextButtonPanel(Clone)/ButtonBreakGlass(Clone)");
        // The check uses >= because heat may also have grown with time. Breaking the glass sets
        // BROKEN, spawns the shattered-glass effect, starts the alarm, tints the window red and,
        // within half a second, pans the camera toward triggerTop.
        Assert.True(Heat.Heat >= heat + GameRules.NOISE_BREAKING_WINDOW);
        Window window = Object.FindObjectOfType<Window>();
        Assert.Equal(Entrance.eState.BROKEN, window.State);
        Assert.NotNull(Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == "GlassShattered(Clone)"));
        Assert.Contains(SoundManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.name == "alarm");
        Assert.Equal(Color.red, window.GetComponent<SpriteRenderer>().color);
        Vector3 cameraBefore = Camera.main.transform.position;
        Run("wait 0.5");
        Assert.True(Vector2.Distance(Camera.main.transform.position, window.triggerTop.transform.position) < Vector2.Distance(cameraBefore, window.triggerTop.transform.position));

        // A second click on the broken window climbs through to triggerTop, which puts the player
        // in the Hall.
        Run("click House/Floor0/Entrances/Window", "wait 1");
        Assert.Equal("Hall", TextOf("HUD/HouseHud/RoomLabel"));
        Assert.True(Vector2.Distance(PlayerAt, window.triggerTop.transform.position) < 0.01f);
    }

    [Fact]
    public void HeatRisesOnlyInTheHeistStatesAndTheBarEases()
    {
        Run("scene House", "wait 2");
        // Two seconds of HEIST add about 2 heat. In PAUSED, neither time nor ApplyTimeDamage
        // raises it, and ApplyTimeDamage returns false.
        Assert.InRange(Heat.Heat, 1.9f, 2.1f);
        Run("set gameState PAUSED", "wait 1");
        Assert.InRange(Heat.Heat, 1.9f, 2.1f);
        Assert.False(Hud.Instance.ApplyTimeDamage(50));
        Assert.InRange(Heat.Heat, 1.9f, 2.1f);

        Run("set gameState PUZZLE");
        // In PUZZLE the 50 counts at once but the shown value eases toward it: about 2.5 to 3
        // after one frame, and 2 + 50 + about 3 seconds of time ≈ 55 after three seconds; the fill
        // is that shown value divided by MAX_HEAT.
        Hud.Instance.ApplyTimeDamage(50);
        Run("wait 0.02");
        Assert.InRange(Heat.HeatShown, 2.5f, 3f);
        Run("wait 3");
        Assert.InRange(Heat.HeatShown, 55f, 56f);
        Assert.Equal(Heat.HeatShown / GameRules.MAX_HEAT, Heat.fillBar.fillAmount, 3);
    }

    [Fact]
    public void NearTheEndTheBarFlashesRedAndTheTipShowsOnce()
    {
        // Heat starts one second below the warning line: at 0.5 s there is no flash or tip, and by
        // 1.5 s there are both. The first balloon click completes the typing, the second closes
        // the balloon, and the flag records that the tip was shown.
        Persistence.GameData.heat = GameRules.MAX_HEAT - GameRules.HEAT_WARNING_SECS_LEFT - 1;
        Run("scene House", "wait 0.5");
        Assert.False(Heat.GetComponent<Animator>().GetBool("RedFlash"));
        Assert.False(Hud.Instance.dialogBalloon.gameObject.activeSelf);

        Run("wait 1");
        Assert.True(Heat.GetComponent<Animator>().GetBool("RedFlash"));
        Assert.True(Hud.Instance.dialogBalloon.gameObject.activeSelf);
        Assert.Equal(Local.Instance.Value("heat_warning_heist_tip"), Hud.Instance.dialogBalloon.text);
        Run("click HUD/DialogBalloon", "click HUD/DialogBalloon", "wait 1");
        Assert.False(Hud.Instance.dialogBalloon.gameObject.activeSelf);
        Assert.True(Persistence.GameData.heatTipInHeistShown);
    }

    [Fact]
    public void MaxHeatEndsTheRunOnGameOverUnlessGodMode()
    {
        // With GOD_MODE the heat stops at MAX_HEAT and the House stays loaded; without it the same
        // start loads GameOver, which appears in the output as a scene command.
        Persistence.GameData.GOD_MODE = true;
        Persistence.GameData.heat = GameRules.MAX_HEAT - 1;
        Run("scene House", "wait 2");
        Assert.Equal("House", SceneManager.GetActiveScene().name);
        Assert.Equal(GameRules.MAX_HEAT, Heat.Heat);

        Persistence.GameData.GOD_MODE = false;
        Persistence.GameData.heat = GameRules.MAX_HEAT - 1;
        string output = Run("scene House", "wait 2");
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
        Assert.Contains("scene GameOver", output);
    }

    [Fact]
    public void DialogTypesWithSoundATapShowsAllAndTheNextHidesIt()
    {
        Run("scene House", "wait 0.1");
        DialogBalloon balloon = Hud.Instance.dialogBalloon;
        // While typing, the shown part is coloured #202020 and the rest stays in the text coloured
        // #E3E3E3, with the tic_tac sound playing. The first tap shows the plain text and stops
        // the sound, and the second hides the balloon.
        Hud.Instance.ShowDialog("A quiet night for a visit.");
        Run("wait 0.1");
        Assert.StartsWith("<color=#202020>A q", balloon.textUI.text);
        Assert.Contains("</color><color=#E3E3E3>", balloon.textUI.text);
        AudioSource tick = SoundManager.Instance.GetComponentsInChildren<AudioSource>().First(s => s.name == "tic_tac");
        Assert.True(tick.isPlaying);

        Run("click HUD/DialogBalloon");
        Assert.Equal("A quiet night for a visit.", balloon.textUI.text);
        Assert.False(tick.isPlaying);
        Assert.True(balloon.gameObject.activeSelf);

        Run("click HUD/DialogBalloon");
        Assert.False(balloon.gameObject.activeSelf);
    }

    [Fact]
    public void CameraPansButKeepsThePlayerOnScreen()
    {
        Run("scene House", "wait 0.1");
        PlayerCamera cam = Camera.main.GetComponent<PlayerCamera>();
        // A near target is reached to within 0.06 in three seconds. A target 40 units away is cut
        // short so the player's left sprite edge sits on the camera's left edge, that is, camera x
        // = body.min.x + cameraBounds.extents.x.
        cam.PanToPosition(PlayerAt + new Vector2(1, 0.5f));
        Run("wait 3");
        Assert.True(Vector2.Distance(cam.transform.position, PlayerAt + new Vector2(1, 0.5f)) < 0.06f);

        cam.PanToPosition(PlayerAt + new Vector2(40, 0));
        Run("wait 3");
        Bounds body = Player.Instance.GetComponent<SpriteRenderer>().bounds;
        Assert.Equal(body.min.x + cam.cameraBounds.extents.x, cam.transform.position.x, 3);
    }

    [Fact]
    public void MusicPlaysItsIntroThenItsLoopAndFadesOut()
    {
        // The intro plays once without looping, and the looping track has taken over by two
        // seconds. StopMusic then fades it: at 0.25 s the volume is between 0.1 and 0.4, and by
        // 1.25 s the track has stopped.
        Run("scene House", "wait 0.1");
        AudioSource[] sources = SoundManager.Instance.GetComponentsInChildren<AudioSource>();
        Assert.Contains(sources, s => s.isPlaying && s.name == "music_heist_intro" && !s.loop);
        Run("wait 2");
        AudioSource loop = SoundManager.Instance.GetComponentsInChildren<AudioSource>().First(s => s.name == "music_heist_loop");
        Assert.True(loop.isPlaying && loop.loop);

        Object.FindObjectOfType<MusicPlayer>().StopMusic();
        Run("wait 0.25");
        Assert.InRange(loop.volume, 0.1f, 0.4f);
        Run("wait 1");
        Assert.False(loop.isPlaying);
    }

    [Fact]
    public void GridAndRoomColoursAndHighlightForDebugging()
    {
        Run("scene House", "wait 0.1");
        Map ground = Floor(0);
        // The debug grid holds one sprite per map cell, 12 of them in translucent red; it is gone
        // one frame after being switched off.
        ground.DrawGrid(true);
        SpriteRenderer[] cells = ground.transform.Find("Debug grid").GetComponentsInChildren<SpriteRenderer>();
        Assert.Equal(ground.width * ground.height, cells.Length);
        Assert.Equal(12, cells.Count(c => c.color == new Color(1, 0, 0, 0.25f)));
        ground.DrawGrid(false);
        Run("wait 0.02");
        Assert.Null(ground.transform.Find("Debug grid"));

        ground.ColorRooms(true);
        Assert.NotEqual(Color.white, RoomNamed("Garden").tiles[0].GetComponent<SpriteRenderer>().color);
        ground.ColorRooms(false);
        Assert.Equal(Color.white, RoomNamed("Garden").tiles[0].GetComponent<SpriteRenderer>().color);

        GameObject window = Object.FindObjectOfType<Window>().gameObject;
        // The highlight swaps in a SpriteHighlight material whose _Level is near 1 halfway through
        // a one-second highlight, then restores a material with a _Tint property; the same works
        // on a UI Image through its material.
        Utils.HighlightObject(window, Color.yellow, 1f);
        Run("wait 0.5");
        Material highlight = window.GetComponent<Renderer>().material;
        Assert.Contains("SpriteHighlight", highlight.name);
        Assert.InRange(highlight.GetFloat("_Level"), 0.9f, 1f);
        Run("wait 1");
        Assert.True(window.GetComponent<Renderer>().material.HasProperty("_Tint"));
        Assert.DoesNotContain("SpriteHighlight", window.GetComponent<Renderer>().material.name);

        UnityEngine.UI.Image image = new GameObject("Icon").AddComponent<UnityEngine.UI.Image>();
        Utils.HighlightObject(image.gameObject, Color.yellow, 0.5f);
        Run("wait 0.1");
        Assert.Contains("SpriteHighlight", image.material.name);
        Run("wait 0.6");
        Assert.DoesNotContain("SpriteHighlight", image.material.name);
    }

    [Fact]
    public void PathFinderEndsBesideABlockedGoalAndCutsNoCorner()
    {
        // true marks a blocked cell. The goal (2, 2) is blocked, so the path stops on a neighbour
        // at squared distance 1 or 2, and a diagonal step is accepted only when both cells beside
        // it are free.
        bool[,] grid = new bool[4, 4];
        grid[1, 1] = true;
        grid[2, 2] = true;
        BreadCrumb crumb = PathFinder.FindPathToTarget(new Vector2(0, 0), new Vector2(2, 2), grid);
        var path = new System.Collections.Generic.List<Vector2>();
        for (; crumb != null; crumb = crumb.next)
        {
            path.Add(crumb.coordinates);
        }
        Assert.Equal(new Vector2(0, 0), path[0]);
        Assert.DoesNotContain(new Vector2(2, 2), path);
        Assert.InRange(PathFinder.GetDistanceSquared(path[path.Count - 1], new Vector2(2, 2)), 1, 2);
        for (int i = 1; i < path.Count; i++)
        {
            Vector2 step = path[i] - path[i - 1];
            Assert.True(step.x == 0 || step.y == 0 || (!grid[(int)path[i - 1].x, (int)path[i].y] && !grid[(int)path[i].x, (int)path[i - 1].y]));
        }

        // With (0, 1), (1, 0) and (1, 1) blocked the start is boxed in, and (4, 0) lies outside
        // the 4 × 4 grid; both give null.
        grid[0, 1] = grid[1, 0] = true;
        Assert.Null(PathFinder.FindPathToTarget(new Vector2(0, 0), new Vector2(3, 3), grid));
        Assert.Null(PathFinder.FindPathToTarget(new Vector2(0, 0), new Vector2(4, 0), grid));
    }

    [Fact]
    public void MinHeapGivesTheSmallestFirst()
    {
        // The heap is built with 2 yet takes seven values; the duplicate 3 comes out twice and the
        // heap ends empty.
        MinHeap<int> heap = new MinHeap<int>(2);
        foreach (int n in new[] { 5, 3, 9, 1, 7, 3, 0 })
        {
            heap.Add(n);
        }
        Assert.Equal(new[] { 0, 1, 3, 3, 5, 7, 9 }, Enumerable.Range(0, 7).Select(_ => heap.ExtractFirst()));
        Assert.Equal(0, heap.Count);
    }

    [Fact]
    public void MapPathFinderMapsWorldToGridAndKnowsObstacles()
    {
        Run("scene House", "wait 0.1");
        MapPathFinder finder = Floor(0).pathFinder;
        // Cell (2, 0) and Tile(-6, -6) convert into each other. The wall at Tile(-4, -3) and the
        // cell Tile(-4, -2) are obstacles until RemoveObstacle clears the latter, while Tile(-5,
        // -2) is free. On floor 1 the floor's position is subtracted first, so Tile(-2, -2, 1)
        // becomes cell (1, 1).
        Assert.Equal(new Vector2(2, 0), finder.WorldToCartesianCoordinates(Tile(-6, -6)));
        Assert.Equal(Tile(-6, -6), finder.CartesianCoordinatesToWorld(new Vector2(2, 0)));
        Assert.True(finder.IsObstacle(Tile(-4, -3)));
        Assert.True(finder.IsObstacle(Tile(-4, -2)));
        Assert.False(finder.IsObstacle(Tile(-5, -2)));
        finder.RemoveObstacle(Tile(-4, -2));
        Assert.False(finder.IsObstacle(Tile(-4, -2)));

        Map upper = Floor(1);
        Assert.Equal(new Vector2(1, 1), upper.pathFinder.WorldToCartesianCoordinates(Tile(-2, -2, 1) - (Vector2)upper.transform.position));
    }

    [Fact]
    public void RoomTilesMatchThePositionsTheyCoverFlippedOrNot()
    {
        // The checks show a plain tile covering points to the right of its position and a tile
        // with x scale -1 covering points to its left: (0, 0.25) is in the tile at -0.5 and (0.95,
        // 0.75) in the flipped one at 1.5, while (2, 0.75) and (0.5, 0.5) are in neither.
        Room room = new GameObject("Room").AddComponent<Room>();
        GameObject plain = new GameObject("Plain");
        plain.transform.position = new Vector3(-0.5f, 0);
        GameObject flipped = new GameObject("Flipped");
        flipped.transform.position = new Vector3(1.5f, 0.5f);
        flipped.transform.localScale = new Vector3(-1, 1, 1);
        room.tiles = new[] { plain, flipped };

        Assert.True(room.IsInsideRoom(new Vector2(0, 0.25f)));
        Assert.True(room.Contains(new Vector2(0.95f, 0.75f)));
        Assert.False(room.IsInsideRoom(new Vector2(2f, 0.75f)));
        Assert.False(room.Contains(new Vector2(0.5f, 0.5f)));
    }

    [Fact]
    public void RoomsVisibilityShowsTheCurrentRoomOrTwoAndHidesTheRest()
    {
        // From the Hall, the Hall and Garden are lit and the Vault is dark, with the Vault's top
        // walls black, its items' colliders off and the Hall's oclusiveWalls fully transparent.
        // Showing Vault and Hall together lights both rooms, turns the Vault's colliders on and
        // turns its top walls white.
        StartOn(Tile(-6, -2));
        Map ground = Floor(0);
        Assert.Equal(1f, Bright("Hall"));
        Assert.Equal(0f, Bright("Vault"));
        Assert.Equal(1f, Bright("Garden"));
        Assert.Equal(new Color(0, 0, 0, 1), RoomNamed("Vault").topWalls[0].GetComponent<SpriteRenderer>().color);
        Assert.Equal(new Color(0, 0, 0, 0), RoomNamed("Hall").oclusiveWalls[0].GetComponent<SpriteRenderer>().color);
        Assert.False(RoomNamed("Vault").itemsGroup.GetComponentInChildren<BoxCollider2D>().enabled);

        ground.UpdateRoomsVisibility(RoomNamed("Vault"), RoomNamed("Hall"));
        Run("wait 1");
        Assert.Equal(1f, Bright("Vault"));
        Assert.Equal(1f, Bright("Hall"));
        Assert.True(RoomNamed("Vault").itemsGroup.GetComponentInChildren<BoxCollider2D>().enabled);
        Assert.Equal(Color.white, RoomNamed("Vault").topWalls[0].GetComponent<SpriteRenderer>().color);
    }
}
