/*
 * Central tuning table for the game: static values for neighborhood generation, heist timing and
 * noise, heat, reputation, missions, and the fixed catalogue of Equipment sold in the shop.
 * Per-neighborhood arrays hold one entry per neighborhood in the order of their trailing labels,
 * with a final tutorial entry where one exists. The heist actions read the timing and noise
 * values: the player's progress bar runs for the listed seconds while a coroutine charges the
 * per-second noise to the HUD. Equipment entries are built during static initialization, so their
 * localized names and descriptions are fetched once, the first time GameRules is touched.
 */
using UnityEngine;

public static class GameRules
{
    // ----- Global Data -----

    // General
    public static readonly string VERSION = "v.1.0.2";
    public static readonly string TWITTER_URL = "https://twitter.com/peldara";
    public static readonly string TWITTER_LABEL = "@peldaRa";
    public static readonly string WEBSITE_URL = "http://www.jalletor.com/tiny-klepto";
    public static readonly string WEBSITE_LABEL = "jalletor.com";
    public static readonly string GOOGLE_PLAY_URL = "https://play.google.com/store/apps/details?id=com.lorvetix.tinyklepto";
    public static readonly bool HIDE_PLACEHOLDERS = true;

    // Neighborhoods
    public static readonly int AMOUNT_NEIGHBORHOODS = 4;
    /// <summary>
    /// Five entries: the four neighborhoods counted by AMOUNT_NEIGHBORHOODS, then the tutorial.
    /// </summary>
    public static readonly float[] LOOT_ITEMS_RATE = {
        0.85f, // POOR
        0.85f, // MEDIUM
        0.85f, // RICH
        1f, // MUSEUM
        0.95f // TUTORIAL
    };
    public static readonly float CHANCE_STARRED_HOUSE_IN_NEIGHBORHOOD = 0.60f;
    /// <summary>
    /// Coin value per item value tier; the last two tiers are worth nothing.
    /// </summary>
    public static readonly int[] ITEMS_VALUE = {
    	1, 10, 20, 40, 80, 150, 300, 0, 0
    };
    public static readonly float VALUE_MULTIPLIER = 0.7f;
    public static readonly float VALUE_SAFEBOX_MULTIPLIER = 2.5f;

    // Heists
    public static readonly float[][] DOOR_LEVEL_CHANCE = {
        // POOR
        new [] {0.6f, 0.4f, 0f, 0f},
        // MIDDLE
        new [] {0.35f, 0.45f, 0.20f, 0f},
        // RICH
        new [] {0.10f, 0.50f, 0.25f, 0.15f},
        // MUSEUM
        new [] {0.05f, 0.30f, 0.40f, 0.25f},
        // TUTORIAL
        new [] {0.05f, 0.30f, 0.40f, 0.25f}
    };
    public static readonly float DOOR_LEVEL_INCREASE_PER_DEPTH = 0.15f;
    /// <summary>
    /// Each row splits probability across seven value tiers and sums to 1 (middle: 0.08 + 0.16 +
    /// 0.35 + 0.30 + 0.10 + 0.01 = 1.0); the seventh tier has zero weight in every row.
    /// </summary>
    public static readonly float[][] ITEMS_VALUE_QUOTA = {
        // POOR
        new [] {0.20f, 0.44f, 0.25f, 0.10f, 0.01f, 0f, 0f},
        // MIDDLE
        new [] {0.08f, 0.16f, 0.35f, 0.30f, 0.10f, 0.01f, 0f},
        // RICH
        new [] {0.06f, 0.04f, 0.20f, 0.40f, 0.20f, 0.10f, 0f},
        // MUSEUM
        new [] {0.00f, 0.00f, 0.00f, 0.30f, 0.40f, 0.30f, 0f},
        // TUTORIAL
        new [] {0.00f, 0.00f, 0.10f, 0.20f, 0.40f, 0.30f, 0f},
    };
    /// <summary>
    /// Non-zero only in the middle and rich rows, and within those each later entry is lower than
    /// the one before.
    /// </summary>
    public static readonly float[][] SAFE_BOX_CHANCE = {
        // POOR
        new [] {0f, 0f, 0f},
        // MIDDLE
        new [] {0.80f, 0.50f, 0.30f},
        // RICH
        new [] {0.99f, 0.65f, 0.50f},
        // MUSEUM
        new [] {0, 0f, 0f},
        // TUTORIAL
        new [] {0f, 0f, 0f}
    };
    /// <summary>
    /// Two-way level splits, each row summing to 1: the first two rows always give the first level,
    /// the third splits evenly and the last always gives the second.
    /// </summary>
    public static readonly float[][] SAFE_BOX_LEVEL_CHANCE = {
        new [] {1f, 0f},
        new [] {1f, 0f},
        new [] {0.5f, 0.50f},
        new [] {0f, 1f}
    };
    /// <summary>
    /// Four value grades, rising from HIGH to FINAL_PRIZE.
    /// </summary>
    public static readonly HouseScene.Pickable.Value[] SAFE_BOX_ITEM_VALUE = {
    	HouseScene.Pickable.Value.HIGH, 
    	HouseScene.Pickable.Value.VERY_HIGH, 
    	HouseScene.Pickable.Value.UNIQUE, 
    	HouseScene.Pickable.Value.FINAL_PRIZE, 
    };

