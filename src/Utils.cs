/*
 * Static helpers for an isometric tile game. They give half-tile direction offsets, convert
 * between world positions and diamond-tile cells, compute map bounds, draw random samples, time a
 * shader highlight pulse in coroutines, test whether the pointer is over UI, format times, wrap
 * arrays for JsonUtility and read enum attributes. The only shared state is a cached default
 * sprite shader. HighlightObject starts a routine that swaps in a highlight material holding the
 * old color in _Tint. RevertDefaultMaterial, called when the routine ends or by
 * HighlightObjectStop, reads _Tint back to restore a default material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System;
using System.Reflection;
using System.Linq;

using SuperTiled2Unity;

public static class Utils
{
    // Directions
    public static readonly Vector3 NORTH = new Vector3(-HouseScene.BaseGame.TILE_WIDTH / 2.0f, HouseScene.BaseGame.TILE_HEIGHT / 2.0f, 0);
    /// <summary>
    /// NORTH and SOUTH are opposite half-tile steps along one diamond diagonal, WEST and EAST along
    /// the other; each moves half a tile width and half a tile height.
    /// </summary>
    public static readonly Vector3 SOUTH = new Vector3(HouseScene.BaseGame.TILE_WIDTH / 2.0f, -HouseScene.BaseGame.TILE_HEIGHT / 2.0f, 0);
    public static readonly Vector3 WEST = new Vector3(-HouseScene.BaseGame.TILE_WIDTH / 2.0f, -HouseScene.BaseGame.TILE_HEIGHT / 2.0f, 0);
    public static readonly Vector3 EAST = new Vector3(HouseScene.BaseGame.TILE_WIDTH / 2.0f, HouseScene.BaseGame.TILE_HEIGHT / 2.0f, 0);

    // Cardinal directions
    public static readonly Vector2 UP = new Vector3(0, HouseScene.BaseGame.TILE_HEIGHT / 2.0f);
    /// <summary>
    /// The Vector3 values convert implicitly to these Vector2 fields, dropping z; each moves half a
    /// tile straight along one screen axis.
    /// </summary>
    public static readonly Vector2 DOWN = new Vector3(0, -HouseScene.BaseGame.TILE_HEIGHT / 2.0f);
    public static readonly Vector2 LEFT = new Vector3(-HouseScene.BaseGame.TILE_WIDTH / 2.0f, 0);
    public static readonly Vector2 RIGHT = new Vector3(HouseScene.BaseGame.TILE_WIDTH / 2.0f, 0);

    /// <summary>
    /// Loaded on first use in RevertDefaultMaterial and then reused, so Shader.Find runs only once.
    /// </summary>
    private static Shader defaultShader = null;

    // Return map's bounds in Unity world coordinates
    public static Rect TiledMapBounds(SuperMap map)
    {
        // Size is tiles × pixels per tile × UNITS_PER_PIXEL on each axis.
        Rect rect = new Rect
        {
            size = new Vector2(
                map.m_Width * map.m_TileWidth * Constants.UNITS_PER_PIXEL,
                map.m_Height * map.m_TileHeight * Constants.UNITS_PER_PIXEL
                )
        };
        // Setting center after size moves the rect but keeps its size: x is centered on the map
        // origin and the top edge sits at the origin's y. A size of 4 by 2 at origin (0,0) spans x
        // −2..2 and y −2..0.
        rect.center = map.transform.position + new Vector3(0.0f, -rect.size.y / 2.0f);

        return rect;
    }

    // 2D bounds contains
    public static bool Contains2D(Bounds bounds, Vector2 pos)
    {
        // Inclusive on every edge, and z is ignored.
        return pos.x >= bounds.min.x && pos.y >= bounds.min.y && pos.x <= bounds.max.x && pos.y <= bounds.max.y;
    }

    public static float RandomNormalDistribution(float mean, float stdDev)
    {
        float u1 = 1.0f - UnityEngine.Random.Range(0f, 1f);
        float u2 = 1.0f - UnityEngine.Random.Range(0f, 1f);
        // Box–Muller transform: two uniform samples give one standard normal sample, which is then
        // scaled by stdDev and shifted by mean.
        float randStdNormal = Mathf.Sqrt(-2.0f * Mathf.Log(u1)) * Mathf.Sin(2.0f * Mathf.PI * u2);
        return mean + stdDev * randStdNormal;
    }

    // Distribution Function
    public static int GetResultFromDistribution(float[] distribution, float value)
    {
        // 0. Check that the value is valid
        if (value < 0 || value > 1)
        {
            Debug.LogError("Value should be between 0 and 1");
            return -1;
        }

        // 1. Create density distribution
        float[] density = new float[distribution.Length];

        for (int i = 0; i < distribution.Length; i++)
        {
            if (i == 0)
            {
                density[0] = distribution[0];
            }
            else
            {
                // Each entry is a running sum, so {0.2, 0.5, 0.3} becomes {0.2, 0.7, 1.0}.
                density[i] = distribution[i] + density[i - 1];
            }
        }

        // The last value of the density array has to be always equal to 1
        if (!Mathf.Approximately(density[density.Length - 1], 1.0f))
        {
            Debug.LogError("The distribution values sumatory is different than 1");
            return -1;
        }

        // 2. Find the result based on value
        for (int i = 0; i < density.Length; i++)
        {
            // Returns the first index whose running sum exceeds value: with sums {0.2, 0.7, 1.0},
            // a value of 0.5 gives 1 and 0.1 gives 0.
            if (value < density[i])
            {
                return i;
            }
        }

        // A value of 1 is below no sum: it falls in the last entry.
        return density.Length - 1;
    }

    // Helper function to get a random element from an array
    public static T GetRandomElement<T>(T[] array)
    {
        if (array.Length == 0)
        {
            return default(T);
        }
        // The integer Random.Range excludes its upper bound, so the index is always valid; an
        // empty array gives default(T).
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    // Helper function to get a random element from a list
    public static T GetRandomElement<T>(this List<T> list)
    {
        if (list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    // Return if the reference is is south of the target position
    public static bool IsSouthOfPosition(Vector2 target, Vector2 reference)
    {
        // True when target lies below the line of slope 1/2 through reference, the direction of
        // one diamond edge.
        return 2 * (target.y - reference.y) < target.x - reference.x;
    }

    // Return if the reference is west of the target position
    public static bool IsWestOfPosition(Vector2 target, Vector2 reference)
    {
        // True when target lies below the line of slope −1/2 through reference, the other diamond
        // edge.
        return 2 * (target.y - reference.y) < -(target.x - reference.x);
    }

    // Return isometric position to cartasian position
    public static Vector2 IsometricToCartesian(Vector2 pos)
    {
        // Inverse of CartesianToIsometric: world (1, 0.5) maps to (2, 0), and one cartesian unit
        // spans a diamond 1 wide and 0.5 tall.
        return new Vector2(pos.x + 2*pos.y, -pos.x + 2*pos.y);
    }

    // Translate from cartesian coordinates to isometric coordinates
    public static Vector2 CartesianToIsometric(Vector2 map)
    {
        // Maps cartesian (2, 0) back to world (1, 0.5).
        return new Vector2(0.5f * (map.x - map.y), 0.25f * (map.y + map.x));
    }

    // Return the isometric center position of a world position
    public static Vector2 WorldToTileCenter(Vector2 pos)
    {
        Vector2 cartPos = IsometricToCartesian(pos);
        // Flooring picks the cell and + 0.5 its middle: world (0.3, 0.1) gives cartesian (0.5,
        // −0.1), cell center (0.5, −0.5), and so world center (0.5, 0).
        cartPos = new Vector2(Mathf.FloorToInt(cartPos.x) + 0.5f,
            Mathf.FloorToInt(cartPos.y) + 0.5f);
        Vector2 isoPos = CartesianToIsometric(cartPos);

        return isoPos;
    }

    // Return the left bottom of a tile that contains a world position based on the isometric grid
    public static Vector2 WorldToTileLeftBottomOrigin(Vector2 pos)
    {
        Vector2 isoPos = WorldToTileCenter(pos);
        // Steps from the center by half a tile width left and half a tile height down.
        isoPos = isoPos - new Vector2(HouseScene.BaseGame.TILE_WIDTH / 2.0f, HouseScene.BaseGame.TILE_HEIGHT / 2.0f);

        return isoPos;
    }

    // Return the cartesian position of a world position
    public static Vector2 WorldToCartesianCoordinates(Vector2 pos)
    {
        Vector2 cartPos = IsometricToCartesian(pos);
        // Integer cell indices kept as floats: world (0.3, 0.1) gives (0, −1).
        Vector2 coordinates = new Vector2(Mathf.FloorToInt(cartPos.x), Mathf.FloorToInt(cartPos.y));

        return coordinates;
    }

    // Get distance between two points in an isometric grid
    public static float Distance2Isometric(Vector2 p1, Vector2 p2)
    {
        // Returns the sum of squares with no square root, with the y difference scaled by
        // TILE_RATIO before squaring.
        return Mathf.Pow(p2.x - p1.x, 2) + Mathf.Pow(HouseScene.BaseGame.TILE_RATIO * (p2.y - p1.y), 2);
    }

    // Vibrator class
    private static void HandheldVibrate()
    {
        if (UnityEngine.Application.isEditor)
        {
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// Reaches Android's vibrator service through Unity's Java wrappers; each using disposes its
    /// wrapper when the method ends.
    /// </summary>
    public static void Vibrate(long milliseconds)
    {
        using AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        using AndroidJavaObject vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
        vibrator.Call("vibrate", milliseconds);
    }

    // Highlight an object by changing its shader
    public static void HighlightObject(GameObject obj, Color color, float duration, bool loop = false)
    {
        // The first MonoBehaviour found only hosts the coroutine.
        MonoBehaviour mono = obj.GetComponent<MonoBehaviour>();
        if (mono != null)
        {
            // Stops an earlier highlight, and any other coroutine that component runs, so only one
            // pulse drives the material.
            mono.StopAllCoroutines();
            // Unity will not start a coroutine on an inactive object, so inactive objects get no
            // highlight.
            if (obj.activeSelf)
            {
                mono.StartCoroutine(HighlightRoutine(obj, color, duration, loop));
            }
        }
        else
        {
            Debug.LogWarning("cannot find MonoBehaviour component!");
        }
    }

    public static void HighlightObjectStop(GameObject obj)
    {
        MonoBehaviour mono = obj.GetComponent<MonoBehaviour>();
        if (mono != null)
        {
            mono.StopAllCoroutines();
            // Stopping mid-pulse leaves the highlight material in place, so it is swapped back
            // here.
            RevertDefaultMaterial(obj);
        }
        else
        {
            Debug.LogError("cannot find MonoBehaviour component!");
        }
    }

    public static void RevertDefaultMaterial(GameObject obj)
    {
        if (defaultShader == null)
        {
            defaultShader = Shader.Find("Sprites/Default");
        }

        // NOTE: the sprite materials (SpriteAtlasTexture-Default, SpriteDefault, etc) seem to have 
        // Shaders which look for renderers with a _Tint property. Though this is not documented anywhere I could
        // find. So we need to preserve the original color in there when switching out materials.
        Renderer render = obj.GetComponent<Renderer>();
        if (render == null)
        {
            // A UI Image has no Renderer: it goes back to its default material.
            Image img = obj.GetComponent<Image>();
            if (img != null)
            {
                img.material = null;
            }
            return;
        }
        // Only a material with _Tint, such as the highlight material, is replaced; any other
        // material is left untouched. The tint moves to the new default material so the color
        // stays.
        if (render.material.HasProperty("_Tint")) 
        {
            Color color = render.material.GetColor("_Tint");
            render.material = new Material(defaultShader);
            render.material.SetColor("_Tint", color);
        }
    }

    private static IEnumerator HighlightRoutine(GameObject obj, Color color, float duration, bool loop)
    {
        // Each highlight gets its own copy, so the shared material is left as it is.
        Material mat = new Material(Resources.Load("Materials/SpriteHighlight", typeof(Material)) as Material);
        Renderer render = obj.GetComponent<Renderer>();
        if (render != null)
        {
            // Stores the current color in _Tint, where RevertDefaultMaterial reads it back later.
            mat.SetColor("_Tint", render.material.color);
            mat.SetColor("_HightlightColor", color);
            render.material = mat;
        }
        else
        {
            Image img = obj.GetComponent<Image>();
            if (img != null)
            {
                img.material = mat;
            }
            else
            {
                Debug.LogError("cannot get the render or image compoent!");
                yield break;
            }
        }

        float level = 0.0f;
        float increment = 0.04f;
        float stepTime = duration * increment;
        // Each pass raises _Level from 0 to 1 over half the duration and lowers it over the other
        // half, yielding once per frame; a duration of 2 gives one second each way. With loop set,
        // the pulse repeats until the coroutine is stopped.
        do
        {
            float timer = 0.0f;
            while (level < 1.0f)
            {
                // Lerp clamps t to 0..1, so level reaches exactly 1 once timer passes half the
                // duration, which ends this loop.
                level = Mathf.Lerp(0, 1, timer / (0.5f * duration));
                mat.SetFloat("_Level", level);
                timer += Time.deltaTime;
                yield return 0;
            }

            timer = 0.0f;
            while (level > 0.0f)
            {
                level = Mathf.Lerp(1, 0, timer / (0.5f * duration));
                mat.SetFloat("_Level", level);
                timer += Time.deltaTime;
                yield return 0;
            }
        } while (loop);

        // Runs only when loop is false.
        Utils.RevertDefaultMaterial(obj);
    }

    // Set alpha to an object by modifing its color
    public static void SetAlpha(GameObject obj, float alpha)
    {
        SpriteRenderer render = obj.GetComponent<SpriteRenderer>();
        if (render != null)
        {
            // Keeps RGB and replaces only alpha.
            render.color = new Color(render.color.r, render.color.g, render.color.b, alpha);
        }
        else
        {
            Debug.LogWarning("The object has no sprite renderer: " + obj);
        }
    }

    public static Vector3 WorldToScreenPosition(Vector3 worldPosition, Canvas canvas, Camera cam)
    {
        var sizeDelta = canvas.GetComponent<RectTransform>().sizeDelta;
        var viewportPoint = cam.WorldToScreenPoint(worldPosition);
        // Scales screen pixels to canvas units: at a screen width of 1920, a canvas width of 960
        // and a screen x of 960, x becomes 480. z is dropped.
        var x = (viewportPoint.x / Screen.width) * sizeDelta.x;
        var y = (viewportPoint.y / Screen.height) * sizeDelta.y;

        return new Vector3(x, y);
    }

    public static string FormatTime(float time)
    {
        // Splits the whole part into a remainder and a quotient of 60, padding a one-digit
        // remainder: 125 becomes "2:05".
        var minutes = (int)time % 60;
        var hours = ((int)time - minutes) / 60;
        return string.Format("{0}:{1}", hours, minutes.ToString().Length == 2 ? minutes.ToString() : "0" + minutes);
    }

    // This methods finds a GameObject in the Resources folder by its name.
    // https://answers.unity.com/questions/22241/is-there-a-findtransform-prefabname-func.html
    public static GameObject FindObjectInResources(string name)
    {
        // FindObjectsOfTypeAll also returns inactive objects and loaded assets such as prefabs;
        // the first exact name match wins, else null.
        UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(typeof(GameObject));
        foreach (UnityEngine.Object obj in objs)
        {
            if (obj.name == name)
                return (GameObject) obj;
        }
        return null;
    }

    public static bool IsPointerOverUIObject()
    {
        // Raycasts at the mouse position through every raycaster in the current EventSystem, and
        // any hit counts as over UI.
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    // https://forum.unity.com/threads/clicking-on-a-gameobject-with-the-eventsystem.1108341/#post-7735882
    public static bool IsPointerOverUIObject(Canvas canvas)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        GraphicRaycaster raycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
        List<RaycastResult> results = new List<RaycastResult>();
        // Only this canvas's GraphicRaycaster is queried, so UI on other canvases is ignored.
        raycaster.Raycast(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    // JSON HELPER
    public static class JsonHelper
    {
        public static T[] FromJson<T>(string json)
        {
            // JsonUtility cannot handle a top-level array, so the JSON must look like
            // {"Items":[...]}.
            Wrapper<T> wrapper = UnityEngine.JsonUtility.FromJson<Wrapper<T>>(json);
            return wrapper.Items;
        }

        public static string ToJson<T>(T[] array)
        {
            Wrapper<T> wrapper = new Wrapper<T>();
            wrapper.Items = array;
            return UnityEngine.JsonUtility.ToJson(wrapper);
        }

        public static string ToJson<T>(T[] array, bool prettyPrint)
        {
            Wrapper<T> wrapper = new Wrapper<T>();
            wrapper.Items = array;
            return UnityEngine.JsonUtility.ToJson(wrapper, prettyPrint);
        }

        /// <summary>
        /// The field name Items is the JSON key that FromJson expects and ToJson writes.
        /// </summary>
        [Serializable]
        private class Wrapper<T>
        {
            public T[] Items;
        }
    }

    public static string GetEnumDescription(Enum value)
    {
        string retVal = null;
        Type type = value.GetType();
        // Looks up the enum field named by the value and returns its first StringValue's Value, or
        // null when it has none.
        FieldInfo fi = type.GetField(value.ToString());
        StringValue[] attrs = fi.GetCustomAttributes(typeof(StringValue), false) as StringValue[];
        if (attrs.Length > 0)
        {
            retVal = attrs[0].Value;
        }
        return retVal;
    }
}
