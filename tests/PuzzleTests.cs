/*
 * Plays the House scene's lock pick and safe puzzles through scripted input and checks their
 * physics and their codes. WalkTo puts the player on a tile and clicks a door or a safe to bring
 * up its context panel, and a button on that panel spawns the puzzle. The game state is PUZZLE
 * while a puzzle is open and returns to HEIST once it is solved. The pin tests hold buttons for
 * computed times so that a pin's centre rises to the lock zone. The safe tests use Dial, which
 * keeps its drag position and turn direction between digits, so Release has to end each attempt.
 */
using System.Globalization;
using System.Linq;
using HouseScene;
using UnityEngine;
using Xunit;

/// <summary>The lock picking and safe puzzles, opened from the House scene's door and safe box.</summary>
public class PuzzleTests : GameTest
{
    const string Panel = "ContextButtonPanel(Clone)/";
    const string Picklock = "PicklockPuzzle(Clone)";
    const string WheelPath = "SafeBoxPuzzle(Clone)/Wheel";

    /// <summary>
    /// The invariant culture keeps a dot as the decimal point, so the numbers in command strings
    /// read the same under any locale.
    /// </summary>
    static string F(float f) => f.ToString(CultureInfo.InvariantCulture);

    /// <summary>Starts the House scene with the player on tile (i, j), clicks the object and waits for its panel.</summary>
    static void WalkTo(int i, int j, string path)
    {
        Run("scene House", "wait 0.1");
        // Tile to world, isometric: x = 0.5(i − j), y = 0.25(i + j + 1); tile (-6, -2) gives (-2,
        // -1.75) and tile (-2, -2) gives (0, -0.75).
        Player.Instance.transform.position = new Vector2(0.5f * (i - j), 0.25f * (i + j + 1));
        // The player is moved by setting the transform, so the current room is refreshed before
        // the click.
        House.Instance.UpdateCurrentRoom();
        Run("click " + path, "wait 2");
    }

    /// <summary>The door's lock pick puzzle, open and started.</summary>
    static PicklockPuzzle OpenPicklock()
    {
        WalkTo(-6, -2, "House/Floor0/Entrances/Door");
        Run("click " + Panel + "ButtonLockPick(Clone)", "wait 0.1");
        return Find(Picklock).GetComponent<PicklockPuzzle>();
    }

    /// <summary>Holds a pin's button long enough to lift its centre mark to the lock zone's centre, or for the given time.</summary>
    static string Push(PicklockPuzzle puzzle, int pin, float hold = -1)
    {
        if (hold < 0)
        {
            // rise is the height that the centre mark must climb, and v0 = √(2 · 9.81 · rise) is
            // the launch speed that just reaches that height under gravity.
            float rise = puzzle.lockZone.transform.localPosition.y - puzzle.cylinders[pin].center.transform.localPosition.y;
            float v0 = Mathf.Sqrt(2 * 9.81f * rise);
            // Inverts the hold-to-speed model that this formula encodes, speed = (1150 · hold +
            // 100) · 0.02 / 4.2; for example v0 = 2.1 gives (2.1 · 4.2 / 0.02 − 100) / 1150 = 341
            // / 1150 ≈ 0.30 s.
            hold = (v0 * 4.2f / 0.02f - 100) / 1150;
        }
        string button = Picklock + "/Buttons/Button" + pin;
        // The release comes hold − 0.02 s after the press, and the 0.5 s wait lets the pin rise
        // and settle before the caller checks it.
        return Run("press " + button, "wait " + F(hold - 0.02f), "release " + button, "wait 0.5");
    }