    // Game
    public static int DAYS_TO_WIN = 21;
    public static readonly float EXTRA_DAY_CHANCE = 0.33f;
    public static readonly float REPUTATION_PER_COIN = 0.27f;
    /// <summary>
    /// One threshold per neighborhood, no tutorial entry; the first is open from zero and e.g. 750
    /// reputation is the minimum for the third.
    /// </summary>
    public static readonly int[] REPUTATION_NEEDED_NEIGHBORHOOD = {0, 200, 750, 1500};
    /// <summary>
    /// Four entries only, one per neighborhood; unlike the generation tables there is no tutorial
    /// value.
    /// </summary>
    public static readonly float[] NEIGHBORHOOD_HEAT_MULTIPLIER = { 1, 1.5f, 2f, 2.5f };
    /// <summary>
    /// The last hiding level reduces nothing; HEAT_REDUCED_HIDING_DEVIATION is the spread paired
    /// with these means.
    /// </summary>
    public static readonly float[] HEAT_REDUCED_HIDING_MEAN = {
        0.20f, // head
        0.4f, // upper body
        0.6f, // body
        0 // Never
    };
    public static readonly float HEAT_REDUCED_HIDING_DEVIATION = 0.05f;
    public static readonly int HEAT_PENALTY_FULL_TIME_BAR = 30;
    public static readonly int HEAT_PENALTY_TIME_OUT = 25;
    public static readonly float MAX_HEAT = 360;
    public static readonly int HEAT_WARNING_SECS_LEFT = 60;

    // Equipment
    public static readonly float PLAYER_SPEED_SNEAK = 0.4f;
    public static readonly float PLAYER_SPEED_BASE = 1.25f;
    public static readonly int NOISE_DOG_BARK = 5;
    /// <summary>
    /// Dog chance falls as neighborhoods get richer and is zero in the tutorial.
    /// </summary>
    public static readonly float[] DOG_CHANCE = {
    	0.95f, // POOR
    	0.90f, // MIDDLE
    	0.8f, // RICH
    	0.75f, // MUSEUM
    	0f // TUTORIAL
    };
    /// <summary>
    /// Not readonly, so the values can be changed at runtime. BreakDoorAction reads it with
    /// door.level - 1, so door levels 1 to 3 take 3, 6 and 18 seconds.
    /// </summary>
    public static float[] TIME_CROWBAR_DOOR_ = {3f, 6f, 18f}; // level 1, level 2, level 3
    /// <summary>
    /// Charged through Hud.ApplyTimeDamage once per second while BreakDoorAction runs.
    /// </summary>
    public static int NOISE_PER_SEC_CROWBAR = 5;

    public static float TIME_OPEN_SAFE_BOX = 5f;

    public static int NOISE_BREAKING_WINDOW = 30;

