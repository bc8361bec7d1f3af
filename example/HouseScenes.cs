// The host's part: the House scene and the prefabs its objects load, as the editor would hold them.
// Floor 0 (8 x 6 tiles): a garden (start tile, alarm panel on the wall), a window into the hall,
// a locked door from the hall into the vault (safe box), stairs up from the hall; floor 1: the attic.
using System.Collections.Generic;
using HouseScene;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The layer of the puzzles, which the project's collision matrix keeps apart from the house.</summary>
    public const int PUZZLE_LAYER = 8;

    /// <summary>
    /// Runs once from Register. It maps the scene name House to BuildHouse and registers, by
    /// resource path, the prefabs and the material named for the house's objects.
    /// </summary>
    static partial void House()
    {
        Engine.Scenes["House"] = BuildHouse;
        // Every object built by Obj stays on layer 0, the default layer. Turning off collisions
        // between layer 0 and the puzzle layer keeps the puzzles' dynamic pins and solid blocks
        // from hitting the house's colliders.
        Physics2D.IgnoreLayerCollision(0, PUZZLE_LAYER);
        Resources.Register("Prefabs/GUI/ContextButtonPanel", Engine.Prefab("ContextButtonPanel").AddComponent<ContextButtonPanel>().gameObject);
        Resources.Register("Prefabs/GUI/ButtonBreakGlass", WorldButton("ButtonBreakGlass").AddComponent<ButtonBreakGlass>().gameObject);
        // The array order is the tool order, because index i is cast to ButtonTool.Tool.
        // ButtonCrowbar gets value 0 and ButtonHackAlarm value 4, so reordering or inserting a
        // name moves every later button to another tool.
        string[] tools = { "ButtonCrowbar", "ButtonLockPick", "ButtonBlowTorch", "ButtonSafeBoxKit", "ButtonHackAlarm" };
        for (int i = 0; i < tools.Length; i++)
        {
            Resources.Register("Prefabs/GUI/" + tools[i], WorldButton(tools[i]).AddComponent<ButtonTool>().gameObject);
            // The prefab is read back through the path it was just registered under, then given
            // the tool for its index; for ButtonBlowTorch, i is 2.
            Resources.Load<ButtonTool>("Prefabs/GUI/" + tools[i]).tool = (ButtonTool.Tool)i;
        }
        Resources.Register("Prefabs/Actions/BreakDoorAction", Engine.Prefab("BreakDoorAction").AddComponent<BreakDoorAction>().gameObject);
        Resources.Register("Prefabs/Actions/BlowSafeBoxAction", Engine.Prefab("BlowSafeBoxAction").AddComponent<BlowSafeBoxAction>().gameObject);
        Resources.Register("Prefabs/Actions/HackAlarmAction", Engine.Prefab("HackAlarmAction").AddComponent<HackAlarmAction>().gameObject);
        Resources.Register("Prefabs/Others/GlassShattered", SpritePrefab("GlassShattered"));
        Resources.Register("Prefabs/GUI/tile_debug", SpritePrefab("tile_debug"));
        Resources.Register("Prefabs/Others/Steps", SpritePrefab("Steps").AddComponent<OrientedSprite>().gameObject);
        // One highlight material is shared, found by its shader name and registered under
        // Materials/SpriteHighlight. Its tint and highlight colour start white and its level
        // starts at 0.
        Material highlight = new Material(Shader.Find("Sprites/Highlight")) { name = "SpriteHighlight" };
        highlight.SetColor("_Tint", Color.white);
        highlight.SetColor("_HightlightColor", Color.white);
        highlight.SetFloat("_Level", 0);
        Resources.Register("Materials/SpriteHighlight", highlight);
        Resources.Register("Prefabs/Puzzles/PicklockPuzzle", PicklockPuzzlePrefab());
        Resources.Register("Prefabs/Puzzles/SafeBoxPuzzle", SafeBoxPuzzlePrefab());
    }

    /// <summary>
    /// Renames the sprite in place and hands the same instance back, so a blank can be named inside
    /// an assignment.
    /// </summary>
    static Sprite Named(Sprite sprite, string name)
    {
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// A 100 x 50 pixel blank at 100 pixels per unit measures 1 x 0.5 units. That is the width and
    /// height of one floor tile's diamond, where each step in i or j moves half a unit sideways and
    /// a quarter unit up.
    /// </summary>
    static GameObject SpritePrefab(string name)
    {
        GameObject go = Engine.Prefab(name);
        go.AddComponent<SpriteRenderer>().sprite = Blank(100, 50);
        return go;
    }

    /// <summary>
    /// Replaces the tile-sized sprite with a 40 x 40 pixel one, 0.4 units square, and gives it a
    /// solid box of the same size centred on the object.
    /// </summary>
    static GameObject WorldButton(string name)
    {
        GameObject go = SpritePrefab(name);
        go.GetComponent<SpriteRenderer>().sprite = Blank(40, 40);
        Box(go, 0.4f, 0.4f);
        return go;
    }

    /// <summary>The left-bottom corner of the tile at cartesian cell (i, j) of a map, where the tile's objects sit.</summary>
    static Vector3 Corner(int i, int j, float z = 0) => new Vector3(0.5f * (i - j - 1), 0.25f * (i + j), z);

    /// <summary>A trigger over the tile of an object placed at its corner.</summary>
    static BoxCollider2D TileTrigger(GameObject go) => Box(go, 0.5f, 0.25f, true, 0.5f, 0.25f);

    /// <summary>A trigger area without a sprite at the centre of tile (i, j): where the player stands or arrives.</summary>
    static GameObject Spot(string name, Transform parent, int i, int j, float w = 0.5f, float h = 0.25f)
    {
        // At places the spot on the tile's corner; the shift of half a unit right and a quarter up
        // is the same offset the window, door and TileTrigger boxes use. DestroyImmediate removes
        // the renderer at once rather than at the end of the frame, so the spot never shows a
        // sprite.
        GameObject spot = At(name, parent, i, j);
        spot.transform.position += new Vector3(0.5f, 0.25f);
        Object.DestroyImmediate(spot.GetComponent<SpriteRenderer>());
        Box(spot, w, h, true);
        return spot;
    }

    /// <summary>
    /// SpriteObj places the object at local (0, 0), then its world position is overwritten with the
    /// enclosing Map's position plus the cell's corner. The parent decides only the hierarchy, and
    /// it must be a Map or lie under one. Example: cell (-7, -6) on floor 0, whose map sits at the
    /// origin, lands at (-1, -3.25).
    /// </summary>
    static GameObject At(string name, Transform parent, int i, int j, string tag = "Untagged", float z = 0)
    {
        GameObject go = SpriteObj(name, parent, 0, 0).gameObject;
        go.transform.position = parent.GetComponentInParent<Map>().transform.position + Corner(i, j, z);
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// Builds the room under its map with empty Floor, Items and Plinth groups, then one tile per
    /// cell under Floor, in the order Cells lists them. The wall arrays start empty, and BuildHouse
    /// replaces them where walls exist.
    /// </summary>
    static Room NewRoom(Map map, string name, Room.Ambient ambient, List<(int, int)> cells)
    {
        Room room = Obj(name, map.transform).AddComponent<Room>();
        room.name = name;
        room.ambient = ambient;
        room.floorGroup = Obj("Floor", room.transform);
        room.itemsGroup = Obj("Items", room.transform);
        room.plinthGroup = Obj("Plinth", room.transform);
        room.tiles = cells.ConvertAll(c => At("Tile " + c.Item1 + "," + c.Item2, room.floorGroup.transform, c.Item1, c.Item2)).ToArray();
        room.topWalls = new GameObject[0];
        room.oclusiveWalls = new GameObject[0];
        return room;
    }

    /// <summary>
    /// Both ranges are inclusive and i is the outer loop. Cells(-3, -1, -3, -1) gives nine cells:
    /// (-3,-3), (-3,-2), (-3,-1), (-2,-3) and so on to (-1,-1). A start above its end gives an
    /// empty list.
    /// </summary>
    static List<(int, int)> Cells(int i0, int i1, int j0, int j1)
    {
        List<(int, int)> cells = new List<(int, int)>();
        for (int i = i0; i <= i1; i++)
        {
            for (int j = j0; j <= j1; j++)
            {
                cells.Add((i, j));
            }
        }
        return cells;
    }

    /// <summary>
    /// The map is raised by its floor number times the house's vertical separation, so floor 0 sits
    /// at the house origin. For width w and height h, the bounds have centre ((h - w) / 4, -(w + h)
    /// / 8) and size ((w + h) / 2, (w + h) / 4). The float divisors keep (6 - 8) / 4 at -0.5
    /// instead of 0. Floor 0 (8 x 6) gets centre (-0.5, -1.75) and size (7, 3.5).
    /// </summary>
    static Map NewMap(HouseScene.House house, string name, int floor, int width, int height)
    {
        Map map = Obj(name, house.transform, 0, floor * HouseScene.House.VERTICAL_SEPARATION_BETWEEN_MAPS).AddComponent<Map>();
        map.floor = floor;
        map.width = width;
        map.height = height;
        map.bounds = new Bounds(new Vector3((height - width) / 4f, -(width + height) / 8f), new Vector3((width + height) / 2f, (width + height) / 4f));
        return map;
    }

    /// <summary>Walls at cells, each its own fading wall.</summary>
    static GameObject[] Walls(Map map, params (int, int)[] cells) =>
        System.Array.ConvertAll(cells, c => At("Wall " + c.Item1 + "," + c.Item2, map.transform.Find("Walls") ?? Obj("Walls", map.transform).transform, c.Item1, c.Item2, "Wall").AddComponent<Wall>().gameObject);

    /// <summary>The two sides of an entrance: the player's interactive area, and the peek into both rooms.</summary>
    static GameObject Side(string name, Entrance entrance, int i, int j)
    {
        // Each side is a spot on the tile next to the entrance, with a player trigger whose
        // listener is PARENT and a room peek trigger. The window and the door each get one side
        // below and one above.
        GameObject side = Spot(name, entrance.transform, i, j);
        side.AddComponent<TriggerByPlayer>().interactiveListener = TriggerByPlayer.InteractiveListener.PARENT;
        side.AddComponent<RoomPeekTrigger>();
        return side;
    }

    /// <summary>
    /// Builds the House scene in order: the HUD canvas and its Hud links, the game and music
    /// objects, the ground floor with three rooms and their furniture, the attic, then the player
    /// and the camera given the player's sprite.
    /// </summary>
    static void BuildHouse()
    {
        Canvas hud = Canvas("HUD");
        Hud h = hud.gameObject.AddComponent<Hud>();
        h.houseHud = Obj("HouseHud", hud.transform);
        h.houseHud.AddComponent<RectTransform>();
        // HUD positions are pixels from the screen centre, because Canvas centres the canvas on
        // the screen; the room label sits 700 left and 500 up.
        h.roomLabel = Label("RoomLabel", h.houseHud.transform, -700, 500);
        Image heatBar = UI<Image>("Heat", hud.transform, 0, 500, 400, 40);
        h.heatMeter = heatBar.gameObject.AddComponent<HeatMeter>();
        heatBar.gameObject.AddComponent<Animator>();
        h.heatMeter.fillBar = UI<Image>("Fill", heatBar.transform, 0, 0, 400, 40);
        h.heatMeter.greenToRedGradient = new Gradient();
        // The heat colour runs from green at 0 to red at 1, with one fully opaque alpha key.
        h.heatMeter.greenToRedGradient.SetKeys(new[] { new GradientColorKey(Color.green, 0), new GradientColorKey(Color.red, 1) }, new[] { new GradientAlphaKey(1, 0) });
        // A full-screen red overlay that starts hidden; with raycastTarget off, it never takes
        // clicks meant for the UI under it.
        Image margin = UI<Image>("RedMargin", hud.transform, 0, 0, Screen.width, Screen.height);
        margin.color = Color.red;
        margin.raycastTarget = false;
        h.redMargin = margin.gameObject;
        h.redMargin.SetActive(false);
        h.dialogBalloon = Balloon(hud.transform);
        h.transitionScreen = UI<Image>("Transition", hud.transform, 0, 0, Screen.width, Screen.height);
        h.transitionScreen.color = Color.black;
        h.transitionScreen.gameObject.SetActive(false);

        Obj("Game").AddComponent<HeistGame>();
        MusicPlayer music = Obj("Music").AddComponent<MusicPlayer>();
        music.clipIntro = "music_heist_intro";
        music.clipLoop = "music_heist_loop";
        music.volume = 0.5f;
        music.autoPlay = true;

        HouseScene.House house = Obj("House").AddComponent<HouseScene.House>();
        // Floor 0 spans i from -8 to -1 and j from -6 to -1. Row j = -4 holds only walls, the
        // window and the alarm panel, splitting the garden (j -6 and -5) from the house (j -3 to
        // -1). Column i = -4 splits the hall from the vault the same way, with the door at (-4,
        // -2).
        Map ground = NewMap(house, "Floor0", 0, 8, 6);
        // The garden gets 16 tiles (8 by 2), the hall 12 (4 by 3) and the vault 9.
        Room garden = NewRoom(ground, "Garden", Room.Ambient.EXTERIOR, Cells(-8, -1, -6, -5));
        Room hall = NewRoom(ground, "Hall", Room.Ambient.INTERIOR, Cells(-8, -5, -3, -1));
        // The doorway's tile (-4, -2) is added to the hall, not the vault, raising the hall to 13
        // tiles. The array is copied into a list and back, because an array cannot grow.
        hall.tiles = new List<GameObject>(hall.tiles) { At("Tile -4,-2", hall.floorGroup.transform, -4, -2) }.ToArray();
        Room vault = NewRoom(ground, "Vault", Room.Ambient.INTERIOR, Cells(-3, -1, -3, -1));
        // The first Walls call creates the map's Walls group and later calls find it by name, so
        // all walls share one group. The hall's top walls leave (-6, -4) open for the window.
        hall.topWalls = Walls(ground, (-8, -4), (-7, -4), (-5, -4), (-4, -4));
        // The two occlusive walls flank the door cell (-4, -2).
        hall.oclusiveWalls = Walls(ground, (-4, -3), (-4, -1));
        vault.topWalls = Walls(ground, (-3, -4), (-2, -4), (-1, -4));
        At("Start", ground.transform, -7, -6, "Start");

        // The window is tagged NonWalkable, and its solid 0.6 x 0.4 box has the same (0.5, 0.25)
        // offset as the spots beside it. Its two sides are the garden cell (-6, -5) and the hall
        // cell (-6, -3).
        Window window = At("Window", ground.transform, -6, -4, "NonWalkable").AddComponent<Window>();
        Box(window.gameObject, 0.6f, 0.4f, false, 0.5f, 0.25f);
        window.spriteBroken = Named(Blank(100, 50), "broken");
        window.triggerBottom = Side("TriggerBottom", window, -6, -5);
        window.triggerTop = Side("TriggerTop", window, -6, -3);

        // The door's sides are the hall cell (-5, -2) and the vault cell (-3, -2). A separate
        // Doorway spot on the door's own tile carries the trespass trigger.
        Door door = At("Door", ground.transform, -4, -2, "Door").AddComponent<Door>();
        Box(door.gameObject, 0.6f, 0.4f, false, 0.5f, 0.25f);
        door.level = 1;
        door.spriteOpen = Named(Blank(100, 50), "open");
        door.triggerBottom = Side("TriggerBottom", door, -5, -2);
        door.triggerTop = Side("TriggerTop", door, -3, -2);
        Spot("Doorway", ground.transform, -4, -2).AddComponent<RoomTresspassTrigger>();

        // The panel shares cell (-3, -4) with a vault top wall, and its z of -0.5 puts it half a
        // unit nearer the camera at z -10. Its use area is the garden cell below it, (-3, -5).
        AlarmPanel alarm = At("AlarmPanel", ground.transform, -3, -4, "Untagged", -0.5f).AddComponent<AlarmPanel>();
        Box(alarm.gameObject, 0.4f, 0.4f, false, 0.5f, 0.25f);
        Area(alarm.gameObject, -3, -5);
        window.alarm = alarm;

        // The safe sits in the vault's Items group at the corner cell (-1, -1), with its use area
        // centred on its own tile.
        SafeBox safe = At("SafeBox", vault.itemsGroup.transform, -1, -1, "Furniture").AddComponent<SafeBox>();
        Box(safe.gameObject, 0.6f, 0.4f, false, 0.5f, 0.25f);
        Area(safe.gameObject, -1, -1);
        safe.level = 0;
        safe.spriteOpen = Named(Blank(100, 50), "open");
        // Each stair gets only a direction and a trigger over its tile: up from the hall at (-8,
        // -1), down from the attic at (-2, -1).
        Stairs up = At("StairsUp", hall.itemsGroup.transform, -8, -1).AddComponent<Stairs>();
        up.direction = Stairs.Direction.UP;
        TileTrigger(up.gameObject);

        // The attic map is raised by one vertical separation and is 3 x 3, matching its nine cells
        // from -3 to -1; its bounds have centre (0, -0.75) and size (3, 1.5).
        Map upper = NewMap(house, "Floor1", 1, 3, 3);
        Room attic = NewRoom(upper, "Attic", Room.Ambient.INTERIOR, Cells(-3, -1, -3, -1));
        Stairs down = At("StairsDown", attic.itemsGroup.transform, -2, -1).AddComponent<Stairs>();
        down.direction = Stairs.Direction.DOWN;
        TileTrigger(down.gameObject);

        GameObject player = Obj("Player");
        player.tag = Constants.PLAYER_TAG;
        SpriteRenderer body = player.AddComponent<SpriteRenderer>();
        body.sprite = Blank(40, 80);
        player.AddComponent<Animator>();
        // A 2D trigger reports a contact only when one of the two colliders has a Rigidbody2D, and
        // the scene's trigger areas have none. This kinematic body with zero gravity lets them
        // detect the player's solid 0.2 x 0.1 box.
        Rigidbody2D rb = player.AddComponent<Rigidbody2D>();
        rb.isKinematic = true;
        rb.gravityScale = 0;
        Box(player, 0.2f, 0.1f);
        // The progress bar is a child 0.6 units above the player, so it moves with it; its fill is
        // a 100 x 10 pixel sprite.
        ProgressBar bar = Obj("ProgressBar", player.transform, 0, 0.6f).AddComponent<ProgressBar>();
        bar.fill = SpriteObj("Fill", bar.transform, 0, 0, 100, 10);
        player.AddComponent<Player>().animationRate = 1;

        // The camera starts at (-1, -2), z -10, with orthographic size 5.
        Camera cam = MainCamera(-1, -2);
        cam.gameObject.AddComponent<PlayerCamera>().starring = body;
    }

    /// <summary>The area around an object where the player can use it: the tiles around (i, j).</summary>
    static void Area(GameObject owner, int i, int j)
    {
        // The area is a 1.4 x 0.6 trigger centred on the tile, almost three tiles wide and more
        // than two high. This lets the player reach the owner from the surrounding tiles.
        Spot("Area", owner.transform, i, j, 1.4f, 0.6f).AddComponent<TriggerByPlayer>().interactiveListener = TriggerByPlayer.InteractiveListener.PARENT;
    }

    /// <summary>
    /// The parts are created first and then looked up by name, so each name in parts must match a
    /// Find below. Text is the only label; the rest are 100 x 40 images. The whole balloon is one
    /// button whose click runs the balloon's callback, and it starts hidden 380 pixels below the
    /// screen centre.
    /// </summary>
    static DialogBalloon Balloon(Transform hud)
    {
        Image root = UI<Image>("DialogBalloon", hud, 0, -380, 900, 250);
        string[] parts = { "Top", "Middle", "Text", "Bottom", "LeftHead", "RightHead" };
        foreach (string part in parts)
        {
            if (part == "Text")
            {
                Label(part, root.transform, 0, 0);
            }
            else
            {
                UI<Image>(part, root.transform, 0, 0, 100, 40);
            }
        }
        DialogBalloon balloon = root.gameObject.AddComponent<DialogBalloon>();
        balloon.top = (RectTransform)root.transform.Find("Top");
        balloon.middle = (RectTransform)root.transform.Find("Middle");
        balloon.bottom = (RectTransform)root.transform.Find("Bottom");
        balloon.textUI = root.transform.Find("Text").GetComponent<Text>();
        balloon.leftHead = root.transform.Find("LeftHead").GetComponent<Image>();
        balloon.rightHead = root.transform.Find("RightHead").GetComponent<Image>();
        balloon.bottomSprite = balloon.bottomLeftSprite = balloon.bottomRightSprite = Blank(100, 40);
        root.gameObject.AddComponent<Button>().onClick.AddListener(balloon.RunCallbackFunction);
        root.gameObject.SetActive(false);
        return balloon;
    }

    /// <summary>
    /// Each part sets the puzzle layer itself, because a new object starts on layer 0 and does not
    /// take its parent's layer.
    /// </summary>
    static GameObject PuzzlePart(string name, Transform parent, float x, float y, int w, int h)
    {
        GameObject go = SpriteObj(name, parent, x, y, w, h).gameObject;
        go.layer = PUZZLE_LAYER;
        return go;
    }

    /// <summary>Three pins over a solid bottom under a lock zone, a solid top above; a button under each pin.</summary>
    static GameObject PicklockPuzzlePrefab()
    {
        GameObject root = Engine.Prefab("PicklockPuzzle");
        root.layer = PUZZLE_LAYER;
        // At z -5, the puzzle sits between the camera at -10 and the house at 0.
        root.AddComponent<PositionAtCameraCenter>().zPosition = -5;
        // The layout in units from the root: the bottom block spans y -0.2 to 0, a pin at its
        // start spans 0 to 0.5, the lock zone trigger spans 0.75 to 0.85, and the top block spans
        // 1.25 to 1.45.
        GameObject zone = PuzzlePart("LockZone", root.transform, 0, 0.8f, 200, 10);
        Box(zone, 2, 0.1f, true);
        GameObject top = PuzzlePart("LockTop", root.transform, 0, 1.35f, 200, 20);
        top.tag = "LockTop";
        Box(top, 2, 0.2f);
        GameObject bottom = PuzzlePart("LockBottom", root.transform, 0, -0.1f, 200, 20);
        bottom.tag = "LockBottom";
        Box(bottom, 2, 0.2f);
        Transform cylinders = PuzzlePart("Cylinders", root.transform, 0, 0, 1, 1).transform;
        Transform buttons = PuzzlePart("Buttons", root.transform, 0, 0, 1, 1).transform;
        for (int i = 0; i < 3; i++)
        {
            // Pins and their buttons stand at x -0.5, 0 and 0.5. Each pin is a dynamic body of
            // mass 4.2 whose box rises from its origin: offset 0.25 up, 0.5 high.
            GameObject pin = PuzzlePart("Cylinder" + i, cylinders, 0.5f * (i - 1), 0, 10, 1);
            pin.AddComponent<Rigidbody2D>().mass = 4.2f;
            Box(pin, 0.1f, 0.5f, false, 0, 0.25f);
            Cylinder cylinder = pin.AddComponent<Cylinder>();
            // Tip, Bottom, Top and Center all start at the pin's origin.
            cylinder.tip = PuzzlePart("Tip", pin.transform, 0, 0, 10, 10);
            cylinder.bottom = PuzzlePart("Bottom", pin.transform, 0, 0, 1, 1);
            cylinder.top = PuzzlePart("Top", pin.transform, 0, 0, 1, 1);
            cylinder.center = PuzzlePart("Center", pin.transform, 0, 0, 1, 1);
            // Each button sits 0.6 below its pin and is linked to it, with its power bar 0.3 above
            // the button.
            GameObject button = PuzzlePart("Button" + i, buttons, 0.5f * (i - 1), -0.6f, 40, 40);
            Box(button, 0.4f, 0.4f);
            PicklockButton picklockButton = button.AddComponent<PicklockButton>();
            picklockButton.cylinder = cylinder;
            picklockButton.powerBar = PuzzlePart("PowerBar", button.transform, 0, 0.3f, 10, 1);
        }
        root.AddComponent<PicklockPuzzle>().lockZone = zone;
        return root;
    }

    /// <summary>Three digits in their slots and the wheel that sets them.</summary>
    static GameObject SafeBoxPuzzlePrefab()
    {
        GameObject root = Engine.Prefab("SafeBoxPuzzle");
        root.layer = PUZZLE_LAYER;
        root.AddComponent<PositionAtCameraCenter>().zPosition = -5;
        // The three slots sit 1.5 up at x -1, 0 and 1, each with a digit text starting at "0". The
        // wheel below is a 1.5-unit solid box matching its 150-pixel sprite.
        Transform codes = PuzzlePart("Codes", root.transform, 0, 1.5f, 1, 1).transform;
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = PuzzlePart("Slot" + i, codes, i - 1, 0, 1, 1);
            slot.AddComponent<Image>();
            GameObject digit = PuzzlePart("Digit", slot.transform, 0, 0, 1, 1);
            digit.AddComponent<Text>().text = "0";
            digit.AddComponent<SafeBoxCode>();
        }
        GameObject wheel = PuzzlePart("Wheel", root.transform, 0, -0.5f, 150, 150);
        Box(wheel, 1.5f, 1.5f);
        wheel.AddComponent<Wheel>();
        root.AddComponent<SafeBoxPuzzle>();
        return root;
    }
}