    [Fact]
    public void LockPickHoldsLockThePinsAndOpenTheDoorAHardPushUnlocksThemAll()
    {
        PicklockPuzzle puzzle = OpenPicklock();
        Assert.Equal((Vector2)Camera.main.transform.position, (Vector2)puzzle.transform.position);
        Assert.True(Hud.Instance.dialogBalloon.gameObject.activeSelf);
        Assert.Equal(Local.Instance.Value("pick_lock_help"), Hud.Instance.dialogBalloon.text);
        Assert.Equal(Persistence.State.PUZZLE, Persistence.GameData.gameState);
        Assert.Null(Find("HUD/HouseHud"));

        Push(puzzle, 0);
        Assert.True(puzzle.cylinders[0].locked);
        // A 1.2 s hold overshoots, and the test expects a 50 ms vibration, the error sound and
        // every pin unlocked, including pin 0, which was locked before.
        string output = Push(puzzle, 1, 1.2f);
        Assert.Contains("vibrate 50", output);
        Assert.NotNull(Find("SoundManager (Singleton)/error"));
        Assert.DoesNotContain(puzzle.cylinders, c => c.locked);

        // The two pins fall back to the bottom; the third, resting there all along, lands again after a tap.
        Push(puzzle, 2, 0.02f);
        for (int pin = 0; pin < 3; pin++)
        {
            Push(puzzle, pin);
        }
        // Once all three pins are locked, within a second the door turns non-interactive, the
        // puzzle closes, the state is back to HEIST and the house HUD returns.
        Assert.All(puzzle.cylinders, c => Assert.True(c.locked));
        Run("wait 1");
        Assert.Equal(Entrance.eState.NON_INTERACTIVE, Find("House/Floor0/Entrances/Door").GetComponent<Door>().State);
        Assert.Null(Find(Picklock));
        Assert.Equal(Persistence.State.HEIST, Persistence.GameData.gameState);
        Assert.NotNull(Find("HUD/HouseHud"));
    }

    [Fact]
    public void PinLocksOnlyAfterTouchingTheBottomAndUnderTheSpeedThreshold()
    {
        PicklockPuzzle puzzle = OpenPicklock();
        Cylinder pin = puzzle.cylinders[0];
        Rigidbody2D body = pin.GetComponent<Rigidbody2D>();
        // With gravity off, the pin moves only at the velocity that Launch sets, so it crosses the
        // lock zone at exactly the launch speed.
        body.gravityScale = 0;
        float zone = puzzle.lockZone.transform.position.y;
        void Launch(float speed)
        {
            // Each launch starts with the centre mark 0.15 below the lock zone, so every shot
            // covers the same distance.
            pin.transform.position += Vector3.up * (zone - 0.15f - pin.center.transform.position.y);
            body.velocity = Vector2.up * speed;
            Run("wait 0.1");
        }

        Launch(GameRules.CYLINDER_SPEED_THRESHOLD * 1.1f);
        Assert.False(pin.locked);
        // Above the threshold the pin passes the zone by more than 0.05 without locking.
        Assert.True(pin.center.transform.position.y > zone + 0.05f);
        Launch(GameRules.CYLINDER_SPEED_THRESHOLD * 0.9f);
        Assert.True(pin.locked);

        // Unlock leaves the pin unlocked. The pin then falls under gravity for a second to touch
        // the bottom, and only after that does a slow launch lock it again.
        pin.Unlock();
        Run("wait 0.3");
        Assert.False(pin.locked);
        body.gravityScale = 1;
        Run("wait 1");
        body.gravityScale = 0;
        Launch(GameRules.CYLINDER_SPEED_THRESHOLD * 0.9f);
        Assert.True(pin.locked);
    }

    [Fact]
    public void PuzzleOpensTheDoorOnlyWhenEveryPinStaysLocked()
    {
        PicklockPuzzle puzzle = OpenPicklock();
        Door door = Find("House/Floor0/Entrances/Door").GetComponent<Door>();
        puzzle.cylinders[0].Lock();
        puzzle.cylinders[1].Lock();
        // Two locked pins are not enough: after 1.5 s the door is still interactive.
        Run("wait 1.5");
        Assert.Equal(Entrance.eState.INTERACTIVE, door.State);

        puzzle.cylinders[2].Lock();
        // Penalty clears all three locks, and the door stays interactive.
        puzzle.Penalty();
        Run("wait 1.5");
        Assert.DoesNotContain(puzzle.cylinders, c => c.locked);
        Assert.Equal(Entrance.eState.INTERACTIVE, door.State);

        foreach (Cylinder cylinder in puzzle.cylinders)
        {
            cylinder.Lock();
        }
        // With every pin locked, the puzzle closes between 0.9 and 1.1 s later, and the door then
        // turns non-interactive.
        Run("wait 0.9");
        Assert.NotNull(Find(Picklock));
        Run("wait 0.2");
        Assert.Null(Find(Picklock));
        Assert.Equal(Entrance.eState.NON_INTERACTIVE, door.State);
    }