    /// <summary>
    /// BlowSafeBoxAction reads it with box.level unchanged, so box levels 0 to 2 take 5, 10 and 20
    /// seconds.
    /// </summary>
    public static float[] TIME_BLOW_SAFE_BOX = { 5f, 10f, 20f }; // box level 1, level 2, level 3
    /// <summary>
    /// Charged once per second while BlowSafeBoxAction runs, the same rate as the crowbar.
    /// </summary>
    public static int NOISE_PER_SEC_BLOW_TORCH = 5;

    /// <summary>
    /// Non-zero only for rich and museum houses.
    /// </summary>
    public static readonly float[] ALARM_CHANCE = {
    	0f, // POOR
    	0f, // MIDDLE
    	0.75f, // RICH
    	0.99f, // MUSEUM
    	0f // TUTORIAL
    };
    /// <summary>
    /// One to four sensors by neighborhood, none in the tutorial.
    /// </summary>
    public static readonly int[] ALARM_SENSORS = {
    	1, // POOR
    	2, // MIDDLE
    	3, // RICH
    	4, // MUSEUM
    	0 // TUTORIAL
    };

    public static int NOISE_PER_SEC_ALARM = 5;
    /// <summary>
    /// Length in seconds of the progress bar HackAlarmAction starts.
    /// </summary>
    public static float TIME_HACK_ALARM = 10f;

    private static readonly string SPRITE_PATH = "Sprites/Equipment/";

    /// <summary>
    /// Arguments follow the Equipment constructor: order, type key, localized name, localized
    /// description, minimum neighborhood, price, minimum reputation, sprite path.
    /// </summary>
    public static Equipment Crowbar = new Equipment(
        1,
        "crowbar",
        Local.Instance.Value("crowbar"),
        Local.Instance.Value("crowbar_description"),
        Persistence.Neighborhood.POOR,
        25,
        0,
        SPRITE_PATH + "crowbar_big"
    );
    public static Equipment LockPick1 = new Equipment(
        2,
        "lockPick1",
        Local.Instance.Value("lock_pick_1"),
        Local.Instance.Value("lock_pick_1_description"),
        Persistence.Neighborhood.POOR,
        150,
        0,
        SPRITE_PATH + "lock_pick_big"
    );
    /// <summary>
    /// Lock pick tiers share order 2 and one sprite, rising in price and required reputation with
    /// each neighborhood tier.
    /// </summary>
    public static Equipment LockPick2 = new Equipment(
        2,
        "lockPick2",
        Local.Instance.Value("lock_pick_2"),
        Local.Instance.Value("lock_pick_2_description"),
        Persistence.Neighborhood.MEDIUM,
        300,
        150,
        SPRITE_PATH + "lock_pick_big"
    );
    public static Equipment LockPick3 = new Equipment(
        2,
        "lockPick3",
        Local.Instance.Value("lock_pick_3"),
        Local.Instance.Value("lock_pick_3_description"),
        Persistence.Neighborhood.RICH,
        600,
        300,
        SPRITE_PATH + "lock_pick_big"
    );
    public static Equipment SafeBoxKit1 = new Equipment(
        4,
        "safeBoxKit1",
        Local.Instance.Value("safe_box_kit_1"),
        Local.Instance.Value("safe_box_kit_1_description"),
        Persistence.Neighborhood.MEDIUM,
        400,
        150,
        SPRITE_PATH + "safe_box_kit_big"
    );
    public static Equipment SafeBoxKit2 = new Equipment(
        4,
        "safeBoxKit2",
        Local.Instance.Value("safe_box_kit_2"),
        Local.Instance.Value("safe_box_kit_2_description"),
        Persistence.Neighborhood.RICH,
        800,
        300,
        SPRITE_PATH + "safe_box_kit_big"
    );
    /// <summary>
    /// Cheaper than the other medium-tier items, yet it needs the same 150 reputation.
    /// </summary>
    public static Equipment BlowTorch = new Equipment(
        3,
        "blowTorch",
        Local.Instance.Value("blow_torch"),
        Local.Instance.Value("blow_torch_description"),
        Persistence.Neighborhood.MEDIUM,
        50,
        150,
        SPRITE_PATH + "blow_torch_big"
    );
    public static Equipment AlarmKit = new Equipment(
        5,
        "alarmKit",
        Local.Instance.Value("alarm_kit"),
        Local.Instance.Value("alarm_kit_description"),
        Persistence.Neighborhood.RICH,
        400,
        300,
        SPRITE_PATH + "alarm_kit_big"
    );
    public static Equipment Boots1 = new Equipment(
        6,
        "boots",
        Local.Instance.Value("boots"),
        Local.Instance.Value("boots_description"),
        Persistence.Neighborhood.MEDIUM,
        250,
        150,
        SPRITE_PATH + "ninja_boots_big"
    );
    public static Equipment Boots2 = new Equipment(
        6,
        "boots2",
        Local.Instance.Value("boots2"),
        Local.Instance.Value("boots2_description"),
        Persistence.Neighborhood.RICH,
        500,
        300,
        SPRITE_PATH + "ninja_boots2_big"
    );
    /// <summary>
    /// Costs nothing and needs no reputation.
    /// </summary>
    public static Equipment Backpack1 = new Equipment(
        0,
        "backpack1",
        Local.Instance.Value("small_backpack"),
        Local.Instance.Value("small_backpack_description"),
        Persistence.Neighborhood.POOR,
        0,
        0,
        SPRITE_PATH + "backpack_icon_big"
    );
    public static Equipment Backpack2 = new Equipment(
        0,
        "backpack2",
        Local.Instance.Value("medium_backpack"),
        Local.Instance.Value("medium_backpack_description"),
        Persistence.Neighborhood.MEDIUM,
        250,
        150,
        SPRITE_PATH + "backpack_icon_big"
    );
    /// <summary>
    /// Needs 600 reputation, twice the 300 the other rich-tier items ask.
    /// </summary>
    public static Equipment Backpack3 = new Equipment(
        0,
        "backpack3",
        Local.Instance.Value("large_backpack"),
        Local.Instance.Value("large_backpack_description"),
        Persistence.Neighborhood.RICH,
        500,
        600,
        SPRITE_PATH + "backpack_icon_big"
    );

