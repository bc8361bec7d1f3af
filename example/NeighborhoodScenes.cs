// The host's part: the Neighborhood scene (the houses a mission can mark), the Loot scene (the
// revealed loot) and their prefabs (unique prizes, coin shower), as the editor would hold them.
using HouseScene;
using NeighborhoodScene;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Registers three unique prizes, one per neighbourhood level from POOR to RICH, and the coin
    /// shower, a bare particle system.
    /// </summary>
    static partial void Neighborhood()
    {
        Engine.Scenes["Neighborhood"] = NeighborhoodMap;
        Engine.Scenes["Loot"] = Loot;
        Prize("Vase", Persistence.Neighborhood.POOR);
        Prize("Painting", Persistence.Neighborhood.MEDIUM);
        Prize("Statue", Persistence.Neighborhood.RICH);
        GameObject coins = Engine.Prefab("CoinsShower");
        coins.AddComponent<ParticleSystem>();
        Resources.Register("Prefabs/GUI/CoinsShower", coins);
    }

    static void Prize(string name, Persistence.Neighborhood neighborhood)
    {
        GameObject prize = Engine.Prefab(name);
        prize.AddComponent<Item>().neighborhood = neighborhood;
        prize.AddComponent<Pickable>();
        // The prefab is registered under Prefabs/Items/Unique/ plus its name, so the prize's name
        // is also its load path.
        Resources.Register("Prefabs/Items/Unique/" + name, prize);
    }

    static void NeighborhoodMap()
    {
        Transform game = Obj("Game").transform;
        string[] names = { "Poor", "Medium", "Rich", "Museum" };
        Neighborhood[] neighborhoods = new Neighborhood[names.Length];
        for (int n = 0; n < names.Length; n++)
        {
            // Areas stand at x -6, -2, 2 and 6 (n * 4 - 6). In each area, the two houses stand at
            // y -1 and 1 (h * 2 - 3), each with a hidden star 0.7 above it.
            Transform area = Obj(names[n], game, n * 4 - 6).transform;
            for (int h = 1; h <= 2; h++)
            {
                Transform house = Obj("House" + h, area, 0, h * 2 - 3).transform;
                SpriteObj("Star", house, 0, 0.7f, 20, 20).gameObject.SetActive(false);
                house.gameObject.AddComponent<House>();
            }
            neighborhoods[n] = area.gameObject.AddComponent<Neighborhood>();
        }
        // The array keeps the order of names, so index 0 is Poor and index 3 is Museum.
        game.gameObject.AddComponent<NeighborhoodGame>().neighborhoods = neighborhoods;
    }

    static void Loot()
    {
        Obj("Game").AddComponent<HeistGame>();
        Transform canvas = Canvas("Canvas").transform;
        (string name, int value, bool prize)[] items = { ("Item1", 20, false), ("Item2", 175, false), ("Prize", 350, true) };
        for (int i = 0; i < items.Length; i++)
        {
            // Items stand at x -300, 0 and 300 pixels from the screen centre; only the third,
            // worth 350, is flagged as a prize.
            Image image = UI<Image>(items[i].name, canvas, i * 300 - 300, 0, 100, 100);
            // The Text label is made before ResumeItem is added, so it already exists when
            // SetValue runs.
            Label("Text", image.transform, 0, -80);
            image.gameObject.AddComponent<ResumeItem>().SetValue(items[i].value, items[i].prize);
        }
    }
}