    /// <summary>Drags on the wheel's right side: up turns it anticlockwise, 20 degrees a unit.</summary>
    sealed class Dial
    {
        /// <summary>
        /// The wheel is found once, when the Dial is created, so each Dial belongs to one open
        /// puzzle.
        /// </summary>
        readonly Transform wheel = Find(WheelPath).transform;
        /// <summary>
        /// Pointer height, kept between Drag calls so that each step moves relative to the last
        /// one.
        /// </summary>
        float y;
        /// <summary>
        /// Turn direction: 0 before an attempt's first digit, then 1 or -1, flipped for each later
        /// digit.
        /// </summary>
        int spin;

        /// <summary>
        /// Half a unit right of the wheel's centre keeps the pointer on the side where vertical
        /// drags turn it.
        /// </summary>
        float X => wheel.position.x + 0.5f;

        void Drag(float dy)
        {
            y += dy;
            Run("drag " + WheelPath + " " + F(X) + " " + F(y));
        }

        /// <summary>Turns to digit (anticlockwise first, then each the other way), locking the one before by the reversal.</summary>
        public void Enter(int digit)
        {
            if (spin == 0)
            {
                // Starts the drag level with the wheel's centre and nudges it 0.05 up, so the
                // wheel is already turning anticlockwise before the measured turn begins.
                y = wheel.position.y;
                Drag(0);
                Drag(0.05f);
                spin = 1;
            }
            else
            {
                // The 0.2 step in the new direction registers the reversal before the measured
                // turn.
                spin = -spin;
                Drag(spin * 0.2f);
            }
            // The angle still to turn in the current direction, normalised to [0, 360). Digit 3
            // sits at 108°; from 0° with spin 1 that is 108°, and with spin -1 it is ((−108) % 360
            // + 360) % 360 = 252°.
            float degrees = ((36 * digit - wheel.eulerAngles.z) * spin % 360 + 360) % 360;
            // A turn under 18°, half of one digit's 36°, is widened by a full revolution, so 10°
            // becomes 370°.
            if (degrees < 18)
            {
                degrees += 360;
            }
            // At 20° a unit, degrees / 20 is the drag length, sent in steps of at most 0.5; 108°
            // is 5.4 units, which is ten 0.5 steps and a final 0.4.
            for (float left = degrees / 20; left > 0; left -= 0.5f)
            {
                Drag(spin * Mathf.Min(0.5f, left));
            }
        }

        public string Release()
        {
            // Resetting spin makes the next Enter start a new attempt from wherever the wheel now
            // stands.
            spin = 0;
            return Run("release " + WheelPath);
        }
    }