    /// <summary>
    /// Base price only; Equipment.Price doubles it per bribe already bought, e.g. 400 after two.
    /// </summary>
    public static Equipment Bribe = new Equipment(
        7,
        "bribe",
        Local.Instance.Value("bribe"),
        Local.Instance.Value("bribe_description"),
        Persistence.Neighborhood.POOR,
        100,
        0,
        SPRITE_PATH + "bribe_big"
    );
    public static Equipment Whistle = new Equipment(
        8,
        "whistle",
        Local.Instance.Value("whistle"),
        Local.Instance.Value("whistle_description"),
        Persistence.Neighborhood.POOR,
        100,
        0,
        SPRITE_PATH + "dummy_pic"
    );
    public static readonly int MAX_ITEMS_AVAILABLE_IN_SHOP = 5;
    /// <summary>
    /// Equipment.Price reads this when the price is asked for, not when Bribe is built, so
    /// declaring it after Bribe does not leave it unset.
    /// </summary>
    public static readonly int BRIBE_PRICE_MULTIPLIER = 2;
    public static readonly float BOOTS1_SPEED_MULTIPLIER = 1.15f;
    public static readonly float BOOTS2_SPEED_MULTIPLIER = 1.25f;
    public static readonly float HEAT_REDUCED_BRIBE = 0.5f;
    public static readonly float CYLINDER_SPEED_THRESHOLD = 2.25f;

    //---------------------------

    public static string[] NEIGHBORHOOD_NAME = {"RUSTY FIELDS", "COZY HILLS", "SWEET PALMS", "HISTORY MUSEUM", "TUTORIAL"};

    /// <summary>
    /// Indexed by the nights since the last mission; past the table, Mission uses its last entry.
    /// </summary>
    public static float[] CHANCE_OF_MISSION_PER_DAY = { // appears the new mission at the start of night x
    	0f, 0f, 0.25f, 0.50f, 0.75f, 1f
    };
    public static int[] REPUTATION_BONUS_FOR_MISSION_SUCCESSFUL = {
        50, 100, 200, 0, 0
    };

}
