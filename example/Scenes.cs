// The host's part: the scenes and prefabs that the editor would hold, built in code. This file holds
// the small builders they share; each group of scenes is in its own file.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register()
    {
        Menus();
        House();
        Neighborhood();
    }

    static partial void Menus();
    static partial void House();
    static partial void Neighborhood();

    /// <summary>A plain object at a local position under its parent.</summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A blank placeholder sprite of w x h pixels (the art is not part of the scripts).</summary>
    public static Sprite Blank(int w, int h, float pixelsPerUnit = 100) =>
        Sprite.Create(new Texture2D(w, h) { name = "blank" }, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), pixelsPerUnit);

    public static SpriteRenderer SpriteObj(string name, Transform parent, float x, float y, int w = 100, int h = 50, float z = 0)
    {
        SpriteRenderer r = Obj(name, parent, x, y, z).AddComponent<SpriteRenderer>();
        r.sprite = Blank(w, h);
        return r;
    }

    public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false, float ox = 0, float oy = 0)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.offset = new Vector2(ox, oy);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A UI object: its position is in screen pixels, relative to its parent.</summary>
    public static T UI<T>(string name, Transform parent, float x, float y, float w = 200, float h = 40) where T : Component
    {
        GameObject go = Obj(name, parent, x, y);
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        return go.AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, float x, float y, string text = "")
    {
        Text t = UI<Text>(name, parent, x, y, 400, 40);
        t.text = text;
        return t;
    }

    /// <summary>A UI button with an image and a label child.</summary>
    public static Button UIButton(string name, Transform parent, float x, float y, UnityAction onClick, string label = "")
    {
        Button b = UI<Image>(name, parent, x, y).gameObject.AddComponent<Button>();
        Label("Text", b.transform, 0, 0, label);
        b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>A screen-space canvas centred on the screen, with its raycaster and the event system.</summary>
    public static Canvas Canvas(string name)
    {
        Canvas canvas = UI<Canvas>(name, null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
        canvas.gameObject.AddComponent<GraphicRaycaster>();
        if (Object.FindObjectOfType<EventSystem>() == null)
        {
            Obj("EventSystem").AddComponent<EventSystem>();
        }
        return canvas;
    }

    public static Camera MainCamera(float x = 0, float y = 0, float size = 5)
    {
        GameObject go = Obj("Main Camera", null, x, y, -10);
        go.tag = "MainCamera";
        Camera cam = go.AddComponent<Camera>();
        cam.orthographicSize = size;
        return cam;
    }
}
