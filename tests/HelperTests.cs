/*
 * Unit tests for the Utils helpers, the map-import extensions and converters, and the three
 * overhead sprite sorters, each starting from the fresh engine and game data that GameTest sets
 * up. Most tests call a helper directly and compare it with hand-worked values. The sorter tests
 * build a sprite through Sorter, advance the engine with Run("wait 0.02") so frames pass, and then
 * read sortingOrder through Order. Expected errors are checked in the text that SoundTests.Output
 * captures around the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HouseScene;
using SuperTiled2Unity;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class HelperTests : GameTest
{
    /// <summary>
    /// Places a sprite with a 10×10 blank image at height y and adds the sorter under test; the
    /// tests read its order only after a Run("wait 0.02") has let frames pass.
    /// </summary>
    static T Sorter<T>(float y) where T : MonoBehaviour
    {
        GameObject go = new GameObject("Sorted");
        go.transform.position = new Vector3(0, y);
        go.AddComponent<SpriteRenderer>().sprite = Scenes.Blank(10, 10);
        return go.AddComponent<T>();
    }

    static int Order(Component c) => c.GetComponent<SpriteRenderer>().sortingOrder;

    [Fact]
    public void DistributionPicksTheFirstRunningSumAboveTheValueAndRejectsBadInput()
    {
        // Running sums are 0.2, 0.7 and 1.0: 0 maps to index 0 and 0.2 to index 1, since a sum
        // must be strictly above the value; 0.65 stays at 1, and 0.7 and 0.99 fall to index 2.
        float[] d = { 0.2f, 0.5f, 0.3f };
        Assert.Equal(new[] { 0, 1, 1, 2, 2 }, new[] { 0f, 0.2f, 0.65f, 0.7f, 0.99f }.Select(v => Utils.GetResultFromDistribution(d, v)));
        int result = 0;
        // A value above 1 logs the range error and returns -1, a value below 0 also returns -1,
        // and weights summing to 0.4 log the sum error and return -1.
        Assert.Contains("error: Value should be between 0 and 1", SoundTests.Output(() => result = Utils.GetResultFromDistribution(d, 1.1f)));
        Assert.Equal(-1, result);
        Assert.Equal(-1, Utils.GetResultFromDistribution(d, -0.1f));
        Assert.Contains("error: The distribution values sumatory is different than 1", SoundTests.Output(() => result = Utils.GetResultFromDistribution(new[] { 0.2f, 0.2f }, 0.1f)));
        Assert.Equal(-1, result);
    }

    [Fact]
    public void NormalDistributionHasTheGivenMeanAndSpread()
    {
        // A fixed seed keeps the 5000 samples repeatable; the mean must fall within 0.1 of 10 and
        // the population standard deviation within 0.1 of 2.
        UnityEngine.Random.InitState(3);
        float[] samples = Enumerable.Range(0, 5000).Select(_ => Utils.RandomNormalDistribution(10, 2)).ToArray();
        float mean = samples.Average();
        Assert.InRange(mean, 9.9f, 10.1f);
        Assert.InRange(Math.Sqrt(samples.Average(s => (s - mean) * (s - mean))), 1.9, 2.1);
    }

    [Fact]
    public void IsometricAndCartesianConvertBothWays()
    {
        // Half a unit across and a quarter up is one cartesian step along x; the round trip must
        // return the negative, fractional input exactly.
        Assert.Equal(new Vector2(1, 0), Utils.IsometricToCartesian(new Vector2(0.5f, 0.25f)));
        Assert.Equal(new Vector2(-3, 2.5f), Utils.CartesianToIsometric(Utils.IsometricToCartesian(new Vector2(-3, 2.5f))));
    }

    [Fact]
    public void WorldPositionsMapToTilesAlsoBelowZero()
    {
        // For (0.6, 0.1) the tile centre is (0.5, 0), the corner of its bounding box lies half a
        // unit left and a quarter down at (0, -0.25), and its cell is (0, -1); the negative inputs
        // below must land in their own cells rather than in the cells at zero.
        Assert.Equal(new Vector2(0.5f, 0), Utils.WorldToTileCenter(new Vector2(0.6f, 0.1f)));
        Assert.Equal(new Vector2(0, -0.25f), Utils.WorldToTileLeftBottomOrigin(new Vector2(0.6f, 0.1f)));
        Assert.Equal(new Vector2(0, -1), Utils.WorldToCartesianCoordinates(new Vector2(0.6f, 0.1f)));
        Assert.Equal(new Vector2(-0.5f, 0), Utils.WorldToTileCenter(new Vector2(-0.6f, -0.1f)));
        Assert.Equal(new Vector2(-1, -0.25f), Utils.WorldToTileLeftBottomOrigin(new Vector2(-0.6f, -0.1f)));
        Assert.Equal(new Vector2(-1, 0), Utils.WorldToCartesianCoordinates(new Vector2(-0.6f, -0.1f)));
    }

    [Fact]
    public void DirectionsDistanceAndContainmentFollowTheIsometricGrid()
    {
        // Both direction checks are strict, so a point is not south of itself; the expected 13
        // equals 3² + (2·1)², and Contains2D counts the edges of a size-2 box, at ±1, as inside.
        Assert.True(Utils.IsSouthOfPosition(Vector2.zero, new Vector2(0, 1)));
        Assert.False(Utils.IsSouthOfPosition(new Vector2(0, 1), Vector2.zero));
        Assert.False(Utils.IsSouthOfPosition(Vector2.zero, Vector2.zero));
        Assert.True(Utils.IsWestOfPosition(Vector2.zero, new Vector2(1, 0)));
        Assert.False(Utils.IsWestOfPosition(new Vector2(1, 0), Vector2.zero));
        Assert.Equal(13, Utils.Distance2Isometric(Vector2.zero, new Vector2(3, 1)));
        Bounds b = new Bounds(Vector3.zero, new Vector3(2, 2));
        Assert.True(Utils.Contains2D(b, new Vector2(1, 1)) && Utils.Contains2D(b, new Vector2(-1, -1)));
        Assert.False(Utils.Contains2D(b, new Vector2(1.01f, 0)) || Utils.Contains2D(b, new Vector2(0, -1.01f)));
    }

    [Fact]
    public void FormatTimeShowsMinutesAndTwoDigitSeconds()
    {
        // Seconds are zero-padded and cut rather than rounded, so 59.9 shows 0:59.
        Assert.Equal(new[] { "2:15", "1:05", "0:59" }, new[] { 135f, 65f, 59.9f }.Select(Utils.FormatTime));
    }

    [Fact]
    public void JsonHelperRoundTripsArrays()
    {
        // Scores are compared field by field as tuples; the JSON must carry an Items wrapper, and
        // an int array written with the extra true argument must read back unchanged.
        Score[] scores = { new Score(5, 10, 2, true), new Score(1, 2, 3, false) };
        string json = Utils.JsonHelper.ToJson(scores);
        Assert.Contains("Items", json);
        Score[] back = Utils.JsonHelper.FromJson<Score>(json);
        Assert.Equal(scores.Select(s => (s.reputation, s.money, s.night, s.victory)), back.Select(s => (s.reputation, s.money, s.night, s.victory)));
        Assert.Equal(new[] { 3, 4 }, Utils.JsonHelper.FromJson<int>(Utils.JsonHelper.ToJson(new[] { 3, 4 }, true)));
    }

    [Fact]
    public void EnumDescriptionsComeFromTheirStringValues()
    {
        // Values that carry a string value return it, while Neighborhood.POOR returns null.
        Assert.Equal("EXTERIOR", Utils.GetEnumDescription(Room.Ambient.EXTERIOR));
        Assert.Equal("WALL", Utils.GetEnumDescription(PlaceHolder.Type.WALL));
        Assert.Null(Utils.GetEnumDescription(Persistence.Neighborhood.POOR));
    }

    [Fact]
    public void RandomElementOfAnEmptyCollectionIsTheDefault()
    {
        // An empty collection gives default(T): null for strings and 0 for ints.
        Assert.Null(Utils.GetRandomElement(new string[0]));
        Assert.Equal(0, new List<int>().GetRandomElement());
        Assert.Equal("a", new List<string> { "a" }.GetRandomElement());
    }

    [Fact]
    public void CustomPropertiesMatchNamesWithoutCaseAndReadBooleans()
    {
        // Both entries match "LOCKED" regardless of case, and the first in list order wins; a null
        // list gives false and sets the out value to null.
        List<CustomProperty> list = new List<CustomProperty> { new CustomProperty { m_Name = "Locked", m_Value = "TRUE" }, new CustomProperty { m_Name = "locked", m_Value = "0" } };
        Assert.True(list.TryGetProperty("LOCKED", out CustomProperty p));
        Assert.Same(list[0], p);
        Assert.False(list.TryGetProperty("Level", out p));
        Assert.False(((List<CustomProperty>)null).TryGetProperty("Locked", out p));
        Assert.Null(p);
        // Only "1" and "TRUE" read as true here, so "yes" is false; a property with a value but no
        // name counts as empty, and IsEmpty on a null or empty array is true.
        Assert.Equal(new[] { true, true, false }, new[] { "1", "TRUE", "yes" }.Select(v => new CustomProperty { m_Value = v }.GetValueAsBool()));
        Assert.True(new CustomProperty { m_Value = "x" }.IsEmpty);
        Assert.False(list[0].IsEmpty);
        Assert.True(((int[])null).IsEmpty() && new int[0].IsEmpty());
        Assert.False(list.IsEmpty());
    }

    [Fact]
    public void GameObjectExtensionsLookAboveTheObjectAndReadPropertiesSafely()
    {
        // The hierarchy is Map > Layer > Tile. The tile's own SuperMap is skipped, so the search
        // starts at its parent and finds the map's; the map itself has no ancestor and gives null.
        SuperMap map = new GameObject("Map").AddComponent<SuperMap>();
        GameObject layer = new GameObject("Layer");
        layer.transform.SetParent(map.transform);
        SuperMap own = new GameObject("Tile").AddComponent<SuperMap>();
        own.transform.SetParent(layer.transform);
        Assert.Same(map, own.GetComponentInAncestor<SuperMap>());
        Assert.Null(map.GetComponentInAncestor<SuperMap>());
        Assert.Null(((GameObject)null).GetComponentInAncestor<SuperMap>());

        // A null object, or one without SuperCustomProperties, gives false; once the component
        // holds Locked = 1, a lowercase lookup finds it and reads true.
        Assert.False(((GameObject)null).TryGetCustomPropertySafe("Locked", out CustomProperty p));
        Assert.False(layer.TryGetCustomPropertySafe("Locked", out p));
        layer.AddComponent<SuperCustomProperties>().m_Properties.Add(new CustomProperty { m_Name = "Locked", m_Value = "1" });
        Assert.True(layer.TryGetCustomPropertySafe("locked", out p));
        Assert.True(p.GetValueAsBool());
    }

    [Fact]
    public void StaticSorterSortsOnceByHeightAndOffset()
    {
        OverheadSorterStatic sorter = Sorter<OverheadSorterStatic>(2.5f);
        sorter.offset = 3;
        Run("wait 0.02");
        // y = 2.5 with offset 3 gives -247, that is -2.5 × 100 + 3; moving the sprite to 0 and
        // setting offset 10 leaves the order unchanged, so this sorter sets it once.
        Assert.Equal(-247, Order(sorter));
        sorter.transform.position = Vector3.zero;
        sorter.SetOffset(10);
        Run("wait 0.02");
        Assert.Equal(-247, Order(sorter));
    }

    [Fact]
    public void DynamicSorterResortsOnlyAfterAMoveOrANewOffset()
    {
        OverheadSorterDynamic sorter = Sorter<OverheadSorterDynamic>(1.2f);
        Run("wait 0.02");
        // -1.2 × 100 = -120. An order written by hand survives while nothing changes, SetOffset(5)
        // gives -115, and moving to y = -0.5 gives 50 + 5 = 55, with the offset kept.
        Assert.Equal(-120, Order(sorter));
        sorter.GetComponent<SpriteRenderer>().sortingOrder = 99;
        Run("wait 0.02");
        Assert.Equal(99, Order(sorter));
        sorter.SetOffset(5);
        Run("wait 0.02");
        Assert.Equal(-115, Order(sorter));
        sorter.transform.position = new Vector3(0, -0.5f);
        Run("wait 0.02");
        Assert.Equal(55, Order(sorter));
    }

    [Fact]
    public void SpriteSorterResortsEveryFrame()
    {
        OverheadSpriteSorter sorter = Sorter<OverheadSpriteSorter>(1.2f);
        Run("wait 0.02");
        // The hand-written 99 is overwritten back to -120 on the next frame.
        Assert.Equal(-120, Order(sorter));
        sorter.GetComponent<SpriteRenderer>().sortingOrder = 99;
        Run("wait 0.02");
        Assert.Equal(-120, Order(sorter));
    }

    [Fact]
    public void RenderOrderMatrixAndMapBoundsConvertTiledData()
    {
        // Right_Down becomes TopLeft, each other order maps to its own corner, and the undefined
        // value 9 falls back to TopLeft.
        Assert.Equal(new[] { TilemapRenderer.SortOrder.TopLeft, TilemapRenderer.SortOrder.BottomLeft, TilemapRenderer.SortOrder.TopRight, TilemapRenderer.SortOrder.BottomRight, TilemapRenderer.SortOrder.TopLeft },
            new[] { MapRenderOrder.Right_Down, MapRenderOrder.Right_Up, MapRenderOrder.Left_Down, MapRenderOrder.Left_Up, (MapRenderOrder)9 }.Select(MapRenderConverter.Tiled2Unity));
        // The four arguments fill m00, m01, m10 and m11 in that order, while m22 and m33 stay 1
        // and m03, the x translation, stays 0.
        Matrix4x4 m = MatrixUtils.Rotate2d(0, -1, 1, 0);
        Assert.Equal(new[] { 0f, -1f, 1f, 0f, 1f, 1f, 0f }, new[] { m.m00, m.m01, m.m10, m.m11, m.m22, m.m33, m.m03 });

        SuperMap map = new GameObject("Map").AddComponent<SuperMap>();
        map.transform.position = new Vector3(1, 2);
        map.m_Width = 10;
        map.m_Height = 8;
        map.m_TileWidth = 64;
        map.m_TileHeight = 32;
        // 10 × 64 and 8 × 32 pixels at 100 per unit give a 6.4 × 2.56 rectangle; its centre sits
        // at the map's x = 1 and 1.28 below y = 2, so its top edge lies on the map's position.
        Rect bounds = Utils.TiledMapBounds(map);
        Assert.True(bounds.size == new Vector2(6.4f, 2.56f) && bounds.center == new Vector2(1, 0.72f));
        Assert.Equal(2, bounds.yMax, 4);
    }
}