    [Fact]
    public void SafeKitWheelEntersTheCodeAWrongOneResetsTheRightOneOpensTheSafe()
    {
        WalkTo(-2, -2, "House/Floor0/Vault/Items/SafeBox");
        Run("click " + Panel + "ButtonSafeBoxKit(Clone)", "wait 0.1");
        Assert.Equal(Persistence.State.PUZZLE, Persistence.GameData.gameState);
        SafeBoxCode[] codes = Find("SafeBoxPuzzle(Clone)").GetComponentsInChildren<SafeBoxCode>();
        int[] secret = codes.Select(c => c.secretValue).ToArray();
        Dial dial = new Dial();

        // The first digit is off by five, so the attempt fails; the third code still reads 0
        // because only two digits have been dialled.
        dial.Enter((secret[0] + 5) % 10);
        dial.Enter(secret[1]);
        Assert.Equal(new[] { (secret[0] + 5) % 10, secret[1], 0 }, codes.Select(c => c.currentValue));
        dial.Enter(secret[2]);
        string output = dial.Release();
        Assert.Contains("Wrong codes", output);
        Assert.True(Find("SoundManager (Singleton)/error").GetComponent<AudioSource>().isPlaying);
        // A failed attempt resets every displayed digit to 0 and the wheel to 0°.
        Assert.All(codes, c => Assert.Equal("0", c.GetComponent<UnityEngine.UI.Text>().text));
        Assert.Equal(0, Find(WheelPath).transform.eulerAngles.z);

        foreach (int digit in secret)
        {
            dial.Enter(digit);
        }
        // Once solved, the puzzle and its panel close within 0.6 s, and clicking the safe again
        // brings no panel.
        Assert.Contains("Solved", dial.Release());
        Run("wait 0.6");
        Assert.Null(Find("SafeBoxPuzzle(Clone)"));
        Assert.Null(Find("ContextButtonPanel(Clone)"));
        Assert.Equal(Persistence.State.HEIST, Persistence.GameData.gameState);
        Run("click House/Floor0/Vault/Items/SafeBox", "wait 0.5");
        Assert.Null(Find("ContextButtonPanel(Clone)"));
    }

    [Fact]
    public void CodeIsSolvedWhenEveryDigitMatchesAndResetClearsDigitsAndWheel()
    {
        WalkTo(-2, -2, "House/Floor0/Vault/Items/SafeBox");
        Run("click " + Panel + "ButtonSafeBoxKit(Clone)", "wait 0.1");
        SafeBoxPuzzle puzzle = Find("SafeBoxPuzzle(Clone)").GetComponent<SafeBoxPuzzle>();
        SafeBoxCode[] codes = puzzle.GetComponentsInChildren<SafeBoxCode>();
        // SetCodeValue changes the current code and LockCodeValue moves on to the next, so after
        // two locks the third code is the last.
        puzzle.SetCodeValue(codes[0].secretValue);
        puzzle.LockCodeValue();
        puzzle.SetCodeValue(codes[1].secretValue);
        Assert.False(puzzle.IsLastCode());
        puzzle.LockCodeValue();
        Assert.True(puzzle.IsLastCode());
        puzzle.SetCodeValue((codes[2].secretValue + 1) % 10);
        Assert.False(puzzle.IsSolved());
        puzzle.SetCodeValue(codes[2].secretValue);
        Assert.True(puzzle.IsSolved());

        Find(WheelPath).transform.Rotate(0, 0, 100);
        puzzle.Reset();
        Assert.False(puzzle.IsLastCode());
        Assert.All(codes, c => Assert.Equal(0, c.currentValue));
        // After Reset every current value is 0, so each code's correct flag is true only where its
        // secret is 0.
        Assert.Equal(codes.Select(c => c.secretValue == 0), codes.Select(c => c.correct));
        Assert.Equal(0, Find(WheelPath).transform.eulerAngles.z);
    }

    [Fact]
    public void WheelAngleRoundsToTheNearestDigitAndWraps()
    {
        WalkTo(-2, -2, "House/Floor0/Vault/Items/SafeBox");
        Run("click " + Panel + "ButtonSafeBoxKit(Clone)", "wait 0.1");
        Transform wheel = Find(WheelPath).transform;
        SafeBoxCode first = Find("SafeBoxPuzzle(Clone)").GetComponentInChildren<SafeBoxCode>();
        // Each angle maps to the nearest 36° digit: 108° gives 3, 17° (0.47) gives 0 and 19°
        // (0.53) gives 1, while 342° is 9.5 digits and is expected to wrap to 0.
        int[] digits = new[] { 108f, 342f, 17f, 19f }.Select(angle =>
        {
            wheel.rotation = Quaternion.Euler(0, 0, angle);
            // The short wait lets the code read the new wheel angle.
            Run("wait 0.02");
            return first.currentValue;
        }).ToArray();
        Assert.Equal(new[] { 3, 0, 0, 1 }, digits);
    }
}
